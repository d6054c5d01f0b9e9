using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

/// <summary>
/// The surname of the current player, typed one letter at a time into the rows of the quiz
/// panel. answer is set by DataManager, in lower case.
/// </summary>
public class Answer : MonoBehaviour {

	public string answer;
	public List<Text> rows = new List<Text>();
	public DataManager dataManager;
	public MainController mainController;
	string typed = "";

	/// <summary>
	/// Shows one empty row for each letter of the answer and hides the rest.
	/// </summary>
	public void createRows()
	{
		for (int j = 0; j < rows.Count; j++) {
			rows[j].gameObject.SetActive(j < answer.Length);
			rows[j].text = "";
		}
	}

	public void loadAnswer()
	{
		for (int j = 0; j < typed.Length; j++) {
			rows[j].text = typed[j].ToString().ToUpper();
		}
	}

	/// <summary>
	/// Called by a letter key. Once every row is full the answer is checked: right, the win panel
	/// opens and the next level loads; wrong, the rows are emptied for another try.
	/// </summary>
	public void addLetter(string letter)
	{
		if (typed.Length < answer.Length) {
			typed += letter.ToLower();
			loadAnswer();
		}
		if (typed.Length == answer.Length) {
			if (typed == answer) {
				mainController.activeWinPanel(answer);
				nextLevel();
			} else {
				cleanAnswer();
			}
		}
	}

	public void cleanAnswer()
	{
		typed = "";
		for (int j = 0; j < rows.Count; j++) {
			rows[j].text = "";
		}
	}

	/// <summary>
	/// The tips are charged once for each player, so their flags go back to "false" for the next.
	/// </summary>
	public void nextLevel()
	{
		PlayerPrefs.SetInt("Nivel", PlayerPrefs.GetInt("Nivel") + 1);
		PlayerPrefs.SetString("NameTip", "false");
		PlayerPrefs.SetString("NationalityTip", "false");
		PlayerPrefs.SetString("PositionTip", "false");
		cleanAnswer();
		dataManager.loadQuestion();
	}
}
