/*
 * Captures the screen and offers it through the Android share sheet for 5 trophies. The capture
 * button starts two coroutines at once. CaptureScreen hides the tip panel for the grab and
 * restores it 0.2 s later, while sharePhotoFacebook waits 0.1 s and a frame end before looking for
 * a jpeg in persistent data, so the save call has already run. The trophies are taken only when
 * the chooser starts outside the editor.
 */
using System.IO;
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class ScreenshotController : MonoBehaviour {
	private bool isProcessing;
	/// <summary>
	/// Trophy cost of one share, checked before starting and again at share time.
	/// </summary>
	private const int tipShare = 5;
	public GameObject tipPanel;
	// Use this for initialization
	void Start () {

	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void OnClickScreenCaptureButton()
	{
		if (PlayerPrefs.GetInt ("Trofeos") >= tipShare) {
			StartCoroutine (CaptureScreen ());	
			StartCoroutine (sharePhotoFacebook ());
		}
	}

	public IEnumerator CaptureScreen()
	{
		tipPanel.SetActive (false);
		// Waits for rendering to finish so the saved image is a complete frame without the tip
		// panel.
		yield return new WaitForEndOfFrame();
		string imagePath = "PlayerQuiz";
		ScreenshotManager.SaveScreenshot(imagePath, "PlayerQuiz", "jpeg", new Rect());
		yield return new WaitForSeconds (0.2f);
		tipPanel.SetActive (true);
	}
	
	/// <summary>
	/// Returns a name like screen_1080x1920_ followed by the time in yyyy-MM-dd_HH-mm-ss and .png.
	/// The logged path prefixes the data path and a screens folder.
	/// </summary>
	public static string ScreenShotName() {
		Debug.Log (string.Format (Application.dataPath + "../screens/screen_{0}x{1}_{2}.png", Screen.width, Screen.height, System.DateTime.Now.ToString("yyyy-MM-dd_HH-mm-ss")));
		return string.Format("screen_{0}x{1}_{2}.png", Screen.width, Screen.height, System.DateTime.Now.ToString("yyyy-MM-dd_HH-mm-ss"));
	}

	
	/// <summary>
	/// ReadPixels copies from the active render target, so this has to run after rendering, such as
	/// at the end of a frame. The file name uses the current time with / and : removed.
	/// </summary>
	private string saveScreenshotToSDCard() {
		// create a new empty texture, same size as source
		Texture2D newTexture = new Texture2D(Screen.width,Screen.height,TextureFormat.RGB24,false);
		newTexture.ReadPixels (new Rect (0f, 0f, Screen.width, Screen.height), 0, 0, false);
		var pngBytes = newTexture.EncodeToPNG ();
		Destroy (newTexture);
		string newFilename = Path.Combine (Application.persistentDataPath, "PlayerQuiz" + System.DateTime.Now.ToString().Replace("/",string.Empty).Replace(":",string.Empty).Trim() + ".png");
		File.WriteAllBytes (newFilename, pngBytes);
		return newFilename;
	}
	/// <summary>
	/// Takes the picture preesed.
	/// </summary>
	public void TakePicturePressed()
	{
		OnClickScreenCaptureButton();

	}
	/// <summary>
	/// Show screenshot theow social prompt.
	/// </summary>
	public void askFriend()
	{
		StartCoroutine (sharePhotoFacebook ());
	}

	private IEnumerator sharePhotoFacebook()
	{
		yield return new WaitForSeconds (0.1f);
		isProcessing = true;
		yield return new WaitForEndOfFrame();

		string[] PhotoPaths = Directory.GetFiles(Application.persistentDataPath, "*.jpeg", SearchOption.TopDirectoryOnly);
		// With no jpeg present, or fewer than 5 trophies, nothing is shared and no trophies are taken.
		if (PhotoPaths.Length == 0 || PlayerPrefs.GetInt ("Trofeos") < tipShare) {
			isProcessing = false;
			yield break;
		}
		byte[] dataToSave = File.ReadAllBytes (PhotoPaths[PhotoPaths.Length - 1]); 
		// The last path in the listing is the one shared.
		string destination = PhotoPaths [PhotoPaths.Length - 1];
		
        File.WriteAllBytes(destination, dataToSave);
		if (!Application.isEditor) 
		{
			AndroidJavaClass intentClass = new AndroidJavaClass("android.content.Intent");
			AndroidJavaObject intentObject = new AndroidJavaObject("android.content.Intent");
			intentObject.Call<AndroidJavaObject>("setAction",intentClass.GetStatic<string>("ACTION_SEND"));     
			
			AndroidJavaClass uriClass = new AndroidJavaClass("android.net.Uri");   
			AndroidJavaObject uriObject = uriClass.CallStatic<AndroidJavaObject>("parse","file://" + destination);
			intentObject.Call<AndroidJavaObject>("putExtra",intentClass.GetStatic<string>("EXTRA_STREAM"), uriObject );
			intentObject.Call<AndroidJavaObject>("putExtra",intentClass.GetStatic<string>("EXTRA_SUBJECT"),"SUBJECT");
			intentObject.Call<AndroidJavaObject>("setType","image/jpeg");
			
			AndroidJavaClass unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
			AndroidJavaObject currentActivity = unity.GetStatic<AndroidJavaObject>("currentActivity");
			
			AndroidJavaObject jChooser = intentClass.CallStatic<AndroidJavaObject>("createChooser", intentObject, "Help Me");
			currentActivity.Call ("startActivity", jChooser);
			// Charged once the chooser starts, even if the user cancels it.
			PlayerPrefs.SetInt("Trofeos",PlayerPrefs.GetInt("Trofeos") - tipShare);
		}   
		isProcessing = false;
	}

}
