// Stand-in for the Unity engine's UI text and button (UnityEngine.UI): they keep their state and draw
// nothing.
namespace UnityEngine.UI {
	public class Text : Component {
		public string text;
	}

	public class Button : Component {
		public bool interactable = true;
	}
}
