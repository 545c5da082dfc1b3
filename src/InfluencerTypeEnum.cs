/// <summary>
/// Influencer types, None first; browser items look up their icons by type.
/// </summary>
public enum InfluencerTypeEnum
{
    None,
    Credit,
    Sales,
    Brainwash
}
