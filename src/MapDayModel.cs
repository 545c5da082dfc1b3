/*
 * Immutable snapshots of one day of play on a map: money, total money, debt, free shop count, and
 * the shops and influencers in place. MapDayModel, ShopModel and InfluencerModel can each be built
 * from either of two saved record formats, casting stored integers to enums, or from live values.
 * Shop and influencer lists are copied into private lists at construction and exposed only as
 * read-only views. After construction, neither the caller's lists nor outside code can change a
 * day. MapCompletion compares days by CurrentTotalMoney to pick the best runs.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// One shop's ID, type and upgrade level. The type is a stored integer cast to ShopTypeEnum.
/// </summary>
public class ShopModel
{
    public readonly int ShopID;
    public readonly ShopTypeEnum ShopType;
    public readonly int UpgradeLevel;

    public ShopModel(MCV0.Shp savedShop)
    {
        ShopID = savedShop.id;
        ShopType = (ShopTypeEnum)savedShop.t;
        UpgradeLevel = savedShop.up;
    }

    public ShopModel(SavedGameSessionV0.SavedShop savedShop)
    {
        ShopID = savedShop.id;
        ShopType = (ShopTypeEnum)savedShop.t;
        UpgradeLevel = savedShop.up;
    }

    public ShopModel(int shopID, ShopTypeEnum shopType, int level)
    {
        ShopID = shopID;
        ShopType = shopType;
        UpgradeLevel = level;
    }

    public override string ToString()
    {
        string str = "";
        str += "<b>ShopID =</b>" + ShopID;
        str += "." + ShopType;
        str += "(" + UpgradeLevel + ")";
        return str;
    }
}

/// <summary>
/// One placed influencer's ID and type.
/// </summary>
public class InfluencerModel
{
    public readonly int InfluencerID;
    public readonly InfluencerTypeEnum InfluencerType;

    public InfluencerModel(MCV0.Inf savedInf)
    {
        InfluencerID = savedInf.id;
        InfluencerType = (InfluencerTypeEnum)savedInf.t;
    }

    public InfluencerModel(SavedGameSessionV0.SavedInf savedInf)
    {
        InfluencerID = savedInf.id;
        InfluencerType = (InfluencerTypeEnum)savedInf.t;
    }

    public InfluencerModel(int id, InfluencerTypeEnum influencerType)
    {
        InfluencerID = id;
        InfluencerType = influencerType;
    }

    public override string ToString()
    {
        string str = "";
        str += "<b>InfluencerID =</b>" + InfluencerID;
        str += "." + InfluencerType;
        return str;
    }
}

/// <summary>
/// One day's state; every field is set once, in a constructor.
/// </summary>
public class MapDayModel
{
    public readonly int DayIndex;
    public readonly long CurrentMoney;
    /// <summary>
    /// Compared by MapCompletion when it chooses best runs and computes MaxTotalMoney.
    /// </summary>
    public readonly long CurrentTotalMoney;
    public readonly long CurrentTotalDebt;
    public readonly int CurrentNbFreeShop;
    private List<ShopModel> _shops;
    public readonly IReadOnlyCollection<ShopModel> Shops;
    private List<InfluencerModel> _influencers;
    public readonly IReadOnlyCollection<InfluencerModel> Influencers;

    public MapDayModel(MCV0.Day savedMapDay)
    {
        DayIndex = savedMapDay.id;
        CurrentMoney = savedMapDay.mon;
        CurrentTotalMoney = savedMapDay.tot;
        CurrentTotalDebt = savedMapDay.dbt;
        CurrentNbFreeShop = savedMapDay.nbF;
        //
        _shops = new List<ShopModel>();
        // The saved shop array must be present; only the influencer array may be missing.
        _shops.AddRange(savedMapDay.shps.ToList().ConvertAll(e => new ShopModel(e)));
        Shops = _shops.AsReadOnly();
        //
        _influencers = new List<InfluencerModel>();
        // A missing influencer array gives an empty list.
        if (savedMapDay.infs != null)
        {
            _influencers.AddRange(savedMapDay.infs.ToList().ConvertAll(e => new InfluencerModel(e)));
        }
        Influencers = _influencers.AsReadOnly();
    }

    public MapDayModel(SavedGameSessionV0.SavedMapDay savedMapDay)
    {
        DayIndex = savedMapDay.index;
        CurrentMoney = savedMapDay.money;
        CurrentTotalMoney = savedMapDay.total;
        CurrentTotalDebt = savedMapDay.debt;
        CurrentNbFreeShop = savedMapDay.nbFree;
        //
        _shops = new List<ShopModel>();
        _shops.AddRange(savedMapDay.shops.ToList().ConvertAll(e => new ShopModel(e)));
        Shops = _shops.AsReadOnly();
        //
        _influencers = new List<InfluencerModel>();
        if (savedMapDay.infs != null)
        {
            _influencers.AddRange(savedMapDay.infs.ToList().ConvertAll(e => new InfluencerModel(e)));
        }
        Influencers = _influencers.AsReadOnly();
    }

    /// <summary>
    /// Both lists must be non-null. Their elements are copied, so later changes to the caller's
    /// lists don't reach this day.
    /// </summary>
    public MapDayModel(int dayIndex, long currentMoney, long currentTotalMoney, long currentTotalDebt, int currentNbFreeShop, List<ShopModel> shops, List<InfluencerModel> influencers)
    {
        DayIndex = dayIndex;
        CurrentMoney = currentMoney;
        CurrentTotalMoney = currentTotalMoney;
        CurrentTotalDebt = currentTotalDebt;
        CurrentNbFreeShop = currentNbFreeShop;
        //
        _shops = new List<ShopModel>();
        _shops.AddRange(shops);
        Shops = _shops.AsReadOnly();
        //
        _influencers = new List<InfluencerModel>();
        _influencers.AddRange(influencers);
        Influencers = _influencers.AsReadOnly();

    }

    public override string ToString()
    {
        string str = "";
        // Days with an index above 1 start on a new indented line, so a run prints one day per
        // line.
        if (DayIndex > 1)
        {
            str += "\n\t\t";
        }
        str += "\t<b>i =</b>" + DayIndex;
        str += "<b> Money =</b>" + CurrentMoney;
        str += "<b> Tot =</b>" + CurrentTotalMoney;
        str += "\t<b>Shops ={</b>";
        foreach (var shop in Shops)
        {
            str += shop + "\t";
        }
        str += "<b>}</b>";
        str += "\t<b>Infs ={</b>";
        foreach (var inf in Influencers)
        {
            str += inf + "\t";
        }
        str += "<b>}</b>";
        return str;
    }
}
