/*
 * Builds a new, uncompressed copy of a texture with its rows in reverse order.
 */
using UnityEngine;

public static class TextureExtensionMethods
{
    /// <summary>
    /// Flips the vertically.
    /// </summary>
    /// <returns>The vertically.</returns>
    /// <param name="original">Original.</param>
    public static Texture2D FlipVertically(this Texture2D original)
    {
        Texture2D uncompress = new Texture2D(original.width, original.height);

        var originalWidth = original.width;
        var originalheight = original.height;

        for(int i = 0; i < originalWidth; i++)
        {
            for(int j = 0; j < originalheight; j++)
            {
                // Row j moves to row height - j - 1. With height 4, row 0 becomes row 3 and row 3
                // becomes row 0.
                uncompress.SetPixel(i, originalheight - j - 1, original.GetPixel(i, j)); 
            }
        }

        // Apply uploads the SetPixel changes. The source texture must be readable for GetPixel to
        // work.
        uncompress.Apply();

        return uncompress;
    }
}
