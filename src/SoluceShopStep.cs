/*
 * Serializable step naming a shop hint ID, shop type and upgrade level.
 */
using System;
using UnityEngine;

[Serializable]
public class SoluceShopStep
{
    public int ShopHintID;
    public ShopTypeEnum ShopType;
    public int ShopUpgradeLevel;
}
