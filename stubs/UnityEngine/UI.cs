// Stand-in for Unity's UI: texts, input fields and buttons, drawn nowhere; the host reads and clicks them.
using System;
using System.Collections.Generic;

namespace UnityEngine.UI
{
    public class Graphic : MonoBehaviour
    {
        /// <summary>
        /// Defaults to black here; Unity's Graphic starts white.
        /// </summary>
        public Color color = Color.black;
    }

    public class Text : Graphic
    {
        public string text = "";
    }

    public class InputField : MonoBehaviour
    {
        public enum ContentType { Standard, Alphanumeric }

        static InputField focused, toFocus;

        string value = "";
        public int characterLimit;
        public ContentType contentType;
        public Graphic placeholder;
        public Text textComponent;

        public string text
        {
            get { return value; }
            set
            {
                // A value set in code is stored whole here, while Unity's setter cuts it to
                // characterLimit and drops characters its content type rejects.
                this.value = value ?? "";
                if (textComponent) textComponent.text = this.value;
            }
        }

        public bool isFocused { get { return focused == this && gameObject.activeInHierarchy; } }

        public void Select() { toFocus = this; }

        public void ActivateInputField() { toFocus = this; }

        internal static void BeginFrame()
        {
            if (toFocus) focused = toFocus;
            else if (focused && !focused.gameObject.activeInHierarchy) focused = null;
            toFocus = null;
        }

        /// <summary>Host only: types into the focused field, as the keyboard would.</summary>
        public static void Type(string typed)
        {
            if (!focused || !focused.gameObject.activeInHierarchy) return;
            string result = focused.text;
            foreach (char c in typed)
            {
                if (focused.contentType == ContentType.Alphanumeric && !char.IsLetterOrDigit(c)) continue;
                if (focused.characterLimit > 0 && result.Length >= focused.characterLimit) break;
                result += c;
            }
            focused.text = result;
        }
    }

    public class Button : MonoBehaviour
    {
        public ButtonClickedEvent onClick = new ButtonClickedEvent();

        public class ButtonClickedEvent
        {
            readonly List<Action> listeners = new List<Action>();
            public void AddListener(Action call) { listeners.Add(call); }
            public void Invoke()
            {
                foreach (Action call in listeners) call();
            }
        }
    }
}
