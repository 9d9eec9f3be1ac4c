// Stand-in for Unity's UI (UnityEngine.UI, UnityEngine.Events) and TextMeshPro (TMPro): the
// components keep their settings, and a button's onClick runs its listeners when invoked.
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

    public class UnityEvent
    {
        private readonly List<UnityAction> _listeners = new();

        public void AddListener(UnityAction call) => _listeners.Add(call);

        public void Invoke()
        {
            foreach (var listener in _listeners.ToArray())
            {
                listener();
            }
        }
    }
}

namespace UnityEngine.UI
{
    public class Graphic : MonoBehaviour
    {
        /// <summary>
        /// Starts as all zeros, which is transparent black, here, whereas Unity's Graphic starts
        /// white.
        /// </summary>
        public Color color { get; set; }
    }

    public class Image : Graphic
    {
    }

    public class Button : MonoBehaviour
    {
        public Graphic targetGraphic { get; set; }

        /// <summary>
        /// There is no pointer input here, so onClick runs only when it is invoked directly.
        /// </summary>
        public UnityEvent onClick { get; } = new();
    }
}

namespace TMPro
{
    public enum TextAlignmentOptions
    {
        Center
    }

    public class TextMeshProUGUI : UnityEngine.UI.Graphic
    {
        public string text { get; set; }
        public bool enableWordWrapping { get; set; }
        public TextAlignmentOptions alignment { get; set; }
        public float fontSize { get; set; }
    }
}
