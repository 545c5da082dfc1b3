public enum MilestoneEnum
{
    None
}
