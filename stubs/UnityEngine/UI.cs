// A plain stand-in for Unity's engine: UI events, buttons, sliders, selection and text.
using System;
using UnityEngine.Events;

namespace UnityEngine.Events
{
    public class UnityEvent
    {
        event Action listeners;

        public void AddListener(Action call) => listeners += call;
        public void Invoke() => listeners?.Invoke();
    }

    public class UnityEvent<T>
    {
        event Action<T> listeners;

        public void AddListener(Action<T> call) => listeners += call;
        public void Invoke(T arg) => listeners?.Invoke(arg);
    }
}

namespace UnityEngine.UI
{
    public class Button : MonoBehaviour
    {
        public bool interactable = true;
        public UnityEvent onClick = new UnityEvent();
    }

    public class Slider : MonoBehaviour
    {
        float current;
        public UnityEvent<float> onValueChanged = new UnityEvent<float>();

        public float value
        {
            get => current;
            set
            {
                // Always clamps to 0..1, because this slider has no minValue or maxValue, which
                // Unity's Slider uses for its range.
                if (Mathf.Clamp01(value) == current) return;
                current = Mathf.Clamp01(value);
                onValueChanged.Invoke(current);
            }
        }
    }
}

namespace UnityEngine.EventSystems
{
    public class EventSystem : MonoBehaviour
    {
        public static EventSystem current { get; private set; }
        public GameObject currentSelectedGameObject { get; private set; }

        public void SetSelectedGameObject(GameObject selected) => currentSelectedGameObject = selected;

        void Awake() => current = this;
    }
}

namespace TMPro
{
    public class TMP_Text : UnityEngine.MonoBehaviour
    {
        public string text = "";
    }
}
