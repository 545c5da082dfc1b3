/// <summary>
/// Selectable map element kinds: shop, influencer or walker emitter.
/// </summary>
public enum InGameElementSelectableType
{
    Shop,
    Influencer,
    WalkerEmitter
}
