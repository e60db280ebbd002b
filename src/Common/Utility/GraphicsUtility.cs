/*
 * Copies render texture contents into a new Texture2D, or clears them. Each method makes the given
 * texture the active render target and restores the previous one afterwards.
 */
using UnityEngine;


namespace GalriTec.Common.Utility
{
    public static class GraphicsUtility
    {
        public static Texture2D RTToTex2D(RenderTexture temp)
        {
            // 获取渲染纹理的宽和高
            int width = temp.width, height = temp.height;
            // 创建一个新的Texture2D对象
            Texture2D shot = new Texture2D(width, height);
            // 设置当前渲染纹理为temp
            RenderTexture currentTexture = RenderTexture.active;
            // ReadPixels reads from whichever render texture is active, so the swap must come
            // before it.
            RenderTexture.active = temp;
            // 读取像素并将其应用到新创建的Texture2D对象中
            shot.ReadPixels(new Rect(0, 0, width, height), 0, 0);
            // Apply uploads the pixels just read so the texture can also be used for rendering.
            shot.Apply();
            // 恢复之前的活动渲染纹理
            RenderTexture.active = currentTexture;
            // 返回保存后的Texture2D对象
            return shot;
        }
        public static void ClearRT(RenderTexture toClear)
        {
            RenderTexture currentTexture = RenderTexture.active;
            RenderTexture.active = toClear;
            // Clears both depth and color, leaving the color as transparent black.
            GL.Clear(true, true, Color.clear);
            RenderTexture.active = currentTexture;
        }
    }
}
