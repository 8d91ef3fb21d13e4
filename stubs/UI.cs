// Stand-in for the Unity engine (no Unity here): UI components (Graphic, Image, Text, Slider, GridLayoutGroup).
namespace UnityEngine.UI
{
    public class Graphic : MonoBehaviour
    {
        public Color color = Color.white;
        /// <summary>
        /// Null until set, where Unity's getter falls back to the default UI material.
        /// </summary>
        public Material material { get; set; }
        public RectTransform rectTransform => transform as RectTransform;
    }

    public class Image : Graphic
    {
        public Sprite sprite;
        float m_fillAmount = 1f;

        public float fillAmount { get => m_fillAmount; set => m_fillAmount = Mathf.Clamp01(value); }
    }

    public class Text : Graphic
    {
        public string text = "";
    }

    public class Slider : MonoBehaviour
    {
        public float minValue = 0f;
        public float maxValue = 1f;
        float m_value;

        public float value { get => m_value; set => m_value = Mathf.Clamp(value, minValue, maxValue); }
    }

    public class GridLayoutGroup : MonoBehaviour
    {
        public Vector2 spacing;
    }
}
