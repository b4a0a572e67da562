// Stand-in for the plug-in that saves the screen to the phone's photo album: there is no rendered picture and no
// album here, so it waits a frame, as a capture does, and logs what it would save.
using System.Collections;
using UnityEngine;

public static class ScreenshotManager
{
    public static IEnumerator Save(string fileName, string albumName, bool callback)
    {
        yield return null;
        Debug.Log("Saved " + fileName + " to album " + albumName);
    }
}
