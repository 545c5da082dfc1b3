/*
 * Serializable setting giving the cost to buy one influencer type.
 */
using System;
using UnityEngine;

[Serializable]
public class InfluencerConfig
{

    public InfluencerTypeEnum InfluencerType;

    public int BuyingCost;

    public InfluencerConfig()
    {
    }
}
