using System;
using System.IO;
using UnityEngine;

/// <summary>
/// Screenshots and the device's share sheet.
/// </summary>
public class NativeShareManager : SceneSingleton<NativeShareManager>
{
    /// <summary>
    /// Captures the screen to a new PNG under persistentDataPath and returns its path. The file
    /// is written at the end of the frame, so callers wait for it.
    /// </summary>
    public string MakeScreenshot()
    {
        string path = Path.Combine(Application.persistentDataPath, string.Format("screenshot_{0:yyyyMMdd_HHmmss_fff}.png", DateTime.Now));
        ScreenCapture.CaptureScreenshot(path);
        return path;
    }

    /// <summary>
    /// Hands the image and text to the share sheet; includeApplicationInfo adds the game's name
    /// to the text.
    /// </summary>
    public void ShareScreenshotShare(string path, string body, string subject = "", bool includeApplicationInfo = true)
    {
        if (includeApplicationInfo)
        {
            body = string.Format("{0}\n{1}", body, Application.productName);
        }

        ShareSheet.Share(path, body, subject);
    }
}
