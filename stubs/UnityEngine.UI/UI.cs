// Stand-in for Unity's UI (no Unity here): graphics on RectTransforms in screen pixels, buttons
// and toggles that take clicks from the event system.
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public Color color = Color.white;
        public bool raycastTarget = true;
        public RectTransform rectTransform => transform as RectTransform;
    }

    public class Image : Graphic
    {
        public Sprite sprite;
        public float fillAmount = 1;
    }

    public class Text : Graphic
    {
        public string text = "";
        public int fontSize = 14;
        public float preferredWidth => new TextGenerator().GetPreferredWidth(text, GetGenerationSettings(Vector2.zero));
        public float preferredHeight => new TextGenerator().GetPreferredHeight(text, GetGenerationSettings(Vector2.zero));
        public TextGenerationSettings GetGenerationSettings(Vector2 extents) => new TextGenerationSettings { fontSize = fontSize };
    }

    public class Selectable : Behaviour, IPointerDownHandler, IPointerUpHandler
    {
        public bool interactable = true;
        /// <summary>
        /// Both are empty here, while Unity's Selectable changes its selection state on press and
        /// release and plays its colour, sprite or animation transition.
        /// </summary>
        public void OnPointerDown(PointerEventData eventData) { }
        public void OnPointerUp(PointerEventData eventData) { }
    }

    public class Button : Selectable, IPointerClickHandler
    {
        public class ButtonClickedEvent : UnityEvent { }

        [NonSerialized] ButtonClickedEvent clicked = new ButtonClickedEvent();
        public ButtonClickedEvent onClick => clicked;

        public void OnPointerClick(PointerEventData eventData)
        {
            if (interactable && enabled) onClick.Invoke();
        }
    }

    public class Toggle : Selectable, IPointerClickHandler
    {
        public class ToggleEvent : UnityEvent<bool> { }

        [NonSerialized] ToggleEvent changed = new ToggleEvent();
        bool state;
        public ToggleEvent onValueChanged => changed;

        public bool isOn
        {
            get => state;
            set { if (state == value) return; state = value; onValueChanged.Invoke(value); }
        }

        /// <summary>
        /// No ToggleGroup is consulted here, unlike Unity's Toggle.
        /// </summary>
        public void OnPointerClick(PointerEventData eventData)
        {
            if (interactable && enabled) isOn = !isOn;
        }
    }
}
