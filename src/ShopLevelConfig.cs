/*
 * Per-level shop settings: buying cost, revenue per walker, dismiss time and window sprites.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class ShopLevelConfig
{
    public int BuyingCost;
    public int RevenuePerWalker;
    public float DismissTime;
    public List<SpriteRenderer> Windows;
}
