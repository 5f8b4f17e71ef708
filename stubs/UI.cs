// Stand-in for the Unity engine's UI packages (UnityEngine.Events, UnityEngine.UI,
// UnityEngine.EventSystems, TextMeshPro): controls hold their values and fire their events when a
// value changes; nothing is drawn.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T>(T arg);

    public class UnityEvent
    {
        readonly List<UnityAction> listeners = new List<UnityAction>();
        public void AddListener(UnityAction call) => listeners.Add(call);
        public void Invoke() { foreach (UnityAction call in listeners.ToList()) call(); }
    }

    public class UnityEvent<T>
    {
        readonly List<UnityAction<T>> listeners = new List<UnityAction<T>>();
        public void AddListener(UnityAction<T> call) => listeners.Add(call);
        public void Invoke(T arg) { foreach (UnityAction<T> call in listeners.ToList()) call(arg); }
    }
}

namespace UnityEngine.EventSystems
{
    public class EventSystem : MonoBehaviour
    {
        public static EventSystem current => FindObjectsOfType<EventSystem>().FirstOrDefault();
        // Nothing is drawn, so the selection has no effect.
        public void SetSelectedGameObject(GameObject selected) { }
    }

    public class PointerEventData
    {
        public PointerEventData(EventSystem eventSystem) { }
    }

    public interface IPointerEnterHandler { void OnPointerEnter(PointerEventData eventData); }
    public interface IPointerExitHandler { void OnPointerExit(PointerEventData eventData); }
}

namespace UnityEngine.UI
{
    public struct ColorBlock
    {
        public Color normalColor;
        public Color pressedColor;
        public static ColorBlock defaultColorBlock => new ColorBlock { normalColor = Color.white, pressedColor = new Color(0.78f, 0.78f, 0.78f) };
    }

    public class Selectable : MonoBehaviour
    {
        public ColorBlock colors = ColorBlock.defaultColorBlock;
    }

    public class Button : Selectable
    {
        public UnityEvent onClick = new UnityEvent();
    }

    public class Slider : Selectable
    {
        float current;
        public UnityEvent<float> onValueChanged = new UnityEvent<float>();
        /// <summary>
        /// This stub stores any number, whereas Unity's Slider clamps value to its
        /// minValue..maxValue range (0 to 1 by default) and rounds it when wholeNumbers is set.
        /// </summary>
        public float value
        {
            get => current;
            set { if (current == value) return; current = value; onValueChanged.Invoke(value); }
        }
    }

    public class Toggle : Selectable
    {
        bool current;
        public UnityEvent<bool> onValueChanged = new UnityEvent<bool>();
        public bool isOn
        {
            get => current;
            set { if (current == value) return; current = value; onValueChanged.Invoke(value); }
        }
    }

    public class InputField : Selectable
    {
        string current = "";
        public UnityEvent<string> onValueChanged = new UnityEvent<string>();
        public string text
        {
            get => current;
            set { value ??= ""; if (current == value) return; current = value; onValueChanged.Invoke(value); }
        }
    }

    public class ScrollRect : MonoBehaviour
    {
        public Vector2 normalizedPosition = new Vector2(0, 1);
        public float verticalNormalizedPosition { get => normalizedPosition.y; set => normalizedPosition.y = value; }
    }

    public class RawImage : MonoBehaviour
    {
        public Texture texture;
    }
}

namespace TMPro
{
    public class TMP_Text : MonoBehaviour
    {
        public string text = "";
        public void SetText(string value) { text = value; }
        public void ForceMeshUpdate() { }

        // The text's size: 10 units a character across its longest line, 20 units a line.
        public Vector2 GetRenderedValues(bool onlyVisibleCharacters)
        {
            string[] lines = text.Split('\n');
            return new Vector2(lines.Max(l => l.Length) * 10, text.Length == 0 ? 0 : lines.Length * 20);
        }
    }

    public class TextMeshProUGUI : TMP_Text { }

    public class TMP_InputField : UnityEngine.UI.Selectable
    {
        /// <summary>
        /// A plain field in this stub, so setting text fires no event, whereas Unity's
        /// TMP_InputField raises onValueChanged when its text changes.
        /// </summary>
        public string text = "";
        // Nothing is drawn, so the focus has no effect.
        public void Select() { }
    }

    public class TMP_Dropdown : UnityEngine.UI.Selectable
    {
        public class OptionData
        {
            public string text;
            public OptionData(string text) { this.text = text; }
        }

        int current;
        public List<OptionData> options = new List<OptionData>();
        public UnityEvent<int> onValueChanged = new UnityEvent<int>();

        // Kept within the options, as the engine's dropdown does.
        public int value
        {
            get => current;
            set
            {
                value = Math.Max(0, Math.Min(value, options.Count - 1));
                if (current == value) return;
                current = value;
                onValueChanged.Invoke(value);
            }
        }
    }
}
