// Stand-in for Unity's UnityEngine.UI (Graphic, Image, RawImage, Text, Selectable, Button, InputField, GridLayoutGroup, GraphicRaycaster): keeps state; clicks, typing and raycasts do their real work; written from the documented API.
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    [RequireComponent(typeof(RectTransform))]
    public abstract class Graphic : UIBehaviour
    {
        public virtual Color color { get; set; } = Color.white;
        public virtual bool raycastTarget { get; set; } = true;
        public RectTransform rectTransform => transform as RectTransform;
        // Shown and catching rays, and its rectangle on the screen holds the point (a zero scale covers nothing).
        internal bool Catches(Vector2 p) => isActiveAndEnabled && raycastTarget && rectTransform != null && rectTransform.ScreenRect.Contains(p);
    }

    public class Image : Graphic
    {
        public Sprite sprite { get; set; }
    }

    public class RawImage : Graphic
    {
        public Texture texture { get; set; }
    }

    public class Text : Graphic
    {
        string m_Text = "";
        public virtual string text { get => m_Text; set => m_Text = value ?? ""; }
    }

    public class Selectable : UIBehaviour, IPointerDownHandler, IPointerUpHandler, IPointerEnterHandler, IPointerExitHandler
    {
        public bool interactable { get; set; } = true;
        public virtual bool IsInteractable() => interactable;
        // The pointer state Unity's colour transitions follow.
        protected bool isPointerInside { get; private set; }
        protected bool isPointerDown { get; private set; }
        public virtual void OnPointerDown(PointerEventData eventData) { if (eventData.button == PointerEventData.InputButton.Left) isPointerDown = true; }
        public virtual void OnPointerUp(PointerEventData eventData) { if (eventData.button == PointerEventData.InputButton.Left) isPointerDown = false; }
        public virtual void OnPointerEnter(PointerEventData eventData) { isPointerInside = true; }
        public virtual void OnPointerExit(PointerEventData eventData) { isPointerInside = false; }
    }

    public class Button : Selectable, IPointerClickHandler
    {
        public class ButtonClickedEvent : UnityEvent { }
        ButtonClickedEvent m_OnClick;
        public ButtonClickedEvent onClick { get => m_OnClick ??= new(); set => m_OnClick = value; }

        // A click (press and release on it) runs onClick while the button is active, enabled and interactable.
        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (eventData.button != PointerEventData.InputButton.Left || !IsActive() || !IsInteractable()) return;
            onClick.Invoke();
        }
    }

    public class InputField : Selectable
    {
        public class OnChangeEvent : UnityEvent<string> { }
        public class SubmitEvent : UnityEvent<string> { }
        OnChangeEvent m_OnValueChanged;
        SubmitEvent m_OnEndEdit;
        public OnChangeEvent onValueChanged { get => m_OnValueChanged ??= new(); set => m_OnValueChanged = value; }
        public SubmitEvent onEndEdit { get => m_OnEndEdit ??= new(); set => m_OnEndEdit = value; }

        string m_Text = "";
        // Setting a different text runs onValueChanged with it.
        public string text
        {
            get => m_Text;
            set { value ??= ""; if (value == m_Text) return; m_Text = value; onValueChanged.Invoke(value); }
        }

        // Host: the phone keyboard, opened on this field, leaves `typed` in it and is closed with Done (onEndEdit).
        // A field that is not active, enabled and interactable can't be typed into: false.
        public bool HostType(string typed)
        {
            if (!IsActive() || !IsInteractable()) return false;
            text = typed;
            onEndEdit.Invoke(text);
            return true;
        }
    }

    // Only held by the clothes store; the host places the cells itself (no layout is computed).
    public class GridLayoutGroup : UIBehaviour { }

    // The raycaster of the canvas on this object: the shown graphics under a screen point, topmost first
    // (later in hierarchy order is drawn on top). A child object with its own GraphicRaycaster is another canvas.
    public class GraphicRaycaster : BaseRaycaster
    {
        internal override int Layer => 0;

        public override void Raycast(PointerEventData eventData, List<RaycastResult> resultAppendList)
        {
            var hit = new List<Graphic>();
            Collect(transform, eventData.position, hit, true);
            for (int i = hit.Count - 1; i >= 0; i--)
                resultAppendList.Add(new RaycastResult { gameObject = hit[i].gameObject, module = this, depth = i,
                    index = resultAppendList.Count, screenPosition = eventData.position, worldPosition = hit[i].transform.position });
        }

        static void Collect(Transform t, Vector2 p, List<Graphic> hit, bool root)
        {
            if (!t.gameObject.activeInHierarchy || (!root && t.GetComponent<GraphicRaycaster>() != null)) return;
            foreach (var g in t.GetComponents<Graphic>()) if (g.Catches(p)) hit.Add(g);
            foreach (Transform child in t) Collect(child, p, hit, false);
        }
    }
}
