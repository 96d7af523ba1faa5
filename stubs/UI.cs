// Plain stand-in for Unity UI: the values the scripts set, with no drawing.
namespace UnityEngine.UI
{
    public class Image : Component
    {
        public float fillAmount;
    }

    public class Text : Component
    {
        public int fontSize = 14;
    }
}
