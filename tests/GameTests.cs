/*
 * Checks the game's rules end to end. Each test builds the example's Scene, calls component
 * methods as the buttons would, then reads back the saved data and the state of the objects. Saved
 * data is kept in a file under UNITY_PERSISTENT_DATA_PATH, so each test points that variable at
 * its own new folder, and whatever it writes with PlayerPrefs before start is what the game's
 * Start reads. The expected names and texts depend on the Resources data that the game loads.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using Xunit;

// The engine stand-in and the saved data are static: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test builds the game with the example's Scene, from empty saved data, and drives it as
/// the example does.
/// </summary>
public class GameTests
{
	/// <summary>
	/// xUnit makes a new instance for each test, so every test gets a fresh, empty folder; the
	/// folders are not deleted afterwards.
	/// </summary>
	readonly string data = Directory.CreateTempSubdirectory().FullName;

	public GameTests()
	{
		// This is set before anything touches PlayerPrefs, which reads the variable on every call.
		Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", data);
		Engine.Reset();
		// pays is static, so a test that lets the store pay would otherwise carry that into the
		// next test.
		Store.pays = false;
	}

	/// <summary>
	/// Runs Start and then every coroutine to the end, as the example does before it reads its
	/// first command.
	/// </summary>
	static Scene start()
	{
		Scene scene = new Scene();
		Engine.Start();
		Engine.RunUntilIdle();
		return scene;
	}

	static Scene play()
	{
		Scene scene = start();
		scene.mainController.goToTrivia();
		Engine.RunUntilIdle();
		return scene;
	}

	/// <summary>
	/// Calls addLetter once per character, as the letter keys do.
	/// </summary>
	static void type(Scene scene, string word)
	{
		foreach (char c in word) {
			scene.answer.addLetter(c.ToString());
		}
	}

	static string text(Scene scene, string name) => scene.objects[name].GetComponent<Text>().text;

	/// <summary>
	/// Checks activeSelf alone, so a child still reports true when it sits under an inactive panel.
	/// </summary>
	static bool active(Scene scene, string name) => scene.objects[name].activeSelf;

	[Fact]
	public void StartLoadsPlayersAndWordsAndShowsTheSavedLevelAndTrophies()
	{
		PlayerPrefs.SetInt("Trofeos", 50);
		PlayerPrefs.SetString("Idioma", "Aleman");
		Scene scene = start();

		Assert.Equal("Riquelme", scene.dataManager.actualPlayer);
		Assert.Equal(new[] { "Jugar", "Reiniciar niveles", "¿Quién es el jugador?" }, scene.languageController.words.Select(w => w.text));
		// A saved level of 0 is shown as level 1, with a leading space.
		Assert.Equal(" 1", scene.mainController.playerLevel.text);
		Assert.Equal("50", scene.dataManager.trofeos.text);
	}

	[Fact]
	public void LoadLanguageShowsTheEnglishWordsAndSavesTheChoice()
	{
		Scene scene = start();
		scene.languageController.loadLanguage(1);

		Assert.Equal(new[] { "Play", "Reset levels", "Who is the player?" }, scene.languageController.words.Select(w => w.text));
		Assert.Equal("Ingles", PlayerPrefs.GetString("Idioma"));
	}

	[Fact]
	public void GoToTriviaShowsTheCrestsAndRowsOfTheSavedLevelsPlayer()
	{
		// Level 1 is the second player, who has a six-letter surname and four clubs: the fifth
		// crest gets no sprite, and only the first three crests show an arrow.
		PlayerPrefs.SetInt("Nivel", 1);
		Scene scene = play();

		Assert.True(active(scene, "Quiz"));
		Assert.False(active(scene, "Menu"));
		Assert.Equal("2", scene.dataManager.nivel.text);
		Assert.Equal(new[] { "Escudos/Cannes", "Escudos/Bordeaux", "Escudos/Juventus", "Escudos/RealMadrid", null }, scene.dataManager.teams.Select(t => t.overrideSprite?.name));
		Assert.Equal(new[] { true, true, true, false, false }, scene.dataManager.teams.Select(t => t.transform.Find("Flecha").gameObject.activeSelf));
		Assert.Equal(6, scene.answer.rows.Count(r => r.gameObject.activeSelf));
	}

	[Fact]
	public void AWrongAnswerEmptiesTheRowsAndTheRightOneMovesToTheNextPlayer()
	{
		// The flags are set to "true" first, so the right answer visibly resets them to "false".
		PlayerPrefs.SetString("NameTip", "true");
		PlayerPrefs.SetString("NationalityTip", "true");
		PlayerPrefs.SetString("PositionTip", "true");
		Scene scene = play();
		type(scene, "ri");
		Assert.Equal(new[] { "R", "I", "" }, scene.answer.rows.Take(3).Select(r => r.text));

		// With "ri" already typed, this fills all eight rows with "riquelmx", which is wrong, so
		// the rows empty and the level stays 0.
		type(scene, "quelmx");
		Assert.All(scene.answer.rows, r => Assert.Equal("", r.text));
		Assert.Equal(0, PlayerPrefs.GetInt("Nivel"));
		Assert.False(active(scene, "Win"));

		// The right answer opens Win with the surname in upper case, saves level 1 and loads the
		// next player.
		type(scene, "riquelme");
		Assert.True(active(scene, "Win"));
		Assert.Equal("RIQUELME", text(scene, "WinAnswer"));
		Assert.Equal(1, PlayerPrefs.GetInt("Nivel"));
		Assert.Equal("2", scene.dataManager.nivel.text);
		Assert.Equal("zidane", scene.answer.answer);
		Assert.Equal(new[] { "false", "false", "false" }, new[] { "NameTip", "NationalityTip", "PositionTip" }.Select(PlayerPrefs.GetString));
	}

	[Fact]
	public void AfterTheLastPlayerTheEndPanelShows()
	{
		// This saved level lies past the last player.
		PlayerPrefs.SetInt("Nivel", 4);
		Scene scene = play();

		Assert.True(active(scene, "End"));
	}

	[Fact]
	public void TheNameTipNeedsItsTrophiesAndIsChargedOnce()
	{
		// 79 is one short of the name tip's price of 80 (160 - 80), so nothing opens and nothing
		// is charged.
		PlayerPrefs.SetInt("Trofeos", 79);
		Scene scene = start();
		Button button = scene.objects["NameButton"].GetComponent<Button>();
		scene.dataManager.activeNameTip(button);
		Assert.False(active(scene, "NamePanel"));
		Assert.Equal(79, PlayerPrefs.GetInt("Trofeos"));

		PlayerPrefs.SetInt("Trofeos", 160);
		scene.dataManager.activeNameTip(button);
		Assert.True(active(scene, "NamePanel"));
		Assert.Equal("Juan Román", text(scene, "NameTip"));
		Assert.Equal(80, PlayerPrefs.GetInt("Trofeos"));

		// Closing the tip and opening it again for the same player costs nothing more.
		scene.mainController.desactiveTip(scene.objects["NamePanel"]);
		scene.dataManager.activeNameTip(button);
		Assert.True(active(scene, "NamePanel"));
		Assert.Equal(80, PlayerPrefs.GetInt("Trofeos"));
	}

	[Fact]
	public void TheOtherTipsShowTheFlagAndUseTheSavedLanguage()
	{
		// 30 trophies pay for the nationality and position tips together, leaving 0; the status
		// tip still shows after that, in the language saved at the moment of the call.
		PlayerPrefs.SetInt("Trofeos", 30);
		PlayerPrefs.SetString("Idioma", "Ingles");
		Scene scene = start();
		scene.dataManager.activeNationalityTip(null);
		Assert.Equal("Argentina", text(scene, "NatioTip"));
		Assert.Equal("Banderas/Argentina", scene.dataManager.nationalityImage.overrideSprite.name);

		scene.dataManager.playerPositionTip();
		Assert.Equal("Midfielder", text(scene, "Pos"));
		Assert.Equal(0, PlayerPrefs.GetInt("Trofeos"));

		PlayerPrefs.SetString("Idioma", "Espanol");
		scene.dataManager.playerStatusTip();
		Assert.Equal("Retirado", text(scene, "State"));
	}

	[Fact]
	public void SkippingALevelTakes200Trophies()
	{
		// This is one below the 200 needed to skip, so nextLevel leaves the alert open and the
		// level at 0.
		PlayerPrefs.SetInt("Trofeos", 199);
		Scene scene = play();
		scene.dataManager.activeNextLevelAlert();
		scene.dataManager.nextLevel();
		Assert.True(active(scene, "NextLevelAlert"));
		Assert.Equal(0, PlayerPrefs.GetInt("Nivel"));

		// Exactly 200 skips the level and leaves 0 trophies.
		PlayerPrefs.SetInt("Trofeos", 200);
		scene.dataManager.nextLevel();
		Assert.False(active(scene, "NextLevelAlert"));
		Assert.Equal(1, PlayerPrefs.GetInt("Nivel"));
		Assert.Equal("0", scene.dataManager.trofeos.text);
	}

	[Fact]
	public void TheLevelSkipIsBoughtOnlyWhenTheStorePays()
	{
		PlayerPrefs.SetInt("Trofeos", 50);
		Scene scene = play();
		// The store declines while pays is false, so the level does not change.
		scene.purchaser.BuyConsumableNextLevel();
		Assert.Equal(0, PlayerPrefs.GetInt("Nivel"));

		Store.pays = true;
		scene.purchaser.BuyConsumableNextLevel();
		Assert.Equal(1, PlayerPrefs.GetInt("Nivel"));
		// The skip is paid with money, so the level moves and the 50 trophies are untouched.
		Assert.Equal(50, PlayerPrefs.GetInt("Trofeos"));

		// A product id that the purchaser does not sell is still reported as Complete and changes
		// nothing.
		Assert.Equal(PurchaseProcessingResult.Complete, scene.purchaser.ProcessPurchase(new PurchaseEventArgs(new Product("9"))));
		Assert.Equal(1, PlayerPrefs.GetInt("Nivel"));
	}

	[Fact]
	public void SharingAndDownloadingEarnTrophiesAndDisableTheirButtons()
	{
		Scene scene = start();
		Button share = scene.objects["ShareButton"].GetComponent<Button>();
		scene.dataManager.shareApp(share);
		Assert.Equal(20, PlayerPrefs.GetInt("Trofeos"));
		Assert.False(share.interactable);

		scene.dataManager.downloadNBA(scene.dataManager.buttonDownloadApp);
		// Sharing earns 20 and downloading 60 more, 80 in all, and each action switches its own
		// button off.
		Assert.Equal(80, PlayerPrefs.GetInt("Trofeos"));
		Assert.False(scene.dataManager.buttonDownloadApp.interactable);
	}

	[Fact]
	public void AScreenshotIsSavedAndSharedForFiveTrophies()
	{
		PlayerPrefs.SetInt("Trofeos", 4);
		Scene scene = play();
		scene.screenshotController.TakePicturePressed();
		Engine.RunUntilIdle();
		// The stub screenshot is written into data, so counting .jpeg files shows whether one was
		// taken; 4 trophies are one short of the price.
		Assert.Empty(Directory.GetFiles(data, "*.jpeg"));
		Assert.Equal(4, PlayerPrefs.GetInt("Trofeos"));

		PlayerPrefs.SetInt("Trofeos", 5);
		scene.screenshotController.TakePicturePressed();
		Engine.RunUntilIdle();
		// 5 trophies pay for exactly one screenshot.
		Assert.Single(Directory.GetFiles(data, "*.jpeg"));
		Assert.Equal(0, PlayerPrefs.GetInt("Trofeos"));

		// Calling askFriend with no trophies left charges nothing.
		scene.screenshotController.askFriend();
		Engine.RunUntilIdle();
		Assert.Equal(0, PlayerPrefs.GetInt("Trofeos"));
	}

	[Fact]
	public void TheBackKeyGoesFromTipsToQuizToMenuAndThenQuits()
	{
		Scene scene = play();
		scene.mainController.activeTipsPanel();
		// Each press runs one frame, whose Update sees the key; this first press closes Tips and
		// goes back to Quiz.
		Engine.PressKey(KeyCode.Escape);
		Assert.False(active(scene, "Tips"));
		Assert.True(active(scene, "Quiz"));

		type(scene, "ri");
		// From the quiz, back goes to the menu and also clears the letters typed so far.
		Engine.PressKey(KeyCode.Escape);
		Assert.True(active(scene, "Menu"));
		Assert.False(active(scene, "Quiz"));
		Assert.All(scene.answer.rows, r => Assert.Equal("", r.text));
		Assert.False(Engine.quit);

		// From the menu, back quits the game.
		Engine.PressKey(KeyCode.Escape);
		Assert.True(Engine.quit);
	}

	[Fact]
	public void SetZeroPlayerprefsResetsLevelAndTrophiesAndKeepsTheTipFlags()
	{
		PlayerPrefs.SetInt("Nivel", 2);
		PlayerPrefs.SetInt("Trofeos", 90);
		PlayerPrefs.SetString("NameTip", "true");
		Scene scene = start();
		// resetLevels only asks, through the Warning panel; setZeroPlayerprefs is what does the
		// reset.
		scene.mainController.resetLevels();
		Assert.True(active(scene, "Warning"));

		scene.mainController.setZeroPlayerprefs();
		Assert.False(active(scene, "Warning"));
		Assert.Equal(0, PlayerPrefs.GetInt("Nivel"));
		Assert.Equal(0, PlayerPrefs.GetInt("Trofeos"));
		// The tip flags are kept through the reset.
		Assert.Equal("true", PlayerPrefs.GetString("NameTip"));
	}
}
