/*
 * Builds the object tree and the cross-references that the game's components expect to find
 * already set. Every object except "Main" goes through add, which hangs it under its parent or,
 * with no parent, lists it in panels, and records it by name in objects so the example and the
 * tests can reach it. panel creates a top-level object that starts switched off, and text and
 * tipPanel add the Text components that the scripts write to. The constructor then puts the same
 * objects into the fields of several components, so those components share one instance.
 */
using System.Collections.Generic;
using CompleteProject;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Does the Unity scene's part: creates the game's objects and fills the public fields of its
/// components. The scripts live on "Main"; every other object stands under one of the panels.
/// </summary>
public class Scene {

	public readonly GameObject main = new GameObject("Main");
	public readonly List<GameObject> panels = new List<GameObject>();
	public readonly Dictionary<string, GameObject> objects = new Dictionary<string, GameObject>();
	public readonly MainController mainController;
	public readonly DataManager dataManager;
	public readonly LanguageController languageController;
	public readonly Purchaser purchaser;
	public readonly ScreenshotController screenshotController;
	public readonly Answer answer;

	public Scene()
	{
		mainController = main.AddComponent<MainController>();
		dataManager = main.AddComponent<DataManager>();
		languageController = main.AddComponent<LanguageController>();
		purchaser = main.AddComponent<Purchaser>();
		screenshotController = main.AddComponent<ScreenshotController>();
		answer = main.AddComponent<Answer>();
		main.AddComponent<AudioSource>();

		// Created through add rather than panel, so the menu is the only top-level object that
		// starts active.
		GameObject menu = add("Menu", null);
		text("LevelLabel", menu, "Nivel");
		mainController.playerLevel = text("Level", menu);
		languageController.words = new List<Text> { text("Play", menu), text("Reset", menu), text("Title", menu) };

		GameObject quiz = panel("Quiz");
		dataManager.nivel = text("QuizLevel", quiz);
		// One Text serves three components, so whichever writes last sets the trophy count shown.
		mainController.trofeos = dataManager.trofeos = purchaser.trophies = text("Trophies", quiz);
		// As many crests as the player with the most clubs, and rows as the longest surname.
		for (int j = 0; j < 5; j++) {
			dataManager.teams.Add(add("Crest" + j, quiz).AddComponent<Image>());
			// Every crest gets a child named "Flecha", but objects keeps only the last of the
			// five, so a crest's own arrow has to be found through its transform.
			add("Flecha", dataManager.teams[j].gameObject);
		}
		for (int j = 0; j < 8; j++) {
			answer.rows.Add(text("Letter" + j, quiz));
		}
		mainController.tipButton = add("TipButton", quiz);

		GameObject tips = panel("Tips");
		dataManager.tipPanel = mainController.tipsPanel = screenshotController.tipPanel = tips;
		foreach (string button in new[] { "RateButton", "ShareButton", "DownloadButton", "NameButton", "NationalityButton" }) {
			add(button, tips).AddComponent<Button>();
		}
		dataManager.buttonDownloadApp = objects["DownloadButton"].GetComponent<Button>();

		// The child is added before the Text inside it, so where both are named "NameTip",
		// objects["NameTip"] ends up holding the Text object.
		dataManager.tipNamePanel = tipPanel("NamePanel", "NameTip", "NameTip");
		dataManager.tipNacionalityPanel = tipPanel("NationalityPanel", "NationalityTip", "NatioTip");
		// The flag hangs directly under the nationality panel, beside the tip child rather than
		// inside it.
		dataManager.nationalityImage = add("Flag", dataManager.tipNacionalityPanel).AddComponent<Image>();
		dataManager.statusPanel = tipPanel("StatusPanel", "StatusTip", "State");
		dataManager.positionPanel = tipPanel("PositionPanel", "PosTip", "Pos");
		dataManager.nextLevelAlertPanel = panel("NextLevelAlert");
		mainController.winPanel = panel("Win");
		mainController.winAnswer = text("WinAnswer", mainController.winPanel);
		dataManager.winPanel = panel("End");
		mainController.warningPopUp = panel("Warning");

		mainController.quizPanel = quiz;
		mainController.menuPanel = menu;
		mainController.dataManager = answer.dataManager = purchaser.dataManager = dataManager;
		mainController.answerManager = dataManager.answer = dataManager.answerController = answer;
		// Main itself is not in objects or panels, so this field and Scene.main are the only ways
		// to reach it.
		mainController.mainController = main;
		mainController.tipSound = new AudioClip { name = "tip" };
		dataManager.mainController = answer.mainController = mainController;
	}

	/// <summary>
	/// If a name is used twice, objects keeps only the newer object, while the older one stays in
	/// the tree.
	/// </summary>
	GameObject add(string name, GameObject parent)
	{
		GameObject g = new GameObject(name);
		if (parent == null) {
			panels.Add(g);
		} else {
			g.transform.SetParent(parent.transform);
		}
		objects[name] = g;
		return g;
	}

	GameObject panel(string name)
	{
		GameObject g = add(name, null);
		g.SetActive(false);
		return g;
	}

	Text text(string name, GameObject parent, string value = "")
	{
		Text t = add(name, parent).AddComponent<Text>();
		t.text = value;
		return t;
	}

	GameObject tipPanel(string name, string child, string textName)
	{
		GameObject g = panel(name);
		text(textName, add(child, g));
		return g;
	}
}
