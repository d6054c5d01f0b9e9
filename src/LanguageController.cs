/*
 * Reads UI word lists per language from the Idiomas JSON resource and writes them into the words
 * Text fields, pairing words[j] with the j-th word of the chosen language. Index 0 is Spanish and
 * index 1 English, matching the saved "Idioma".
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using Boomlagoon.JSON;

public class LanguageController : MonoBehaviour {

	public List<Text> words;
	public Text text;
	List<Language> languages = new List<Language>();
	/// <summary>
	/// Both coroutines start together, and loadDefaultLanguage waits 0.1 s so that LoadLanguage has
	/// filled languages first. A missing or unknown "Idioma" falls back to index 0.
	/// </summary>
	void Start () {
		StartCoroutine(LoadLanguage());
		if (PlayerPrefs.GetString ("Idioma") == "Espanol") {
			StartCoroutine(loadDefaultLanguage(0));
		}else if(PlayerPrefs.GetString ("Idioma") == "Ingles"){
			StartCoroutine(loadDefaultLanguage(1));
		}else{
			StartCoroutine (loadDefaultLanguage(0));
		}
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	IEnumerator LoadLanguage()
	{
		Debug.Log ("loading file");
		TextAsset file = Resources.Load<TextAsset>("Idiomas");
		yield return file;
		
		Debug.Log ("Loaded following JSON string" + file.text);
		JSONObject json = JSONObject.Parse (file.text);
		JSONArray ls = json.GetArray ("Idiomas");
		Debug.Log ("Cantidad de idiomas" + ls.Length);
		
		for (int j = 0; j < ls.Length; j++){
			Language l = new Language();
			l.language = ls[j].Obj.GetString("Idioma");
			JSONArray w = ls[j].Obj.GetArray("Palabras");
			Debug.Log("CANTIDAD DE PALABRAS: " + w.Length);
			for(int i = 0; i < w.Length; i++){
				l.palabras.Add(w[i].ToString());
			}
			languages.Add(l);
		}
	}

	/// <summary>
	/// Saves the choice for 0 or 1 and applies it at once. Each language needs at least words.Count
	/// words, and the quotes left by the JSON ToString are stripped.
	/// </summary>
	public void loadLanguage(int i){
		if (i == 0) {
			Debug.Log("IDIOMA: Español");
			PlayerPrefs.SetString("Idioma","Espanol");
		} else if(i == 1){
			Debug.Log("IDIOMA: Ingles");
			PlayerPrefs.SetString("Idioma","Ingles");
		}
		for(int j = 0; j < words.Count; j++){
			words[j].text = languages[i].palabras[j].ToString().Replace("\"",string.Empty);
			
		}

	}
	IEnumerator loadDefaultLanguage(int i){
		yield return new WaitForSeconds(0.1f);
		for(int j = 0; j < words.Count; j++){
			words[j].text = languages[i].palabras[j].ToString().Replace("\"",string.Empty);
			
		}
	}
}
