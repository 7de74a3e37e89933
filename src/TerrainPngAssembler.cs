/*
 * On Start, copies a 12 by 12 grid of 2048-pixel tiles from Resources into one texture, then
 * encodes that texture and writes it to disk as a PNG.
 */
using UnityEngine;
using System.IO;

public class TerrainPngAssembler : MonoBehaviour {
    string mName = "Area1";
    int mWidth = 12;
    int mHeight = 12;
    int mSize = 2048;

	// Use this for initialization
	void Start () {
        // The full texture is 12 × 2048 = 24576 pixels on each side.
        Texture2D terrainPng = new Texture2D(mWidth*mSize,mHeight*mSize,TextureFormat.RGB24,false);
        for (int i = 0; i < mWidth; ++i)
        {
            for (int k = 0; k < mHeight; ++k)
            {

                // Tile names join mName with the grid indices; for example, i=3 and k=5 loads
                // "Area1_x3_y5".
                Texture2D mini = Resources.Load<Texture2D>(mName + "_x" + i + "_y" + k);
                // Tile i,k lands at pixel offset (i×2048, k×2048), and each tile's pixel array
                // must hold exactly 2048 × 2048 pixels to fill its block.
                terrainPng.SetPixels(i * mSize, k * mSize, mSize, mSize, mini.GetPixels());
            }
        }

        terrainPng.Apply();

        byte[] bytes = terrainPng.EncodeToPNG();
        File.WriteAllBytes("D:\\island10.png", bytes);
	}
}
