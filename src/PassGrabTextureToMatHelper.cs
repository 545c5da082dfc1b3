/*
 * Renders the main camera once into an offscreen texture and publishes the result as the global
 * shader texture _RenderTexture. The patterns object is kept hidden while the capture is taken.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// Pass the grab texture to mat.
/// </summary>
public class PassGrabTextureToMatHelper : MonoBehaviour
{
    [SerializeField]
        private GameObject _patternsParentGO;

    // Use this for initialization
    private IEnumerator Start()
    {
        _patternsParentGO.SetActive(false);
        // The patterns stay hidden for 1.5 seconds before the capture and until the end of that
        // frame.
        yield return new WaitForSeconds(1.5f);

        GrabTexture();
        yield return new WaitForEndOfFrame();

        _patternsParentGO.SetActive(true);
    }

    /// <summary>
    /// Grabs the texture.
    /// </summary>
    private void GrabTexture()
    {
        Camera cam = Camera.main;

        // Get Main Camera settings
        int width = cam.pixelWidth;
        int height = cam.pixelHeight;
        RenderTexture rt = new RenderTexture(width, height, 24);
        cam.targetTexture = rt;
        Texture2D tex = new Texture2D(width, height, TextureFormat.RGB24, false);
        cam.Render();

        // ReadPixels copies from the active render texture, so rt has to be active here.
        RenderTexture.active = rt;
        tex.ReadPixels(new Rect(0, 0, width, height), 0, 0);
        tex.Apply();
        cam.targetTexture = null;
        RenderTexture.active = null;
        // The pixels are already in tex, so rt can be destroyed once the camera no longer targets
        // it.
        Destroy(rt);

        Shader.SetGlobalTexture("_RenderTexture", tex);
    }
}
