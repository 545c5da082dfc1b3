/// <summary>
/// Save game formats: binary or JSON.
/// </summary>
public enum SaveGameFormat
{
    Binary,
    Json
}
