// Stand-in for the Unity engine's UI (not Unity's code): events, graphics, buttons, input fields
// and dropdowns hold their values; layout components only hold what is set on them.
using System.Collections.Generic;

namespace UnityEngine.Events
{
    /// <summary>
    /// Unity's event and UI classes reduced to plain data holders. UnityEvent calls a snapshot of
    /// its listeners, and EventSystem scans Engine's root objects for Graphics under the mouse.
    /// </summary>
    public delegate void UnityAction();
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

    public class UnityEvent
    {
        List<UnityAction> mCalls = new List<UnityAction>();

        public void AddListener(UnityAction aCall) { mCalls.Add(aCall); }

        public void Invoke()
        {
            foreach (UnityAction call in mCalls.ToArray()) call();
        }
    }
}

namespace UnityEngine.EventSystems
{
    public class EventSystem : Behaviour
    {
        public static EventSystem current
        {
            get
            {
                foreach (GameObject root in Engine.Roots())
                    foreach (EventSystem e in root.GetComponentsInChildren<EventSystem>(false))
                        return e;
                return null;
            }
        }

        /// <summary>
        /// Whether the pointer lies on an active UI graphic that takes raycasts.
        /// </summary>
        public bool IsPointerOverGameObject()
        {
            // Also counts disabled Graphics and needs no Canvas, whereas Unity's raycast skips
            // graphics that are not active and enabled.
            foreach (GameObject root in Engine.Roots())
                foreach (UI.Graphic g in root.GetComponentsInChildren<UI.Graphic>(false))
                    if (g.raycastTarget && g.transform is RectTransform rt && RectTransformUtility.RectangleContainsScreenPoint(rt, Input.mousePosition))
                        return true;
            return false;
        }
    }
}

namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public Color color = Color.white;
        public bool raycastTarget = true;
        public Material material;
    }

    public class Image : Graphic { }

    public class Text : Graphic
    {
        public string text = "";
        public Font font;
        public int fontSize = 14;
        public bool supportRichText = true;
        public TextAnchor alignment;
        public VerticalWrapMode verticalOverflow;
        public HorizontalWrapMode horizontalOverflow;
    }

    public class Selectable : Behaviour
    {
        public bool interactable = true;
        public Image mImage;

        /// <summary>
        /// The graphic this control colours: its own Image unless another is set.
        /// </summary>
        public Image image
        {
            get { return mImage != null ? mImage : GetComponent<Image>(); }
            set { mImage = value; }
        }
    }

    public class Button : Selectable
    {
        public class ButtonClickedEvent : Events.UnityEvent { }

        public ButtonClickedEvent onClick = new ButtonClickedEvent();
    }

    public class InputField : Selectable
    {
        static InputField mFocused;

        public string text = "";

        /// <summary>
        /// True for the field that the user last typed into (the host focuses it).
        /// </summary>
        public bool isFocused { get { return mFocused == this; } }

        public void ActivateInputField() { mFocused = this; }

        public void SetTextWithoutNotify(string aText) { text = aText; }
    }

    public class Dropdown : Selectable
    {
        public class OptionData
        {
            public string text;
        }

        public List<OptionData> options = new List<OptionData>();
        int mValue;

        /// <summary>
        /// The chosen option's index, kept within the options.
        /// </summary>
        public int value
        {
            get { return mValue; }
            set { mValue = System.Math.Max(0, System.Math.Min(value, options.Count - 1)); }
        }

        public void SetValueWithoutNotify(int aValue) { value = aValue; }

        public void ClearOptions()
        {
            options.Clear();
            mValue = 0;
        }

        public void AddOptions(List<string> aOptions)
        {
            foreach (string s in aOptions)
            {
                OptionData o = new OptionData();
                o.text = s;
                options.Add(o);
            }
        }
    }

    public class CanvasScaler : Behaviour
    {
        public float scaleFactor = 1;
    }

    public class VerticalLayoutGroup : Behaviour
    {
        public RectOffset padding = new RectOffset();
        public float spacing;
        public bool childControlWidth;
        public bool childControlHeight;
        public bool childScaleWidth;
        public bool childScaleHeight;
        public bool childForceExpandWidth;
        public bool childForceExpandHeight;
        public float preferredHeight;

        /// <summary>
        /// Empty body, so preferredHeight keeps whatever was assigned, whereas Unity computes it
        /// from the children, padding and spacing.
        /// </summary>
        public void CalculateLayoutInputVertical() { }
    }

    public class LayoutElement : Behaviour
    {
        public float minHeight;
    }

    public class ContentSizeFitter : Behaviour
    {
        public enum FitMode { Unconstrained, PreferredSize }

        public FitMode horizontalFit;
        public FitMode verticalFit;
    }
}
