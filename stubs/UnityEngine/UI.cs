// Stand-in for the Unity engine: UI buttons and images, their click events, and the click that
// the start sends to a button by name. It draws nothing.
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        List<UnityAction> listeners = new List<UnityAction>();

        public void AddListener(UnityAction call) { listeners.Add(call); }

        public void Invoke()
        {
            foreach (var call in listeners.ToArray())
                call();
        }
    }
}

namespace UnityEngine.UI
{
    public class Button : MonoBehaviour
    {
        public UnityEvent onClick = new UnityEvent();
    }

    public class Image : MonoBehaviour
    {
        public float fillAmount = 1f;
    }
}

namespace UnityEngine.EventSystems
{
    public static class EventSystem
    {
        /// <summary>Invokes onClick of the active button with that object name; false where none is shown.</summary>
        public static bool Click(string buttonName)
        {
            var button = Object.FindObjectsOfType<UI.Button>().FirstOrDefault(b => b.name == buttonName);
            button?.onClick.Invoke();
            return button != null;
        }
    }
}
