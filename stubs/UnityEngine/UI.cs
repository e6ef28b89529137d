// Stand-in for Unity's UnityEngine.UI (Graphic, Image, RawImage, Text, Selectable, Button, InputField, GridLayoutGroup, GraphicRaycaster): keeps state; clicks, typing and raycasts do their real work; written from the documented API.
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    [RequireComponent(typeof(RectTransform))]
    public abstract class Graphic : UIBehaviour
    {
        public Color color { get; set; } = Color.white;
        public bool raycastTarget { get; set; } = true;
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
        public string text { get => m_Text; set => m_Text = value ?? ""; }
    }

    // A selectable takes the finger's press, so that a click on it is its own even inside a parent that handles presses;
    // the stand-in draws nothing, so there is no colour transition to drive.
    public class Selectable : UIBehaviour, IPointerDownHandler
    {
        public bool interactable { get; set; } = true;
        public void OnPointerDown(PointerEventData eventData) { }
    }

    public class Button : Selectable, IPointerClickHandler
    {
        public class ButtonClickedEvent : UnityEvent { }
        public ButtonClickedEvent onClick { get; } = new ButtonClickedEvent();

        // A click (press and release on it) runs onClick while the button is active, enabled and interactable.
        public void OnPointerClick(PointerEventData eventData)
        {
            if (IsActive() && interactable) onClick.Invoke();
        }
    }

    public class InputField : Selectable
    {
        string m_Text = "";
        public string text { get => m_Text; set => m_Text = value ?? ""; }

        // Host: the phone keyboard, opened on this field, leaves `typed` in it.
        // A field that is not active, enabled and interactable can't be typed into: false.
        public bool HostType(string typed)
        {
            if (!IsActive() || !interactable) return false;
            text = typed;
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
            for (int i = hit.Count - 1; i >= 0; i--) resultAppendList.Add(new RaycastResult { gameObject = hit[i].gameObject });
        }

        static void Collect(Transform t, Vector2 p, List<Graphic> hit, bool root)
        {
            if (!t.gameObject.activeInHierarchy || (!root && t.GetComponent<GraphicRaycaster>() != null)) return;
            foreach (var g in t.gameObject.GetComponents<Graphic>()) if (g.Catches(p)) hit.Add(g);
            foreach (var child in t.kids.ToArray()) Collect(child, p, hit, false);
        }
    }
}
