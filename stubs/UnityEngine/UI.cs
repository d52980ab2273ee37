// Stand-in of the Unity engine's UI (not Unity itself): the controls that src/ and example/ use.
// Setting a value from code fires nothing; example/ calls the handler that a scene wires.

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text = "";
        public int fontSize = 14;
        public Color color = new Color(1, 1, 1, 1);
    }

    public class Image : Behaviour
    {
    }

    public class Button : Behaviour
    {
        /// <summary>Stand-in only: the button the last Select chose.</summary>
        public static Button selected;

        public void Select()
        {
            selected = this;
        }
    }

    public class Slider : Behaviour
    {
        public float value;
        public bool interactable = true;
    }

    public class Toggle : Behaviour
    {
        public bool isOn;
    }

    public class InputField : Behaviour
    {
        public string text = "";
    }
}
