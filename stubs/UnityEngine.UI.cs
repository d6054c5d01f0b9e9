// Stand-in for Unity's UI: the components that the scripts set, as plain data with no renderer.
namespace UnityEngine.UI
{
	public class Text : Component
	{
		public string text = "";
	}

	public class Image : Component
	{
		public Sprite overrideSprite;
		public Color color = new Color { a = 1 };
	}

	public class Button : Component
	{
		public bool interactable = true;
	}
}
