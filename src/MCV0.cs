/*
 * Captures a map's completion record as a tree of read-only values: the map's ID string and
 * milestone, then each best entry, each of that entry's saved days, and each day's shops and
 * influencers. Every level copies its model in its constructor. It builds an array of matching
 * length and fills it in source order. Each level overrides ToString to print its fields with
 * rich-text bold labels, so ToString on the root prints the whole tree. The version passed to Vrs
 * is 0.
 */
using System;
using System.Linq;
using UnityEngine;

[Serializable]
public class MCV0 : Vrs
{
    [SerializeField]
    public readonly int rzt;
    [SerializeField]
    public readonly string id;
    [SerializeField]
    public readonly int m;
    [SerializeField]
    public readonly Bst[] bsts;


    /// <summary>
    /// Field values are assigned only here. The milestone is stored as its integer value, and each
    /// best becomes a new Bst built from its entry.
    /// </summary>
    public MCV0(MapCompletion mapCompletion) : base(0)
    {
        id = mapCompletion.MapID.ID;
        m = (int)mapCompletion.MapID.Milestone;
        // The array is sized to Bests.Count before the converted list is copied in, so CopyTo
        // fills it exactly; an empty Bests gives an empty array.
        bsts = new Bst[mapCompletion.Bests.Count];
        mapCompletion.Bests.ToList().ConvertAll(e => new Bst(e)).CopyTo(bsts);
    }
    
    public override string ToString()
    {
        var res = "";
        res += $"<b>v=</b>{v}";
        res += "<b>id=</b>" + id;
        res += $"<b> m=</b>{m}";

        // The doubled braces are escapes in the interpolated string and print a single brace.
        res += $"\t<b>bests ={{</b>";
        foreach (var best in bsts)
        {
            res += $"{best}" + "\n";
        }
        res += "<b>}</b>";

        return res;
    }

    [Serializable]
    public class Shp
    {
        [SerializeField]
        public readonly int id;
        [SerializeField]
        public readonly int t;
        [SerializeField]
        public readonly int up;

        public Shp(ShopModel shop)
        {
            id = shop.ShopID;
            t = (int)shop.ShopType;
            up = shop.UpgradeLevel;
        }
        
        public override string ToString()
        {
            return "" + "<b>id=</b>" + id + $" <b>t=</b>{t}" + $" <b>up=</b>{up}";
        }
    }

    [Serializable]
    public class Inf
    {
        [SerializeField]
        public readonly int id;
        [SerializeField]
        public readonly int t;

        public Inf(InfluencerModel inf)
        {
            id = inf.InfluencerID;
            t = (int)inf.InfluencerType;
        }
        
        public override string ToString()
        {
            return "" + "<b>id=</b>" + id + $" <b>t=</b>{t}";
        }
    }

    [Serializable]
    public class Day
    {
        [SerializeField]
        public readonly int id;
        [SerializeField]
        public readonly long mon; // SavedMoney
        [SerializeField]
        public readonly long tot; // SavedTotalMoney
        [SerializeField]
        public readonly long dbt; //  SavedTotalDebt
        [SerializeField]
        public readonly int nbF; //  SavedNbFreeShop
        [SerializeField]
        public readonly Shp[] shps;
        [SerializeField]
        public readonly Inf[] infs;
        
        public Day(MapDayModel mapDay)
        {
            id = mapDay.DayIndex;
            mon = mapDay.CurrentMoney;
            tot = mapDay.CurrentTotalMoney;
            dbt = mapDay.CurrentTotalDebt;
            nbF = mapDay.CurrentNbFreeShop;
            shps = new Shp[mapDay.Shops.Count];
            mapDay.Shops.ToList().ConvertAll(e => new Shp(e)).CopyTo(shps);
            infs = new Inf[mapDay.Influencers.Count];
            // The conversion runs only when there are influencers; with none, infs stays a
            // zero-length array, not null.
            if (infs.Length > 0)
                mapDay.Influencers.ToList().ConvertAll(e => new Inf(e)).CopyTo(infs);
        }

        public override string ToString()
        {
            var res = "";
            // Indexes above 1 start on a new indented line. With days 1, 2 and 3, the first stays
            // on the line of the opening label and the others each start below it.
            if (id > 1)
                res += "\n\t\t";
            
            res += $"\t<b>index =</b>{id}";
            res += $"<b> money =</b>{mon}";
            res += $"<b> total =</b>{tot}";
            res += $"<b> debt =</b>{dbt}";
            res += $"<b> nbFree =</b>{nbF}";
            
            res += $"\t<b>Shops ={{</b>";
            foreach (var shop in shps)
            {
                res += $"{shop}" + "\t";
            }
            res += "<b>}</b>";

            if (infs != null)
            {
                res += $"\t<b>Infs ={{</b>";
                foreach (var inf in infs)
                {
                    res += $"{inf}" + "\t";
                }
                res += "<b>}</b>";
            }

            return res;
        }
    }
    
    [Serializable]
    public class Bst // Best
    {
        [SerializeField]
        public readonly Day[] days;

        public Bst(BestPerDay best)
        {
            // A null best yields an empty days array, so ToString prints just the empty
            // BestSavedMap braces instead of failing.
            if (best != null)
            {
                days = new Day[best.SavedMapDays.Count];
                best.SavedMapDays.ToList().ConvertAll(e => new Day(e)).CopyTo(days); 
            }
            else
            {
                days = new Day[0];
            }
        }

        public override string ToString()
        {
            var res = "";
            res += $"\n<b>BestSavedMap ={{</b>";
            foreach (var day in days)
            {
                res += $"{day}";
            }
            res += "<b>}</b>";
            return res;
        }
    }

}
