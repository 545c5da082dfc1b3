/*
 * Inspector-assigned sprite library whose lookups map game enums and values to icons. Each shop
 * type has an array, sized 4 by default, where slot 0 is the base shop icon used by GetShopIcon
 * and GetShopAndLevelIcon. Slots above 0 are per-level icons returned only through
 * GetShopAndLevelIcon's out parameter. Shop, influencer and emitter number lookups return null for
 * unlisted, None or Unknown inputs. Occupancy always returns one of four sprites chosen by rate.
 */
using UnityEngine;

[CreateAssetMenu( fileName = "SpriteLibrarySO", menuName = "Scriptable Objects/Sprite Library SO" )]
public class SpriteLibrarySO : ScriptableObject
{
    [Header("Shop Actions")]
    public Sprite Shop_BuyIcon;
    public Sprite Shop_UpgradeIcon;
    public Sprite Shop_ExchangeIcon;

    [Header("Shop Icons")]
    [SerializeField]
    private Sprite[] _horizontalLine_ShopIcons = new Sprite[4];
    [SerializeField]
    private Sprite[] _rectangle_ShopIcons = new Sprite[4];
    [SerializeField]
    private Sprite[] _halfSquare_ShopIcons = new Sprite[4];
    [SerializeField]
    private Sprite[] _triangle_ShopIcons = new Sprite[4];
    [SerializeField]
    private Sprite[] _square_ShopIcons = new Sprite[4];
    [SerializeField]
    private Sprite[] _dot_ShopIcons = new Sprite[4];
    [SerializeField]
    private Sprite[] _verticalLine_2Stack_ShopIcons = new Sprite[4];
    [SerializeField]
    private Sprite[] _diamond_ShopIcons = new Sprite[4];
    [SerializeField]
    private Sprite[] _HorizontalLine_2Stack_ShopIcons = new Sprite[4];

    [Header("Influencers")]
    [SerializeField] private Sprite _creditInfluencerIcon;
    [SerializeField] private Sprite _salesInfluencerIcon;
    [SerializeField] private Sprite _brainwashInfluencerIcon;

    [Header("Occupancy")]
    [SerializeField] private Sprite _occupancy_Low;
    [SerializeField] private Sprite _occupancy_MediumLow;
    [SerializeField] private Sprite _occupancy_MediumHigh;
    [SerializeField] private Sprite _occupancy_High;

    [Header("Emitter Numbers")]
    [SerializeField]
    private Sprite[] _emitterNumberIcons = new Sprite[4];

    [Header("Emotion")]
    public Sprite Emotion_Full_Crowded;
    public Sprite Emotion_Full_Visited;

    [Header("Platforms specifics")]
    public Sprite GooglePlayAchievementsImage;
    public Sprite GooglePlaySignInImage;
    public Sprite SwitchLBButtonImage;
    public Sprite SwitchRBButtonImage;

    /// <summary>
    /// Returns only the base icon, slot 0; any shop type not listed gives null.
    /// </summary>
    public Sprite GetShopIcon(ShopTypeEnum shopType)
    {
        switch (shopType)
        {
            case ShopTypeEnum.HorizontalLine :
                {
                    return this._horizontalLine_ShopIcons[0];
                }
            case ShopTypeEnum.Rectangle :
                {
                    return this._rectangle_ShopIcons[0];
                }
            case ShopTypeEnum.HalfSquare :
                {
                    return this._halfSquare_ShopIcons[0];
                }
            case ShopTypeEnum.Triangle :
                {
                    return this._triangle_ShopIcons[0];
                }
            case ShopTypeEnum.Square :
                {
                    return this._square_ShopIcons[0];
                }
            case ShopTypeEnum.Dot :
                {
                    return this._dot_ShopIcons[0];
                }
            case ShopTypeEnum.VerticalLine2Stack:
                {
                    return this._verticalLine_2Stack_ShopIcons[0];
                }
            case ShopTypeEnum.Diamond :
                {
                    return this._diamond_ShopIcons[0];
                }
            case ShopTypeEnum.HorizontalLine2Stack:
                {
                    return this._HorizontalLine_2Stack_ShopIcons[0];
                }
            default:
                // This null reaches callers as is; for example, AwaitingActionUIPanelController
                // assigns the result directly to an Image sprite.
                return null;
        }
    }

