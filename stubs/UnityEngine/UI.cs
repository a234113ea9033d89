// Stand-in for Unity's UI (UnityEngine.UI): the fields of the UI parts this game's scripts set.
// Nothing is drawn; the example's `show` command prints them.
namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text = "";
        public int fontSize;
    }

    public class Image : Component
    {
        public Sprite sprite;
    }

    public class Slider : Component
    {
        public float value;
    }

    public class ScrollRect : Component
    {
        public float verticalNormalizedPosition;
    }
}

// Unity's event system is only named in a using directive here.
namespace UnityEngine.EventSystems
{
}
