/// <summary>
/// Emitter types, of which only Unknown, valued -1, is declared.
/// </summary>
public enum EmitterTypeEnum
{
    Unknown = -1
}
