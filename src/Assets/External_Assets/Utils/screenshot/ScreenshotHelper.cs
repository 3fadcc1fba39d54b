/*
 * Captures what the main camera sees as a Sprite, either at full screen size or shrunk and
 * blurred. Both methods point Camera.main at a temporary RenderTexture, render once, copy the
 * pixels into a new Texture2D through RenderTexture.active, then unhook the camera and destroy the
 * render target before wrapping the texture in a Sprite.
 */
using System.IO;
using UnityEngine;

namespace Assets.External_Assets.Utils.screenshot {
    public static class ScreenshotHelper {

        public static Sprite TakeScreenshotFullScreen() {
            int width = Screen.width;
            int height = Screen.height;
            RenderTexture renderTexture = new RenderTexture(width, height, 24, RenderTextureFormat.Default);
            // The camera is redirected before Render so the frame lands in renderTexture rather
            // than on screen; it is reset to null afterwards so later frames draw to the screen
            // again.
            Camera.main.targetTexture = renderTexture;
            Camera.main.Render();

            RenderTexture.active = renderTexture;
            Texture2D screenShot = new Texture2D(width, height, TextureFormat.RGB24, false);
            // ReadPixels copies from whatever RenderTexture.active is, so that assignment must
            // come first.
            screenShot.ReadPixels(new Rect(0, 0, width, height), 0, 0);
            screenShot.Apply();
            RenderTexture.active = null;

            Camera.main.targetTexture = null;
            RenderTexture.active = null;
            Object.Destroy(renderTexture);

            Sprite result = Sprite.Create(screenShot, new Rect(0, 0, width, height), new Vector2(0.5f, 0.5f), 1f, 0, SpriteMeshType.FullRect);
            
            return result;
        }
        
        public static Sprite TakeScreenshot(int widthSize = 200, int blurRadius = 2, int blurIterations = 2) {
            float aspectRatio = Screen.height / (float)Screen.width;
            int width = widthSize;
            // Height keeps the screen's aspect ratio: for a 1920x1080 screen and widthSize 200 it
            // is 200 * 0.5625 = 112.5, truncated to 112.
            int height = (int)(width * aspectRatio);
            RenderTexture renderTexture = new RenderTexture(width, height, 24, RenderTextureFormat.Default);
            Camera.main.targetTexture = renderTexture;
            Camera.main.Render();

            RenderTexture.active = renderTexture;
            Texture2D screenShot = new Texture2D(width, height, TextureFormat.RGB24, false);
            screenShot.ReadPixels(new Rect(0, 0, width, height), 0, 0);
            screenShot.Apply();

            LinearBlur blur = new LinearBlur();
            screenShot = blur.Blur(screenShot, blurRadius, blurIterations);
            RenderTexture.active = null;
            Camera.main.targetTexture = null;
            RenderTexture.active = null;
            Object.Destroy(renderTexture);
            blur.Dispose();
            blur = null;

            Sprite result = Sprite.Create(screenShot, new Rect(0, 0, width, height), new Vector2(0.5f, 0.5f), 1f, 0, SpriteMeshType.FullRect);
            return result;
        }
    }
}
