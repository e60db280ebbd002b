/*
 * Decodes the PNGs written by ImageGenerator with a small reader and checks sizes and chosen
 * pixels of the two LUTs and the colour wheel. Also checks that GraphicsUtility reads and clears
 * render textures while restoring RenderTexture.active. Finally it takes PoolManager's plain,
 * GameObject and component pools through reuse, parenting, clearing and teardown. EngineLoop.Step
 * advances a frame so that deferred destruction completes before the null checks.
 */
using System;
using System.Buffers.Binary;
using System.IO;
using System.IO.Compression;
using System.Text;
using GalriTec.Assets.Plugins.Misc;
using GalriTec.Common.Utility;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

public class ToolsTests
{
    /// <summary>
    /// Counts OnRecycled and DestroySelf calls so the tests can see how often the pool invoked
    /// each.
    /// </summary>
    private class Item : IPoolable
    {
        public bool IsRecycled { get; set; }
        public int Recycles, Destroys;
        public void OnRecycled() => Recycles++;
        public void DestroySelf() => Destroys++;
    }

    /// <summary>The size and the RGBA bytes (top row first) of an 8-bit RGBA PNG.</summary>
    private static (int w, int h, byte[] rgba) ReadPng(string path)
    {
        var png = File.ReadAllBytes(path);
        int w = BinaryPrimitives.ReadInt32BigEndian(png.AsSpan(16)), h = BinaryPrimitives.ReadInt32BigEndian(png.AsSpan(20));
        var idat = new MemoryStream();
        // Each chunk is a 4-byte length, a 4-byte type, the data and a 4-byte CRC, so the next
        // chunk starts 12 + len further on. Only IDAT data is kept, concatenated in order.
        for (int at = 8, len; at < png.Length; at += 12 + len)
        {
            len = BinaryPrimitives.ReadInt32BigEndian(png.AsSpan(at));
            if (Encoding.ASCII.GetString(png, at + 4, 4) == "IDAT") idat.Write(png, at + 8, len);
        }
        idat.Position = 0;
        var raw = new MemoryStream();
        // The joined IDAT bytes form one zlib stream, which inflates to rows that each begin with
        // a filter-type byte.
        new ZLibStream(idat, CompressionMode.Decompress).CopyTo(raw);
        byte[] d = raw.ToArray(), img = new byte[w * h * 4];
        // A row is s = w * 4 bytes in the image but s + 1 bytes in the raw data because of the
        // filter byte. At 4 bytes a pixel, the left neighbour is 4 bytes back.
        for (int y = 0, s = w * 4; y < h; y++)
        {
            for (int x = 0; x < s; x++)
            {
                int a = x >= 4 ? img[y * s + x - 4] : 0, b = y > 0 ? img[(y - 1) * s + x] : 0;
                // Neighbours outside the image count as 0. For Paeth, pa, pb and pc are the
                // distances of a + b - c from a, b and c.
                int c = x >= 4 && y > 0 ? img[(y - 1) * s + x - 4] : 0, pa = Math.Abs(b - c), pb = Math.Abs(a - c), pc = Math.Abs(a + b - 2 * c);
                int f = d[y * (s + 1)], paeth = pa <= pb && pa <= pc ? a : pb <= pc ? b : c;
                // Filter 0 adds nothing, 1 adds the left byte, 2 adds the byte above, 3 adds their
                // floored mean, and 4 adds the Paeth pick, which breaks ties in the order left,
                // up, up-left. The byte cast wraps the sum mod 256.
                img[y * s + x] = (byte)(d[y * (s + 1) + 1 + x] + (f == 1 ? a : f == 2 ? b : f == 3 ? (a + b) / 2 : f == 4 ? paeth : 0));
            }
        }
        return (w, h, img);
    }

    /// <summary>The pixel at texture (x, y), row 0 at the bottom.</summary>
    private static (int, int, int, int) At((int w, int h, byte[] rgba) png, int x, int y)
    {
        // PNG rows run top first, so texture row y is row h - 1 - y in the buffer. For example, y
        // = 0 in a 512-high image reads row 511.
        int i = ((png.h - 1 - y) * png.w + x) * 4;
        return (png.rgba[i], png.rgba[i + 1], png.rgba[i + 2], png.rgba[i + 3]);
    }

