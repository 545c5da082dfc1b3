/// <summary>
/// Save game containers: a file or PlayerPrefs.
/// </summary>
public enum SaveGameContainer
{
    File,
    PlayerPrefs
}
