// Stand-in for Unity's UI module (UnityEngine.UI): the text and button components that a menu shows.
namespace UnityEngine.UI
{
    public class Text : MonoBehaviour
    {
        public string text;
        public Color color = Color.white;
    }

    public class Button : MonoBehaviour
    {
    }
}
