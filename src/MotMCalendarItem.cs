/*
 * Inspector-set calendar slot naming the month and day from which its map-of-the-moment config
 * applies.
 */
using UnityEngine;

[System.Serializable]
public class MotMCalendarItem
{
    [SerializeField]
    private int _month;

    [SerializeField]
    private int _day;
    
    [SerializeField]
    private MapOfTheMomentConfigSO _MotMConfigSO;

    public int Month => _month;

    public int Day => _day;

    public MapOfTheMomentConfigSO MapOfTheMomentConfig => _MotMConfigSO;
}
