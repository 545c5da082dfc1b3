using System.Collections;
using DG.Tweening;
using UnityEngine;

public static class GameObjectExtensionMethods
{
    public static bool HasComponent<T>(this GameObject gameObject) where T : Component
    {
        return gameObject.GetComponent<T>() != null;
    }

    /// <summary>
    /// Gets the component on the specified GameObject : with an optional error display if no component of that type has been found
    ///  (useful to check bugs in monoDevelop => bugs are catched while working on the game , when warning are disabled)
    /// </summary>
    /// <returns>A <see cref="T"/>The component attached to the specified GameObject, default value if none can be found (default equals null)</returns>
    /// <param name="go">The GameObject .</param>
    /// <param name="displayWarningIfNotFound">If set to <c>true</c> display warning if not found.</param>
    /// <typeparam name="T">The type of the component to be seeked on the GameObject</typeparam>	
    public static T SafeGetComponent<T>(this GameObject go, bool displayWarningIfNotFound = true) where T : Component
    {
        if(go == null) 
        {
            DebugHelper.LogError("Couldn't get component on a null game object");

            return default(T);
        }
		
        T comp = go.GetComponent<T>();
		
        if (comp == null && displayWarningIfNotFound)

            DebugHelper.LogWarning("Couldn't get component of type " + typeof(T) + " on GameObject : " + go.name);
		
        return comp;
    }

    /// <summary>
    /// Destroys all children of the GameObject
    /// </summary>
    public static void DestroyChildren(this GameObject gameObject)
    {
        if(gameObject == null)
        {
            DebugHelper.LogError("Can't destroy children on a null game object");

            return;
        }
        
        foreach(Transform child in gameObject.transform)
            Object.Destroy(child.gameObject);
    }

    /// <summary>
    /// Deactivates all children except a children at a specified target transform
    /// </summary>
    /// <param name="childToKeep">A <see cref="GameObject"/> containing the Transform of the children that must not be deactivated</param>
    public static void DeactivateAllChildrenExcept(this GameObject parent, GameObject childToKeep)
    {
        foreach(Transform child in parent.transform)
        {
            bool isActive = child.gameObject == childToKeep;

            child.gameObject.SetActive(isActive);
        }
    }

    /// <summary>
    /// Deactivate all children recursively
    /// </summary>
    /// <param name="parent">Parent.</param>
    public static void DeactiveAllChildren(this GameObject parent)
    {
        SetGameObjectActiveRecursively(parent, false);
    }

    /// <summary>
    /// Activate all children recursively
    /// </summary>
    /// <param name="parent">Parent.</param>
    public static void ActivateAllChildren(this GameObject parent)
    {
        SetGameObjectActiveRecursively(parent, true);
    }

    /// <summary>
    /// Set the isActive property of a GameObject and all its children recursively
    /// </summary>
    public static void SetGameObjectActiveRecursively(this GameObject parent, bool isActive)
    {
        // Activate parent
        parent.SetActive(isActive);

        // Iterate through children to
        foreach(Transform child in parent.transform)
        {
            // I said iterate recursively!!
            SetGameObjectActiveRecursively(child.gameObject, isActive);
        }
    }

    /// <summary>
    /// Set the sortingLayer name on the GameObject SpriteRenderer component and to its children recursively
    /// </summary>
    /// <param name="sortingLayerName">The sortingLayer name</param>
    public static void SetGameObjectSortingLayerRecursively(this GameObject parent, string sortingLayerName)
    {
        // Get spriterenderer
        SpriteRenderer spr = parent.SafeGetComponent<SpriteRenderer>(false);
        
        // if there is one : overwrite
        if (spr != null)
        {
            spr.sortingLayerName = sortingLayerName;
        }

        // Iterate through children to
        foreach(Transform child in parent.transform)
        {
            // I said iterate recursively!!
            SetGameObjectSortingLayerRecursively(child.gameObject, sortingLayerName);
        }
    }


