// Stand-in for Unity's UI module (UnityEngine.UI): the widgets keep the values the game sets;
// nothing is drawn.
namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text = "";
        public RectTransform rectTransform { get { return transform as RectTransform; } }
    }

    public class Image : Behaviour
    {
        public float fillAmount = 1;
        public Sprite sprite;
    }

    public class ScrollRect : Behaviour
    {
        public float verticalNormalizedPosition, horizontalNormalizedPosition;
    }

    public class Button : Behaviour
    {
        public bool interactable = true;
    }
}
