/*
 * Loads the player list from the Players JSON resource and drives each quiz question from it.
 * PlayerPrefs holds the shared saved state: "Nivel" is the zero-based index of the current player,
 * and "Trofeos" is the trophy balance that tips spend and that sharing or downloading add to.
 * Start shows the banner and the balance, then starts the loading coroutine. loadQuestion has to
 * run after that coroutine finishes. A purchase handled by Purchaser calls nextLevel(true) to skip
 * a level at no cost.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using Boomlagoon.JSON;
using System;
using GoogleMobileAds.Api;

public class DataManager : MonoBehaviour {

	public GameObject tipNamePanel;
	public GameObject tipNacionalityPanel;
	public Text nivel;
	public Text trofeos;
	public List<Image> teams = new List<Image>();
	/// <summary>
	/// Count of loaded players. It stays 0 until LoadTeams finishes, and loadQuestion treats any
	/// level at or past it as the end of the game.
	/// </summary>
	int totalPlayers;
	public Answer answerController;
	public string actualPlayer;
	public Answer answer;
	/// <summary>
	/// Tip costs and rewards in trophies. Costs are subtracted from "Trofeos" before a tip is
	/// shown, while tipFB and tipDownloadApp are added by shareApp and downloadNBA.
	/// </summary>
	const int tipNameCost = 80;
	const int tipNationalityCost = 20;
	const int tipVideoCost = 20;
	const int tipFB = 20;
	const int tipDownloadApp = 60;
	const int tipNextLevelCost = 200;
	const int tipPositionCost = 10;
	const int tipNBACost = 60;
	
	public Image nationalityImage;
	public GameObject winPanel;
	public MainController mainController;
	public GameObject tipPanel;
    public GameObject statusPanel;
    public GameObject positionPanel;
	public GameObject nextLevelAlertPanel;
	public Button buttonDownloadApp;
	List<Player> playersList = new List<Player>();

	List<int> usedPlayers = new List<int>();

	void Start () {
		MobileAds.Initialize("ca-app-pub-XXXXXXXXXXXXXXXX~XXXXXXXXXX");
		RequestBanner();
		trofeos.text = PlayerPrefs.GetInt("Trofeos").ToString();
		StarLoadingTeams();
	}

	void RequestBanner()
	{
		Debug.Log("Banner");
		string adUnitId = "ca-app-pub-XXXXXXXXXXXXXXXX/XXXXXXXXXX";
        BannerView bannerView = new BannerView(adUnitId, AdSize.Banner, AdPosition.Bottom);
        AdRequest request = new AdRequest.Builder().Build();
        bannerView.LoadAd(request);
	}

	// Update is called once per frame
	void Update () {
	
	}

	public void StarLoadingTeams()
	{
		StartCoroutine(LoadTeams());
	}

	IEnumerator LoadTeams()
	{
		TextAsset file = Resources.Load<TextAsset>("Players");
		// Resources.Load is synchronous, so yielding the asset only moves the parsing to the next
		// frame.
		yield return file;

		Debug.Log ("Loaded following JSON string" + file.text);
		JSONObject json = JSONObject.Parse (file.text);
		JSONArray players = json.GetArray ("Jugadores");
		Debug.Log ("Cantidad de jugadores" + players.Length);
		Debug.Log ("ARRANCO");
		for (int i = 0; i < players.Length; i++) {
			Player player = new Player();
			
			player.setName(players[i].Obj.GetString("Apellido"));
			JSONArray t = players[i].Obj.GetArray("Equipos");
			for(int j = 0; j < t.Length; j++){	
				// Array entries keep their JSON quotes in ToString, so the quotes are stripped to
				// get the bare team name, which later names a sprite under Escudos.
				player.setTeam(t[j].ToString().Replace("\"",string.Empty));
			}
			player.setNameTip(players[i].Obj.GetString("Nombre"));
			player.setNationalityTip(players[i].Obj.GetString("Nacionalidad"));

            // Status and position are stored in both languages ("State"/"Position" and
            // "Estado"/"Posicion"), and the tip methods pick one by the saved "Idioma".
            player.setTipStatus(players[i].Obj.GetString("State"));
			player.setTipPosition(players[i].Obj.GetString("Position"));
            
			player.setTipPosicion(players[i].Obj.GetString("Posicion"));
			player.setTipEstado(players[i].Obj.GetString("Estado"));
			playersList.Add(player);
		}

		// Throws if the array is empty, since the first player is read without a count check.
		actualPlayer = playersList[0].getName();
		totalPlayers = playersList.Count;
	}

	public void Back()
	{
	}

	public void Next()
	{
	}

	/// <summary>
	/// Blanks every crest slot by clearing its sprite, setting alpha to 0 and hiding its Flecha
	/// child, so slots the next player doesn't use stay empty.
	/// </summary>
	private void cleanTeams()
	{
		for (int j = 0; j < teams.Count; j++) {
			teams[j].overrideSprite = null;
			Color c = teams[j].color;
			c.a = 0;
			teams[j].color = c;
			teams[j].transform.Find("Flecha").gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// For level 0 the label reads 1 and playersList[0] is shown. Once the level reaches
	/// totalPlayers, the win panel opens instead.
	/// </summary>
	public void loadQuestion()
	{
		cleanTeams ();
		trofeos.text = PlayerPrefs.GetInt("Trofeos").ToString();
		int l = PlayerPrefs.GetInt("Nivel");
		if ( l < totalPlayers) {
			nivel.text = (l + 1).ToString();
			Player p = playersList [l];
			actualPlayer = p.getName ();
			answer.answer = actualPlayer.ToLower();
			// Fills one crest slot per team in file order, so teams needs at least as many Images
			// as the player has teams. Each filled slot shows its arrow except the last: with 3
			// teams, arrows show on slots 0 and 1 and slot 2's is hidden again.
			for (int j = 0; j < p.getTeamLength (); j++) {
				teams [j].overrideSprite = Resources.Load<Sprite> ("Escudos/" + p.getTeams (j));
				teams [j].transform.Find ("Flecha").gameObject.SetActive (true);
				Color c = teams [j].color;
				c.a = 255;
				teams[j].color = c;
				if ( j == p.getTeamLength () - 1) {
					teams [j].transform.Find ("Flecha").gameObject.SetActive (false);
				}
			}
			answer.createRows ();
			answer.loadAnswer ();
		} 
		else {
			Debug.Log ("NO HAY MAS JUGADORES");
			winPanel.SetActive(true);
		}
	}

	/// <summary>
	/// Costs 80 trophies the first time, so 100 trophies drop to 20 and "NameTip" is saved as true.
	/// Once the flag is set, the tip is shown again for free; with fewer than 80 trophies and no
	/// flag, nothing happens.
	/// </summary>
	public void activeNameTip(Button b)
	{
		if (PlayerPrefs.GetInt("Trofeos") >= tipNameCost && PlayerPrefs.GetString("NameTip") != "true") {
			PlayerPrefs.SetInt("Trofeos", PlayerPrefs.GetInt("Trofeos") - tipNameCost);
			trofeos.text = PlayerPrefs.GetInt("Trofeos").ToString();
			tipNamePanel.transform.Find("NameTip").Find("NameTip").gameObject.GetComponent<Text>().text = playersList [PlayerPrefs.GetInt ("Nivel")].getTipName();
			tipNamePanel.SetActive(true);
			PlayerPrefs.SetString("NameTip","true");
		} else if (PlayerPrefs.GetString("NameTip") == "true") {
			tipNamePanel.transform.Find("NameTip").Find("NameTip").gameObject.GetComponent<Text>().text = playersList [PlayerPrefs.GetInt ("Nivel")].getTipName();
			tipNamePanel.SetActive(true);
		}
		
	}

	/// <summary>
	/// Follows the same charge-once pattern at 20 trophies, and also loads the flag sprite from
	/// Banderas named by the nationality.
	/// </summary>
	public void activeNationalityTip(Button b)
	{
		if (PlayerPrefs.GetInt("Trofeos") >= tipNationalityCost && PlayerPrefs.GetString("NationalityTip") != "true") {
			PlayerPrefs.SetInt("Trofeos", PlayerPrefs.GetInt("Trofeos") - tipNationalityCost);
			trofeos.text = PlayerPrefs.GetInt("Trofeos").ToString();
			tipNacionalityPanel.transform.Find("NationalityTip").Find("NatioTip").gameObject.GetComponent<Text>().text = playersList [PlayerPrefs.GetInt ("Nivel")].getTipNationality();
			tipNacionalityPanel.SetActive(true);
			nationalityImage.overrideSprite = Resources.Load<Sprite>("Banderas/" + playersList [PlayerPrefs.GetInt ("Nivel")].getTipNationality());
			PlayerPrefs.SetString("NationalityTip","true");
		} else if (PlayerPrefs.GetString("NationalityTip") == "true") {
			tipNacionalityPanel.transform.Find("NationalityTip").Find("NatioTip").gameObject.GetComponent<Text>().text = playersList [PlayerPrefs.GetInt ("Nivel")].getTipNationality();
			tipNacionalityPanel.SetActive(true);
			nationalityImage.overrideSprite = Resources.Load<Sprite>("Banderas/" + playersList [PlayerPrefs.GetInt ("Nivel")].getTipNationality());
		}

	}

	/// <summary>
	/// Opens this app's store page, saves "Rate" and disables the button, with no change in
	/// trophies.
	/// </summary>
	public void rate(Button b)
	{

		Application.OpenURL("http://play.google.com/store/apps/details?id=" + Application.identifier);
		PlayerPrefs.SetString("Rate","true");
		b.interactable = false;
	}

	/// <summary>
	/// The store link is URI-escaped into the share page address, and 20 trophies are added as soon
	/// as the page opens.
	/// </summary>
	public void shareApp(Button b){
		string url = "https://www.facebook.com/sharer/sharer.php?u=" + Uri.EscapeUriString ("http://play.google.com/store/apps/details?id=" + Application.identifier);
		Application.OpenURL(url);
		PlayerPrefs.SetInt("Trofeos",PlayerPrefs.GetInt("Trofeos") + tipFB);
		PlayerPrefs.SetString("ShareApp","true");
		b.interactable = false;
	}

    /// <summary>
    /// With purchase false, the skip costs 200 trophies and does nothing below that balance; with
    /// purchase true, as ProcessPurchase passes it, there is no charge. Both paths close the alert
    /// and tip panels and hand off to answerController.nextLevel.
    /// </summary>
    public void nextLevel(bool purchase = false)
    {
        if (!purchase)
        {
            if (PlayerPrefs.GetInt("Trofeos") >= tipNextLevelCost)
            {
				nextLevelAlertPanel.SetActive(false);
                PlayerPrefs.SetInt("Trofeos", PlayerPrefs.GetInt("Trofeos") - tipNextLevelCost);
                trofeos.text = PlayerPrefs.GetInt("Trofeos").ToString();
                tipPanel.SetActive(false);
                answerController.nextLevel();
            }
        }
        else
        {
			nextLevelAlertPanel.SetActive(false);
            tipPanel.SetActive(false);
            answerController.nextLevel();
        }
    }

	public void activeNextLevelAlert()
	{
		nextLevelAlertPanel.SetActive(true);
	}

	/// <summary>
	/// A free tip that shows the Spanish status when "Idioma" is "Espanol" and the English one
	/// otherwise.
	/// </summary>
	public void playerStatusTip(){
		if (PlayerPrefs.GetString ("Idioma") == "Espanol") {
			statusPanel.transform.Find("StatusTip").Find("State").gameObject.GetComponent<Text>().text = playersList[PlayerPrefs.GetInt ("Nivel")].getTipEstado();
		} else {
			statusPanel.transform.Find("StatusTip").Find("State").gameObject.GetComponent<Text>().text = playersList[PlayerPrefs.GetInt ("Nivel")].getTipStatus();
		}
		statusPanel.SetActive(true);
	}

	/// <summary>
	/// Costs 10 trophies, charged once under the "PositionTip" flag like the other tips, with the
	/// text language following "Idioma".
	/// </summary>
	public void playerPositionTip(){
		if (PlayerPrefs.GetInt("Trofeos") >= tipPositionCost && PlayerPrefs.GetString("PositionTip") != "true") {
			PlayerPrefs.SetInt("Trofeos", PlayerPrefs.GetInt("Trofeos") - tipPositionCost);
			trofeos.text = PlayerPrefs.GetInt("Trofeos").ToString();

			if (PlayerPrefs.GetString ("Idioma") == "Espanol") {
				positionPanel.transform.Find("PosTip").Find("Pos").gameObject.GetComponent<Text>().text = playersList[PlayerPrefs.GetInt ("Nivel")].getTipPosicion();
			} else {
				positionPanel.transform.Find("PosTip").Find("Pos").gameObject.GetComponent<Text>().text = playersList[PlayerPrefs.GetInt ("Nivel")].getTipPos();	
			}
			positionPanel.SetActive(true);
			PlayerPrefs.SetString("PositionTip","true");
		} else if (PlayerPrefs.GetString("PositionTip") == "true") {
			if (PlayerPrefs.GetString ("Idioma") == "Espanol") {
				positionPanel.transform.Find("PosTip").Find("Pos").gameObject.GetComponent<Text>().text = playersList[PlayerPrefs.GetInt ("Nivel")].getTipPosicion();
			} else {
				positionPanel.transform.Find("PosTip").Find("Pos").gameObject.GetComponent<Text>().text = playersList[PlayerPrefs.GetInt ("Nivel")].getTipPos();
			}
			positionPanel.SetActive(true);
		}
	}

	/// <summary>
	/// Adds 60 trophies right after opening the other app's store page, then disables the button.
	/// </summary>
	public void downloadNBA(Button b)
	{
		Application.OpenURL("http://play.google.com/store/apps/details?id=com.example.otherapp");
		PlayerPrefs.SetInt("Trofeos",PlayerPrefs.GetInt("Trofeos") + tipDownloadApp);
		PlayerPrefs.SetString("DownloadNBA","true");
		b.interactable = false;
	}

	[System.Serializable]
	public class UsedPlayer{
		public int[] jugador;
	}
}
