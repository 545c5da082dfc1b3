/// <summary>
/// Cutscene kinds; CutsceneManager keeps separate rotations for Win and Lost.
/// </summary>
public enum CutsceneTypeEnum
{
    Win,
    Lost
}
