// Stand-in for UnityEngine.UI: the UI components keep the values set on them (text, sprite, isOn, value ...);
// nothing is laid out or drawn.
namespace UnityEngine.UI
{
    public class Graphic : MonoBehaviour
    {
        public Color color = Color.white;
    }

    public class Text : Graphic
    {
        public string text = "";
        public Font font;
        public int fontSize = 14;
    }

    public class Image : Graphic
    {
        public Sprite sprite;
    }

    public class Selectable : MonoBehaviour
    {
        public bool interactable = true;
    }

    public class Button : Selectable { }

    public class Toggle : Selectable
    {
        public bool isOn;
    }

    /// <summary>value is clamped to [0, maxValue] as in Unity (maxValue defaults to 1).</summary>
    public class Slider : Selectable
    {
        float valueField;
        public float maxValue = 1f;

        public float value
        {
            get => valueField;
            set => valueField = Mathf.Clamp(value, 0f, maxValue);
        }
    }

    public class InputField : Selectable
    {
        public string text = "";
    }
}
