// Stand-in for UnityEngine.Events (UnityAction, UnityEvent<T0>), UnityEngine.EventSystems (UIBehaviour,
// EventSystem) and UnityEngine.UI (Graphic, Text, Image, Selectable, Button, Toggle, Slider, InputField).
// The widgets hold their values and raise their events; nothing is drawn.
using System;
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

    /// <summary>Listeners added at run time; a clone gets none, as in Unity.</summary>
    [Serializable]
    public class UnityEvent<T0>
    {
        [NonSerialized] readonly List<UnityAction<T0>> calls = new List<UnityAction<T0>>();
        public void AddListener(UnityAction<T0> call) { calls.Add(call); }
        public void Invoke(T0 arg0) { foreach (UnityAction<T0> call in calls.ToArray()) call(arg0); }
    }
}

namespace UnityEngine.EventSystems
{
    public abstract class UIBehaviour : MonoBehaviour { }

    /// <summary>current is the last enabled one; the pointer-over-UI state comes from StandIn.PointerOverUI.</summary>
    public class EventSystem : UIBehaviour
    {
        public static EventSystem current { get; set; }

        void OnEnable() { current = this; }
        void OnDisable() { if (current == this) current = null; }

        public bool IsPointerOverGameObject(int pointerId) { return StandIn.PointerOverUI; }
    }
}

namespace UnityEngine.UI
{
    public abstract class Graphic : UIBehaviour
    {
        public virtual Color color { get; set; } = Color.white;
        public virtual bool raycastTarget { get; set; } = true;
    }

    public abstract class MaskableGraphic : Graphic { }

    public class Text : MaskableGraphic
    {
        string value = "";
        /// <summary>Never null: null is kept as "".</summary>
        public virtual string text { get { return value; } set { this.value = value ?? ""; } }
    }

    public class Image : MaskableGraphic { }

    public class Selectable : UIBehaviour
    {
        public bool interactable { get; set; } = true;
    }

    public class Button : Selectable { }

    public class Toggle : Selectable
    {
        bool on;
        public UnityEvent<bool> onValueChanged { get; set; } = new UnityEvent<bool>();

        /// <summary>A change raises onValueChanged.</summary>
        public bool isOn
        {
            get { return on; }
            set { if (on == value) return; on = value; onValueChanged.Invoke(value); }
        }
    }

    public class Slider : Selectable
    {
        float low, high = 1f, current;
        bool whole;
        public UnityEvent<float> onValueChanged { get; set; } = new UnityEvent<float>();

        public float minValue { get { return low; } set { if (low == value) return; low = value; Set(current); } }
        public float maxValue { get { return high; } set { if (high == value) return; high = value; Set(current); } }
        public bool wholeNumbers { get { return whole; } set { if (whole == value) return; whole = value; Set(current); } }

        /// <summary>Clamped to minValue..maxValue, rounded for wholeNumbers; a change raises onValueChanged.</summary>
        public float value { get { return current; } set { Set(value); } }

        void Set(float input)
        {
            float v = Mathf.Clamp(input, low, high);
            if (whole) v = Mathf.Round(v);
            if (v == current) return;
            current = v;
            onValueChanged.Invoke(v);
        }
    }

    public class InputField : Selectable
    {
        string value = "";
        public UnityEvent<string> onEndEdit { get; set; } = new UnityEvent<string>();
        public string text { get { return value; } set { this.value = value ?? ""; } }
    }
}
