// A stand-in of Unity's UnityEngine.UI: a Text holds its string, a Button whether it can be clicked.
namespace UnityEngine.UI
{
	public class Text : Behaviour
	{
		public string text = "";
	}

	public class Button : Behaviour
	{
		public bool interactable = true;
	}
}
