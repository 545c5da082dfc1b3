/// <summary>
/// Milestones, of which only None is declared.
/// </summary>
public enum MilestoneEnum
{
    None
}
