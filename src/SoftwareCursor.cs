/*
 * Draws a software cursor and plays a short animation on each left click. The animation shows the
 * single-click image, then each animation frame, each for a fixed delay, and then returns to the
 * normal image. A flag stops a second click from starting an overlapping run.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.EventSystems;

public class SoftwareCursor : MonoBehaviour
{
    [SerializeField]
        private bool _showOverUI = true;

    [SerializeField]
        private float _durationToWaitBetweenCursors = 0.1f;

    [SerializeField]
        private CustomCursor _normalCursor;
    [SerializeField]
        private CustomCursor _singleClickCursor;

    [SerializeField]
        private CustomCursor[] _cursorAnimation;

    private bool _animationIsRunning;

    /// <summary>
    /// Sets the default cursor in one the console !!!
    /// </summary>
    private void OnEnable()
    {
        // The flag is cleared here because a coroutine stopped by deactivation would leave it set
        // and block every later click.
        _animationIsRunning = false;
        Cursor.SetCursor(_normalCursor.cursorTexture, _normalCursor.hotSpot, CursorMode.ForceSoftware);
    }

    // Update is called once per frame
    private void Update()
    {
        if(Input.GetMouseButtonDown(0))  
        {
            // When _showOverUI is false, clicks over UI elements do not start the animation.
            if(!_showOverUI && EventSystem.current.IsPointerOverGameObject())
                return;            

            if(_animationIsRunning)
                return;
        
            StartCoroutine(CursorAnimation());
        }
    }

    private IEnumerator CursorAnimation()
    {
        _animationIsRunning = true;

        Cursor.SetCursor(_singleClickCursor.cursorTexture, _singleClickCursor.hotSpot, CursorMode.ForceSoftware);

        // With the default 0.1 s delay and three animation frames, a click takes about 0.4 s
        // before the normal cursor returns.
        yield return new WaitForSeconds(_durationToWaitBetweenCursors);

        for(int i = 0; i < _cursorAnimation.Length; ++i)
        {
            Cursor.SetCursor(_cursorAnimation[i].cursorTexture, _cursorAnimation[i].hotSpot, CursorMode.ForceSoftware);

            yield return new WaitForSeconds(_durationToWaitBetweenCursors);
        }

        Cursor.SetCursor(_normalCursor.cursorTexture, _normalCursor.hotSpot, CursorMode.ForceSoftware);

        _animationIsRunning = false;
    }


    /// <summary>
    /// Custom Cursor
    /// </summary>
    [System.Serializable]
    public class CustomCursor
    {
        public Texture2D cursorTexture;

        /// <summary>
        /// Offset from the texture's top-left corner that marks the actual click point.
        /// </summary>
        public Vector2 hotSpot = Vector2.zero;
    }
}
