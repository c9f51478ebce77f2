// Stand-in for UnityEngine.UI and UnityEngine.EventSystems (the Unity engine is not here):
// the uGUI Image and Text, and the EventSystem that knows the object last tapped.
namespace UnityEngine.UI
{
    public class Image : Behaviour
    {
        public Color color = Color.white;
        public Sprite sprite;
    }

    public class Text : Behaviour
    {
        public string text = "";
    }
}

namespace UnityEngine.EventSystems
{
    public class EventSystem : MonoBehaviour
    {
        public static EventSystem current;
        GameObject selected;

        public GameObject currentSelectedGameObject => selected;

        /// <summary>
        /// Only stores the object, unlike Unity, which also sends deselect and select events to the
        /// old and new objects.
        /// </summary>
        public void SetSelectedGameObject(GameObject selected) { this.selected = selected; }

        void Awake()
        {
            current = this;
        }
    }
}