    [Fact]
    public void ImageGeneratorWritesPngs()
    {
        var generator = new GameObject().AddComponent<ImageGenerator>();
        string lut = Path.Combine(Application.dataPath, "DefaultLut.png"), wheel = Path.Combine(Application.dataPath, "ColorWheel.png");
        try
        {
            generator.GenerateQuadLut();
            var png = ReadPng(lut);
            // 512 × 512 holds an 8 × 8 grid of 64-pixel tiles.
            Assert.Equal((512, 512), (png.w, png.h));
            Assert.Equal((20, 40, 40, 255), At(png, 2 * 64 + 5, 64 + 10)); // tile (2, 1): r 5/63, g 10/63, b 10/63
            // The top-right pixel is the last tile's corner, with every channel at its maximum.
            Assert.Equal((255, 255, 255, 255), At(png, 511, 511));

            generator.GenerateLineLut();
            png = ReadPng(lut);
            // 4096 × 64 lays the 64 tiles side by side in one strip.
            Assert.Equal((4096, 64), (png.w, png.h));
            Assert.Equal((20, 40, 12, 255), At(png, 3 * 64 + 5, 10)); // x = r*64+b, y = g: b 5, g 10, r 3

            generator.GenerateColorWheel();
            png = ReadPng(wheel);
            Assert.Equal((1080, 1080), (png.w, png.h));
            Assert.Equal((0, 0, 0, 0), At(png, 0, 0)); // outside the wheel
            // 810 is 270 px right of the centre at 540, half the radius along the +x axis.
            Assert.Equal((0, 0, 0, 0), At(png, 810, 540)); // the gap line at hue 0
            // From the centre, dx 156 and dy 42 give a distance of about 161.6 px (0.3 of 540) at
            // an angle of about 15°.
            Assert.Equal((255, 191, 128, 255), At(png, 696, 582)); // radius 0.3 at 15°: hue 1/12, s 1/2, v 1
            // dx 469 and dy 126 give about 485.6 px (0.9 of 540), again at about 15°.
            Assert.Equal((128, 64, 0, 255), At(png, 1009, 666)); // radius 0.9 at 15°: s 1, v 1/2
        }
        finally
        {
            Object.DestroyImmediate(generator.gameObject);
            File.Delete(lut);
            File.Delete(wheel);
        }
    }

    [Fact]
    public void RenderTextureReadAndClear()
    {
        // rt is cleared to red while it is the active target. Activity then moves to other, so the
        // test can confirm that reading and clearing rt leave other active.
        RenderTexture rt = new RenderTexture(4, 2, 0), other = new RenderTexture(1, 1, 0);
        RenderTexture.active = rt;
        GL.Clear(true, true, Color.red);
        RenderTexture.active = other;
        try
        {
            var shot = GraphicsUtility.RTToTex2D(rt);
            // (3, 1) is the top-right pixel of the 4 × 2 texture.
            Assert.Equal((4, 2, Color.red), (shot.width, shot.height, shot.GetPixel(3, 1)));
            Assert.Same(other, RenderTexture.active);
            GraphicsUtility.ClearRT(rt);
            Assert.Same(other, RenderTexture.active);
            Assert.Equal(Color.clear, GraphicsUtility.RTToTex2D(rt).GetPixel(3, 1));
        }
        finally
        {
            // Leaves no render target active for the tests that follow.
            RenderTexture.active = null;
        }
    }

    [Fact]
    public void PoolsReuseAndClear()
    {
        var prefab = new GameObject("PoolPrefab");
        var compPrefab = new GameObject("PoolCompPrefab").AddComponent<SpriteRenderer>();
        try
        {
            // The factory runs only when the pool is empty. The second Get passes one that throws,
            // which proves the returned item was reused.
            var item = (Item)PoolManager.GetFromPool("TestPool", () => new Item());
            PoolManager.ReturnToPool("TestPool", item);
            // Returning an item marks it recycled and calls OnRecycled exactly once.
            Assert.True(item.IsRecycled && item.Recycles == 1);
            Assert.Same(item, PoolManager.GetFromPool("TestPool", () => throw new InvalidOperationException()));
            Assert.False(item.IsRecycled);

            var go = PoolManager.GetGoFromPool("TestPool", prefab);
            Assert.NotSame(prefab, go);
            PoolManager.ReturnGoToPool("TestPool", go);
            // A returned GameObject is deactivated, then handed back active on the next Get.
            Assert.False(go.activeSelf);
            Assert.Same(go, PoolManager.GetGoFromPool("TestPool", prefab));
            Assert.True(go.activeSelf);

            var comp = PoolManager.GetCompFromPool("TestPool", compPrefab);
            Assert.IsType<SpriteRenderer>(comp);
            Assert.NotSame(compPrefab, comp);
            PoolManager.ReturnCompToPool("TestPool", comp);
            Assert.Same(comp, PoolManager.GetCompFromPool("TestPool", compPrefab));

            PoolManager.ReturnToPool("TestPool", item);
            // go is still out of the pool at this point, so this Get creates a new GameObject,
            // inUse. The pool then holds item, go and comp.
            var inUse = PoolManager.GetGoFromPool("TestPool", prefab);
            PoolManager.ReturnGoToPool("TestPool", go);
            PoolManager.ReturnCompToPool("TestPool", comp);
            var root = PoolManager.GetRootOfPool("TestPool");
            // Pooled GameObjects are parented under the pool's root.
            Assert.Same(root, go.transform.parent);
            PoolManager.ClearPool("TestPool");
            Assert.Equal(1, item.Destroys);
            // Unity's overloaded == reports destroyed objects as null. The root still exists until
            // the next frame, and the Step after it completes the destruction.
            Assert.True(root != null);
            EngineLoop.Step();
            Assert.True(root == null && go == null && comp == null);
            // A GameObject that is out of the pool when it is cleared is left active and alive.
            Assert.True(inUse != null && inUse.activeSelf);
            Object.DestroyImmediate(inUse);
        }
        finally
        {
            // Destroys the PoolManager instance and the prefabs, then steps a frame so nothing
            // pooled lingers into other tests.
            PoolManager.DestroyInstance();
            Object.DestroyImmediate(prefab);
            Object.DestroyImmediate(compPrefab.gameObject);
            EngineLoop.Step();
        }
    }
}
