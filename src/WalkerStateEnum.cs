/// <summary>
/// A walker's state; Unknown comes first, so it is the default value.
/// </summary>
public enum WalkerStateEnum
{
    Unknown,
    Walking,
    Shopping
}
