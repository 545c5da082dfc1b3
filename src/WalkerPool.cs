using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Reusable walkers addressed by list index. Current is whichever instance woke last.
/// </summary>
public class WalkerPool : MonoBehaviour
{
	public GameObject WalkerPrefab;

    [SerializeField]
    private Transform _poolContainer;

	public static WalkerPool Current;

	public int PooledAmount;
	public bool WillGrow = true;

	public List<WalkerController> Walkers;

    /// <summary>
    /// Highest index in use, or -1 when none is in use.
    /// </summary>
    [SerializeField]
    private int _maxInUseIndex = 0;

    public int MaxInUseIndex
    {
        get { return _maxInUseIndex; }
    }

	void Awake ()
	{
		Current = this;
	}

	void Start ()
	{
        _maxInUseIndex = -1; //This will remain -1 temporarily, until the first walker is created

		Walkers = new List<WalkerController> ();

		for (int i = 0; i < PooledAmount; i ++)
		{
			InstanciateWalker ();
		}
	}

	/// <summary>
	/// Hands out the lowest free index. If all are busy, it appends a new walker when WillGrow is
	/// set and returns null otherwise.
	/// </summary>
	public WalkerController GetNextUseableWalker ()
	{
		int walkersCount = Walkers.Count;

		for (int i = 0; i < walkersCount; i++) 
		{
			if (!Walkers [i].IsInUse) 
			{
                if (i > _maxInUseIndex)
                {
                    _maxInUseIndex = i; //update the max in use index
                }

				Walkers [i].SetInUse ();
				return Walkers [i];
			}
		}
			
		if (WillGrow)
		{
            _maxInUseIndex = walkersCount; //the index of the new walker will be the value of what just used to be the number of walkers in the pool
			return InstanciateWalker (true);
		}

		return null;
	}

    /// <summary>
    /// Releasing the top walker scans down for the next one in use: with 0, 2 and 5 in use,
    /// releasing 5 sets the max to 2.
    /// </summary>
    public void StopUsingWalker(int walkerIndex)
    {
        if (walkerIndex == _maxInUseIndex) //we are removing the max index walker
        {
            int i = walkerIndex - 1;
            for(; i > -1; i--) //for the next walkers in the pool
            {
                if(Walkers[i].IsInUse) //we look for an other walker still in use
                {
                    break; //we are done
                }
            }

            _maxInUseIndex = i; //the index of this walker (or -1 if none) will be the new maxInUseIndex
        }

        Walkers[walkerIndex].SetInUse(false);
    }

	/// <summary>
	/// Instanciates the walker.
	/// </summary>
	/// <returns>The walker.</returns>
	/// <param name="isInUse">If set to <c>true</c> is in use state.</param>
	private WalkerController InstanciateWalker (bool isInUse = false)
	{
		WalkerController walker = GameObject.Instantiate (WalkerPrefab, _poolContainer).GetComponent<WalkerController> ();

		// Count before Add equals the new walker's list position, the index it later passes to
		// StopUsingWalker.
		walker.SetIndexInPool (Walkers.Count);
		walker.SetInUse (isInUse);

		Walkers.Add (walker);

		return walker;
	}
}
