/*
 * Captures a game session at version 0: whether the player quit mid-game and, if a map was last
 * played, a copy of that map. The map is copied as a tree of read-only values, map to days to
 * shops and influencers. Each level is built in its constructor from its model, with arrays sized
 * to the source count and filled in source order. Each level's ToString prints its fields with
 * bold rich-text labels and nests its children's output, so the root's ToString shows the whole
 * session.
 */
using System;
using System.Linq;
using UnityEngine;

[Serializable]
public class SavedGameSessionV0 : Vrs
{
    [SerializeField]
    public readonly bool p; //HasQuitWhilePlaying
    
    [SerializeField]
    public readonly SavedMap lastMap; // LastPlayedMap
    
    public SavedGameSessionV0(GameSession gameSession) : base(0)
    {
        p = gameSession.HasQuitWhilePlaying;
        // With no last played map, lastMap is null; ToString then prints empty lastMap braces
        // because a null interpolates as empty text.
        if (gameSession.LastPlayedMap != null)
            lastMap = new SavedMap(gameSession.LastPlayedMap);
        else
            lastMap = null;
    }

    public override string ToString()
    {
        var res = "";
        res += $"\t<b>v =</b>{v}"
               + "\t<b>p =</b>" + p.ToString()
               + $"\t<b>lastMap ={{</b>{lastMap}<b>}}</b>";
        return res;
    }

    [Serializable]
    public class SavedShop
    {
        [SerializeField]
        public readonly int id;
        [SerializeField]
        public readonly int t;
        [SerializeField]
        public readonly int up;

        public SavedShop(ShopModel shop)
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
    public class SavedInf
    {
        [SerializeField]
        public readonly int id;
        [SerializeField]
        public readonly int t;

        public SavedInf(InfluencerModel inf)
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
    public class SavedMapDay
    {
        [SerializeField]
        public readonly int index;
        [SerializeField]
        public readonly long money; // SavedMoney
        [SerializeField]
        public readonly long total; // SavedTotalMoney
        [SerializeField]
        public readonly long debt; //  SavedTotalDebt
        [SerializeField]
        public readonly int nbFree; //  SavedNbFreeShop
        [SerializeField]
        public readonly SavedShop[] shops;
        [SerializeField]
        public readonly SavedInf[] infs;
        
        public SavedMapDay(MapDayModel mapDay)
        {
            index = mapDay.DayIndex;
            money = mapDay.CurrentMoney;
            total = mapDay.CurrentTotalMoney;
            debt = mapDay.CurrentTotalDebt;
            nbFree = mapDay.CurrentNbFreeShop;
            shops = new SavedShop[mapDay.Shops.Count];
            mapDay.Shops.ToList().ConvertAll(e => new SavedShop(e)).CopyTo(shops);
            // The influencer array is always created with the source count; conversion is skipped
            // when that count is zero, leaving a zero-length array.
            infs = new SavedInf[mapDay.Influencers.Count];
            if (infs.Length > 0)
                mapDay.Influencers.ToList().ConvertAll(e => new SavedInf(e)).CopyTo(infs);
        }

        public override string ToString()
        {
            var res = "";
            // Days with index above 1 begin on a new line indented by two tabs; index 1 or lower
            // stays on the current line, right after the Days label.
            if (index > 1)
                res += "\n\t\t";
            
            res += $"\t<b>index =</b>{index}";
            res += $"<b> money =</b>{money}";
            res += $"<b> total =</b>{total}";
            res += $"<b> debt =</b>{debt}";
            res += $"<b> nbFree =</b>{nbFree}";
            
            res += $"\t<b>Shops ={{</b>";
            foreach (var shop in shops)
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
    public class SavedMap
    {
        [SerializeField]
        public readonly string id;
        [SerializeField]
        public readonly int m;
        [SerializeField]
        public readonly SavedMapDay[] days;

        public SavedMap(MapModel map)
        {
            id = map.MapID.ID;
            m = (int)map.MapID.Milestone;
            // days has exactly map.Days.Count slots, so the converted list fits CopyTo; each day
            // is copied in order together with its shops and influencers.
            days = new SavedMapDay[map.Days.Count];
            map.Days.ToList().ConvertAll(e => new SavedMapDay(e)).CopyTo(days);
        }
        
        public override string ToString()
        {
            var res = "";
            res += "<b>id=</b>" + id;
            res += $"<b> m=</b>{m}";
            
            res += $"\t<b>Days ={{</b>";
            foreach (var day in days)
            {
                // Each day's text is followed by a newline, on top of the newline that SavedMapDay
                // adds before indexes above 1.
                res += $"{day}" + "\n";
            }
            res += "<b>}</b>";

            return res;
        }
    }
}
