// Stand-in for Unity's engine: events, pointer interfaces and UI components (UnityEngine.Events, .EventSystems, .UI).
using System.Collections.Generic;
using UnityEngine.EventSystems;
using UnityEngine.Events;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);
    public delegate void UnityAction<T0, T1, T2>(T0 arg0, T1 arg1, T2 arg2);

    public class UnityEvent
    {
        private readonly List<UnityAction> calls = new List<UnityAction>();

        public void AddListener(UnityAction call)
        {
            calls.Add(call);
        }

        public void Invoke()
        {
            foreach (UnityAction call in calls.ToArray())
            {
                call();
            }
        }
    }
}

namespace UnityEngine.EventSystems
{
    public class PointerEventData
    {
    }

    public interface IPointerDownHandler
    {
        void OnPointerDown(PointerEventData eventData);
    }

    public interface IPointerUpHandler
    {
        void OnPointerUp(PointerEventData eventData);
    }

    public interface IPointerClickHandler
    {
        void OnPointerClick(PointerEventData eventData);
    }

    // 没有射线检测：指针停在最后点到的物体上，它带 Graphic 时算在 UI 上
    public class EventSystem
    {
        internal GameObject pointerOver;

        /// <summary>
        /// Always present here; Unity's EventSystem.current is null when the scene has no
        /// EventSystem.
        /// </summary>
        public static EventSystem current { get; } = new EventSystem();

        public bool IsPointerOverGameObject()
        {
            return pointerOver != null && pointerOver.activeInHierarchy && pointerOver.comps.Exists(c => c is UnityEngine.UI.Graphic);
        }
    }
}

namespace UnityEngine.UI
{
    public class Graphic : MonoBehaviour
    {
        public Color color = Color.white;
    }

    public class Image : Graphic
    {
        public Sprite sprite;
        public float fillAmount = 1f;

        internal override string shown()
        {
            return (sprite != null ? " [" + sprite.name + "]" : "") + (enabled ? "" : " (off)");
        }
    }

    public class Text : Graphic
    {
        public string text = "";

        internal override string shown()
        {
            return enabled ? " \"" + (text ?? "").Replace("\n", "\\n") + "\"" : null;
        }
    }

    // 点击时调用 onClick
    public class Button : MonoBehaviour, IPointerClickHandler
    {
        public ButtonClickedEvent onClick = new ButtonClickedEvent();

        public void OnPointerClick(PointerEventData eventData)
        {
            // Invokes onClick with no interactable check; Unity's Button ignores clicks while it
            // is not interactable, and this stub has no interactable field.
            onClick.Invoke();
        }

        public class ButtonClickedEvent : UnityEvent
        {
        }
    }

    public class Dropdown : MonoBehaviour
    {
        public List<OptionData> options = new List<OptionData>();
        public int value;

        public class OptionData
        {
            public string text;
        }
    }

    public class RectMask2D : MonoBehaviour
    {
        public Vector4 padding;
    }
}
