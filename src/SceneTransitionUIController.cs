/*
 * Runs a fade-to-colour overlay around a scene change, using either a direct load or a background
 * load. Each public entry point starts a coroutine that does the following in order: take fade
 * durations and colour from the shared settings when they are not supplied, show the overlay
 * canvas, fade the image in, swap scenes, fade back out and hide the canvas. The image and the
 * canvas are each optional. With no image, both fades are skipped and the durations stay zero.
 */
using DG.Tweening;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class SceneTransitionUIController : MonoBehaviour
{
    [SerializeField]
    private Image _sceneTransitionImage;

    [SerializeField]
    private GameObject _sceneTransitionCanvas;

    private void Awake()
    {
        // The overlay starts hidden, so nothing covers the scene until a transition coroutine
        // activates the canvas.
        _sceneTransitionCanvas.SetActive(false);
    }

    public void TransitionToScene(string sceneName, float? transitionFadeInDuration = null, float? transitionFadeOutDuration = null, Color? transitionColor = null)
    {
        StartCoroutine(DoWaitTransitionToScene(sceneName, transitionFadeInDuration, transitionFadeOutDuration, transitionColor));
    }

    private IEnumerator DoWaitTransitionToScene(string sceneName, float? fadeInDuration, float? fadeOutDuration, Color? transitionColor)
    {
        var fadeIn = 0.0f;
        var fadeOut = 0.0f;

        if (_sceneTransitionImage != null)
        {
            fadeIn = fadeInDuration ?? ScriptableObjectsManager.Settings.SceneTransitionDefaultFadeInDuration;
            fadeOut = fadeOutDuration ?? ScriptableObjectsManager.Settings.SceneTransitionDefaultFadeOutDuration;
            var color = transitionColor ?? ScriptableObjectsManager.Settings.SceneTransitionDefaultColor;

            // Alpha starts at zero so the overlay begins transparent and DOFade brings the chosen
            // colour up to opaque.
            color.a = 0.0f;
            _sceneTransitionImage.color = color;
        }

        if (_sceneTransitionCanvas != null)
        {
            _sceneTransitionCanvas.SetActive(true);
        }

        if (_sceneTransitionImage != null)
        {
            // Waiting for the fade-in to complete keeps the old scene covered before the unload
            // and load are requested.
            yield return _sceneTransitionImage.DOFade(1.0f, fadeIn).SetEase(Ease.InSine).WaitForCompletion();
        }

        // The unload is requested without waiting on it, and the named scene is loaded right
        // after. The fade-out then reveals the new scene.
        ApplicationHelper.UnloadCurrentSceneAsync();
        ApplicationHelper.LoadScene(sceneName);

        if (_sceneTransitionImage != null)
        {
            // The same ease is used as for the fade-in, this time going from opaque back to
            // transparent over the fade-out duration.
            yield return _sceneTransitionImage.DOFade(0.0f, fadeOut).SetEase(Ease.InSine).WaitForCompletion();
        }

        if (_sceneTransitionCanvas != null)
        {
            _sceneTransitionCanvas.SetActive(false);
        }
    }

    public void TransitionToSceneAsync(string sceneName, float? transitionFadeInDuration = null, float? transitionFadeOutDuration = null, Color? transitionColor = null)
    {
        StartCoroutine(DoWaitTransitionToSceneAsync(sceneName, transitionFadeInDuration, transitionFadeOutDuration, transitionColor));
    }

    IEnumerator DoWaitTransitionToSceneAsync(string sceneName, float? fadeInDuration, float? fadeOutDuration, Color? transitionColor)
    {
        var fadeIn = 0.0f;
        var fadeOut = 0.0f;

        if (_sceneTransitionImage != null)
        {
            fadeIn = fadeInDuration ?? ScriptableObjectsManager.Settings.SceneTransitionDefaultFadeInDuration;
            fadeOut = fadeOutDuration ?? ScriptableObjectsManager.Settings.SceneTransitionDefaultFadeOutDuration;
            var color = transitionColor ?? ScriptableObjectsManager.Settings.SceneTransitionDefaultColor;

            color.a = 0.0f;
            _sceneTransitionImage.color = color;
        }

        if (_sceneTransitionCanvas != null)
        {
            _sceneTransitionCanvas.SetActive(true);
        }

        AsyncOperation asyncOp = ApplicationHelper.LoadSceneAsync(sceneName);
        // Holding back activation lets the new scene load in the background while the current one
        // stays on screen.
        asyncOp.allowSceneActivation = false;

        var hasUnload = false;
        while (!asyncOp.isDone)
        {
            // While activation is disallowed, Unity stops progress at 0.9, so reaching 0.9 means
            // only activation remains. hasUnload makes this branch run once even though the loop
            // keeps polling.
            if (!hasUnload && asyncOp.progress >= 0.9f)
            {
                hasUnload = true;
                if (_sceneTransitionImage != null)
                {
                    yield return _sceneTransitionImage.DOFade(1.0f, fadeIn).SetEase(Ease.InSine).WaitForCompletion();
                }
                ApplicationHelper.UnloadCurrentSceneAsync();
                // Allowing activation lets the operation complete, after which isDone becomes true
                // and the loop exits.
                asyncOp.allowSceneActivation = true;
            }

            // Yields one frame per poll so the wait does not block the main thread.
            yield return null;
        }

        if (_sceneTransitionImage != null)
        {
            yield return _sceneTransitionImage.DOFade(0.0f, fadeOut).SetEase(Ease.InSine).WaitForCompletion();
        }

        if (_sceneTransitionCanvas != null)
        {
            _sceneTransitionCanvas.SetActive(false);
        }
    }
}
