// Stand-in for Unity's UnityEngine.EventSystems (EventSystem, PointerEventData, RaycastResult, raycasters, the pointer handler interfaces) and the event system's pointer dispatch; written from the documented behaviour.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.EventSystems
{
    public interface IEventSystemHandler { }
    public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData eventData); }
    public interface IPointerUpHandler : IEventSystemHandler { void OnPointerUp(PointerEventData eventData); }
    public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }
    public interface IPointerEnterHandler : IEventSystemHandler { void OnPointerEnter(PointerEventData eventData); }
    public interface IPointerExitHandler : IEventSystemHandler { void OnPointerExit(PointerEventData eventData); }
    public interface IBeginDragHandler : IEventSystemHandler { void OnBeginDrag(PointerEventData eventData); }
    public interface IDragHandler : IEventSystemHandler { void OnDrag(PointerEventData eventData); }
    public interface IEndDragHandler : IEventSystemHandler { void OnEndDrag(PointerEventData eventData); }

    public abstract class UIBehaviour : MonoBehaviour
    {
        public bool IsActive() => isActiveAndEnabled;
    }

    // The finger's pointer (one finger, the left button). The event system it is made for is not kept: nothing reads it.
    public class PointerEventData
    {
        public PointerEventData(EventSystem eventSystem) { }
        public Vector2 position { get; set; }
        public Vector2 delta { get; set; }
        public Vector2 pressPosition { get; set; }
        public GameObject pointerEnter { get; set; }
        public GameObject pointerPress { get; set; }
        public GameObject pointerDrag { get; set; }
        public bool eligibleForClick { get; set; }
        public bool dragging { get; set; }
    }

    public struct RaycastResult
    {
        public GameObject gameObject { get; set; }
    }

    public abstract class BaseRaycaster : UIBehaviour
    {
        public abstract void Raycast(PointerEventData eventData, List<RaycastResult> resultAppendList);
        // Screen-space overlay UI (0) lies in front of what a camera sees (1).
        internal virtual int Layer => 1;
    }

    // Casts the pointer's ray from this object's Camera into the 3D colliders; the nearest hit is the result.
    public class PhysicsRaycaster : BaseRaycaster
    {
        public override void Raycast(PointerEventData eventData, List<RaycastResult> resultAppendList)
        {
            var cam = GetComponent<Camera>();
            if (cam == null) return;
            var p = eventData.position;
            if (Physics.Raycast(cam.ScreenPointToRay(new Vector3(p.x, p.y, 0)), out RaycastHit hit))
                resultAppendList.Add(new RaycastResult { gameObject = hit.collider.gameObject });
        }
    }

    // The scene's event system; the pointer's work is done by PointerDispatch below.
    public class EventSystem : UIBehaviour { }

    // The event system's work for the finger: down, up, click, enter, exit, begin drag, drag and end drag
    // to the handlers under it, as Unity's EventSystem sends them for a touch.
    internal static class PointerDispatch
    {
        const float DragThreshold = 10f;                  // EventSystem.pixelDragThreshold's default
        static PointerEventData data;                     // the finger's pointer while it touches the screen
        internal static void Clear() { data = null; }

        // The first hit of the active raycasters: overlay canvases first (the one made later on top), then cameras
        // (each caster gives its hits topmost first).
        static GameObject TopmostUnder(PointerEventData eventData)
        {
            var casters = Object.FindObjectsOfType<BaseRaycaster>().Where(r => r.isActiveAndEnabled)
                .OrderBy(r => r.Layer).ThenByDescending(r => r.GetInstanceID());
            var found = new List<RaycastResult>();
            foreach (var caster in casters)
            {
                found.Clear();
                caster.Raycast(eventData, found);
                if (found.Count > 0) return found[0].gameObject;
            }
            return null;
        }

        internal static void Process(Vector2 pos, bool pressed, bool released)
        {
            if (pressed) data = new PointerEventData(null) { position = pos, pressPosition = pos };
            if (data == null) return;
            data.delta = pos - data.position;
            data.position = pos;
            var over = TopmostUnder(data);
            if (pressed) Press(over);
            if (released) { Release(over); data = null; return; }
            Hover(over);
            Drag();
        }

        static void Press(GameObject over)
        {
            data.eligibleForClick = true;
            data.dragging = false;
            data.delta = Vector2.zero;
            Hover(over);
            var press = HandlerOf<IPointerDownHandler>(over);
            if (press != null) Execute<IPointerDownHandler>(press, h => h.OnPointerDown(data));
            else press = HandlerOf<IPointerClickHandler>(over);
            data.pointerPress = press;
            data.pointerDrag = HandlerOf<IDragHandler>(over);
        }

        static void Release(GameObject over)
        {
            Execute<IPointerUpHandler>(data.pointerPress, h => h.OnPointerUp(data));
            var click = HandlerOf<IPointerClickHandler>(over);
            if (data.pointerPress != null && data.pointerPress == click && data.eligibleForClick)
                Execute<IPointerClickHandler>(click, h => h.OnPointerClick(data));
            data.eligibleForClick = false;
            data.pointerPress = null;
            if (data.dragging) Execute<IEndDragHandler>(data.pointerDrag, h => h.OnEndDrag(data));
            data.dragging = false;
            data.pointerDrag = null;
            Hover(null);                                   // a lifted finger leaves everything it was over
        }

        static void Drag()
        {
            if (data.pointerDrag == null) return;
            float dx = data.position.x - data.pressPosition.x, dy = data.position.y - data.pressPosition.y;
            if (!data.dragging && dx * dx + dy * dy >= DragThreshold * DragThreshold)
            {
                Execute<IBeginDragHandler>(data.pointerDrag, h => h.OnBeginDrag(data));
                data.dragging = true;
            }
            if (!data.dragging || (data.delta.x == 0 && data.delta.y == 0) || data.pointerDrag == null) return;
            if (data.pointerPress != data.pointerDrag)
            {   // dragging something other than what was pressed takes the press away: no click
                Execute<IPointerUpHandler>(data.pointerPress, h => h.OnPointerUp(data));
                data.eligibleForClick = false;
                data.pointerPress = null;
            }
            Execute<IDragHandler>(data.pointerDrag, h => h.OnDrag(data));
        }

        // Exit from the old object and its parents, enter into the new one and its parents, up to the parent they share.
        static void Hover(GameObject over)
        {
            GameObject old = data.pointerEnter;
            if (over != null && old == over) return;
            var overChain = Chain(over);
            Transform common = Chain(old).FirstOrDefault(t => overChain.Contains(t));
            foreach (var t in Chain(old).TakeWhile(t => t != common))
                Execute<IPointerExitHandler>(t.gameObject, h => h.OnPointerExit(data));
            data.pointerEnter = over;
            foreach (var t in overChain.TakeWhile(t => t != common))
                Execute<IPointerEnterHandler>(t.gameObject, h => h.OnPointerEnter(data));
        }

        static List<Transform> Chain(GameObject go)
        {
            var list = new List<Transform>();
            for (var t = go != null ? go.transform : null; t != null; t = t.parent) list.Add(t);
            return list;
        }

        static bool Handles<T>(Component c) => c is T && c != null && (c is not Behaviour b || b.isActiveAndEnabled);

        // The object itself or the nearest parent with an active, enabled handler of T.
        static GameObject HandlerOf<T>(GameObject go)
        {
            foreach (var t in Chain(go))
                if (t.gameObject.GetComponents<Component>().Any(Handles<T>)) return t.gameObject;
            return null;
        }

        // Every active, enabled T on the object gets the event; an exception is logged and the others go on.
        static void Execute<T>(GameObject go, Action<T> call)
        {
            if (go == null) return;
            foreach (var c in go.GetComponents<Component>())
            {
                if (!Handles<T>(c)) continue;
                try { call((T)(object)c); } catch (Exception e) { Debug.LogException(e); }
            }
        }
    }
}
