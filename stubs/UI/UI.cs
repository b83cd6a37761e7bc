// Stand-in for UnityEngine.UI: the UI components keep the values set on them (text, sprite, isOn, value ...);
// nothing is laid out or drawn.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Graphic : UIBehaviour
    {
        public Color color = Color.white;

        public RectTransform rectTransform => transform as RectTransform;
    }

    public class MaskableGraphic : Graphic { }

    public class Text : MaskableGraphic
    {
        public string text = "";
        public Font font;
        public int fontSize = 14;
    }

    public class Image : MaskableGraphic
    {
        public Sprite sprite;
        public float fillAmount = 1f;
    }

    public class Selectable : UIBehaviour
    {
        public bool interactable = true;
    }

    public class Button : Selectable { }

    public class Toggle : Selectable
    {
        public bool isOn;
    }

    /// <summary>value is clamped to [minValue, maxValue] as in Unity (defaults 0 and 1).</summary>
    public class Slider : Selectable
    {
        float valueField;
        public float minValue = 0f;
        public float maxValue = 1f;

        public float value
        {
            get => valueField;
            set => valueField = Mathf.Clamp(value, minValue, maxValue);
        }
    }

    public class InputField : Selectable
    {
        public string text = "";
    }
}
