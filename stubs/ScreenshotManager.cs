// Stand-in for the screenshot asset, which saves what the screen shows. There is no renderer, so
// the file that it saves in Application.persistentDataPath is empty.
using System.IO;
using UnityEngine;

public static class ScreenshotManager
{
	public static void SaveScreenshot(string fileName, string albumName, string fileType, Rect screenArea)
	{
		string path = Path.Combine(Application.persistentDataPath, fileName + "." + fileType);
		File.WriteAllBytes(path, new byte[0]);
		Debug.Log("[device] saved " + path);
	}
}
