/*
 * Serializable anchors that place an entry point or an influencer placeholder at a distance along
 * a numbered segment of a path.
 */
using System;
using UnityEngine;

[Serializable]
public class LinkPathEntryPoint 
{
    public EntryPointController EntryPointController;
    public int SegmentIndex;
    public float Distance;
    public bool ProjectVertically = true;
}

[Serializable]
public class LinkPathInfluencerPlaceHolder
{
    public InfluencerPlaceHolderController InfluencerPlaceHolderController;
    public int SegmentIndex;
    public float Distance;

}
