/// <summary>
/// Browser item kinds; influencer browser items report Influencer.
/// </summary>
public enum InGameElementTypeEnum
{
    Shop,
    Influencer
}
