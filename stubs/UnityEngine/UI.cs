// Stand-in for the Unity engine's UI: Canvas, CanvasGroup and UnityEngine.UI's graphics and controls, without drawing.
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine
{
    [RequireComponent(typeof(RectTransform))]
    public sealed class Canvas : Behaviour
    {
        public Camera worldCamera { get; set; }

        // A root canvas covers the screen.
        internal override void OnAdded()
        {
            if (!(transform.parent is RectTransform))
                ((RectTransform)transform).sizeDelta = new Vector2(Screen.width, Screen.height);
        }
    }

    public sealed class CanvasGroup : Behaviour
    {
        public float alpha { get; set; } = 1;
        public bool interactable { get; set; } = true;
        public bool blocksRaycasts { get; set; } = true;
        public bool ignoreParentGroups { get; set; }
    }
}

namespace UnityEngine.UI
{
    [RequireComponent(typeof(RectTransform))]
    public class Graphic : UIBehaviour
    {
        static Material defaultMaterial;
        Material materialValue;

        public virtual Color color { get; set; } = Color.white;

        public virtual Material material
        {
            get { return materialValue ?? (defaultMaterial ??= new Material((Shader)null) { name = "Default UI Material" }); }
            set { materialValue = value; }
        }
    }

    public class MaskableGraphic : Graphic
    {
    }

    public class Image : MaskableGraphic
    {
        public Sprite sprite { get; set; }
    }

    public class Text : MaskableGraphic
    {
        string value = "";

        public virtual string text
        {
            get { return value; }
            set { this.value = value ?? ""; }
        }
    }

    public class Selectable : UIBehaviour
    {
        bool interactableValue = true;

        public Graphic targetGraphic { get; set; }

        public Image image
        {
            // Unity's Selectable.image only casts targetGraphic; this stub falls back to an Image
            // on the same object when targetGraphic is not one.
            get { return targetGraphic as Image ?? GetComponent<Image>(); }
            set { targetGraphic = value; }
        }

        // Like Unity, a CanvasGroup above that is not interactable disables the control.
        public virtual bool IsInteractable()
        {
            if (!interactableValue)
                return false;
            for (var t = transform; t != null; t = t.parent)
            {
                var group = t.GetComponent<CanvasGroup>();
                if (group != null && group.enabled && !group.interactable)
                    return false;
                if (group != null && group.ignoreParentGroups)
                    break;
            }
            return true;
        }
    }

    public class Button : Selectable, IPointerClickHandler
    {
        [Serializable]
        public class ButtonClickedEvent : UnityEvent
        {
        }

        public ButtonClickedEvent onClick { get; set; } = new ButtonClickedEvent();

        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (eventData.button == PointerEventData.InputButton.Left && IsActive() && IsInteractable())
                onClick.Invoke();
        }
    }

    public class Toggle : Selectable, IPointerClickHandler
    {
        [Serializable]
        public class ToggleEvent : UnityEvent<bool>
        {
        }

        bool on;

        public ToggleEvent onValueChanged { get; set; } = new ToggleEvent();

        public bool isOn
        {
            get { return on; }
            set
            {
                if (on == value)
                    return;
                on = value;
                onValueChanged.Invoke(value);
            }
        }

        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (eventData.button == PointerEventData.InputButton.Left && IsActive() && IsInteractable())
                isOn = !isOn;
        }
    }

    public class Slider : Selectable
    {
        [Serializable]
        public class SliderEvent : UnityEvent<float>
        {
        }

        float valueField;
        float max = 1;

        public SliderEvent onValueChanged { get; set; } = new SliderEvent();
        public bool wholeNumbers { get; set; }

        public float value
        {
            get { return valueField; }
            set { Set(value, true); }
        }

        void Set(float input, bool notify)
        {
            // The range is fixed at 0 to 1 here, since max stays 1 and there is no minValue or
            // maxValue to set, whereas Unity's Slider clamps to its settable minValue and
            // maxValue.
            float v = Mathf.Clamp(input, Math.Min(0, max), Math.Max(0, max));
            if (wholeNumbers)
                v = Mathf.Round(v);
            if (v == valueField)
                return;
            valueField = v;
            if (notify)
                onValueChanged.Invoke(v);
        }
    }

    [RequireComponent(typeof(RectTransform))]
    public class CanvasScaler : UIBehaviour
    {
        public float matchWidthOrHeight { get; set; }
    }
}