    /// <summary>
    /// Set the sorting order in the layer in the SpriteRenderer recursively
    /// </summary>
    /// <param name="sortingOrder"></param>
    public static void SetSortingOrderRecursively(this GameObject go, int sortingOrder)
    {
        // Get spriterenderer
        SpriteRenderer spr = go.SafeGetComponent<SpriteRenderer>(false);

        // if there is one : overwrite
        if (spr != null)
            spr.sortingOrder += sortingOrder;

        // Iterate through children to
        foreach (Transform child in go.transform)
        {
            // I said iterate recursively!!
            SetSortingOrderRecursively(child.gameObject, sortingOrder);
        }
    
    }


    /// <summary>
    /// Change the alpha value of the attached sprite renderer (and its children's) 
    /// </summary>
    /// <param name="finalAlphaValue"></param>
    /// <param name="duration"></param>
    /// <param name="excludeTag"></param>
    public static void FadeSpriteRenderersRecursively(this GameObject go, float finalAlphaValue, float duration, string excludeTag = null)
    {
        // Get spriterenderer
        SpriteRenderer spr = go.SafeGetComponent<SpriteRenderer>(false);
         
        // if there is one : overwrite
        if (spr != null && go.tag != excludeTag)
        {
            spr.DOFade(finalAlphaValue, duration);
        }

        // Iterate through children to
        foreach (Transform child in go.transform)
        {
            // I said iterate recursively!!
            FadeSpriteRenderersRecursively(child.gameObject, finalAlphaValue, duration, excludeTag);
        }
    }

    /// <summary>
    /// Set the alpha value of the attached sprite renderer (and its children's) 
    /// </summary>
    /// <param name="alpha">Alpha.</param>
    public static void SetSpriteRenderersAlphaRecursively(this GameObject go, float alpha)
    { 
        // Get spriterenderer
        SpriteRenderer spr = go.SafeGetComponent<SpriteRenderer>(false);

        // if there is one : overwrite
        if (spr != null)
        {
            spr.SetAlpha(alpha);
        }

        // Iterate through children to
        foreach (Transform child in go.transform)
        {
            // I said iterate recursively!!
            SetSpriteRenderersAlphaRecursively(child.gameObject, alpha);
        }
    }


    /// <summary>
    /// Sets the layer.
    /// </summary>
    /// <param name="go">Go.</param>
    /// <param name="withChildren">If set to <c>true</c> with children.</param>
    public static void SetLayer(this GameObject go, string layerName, bool withChildren = true)
    {
        // Get the int value of the Layer
        int layer = LayerMask.NameToLayer(layerName);

		// Set layer on parent
        go.layer = layer;

		// Set layer on children
		if(withChildren)
		{
			foreach (Transform child in go.transform)
			{
                child.gameObject.SetLayer(layerName);
			}
		}
    }


    /// <summary>
    /// Changes a vertices color until color specified, duration is duration
    /// </summary>
    /// <returns>The change vertices color.</returns>
    /// <param name="go">Go.</param>
    /// <param name="endColor">End color.</param>
    /// <param name="duration">Duration.</param>
    public static IEnumerator DoChangeVerticesColor(this GameObject go, Color endColor, float duration)
    {
        Mesh mesh = go.GetComponent<MeshFilter>().mesh;
        Vector3[] vertices = mesh.vertices;
        Color[] colors = new Color[vertices.Length];
        Color[] startColors = new Color[vertices.Length];
        for (int v = 0; v < vertices.Length; v++)
        {
            if (mesh.colors.Length > v)
            {
                startColors[v] = mesh.colors[v];
            } else
            {
                startColors[v] = Color.white;
            }
        }

        float t = 0;
        while (t < 1)
        {
            for (int v = 0; v < vertices.Length; v++)
            {
                colors[v] = Color.Lerp(startColors[v], endColor, t);
            }

            mesh.colors = colors;
            t += Time.deltaTime / duration;
            yield return null;
        }

        for (int v = 0; v < vertices.Length; v++)
        {
            colors[v] = endColor;
        }
        mesh.colors = colors;
    }
}
