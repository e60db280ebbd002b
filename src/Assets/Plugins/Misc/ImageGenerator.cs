/*
 * Editor buttons on this MonoBehaviour draw textures pixel by pixel and write them as PNG files
 * directly under Application.dataPath. Two of them build colour lookup tables with 64 levels per
 * channel, laid out in different ways, and both write DefaultLut.png, so whichever runs last wins.
 * The third draws a colour wheel split into hue wedges and rings. Each method fills the texture
 * with SetPixel, calls Apply, then encodes and writes the bytes.
 */
using System.IO;
using GalriTec.Common.Utility;
using Sirenix.OdinInspector;
using UnityEngine;

namespace GalriTec.Assets.Plugins.Misc
{
    public class ImageGenerator : MonoBehaviour
    {
        [Button]
        public void GenerateQuadLut()
        {
            // lutSize 8 gives 8*8 = 64 levels per channel, and 512 = 8 tiles of 64 pixels, so the
            // image is an 8×8 grid of 64×64 tiles.
            const int lutSize = 8;
            const int imageWidth = 512;
            var lutTexture = new Texture2D(imageWidth, imageWidth, TextureFormat.ARGB32, false, false);
            for (int i = 0; i < imageWidth; i++)
            {
                for (int j = 0; j < imageWidth; j++)
                {
                    // Red is x within the tile and green is y within the tile, both over 63; blue
                    // is the tile index (tile row * 8 + tile column) over 63. Pixel (130, 70):
                    // 130%64 = 2 gives red 2/63, 70%64 = 6 gives green 6/63, and tile 1*8 + 2 = 10
                    // gives blue 10/63.
                    lutTexture.SetPixel(i, j, new Color((i % (lutSize * lutSize)) / (lutSize * lutSize - 1.0f), 
                        (j % (lutSize * lutSize)) / (lutSize * lutSize - 1.0f), 
                        ((j / (lutSize * lutSize) * lutSize + i / (lutSize * lutSize))) / (lutSize * lutSize - 1.0f)));
                }
            }

            lutTexture.Apply();
            File.WriteAllBytes(Application.dataPath + "/DefaultLut.png", lutTexture.EncodeToPNG());

        }

        [Button]
        public void GenerateLineLut()
        {
            const int lutSize = 64;
            // Gives 64 strips, each 64 pixels wide, laid side by side in a 4096×64 image.
            const int imageWidth = lutSize * lutSize;
            const int imageHeight = lutSize;
            var lutTexture = new Texture2D(imageWidth, imageHeight, TextureFormat.ARGB32, false, false);

            for (int r = 0; r < lutSize; r++)
            {
                for (int g = 0; g < lutSize; g++)
                {
                    for (int b = 0; b < lutSize; b++)
                    {
                        // Strip r holds counter b along x and counter g along y. The colour's red
                        // channel takes b and its blue channel takes r. For r=2, b=5, g=10 the
                        // pixel is (133, 10) with colour (5/63, 10/63, 2/63).
                        lutTexture.SetPixel(r * lutSize + b, g, new Color(b / (lutSize - 1.0f), g / (lutSize - 1.0f), r / (lutSize - 1.0f)));
                    }
                }
            }

            lutTexture.Apply();
            File.WriteAllBytes(Application.dataPath + "/DefaultLut.png", lutTexture.EncodeToPNG());

        }

        [Button]
        public void GenerateColorWheel()
        {
            const int size = 1080;
            const int colorCountInRing = 12;
            const int saturationRingCount = 4;
            const int valueRingCount = 4;
            // Nine rings in total: one centre disc, four saturation rings, then four value rings
            // out to the edge.
            const int totalRingCount = saturationRingCount + valueRingCount + 1;
            Texture2D tex = new Texture2D(size, size, TextureFormat.ARGB32, false, false);

            for (int i = 0; i < size; i++)
            {
                for (int j = 0; j < size; j++)
                {
                    // Maps the pixel to [-1, 1] on both axes. The code then uses x as an angle
                    // that it divides by 2π and y as the distance from the centre.
                    Vector2 polarPos = (new Vector2(i, j) * 2 / size - Vector2.one).RectToPolar();

                    // Snaps the hue to 12 steps by rounding up. An angle of π/4 gives 0.125*12 =
                    // 1.5, which ceils to 2, so the hue is 2/12.
                    float hue = Mathf.Ceil(polarPos.x / (Mathf.PI * 2) * colorCountInRing) / colorCountInRing;
                    // The saturation band runs from radius 1/9 to 5/9. Radius 0.3 gives
                    // (0.3-0.111)/0.444 ≈ 0.425, which ceils to 2/4 = 0.5. Inside 1/9 it clamps to
                    // 0, so the centre is grey.
                    float saturation = (polarPos.y - (1f / totalRingCount)) / (saturationRingCount / (float)totalRingCount);
                    saturation = Mathf.Clamp01(saturation);
                    saturation = Mathf.Ceil(saturation * saturationRingCount) / saturationRingCount;
                    // The value band runs from radius 5/9 to 1. Radius 0.7 gives 0.325, inverted
                    // to 0.675, floored to 2/4, then lerped to 0.75. Inside 5/9 the value stays 1,
                    // and at the rim it drops to 0.5.
                    float value = (polarPos.y - ((1f + saturationRingCount) / totalRingCount)) / (valueRingCount / (float)totalRingCount);
                    value = 1 - Mathf.Clamp01(value);
                    value = Mathf.Floor(value * valueRingCount) / valueRingCount;
                    value = Mathf.Lerp(0.5f, 1, value);
                    Color color = Color.HSVToRGB(hue, saturation, value);

                    // Pixels outside the unit circle are left transparent.
                    if (polarPos.y > 1)
                    {
                        tex.SetPixel(i, j, Color.clear);
                    }
                    else if (Mathf.Abs(polarPos.x / (Mathf.PI * 2) * colorCountInRing -
                         Mathf.Round(polarPos.x / (Mathf.PI * 2) * colorCountInRing)) < 0.05f * (1f - polarPos.y))
                    {

                        tex.SetPixel(i, j, Color.clear);
                    }
                    else
                    {
                        tex.SetPixel(i, j, color);
                    }
                }
            }

            tex.Apply();
            File.WriteAllBytes(Application.dataPath + "/ColorWheel.png", tex.EncodeToPNG());

        }
    }
}
