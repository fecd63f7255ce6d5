/*
 * Saves a screenshot under a fixed file name and later reads that file back from the persistent
 * data path as a texture.
 */
using UnityEngine;

public static class ScreenCaptureManager {

    const string imagePath = "screenshot.png";

    public static string ImagePath {
        get {
            return Application.persistentDataPath + "/" + imagePath;
        }
    }

    public static void Capture () {

        ScreenCapture.CaptureScreenshot (imagePath);

    }

    public static Texture2D GetCaptureTexture2D () {

        // Throws if no capture has been written yet.
        var bytes = System.IO.File.ReadAllBytes (ImagePath);
        var texture = new Texture2D (Screen.width, Screen.height);
        // LoadImage resizes the texture to the image's own size, so the starting size given above
        // is replaced.
        texture.LoadImage (bytes);
        return texture;
    }
}
