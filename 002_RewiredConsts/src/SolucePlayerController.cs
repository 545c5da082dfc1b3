using System;
using UnityEngine;

/// <summary>
/// Plays a map's solution in the manual's solution page.
/// </summary>
public class SolucePlayerController : MonoBehaviour
{
    public void StartPlayingSolution()
    {
        throw new NotImplementedException();
    }

    public void StopPlayingSolution()
    {
        throw new NotImplementedException();
    }
}
