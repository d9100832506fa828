// A plain stand-in of the Unity engine for running these scripts here: UI components as plain
// holders, with no layout and no drawing. Not the engine.
namespace UnityEngine.UI
{
    [RequireComponent(typeof(RectTransform))]
    public class Graphic : MonoBehaviour
    {
        public RectTransform rectTransform => (RectTransform)transform;
    }

    public class RawImage : Graphic
    {
        public Texture texture;
    }

    public class Image : Graphic
    {
    }

    public class Text : Graphic
    {
    }

    public class Button : MonoBehaviour
    {
    }

    public class Mask : MonoBehaviour
    {
    }

    public class GridLayoutGroup : MonoBehaviour
    {
    }

    public class ScrollRect : MonoBehaviour
    {
    }
}
