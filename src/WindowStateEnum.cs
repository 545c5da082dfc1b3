/// <summary>
/// Window states; ShopController lights one window per walker inside and leaves the others off.
/// </summary>
public enum WindowStateEnum
{
    Unavailable,
    LightOff,
    LightOn,
    Robbed
}
