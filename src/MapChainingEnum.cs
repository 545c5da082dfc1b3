/// <summary>
/// Map chaining modes: None, Normal or Continue.
/// </summary>
public enum MapChainingEnum
{
    None,
    Normal,
    Continue
}
