// Stand-in for Unity: the UI components (UnityEngine.UI) that the scripts set and read. Nothing is drawn.
namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public Color color = Color.white;
        public bool raycastTarget = true;
    }

    public class Text : Graphic
    {
        public string text = "";
    }

    public class Image : Graphic
    {
        public Sprite sprite;
    }

    public class InputField : Behaviour
    {
        /// <summary>The Text that shows what is typed.</summary>
        public Text textComponent;
        string tekst = "";

        public string text
        {
            get => tekst;
            set
            {
                tekst = value ?? "";
                if (textComponent) textComponent.text = tekst;
            }
        }
    }
}
