// Builds the scene, starts it as Unity would, then takes one command a line from standard input:
// "Component.method [arg]" calls that public method of the component on "Main", as a button's
// OnClick would, and "Escape" presses the back key. After each, the screen is printed.
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

Scene scene = new Scene();
Engine.Start();
Engine.RunUntilIdle();
show();
string line;
while (!Engine.quit && (line = Console.ReadLine()) != null) {
	string[] words = line.Trim().Split(' ', 2);
	string[] call = words[0].Split('.');
	try {
		if (words[0] == "Escape") {
			Engine.PressKey(KeyCode.Escape);
		} else {
			Component component = scene.main.GetComponent(call[0]);
			MethodInfo method = component.GetType().GetMethod(call[1]);
			method.Invoke(component, method.GetParameters().Select(p => argument(p, words.Length > 1 ? words[1] : null)).ToArray());
		}
		Engine.RunUntilIdle();
	} catch (Exception e) {
		Console.WriteLine("Can't do \"" + line + "\": " + (e.InnerException ?? e).Message);
	}
	show();
}
Console.WriteLine(Engine.quit ? "The game has quit." : "End of input.");

object argument(ParameterInfo p, string arg)
{
	if (arg == null) {
		return p.DefaultValue;
	}
	if (p.ParameterType == typeof(int)) {
		return int.Parse(arg);
	}
	if (p.ParameterType == typeof(GameObject)) {
		return scene.objects[arg];
	}
	return p.ParameterType == typeof(Button) ? scene.objects[arg].GetComponent<Button>() : arg;
}

void show()
{
	Console.WriteLine("--- screen");
	foreach (GameObject panel in scene.panels) {
		showObject(panel, 0);
	}
	Console.WriteLine("---");
}

void showObject(GameObject g, int depth)
{
	if (!g.activeSelf) {
		return;
	}
	Text text = g.GetComponent<Text>();
	Image image = g.GetComponent<Image>();
	Button button = g.GetComponent<Button>();
	string shown = null;
	if (text != null) {
		shown = ": \"" + text.text + "\"";
	} else if (image != null && image.color.a > 0) {
		shown = ": image " + (image.overrideSprite == null ? "none" : image.overrideSprite.name) + (g.transform.Find("Flecha")?.gameObject.activeSelf == true ? ", arrow" : "");
	} else if (button != null && !button.interactable) {
		shown = ": not interactable";
	}
	if (depth == 0 || shown != null) {
		Console.WriteLine(new string(' ', 2 * depth) + g.name + shown);
	}
	for (int i = 0; i < g.transform.childCount; i++) {
		showObject(g.transform.GetChild(i).gameObject, depth + 1);
	}
}
