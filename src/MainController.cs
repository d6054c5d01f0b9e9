/*
 * Switches between the menu, quiz, tips and win panels, keeping actualPanel as the panel the
 * Escape key backs out of. Starting the quiz hands off to DataManager.loadQuestion after a short
 * delay. The level label shows the saved zero-based "Nivel" plus one.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

public class MainController : MonoBehaviour {

	public GameObject quizPanel;
	public GameObject tipsPanel;
	public GameObject winPanel;
	public GameObject menuPanel;
	public GameObject warningPopUp;
	GameObject actualPanel;
	public Text winAnswer;
	public Text playerLevel;
	public Text trofeos;
	public DataManager dataManager;
	public Answer answerManager;
	public GameObject tipButton;
	public GameObject mainController;
	public AudioClip tipSound;
	void Start () {
		actualPanel = menuPanel;
		// Appends to the label's existing text, while later updates replace the text with a space
		// and the number.
		playerLevel.text += " " + (PlayerPrefs.GetInt("Nivel") + 1).ToString();
	}
	
	// Update is called once per frame
	void Update () {
	
		if (Input.GetKeyDown(KeyCode.Escape)) 
		{
			goBack ();	
		}
	}

	public void activeTipsPanel()
	{
		// Plays the tip sound through the AudioSource on the mainController object and marks the
		// tips panel as current.
		mainController.GetComponent<AudioSource> ().clip = tipSound;
		mainController.GetComponent<AudioSource> ().Play ();
		tipsPanel.SetActive (true);
		actualPanel = tipsPanel;
	}

	public void closeTipsPanel()
	{
		tipsPanel.SetActive (false);
		trofeos.text = PlayerPrefs.GetInt("Trofeos").ToString ();
		actualPanel = quizPanel;
		closeBanner ();
	}

	public void closeBanner()
	{
		
	}

	public void activeWinPanel(string s)
	{
		winPanel.SetActive (true);
		winAnswer.text = s.ToUpper();
	}

	public void closeWinPanel()
	{
		winPanel.SetActive (false);
	}

	public void goToTrivia()
	{
		StartCoroutine(activeTrivia());
	}

	IEnumerator activeTrivia()
	{
		yield return new WaitForSeconds(0.3f);
		quizPanel.SetActive (true);
		menuPanel.SetActive (false);
		dataManager.loadQuestion ();
		actualPanel = quizPanel;
	}

	public void resetLevels()
	{
		warningPopUp.SetActive (true);
	}

	/// <summary>
	/// Confirms a reset: the level goes back to 0 (label 1) and trophies to 0.
	/// </summary>
	public void setZeroPlayerprefs()
	{
		Debug.Log ("Restar playerprefs");
		PlayerPrefs.SetInt ("Nivel",0);
		warningPopUp.SetActive (false);
		playerLevel.text = " " + (PlayerPrefs.GetInt("Nivel") + 1).ToString();
		PlayerPrefs.SetInt ("Trofeos", 0);	
	}

	public void Crespo()
	{
		Debug.Log ("Restar playerprefs");
		// With fewer than 100 loaded players, the next loadQuestion opens the win panel.
		PlayerPrefs.SetInt ("Nivel",100);
		PlayerPrefs.SetInt ("Trofeos", 200);	
	}

	public void desactiveTip(GameObject g)
	{
		g.SetActive (false);	
	}

	IEnumerator tipAnimation(){
		
		yield return new WaitForSeconds(5);
		yield return new WaitForSeconds(2);
	}

	/// <summary>
	/// Backs out one step: quiz returns to the menu and clears the answer, tips returns to the
	/// quiz, and the menu quits the app.
	/// </summary>
	void goBack(){
		if (actualPanel == quizPanel) {
			actualPanel.SetActive(false);
			actualPanel = menuPanel;
			answerManager.cleanAnswer();
			playerLevel.text = " " + (PlayerPrefs.GetInt("Nivel") + 1).ToString();
			menuPanel.SetActive(true);
		} else if (actualPanel == tipsPanel) {
			actualPanel = quizPanel;
			tipsPanel.SetActive(false);
		} else if (actualPanel == menuPanel) {
			Application.Quit ();		
		}
	}

	/// <summary>
	/// Returns to the menu, so a following Escape quits.
	/// </summary>
	public void desactiveWinPanel(GameObject g)
	{
		g.SetActive (false);
		quizPanel.SetActive (false);
		winPanel.SetActive (false);
		menuPanel.SetActive (true);
		actualPanel = menuPanel;
	}

}