    /// <summary>
    /// Unknown gives null. Any other type indexes the array directly, so a value at or beyond the
    /// array's length throws.
    /// </summary>
    public Sprite GetEmitterNumberSprite(EmitterTypeEnum emitterType)
    {
        if (emitterType != EmitterTypeEnum.Unknown)
        {
            return this._emitterNumberIcons[(int)emitterType];
        }
        return null;
    }

    public Sprite GetInfluencerIcon(InfluencerTypeEnum influencerType)
    {
        switch (influencerType)
        {
            case InfluencerTypeEnum.Credit:
                {
                    return this._creditInfluencerIcon;
                }
            case InfluencerTypeEnum.Sales:
                {
                    return this._salesInfluencerIcon;
                }
            case InfluencerTypeEnum.Brainwash:
                {
                    return this._brainwashInfluencerIcon;
                }
            // None and any unlisted value share the null result.
            case InfluencerTypeEnum.None:
            default:
                return null;

        }
    }

    /// <summary>
    /// Returns the base icon and writes the level icon to LevelIcon. Level 0 or below gives null,
    /// and level 2 for a Triangle gives _triangle_ShopIcons[2]. A level at or above the array
    /// length throws, so with default sizes the usable levels are 0–3.
    /// </summary>
    public Sprite GetShopAndLevelIcon(ShopTypeEnum shopType, int level, out Sprite LevelIcon)
    {
        switch (shopType)
        {
            case ShopTypeEnum.HorizontalLine:
                {
                    LevelIcon = level > 0 ? this._horizontalLine_ShopIcons[level]: null;
                    return _horizontalLine_ShopIcons[0];
                }
            case ShopTypeEnum.Rectangle:
                {
                    LevelIcon = level > 0 ? this._rectangle_ShopIcons[level] : null;
                    return _rectangle_ShopIcons[0];
                }
            case ShopTypeEnum.HalfSquare:
                {
                    LevelIcon = level > 0 ? this._halfSquare_ShopIcons[level] : null;
                    return _halfSquare_ShopIcons[0];
                }
            case ShopTypeEnum.Triangle:
                {
                    LevelIcon = level > 0 ? this._triangle_ShopIcons[level] : null;
                    return _triangle_ShopIcons[0];
                }
            case ShopTypeEnum.Square:
                {
                    LevelIcon = level > 0 ? this._square_ShopIcons[level] : null;
                    return _square_ShopIcons[0];
                }
            case ShopTypeEnum.Dot:
                {
                    LevelIcon = level > 0 ? this._dot_ShopIcons[level] : null;
                    return _dot_ShopIcons[0];
                }
            case ShopTypeEnum.VerticalLine2Stack:
                {
                    LevelIcon = level > 0 ? this._verticalLine_2Stack_ShopIcons[level] : null;
                    return _verticalLine_2Stack_ShopIcons[0];
                }
            case ShopTypeEnum.Diamond:
                {
                    LevelIcon = level > 0 ? this._diamond_ShopIcons[level] : null;
                    return _diamond_ShopIcons[0];
                }
            case ShopTypeEnum.HorizontalLine2Stack :
                {
                    LevelIcon = level > 0 ? this._HorizontalLine_2Stack_ShopIcons[level] : null;
                    return _HorizontalLine_2Stack_ShopIcons[0];
                }

            default:
                // C# requires an out parameter to be assigned on every path, so unknown types also
                // set it to null.
                LevelIcon = null;
                return null;
        }
    }
    /// <summary>
    /// Thresholds are strict: exactly 0.75 gives MediumHigh, 0.5 gives MediumLow, 0.25 gives Low
    /// and 0.76 gives High. Rates below 0 fall to Low, and rates above 1 go to High.
    /// </summary>
    public Sprite GetOccupancySprite(float occupancyRate)
    {
        if (occupancyRate > 0.75f)
        {
            return this._occupancy_High;
        }
        else if (occupancyRate > 0.5f)
        {
            return this._occupancy_MediumHigh;
        }
        else if (occupancyRate > 0.25f)
        {
            return this._occupancy_MediumLow;
        }
        else
        {
            return this._occupancy_Low;
        }
    }
}
