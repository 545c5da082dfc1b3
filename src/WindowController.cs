/*
 * Shows a window's state through a sprite: LightOff tints it black, LightOn white, Robbed cyan,
 * and Unavailable hides the sprite's object.
 */
using UnityEngine;

public class WindowController
{
    public WindowStateEnum State => _state;

    private SpriteRenderer _spriteRenderer;
    private WindowStateEnum _state;

    public WindowController(SpriteRenderer spriteRenderer)
    {
        _spriteRenderer = spriteRenderer;
        // The initial state is Unavailable, so the first ChangeState always activates the sprite's
        // object.
        _state = WindowStateEnum.Unavailable;
    }

    public void ChangeState(WindowStateEnum state)
    {
        // Leaving Unavailable reactivates the object first; choosing Unavailable again then turns
        // it back off in the switch.
        if (_state == WindowStateEnum.Unavailable)
            _spriteRenderer.gameObject.SetActive(true);
        
        _state = state;
        switch (_state)
        {
            case WindowStateEnum.LightOff:
                _spriteRenderer.color = Color.black;
                break;
            case WindowStateEnum.LightOn:
                _spriteRenderer.color = Color.white;
                break;
            case WindowStateEnum.Robbed:
                _spriteRenderer.color = Color.cyan;
                break;
            case WindowStateEnum.Unavailable:
                _spriteRenderer.gameObject.SetActive(false);
                break;
        }
    }
}
