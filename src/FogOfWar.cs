/*
 * Holds the fog mask texture: LoadMask keeps a given texture or, for null, makes a size-by-size
 * mask with every pixel black.
 */
using UnityEngine;

public class FogOfWar : MonoBehaviour
{
    public Texture2D mask;
    public int size = 64;

    public void LoadMask(Texture2D texture)
    {
        if (texture == null)
            CreateNewMask();
        else
            mask = texture;
    }

    public void CreateNewMask()
    {
        mask = new Texture2D(size, size);
        Color[] pixels = new Color[size * size];
        for (int i = 0; i < pixels.Length; i++)
            pixels[i] = Color.black;
        mask.SetPixels(pixels);
        mask.Apply();
    }
}
