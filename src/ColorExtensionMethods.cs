/*
 * Extension helpers for colors: turning a Color into a hex string, and getting, setting or
 * replacing alpha on SpriteRenderer, Text, Image and RawImage. Each alpha setter copies the color,
 * changes its alpha and writes the whole color back. That is needed because color is a struct
 * property, so assigning to one of its fields in place does not compile.
 */
using UnityEngine;
using UnityEngine.UI;

public static class ColorExtensionMethods {
    //#################################
    //## STRING EXTENSIONS
    //#################################

    /// <summary>
    /// Returns hexa representation of color (Ex: "#FF00FF")
    /// </summary>
    public static string ToHex(this Color color) {
        // The cast clamps each channel to 0..1 and scales it to 0..255. Alpha is left out, so (1,
        // 0, 1, 0.5) gives "#FF00FF".
        Color32 color32 = (Color32)color;
        return "#" + color32.r.ToString("X2") + color32.g.ToString("X2") + color32.b.ToString("X2");
    }

    //#################################
    //## RENDERER, GRAPHICS, IMAGES EXTENSIONS
    //#################################

    public static float GetAlpha(this SpriteRenderer t) { return t.color.a; }
    public static void SetAlpha(this SpriteRenderer t, float alpha) {
        Color color = t.color;
        color.a = alpha;
        t.color = color;
    }
    /// <summary>
    /// Alpha defaults to 0 here, so leaving it out makes the sprite fully transparent. The Text,
    /// Image and RawImage overloads require alpha.
    /// </summary>
    public static void SetColor(this SpriteRenderer t, Color color, float alpha = 0f) {
        color.a = alpha;
        t.color = color;
    }

    //#################################
    //## COLOR GRAPHICS EXTENSIONS
    //#################################

    //---------------------------------
    // TEXT
    //---------------------------------

    public static float GetAlpha(this Text t) { return t.color.a; }
    public static void SetAlpha(this Text t, float alpha) {
        Color color = t.color;
        color.a = alpha;
        t.color = color;
    }
    /// <summary>
    /// The alpha argument always replaces whatever alpha the passed color had.
    /// </summary>
    public static void SetColor(this Text t, Color color, float alpha) {
        color.a = alpha;
        t.color = color;
    }

    //---------------------------------
    // IMAGE
    //---------------------------------

    public static float GetAlpha(this Image t) { return t.color.a; }

    public static void SetAlpha(this Image t, float alpha) {
        Color color = t.color;
        color.a = alpha;
        t.color = color;
    }
    public static void SetColor(this Image t, Color color, float alpha) {
        color.a = alpha;
        t.color = color;
    }

    //---------------------------------
    // RAW IMAGE
    //---------------------------------

    public static float GetAlpha(this RawImage t) { return t.color.a; }

    public static void SetAlpha(this RawImage t, float alpha) {
        Color color = t.color;
        color.a = alpha;
        t.color = color;
    }
    public static void SetColor(this RawImage t, Color color, float alpha) {
        color.a = alpha;
        t.color = color;
    }
}
