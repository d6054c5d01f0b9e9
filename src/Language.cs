/*
 * Holds one language's name and its ordered list of UI words.
 */
using UnityEngine;
using UnityEngine.UI;
using Boomlagoon.JSON;
using System.Collections.Generic;

public class Language {

	public string language;
	public List<string> palabras = new List<string>();
	void Start () {
		
	}
	
	void Update () {
	
	}
}
