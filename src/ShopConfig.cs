/*
 * Component giving a shop's type and its ordered per-level configs.
 */
using UnityEngine;
using System.Collections.Generic;

public class ShopConfig : MonoBehaviour
{
    public ShopTypeEnum ShopType;
    
    public List<ShopLevelConfig> ShopLevelConfigs;

    /// <summary>
    /// Sums window counts for levels 0 through index inclusive, stopping at the list's end; levels
    /// with 2, 3 and 4 windows and index 1 give 5.
    /// </summary>
    public int CumulatedNumberOfWindowsUntilIndex(int index)
    {
        int result = 0;
        if(ShopLevelConfigs != null)
        {
            for(int i = 0; i <= index && i < ShopLevelConfigs.Count; i++)
            {
                result += ShopLevelConfigs[i].Windows.Count;
            }
        }
        return result;
    }
}
