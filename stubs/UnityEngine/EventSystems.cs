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
        public virtual bool IsActive() => isActiveAndEnabled;
    }

    public class BaseEventData
    {
        internal readonly EventSystem eventSystem;
        public BaseEventData(EventSystem eventSystem) { this.eventSystem = eventSystem; }
    }

    public class PointerEventData : BaseEventData
    {
        public enum InputButton { Left = 0, Right = 1, Middle = 2 }
        public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }
        public Vector2 position { get; set; }
        public Vector2 delta { get; set; }
        public Vector2 pressPosition { get; set; }
        public InputButton button { get; set; } = InputButton.Left;
        public int pointerId { get; set; }
        public GameObject pointerEnter { get; set; }
        public GameObject pointerPress { get; set; }
        public GameObject rawPointerPress { get; set; }
        public GameObject pointerDrag { get; set; }
        public RaycastResult pointerCurrentRaycast { get; set; }
        public RaycastResult pointerPressRaycast { get; set; }
        public List<GameObject> hovered = new List<GameObject>();
        public bool eligibleForClick { get; set; }
        public bool dragging { get; set; }
    }

    public struct RaycastResult
    {
        public GameObject gameObject { get; set; }
        public BaseRaycaster module;
        public float distance;
        public int index;
        public int depth;
        public Vector3 worldPosition;
        public Vector2 screenPosition;
        public bool isValid => module != null && gameObject != null;
        public override string ToString() => gameObject ? gameObject.name : "(none)";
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
            if (!Physics.Raycast(cam.ScreenPointToRay(new Vector3(p.x, p.y, 0)), out RaycastHit hit)) return;
            resultAppendList.Add(new RaycastResult { gameObject = hit.collider.gameObject, module = this, distance = hit.distance,
                worldPosition = hit.point, screenPosition = p, index = resultAppendList.Count });
        }
    }

    public class EventSystem : UIBehaviour
    {
        static EventSystem s_Current;
        public static EventSystem current
        {
            get { if (s_Current == null) s_Current = FindObjectOfType<EventSystem>(); return s_Current; }
            set { s_Current = value; }
        }
        public int pixelDragThreshold = 10;

        // The one finger is the only pointer, whatever the id.
        public bool IsPointerOverGameObject() => IsPointerOverGameObject(-1);
        public bool IsPointerOverGameObject(int pointerId) => PointerDispatch.Current?.pointerEnter != null;

        public void RaycastAll(PointerEventData eventData, List<RaycastResult> raycastResults) => Cast(eventData, raycastResults);

        // All active raycasters: overlay canvases first (the one made later on top), then cameras; each caster's hits topmost first.
        internal static void Cast(PointerEventData eventData, List<RaycastResult> results)
        {
            results.Clear();
            var casters = FindObjectsOfType<BaseRaycaster>().Where(r => r != null && r.isActiveAndEnabled)
                .OrderBy(r => r.Layer).ThenByDescending(r => r.GetInstanceID()).ToList();
            var found = new List<RaycastResult>();
            foreach (var caster in casters)
            {
                found.Clear();
                caster.Raycast(eventData, found);
                if (caster.Layer > 0) found.Sort((a, b) => a.distance.CompareTo(b.distance));
                foreach (var r in found) { var x = r; x.index = results.Count; results.Add(x); }
            }
        }

        internal static void Clear() { s_Current = null; }
    }

    // The event system's work for the finger: down, up, click, enter, exit, begin drag, drag and end drag
    // to the handlers under it, as Unity's EventSystem sends them for a touch.
    internal static class PointerDispatch
    {
        static PointerEventData data;                     // the finger's pointer while it touches the screen
        internal static PointerEventData Current => data;
        internal static void Clear() { data = null; }

        internal static void Process(Vector2 pos, bool pressed, bool released)
        {
            if (pressed) data = new PointerEventData(EventSystem.current) { position = pos, pressPosition = pos };
            if (data == null) return;
            data.delta = pos - data.position;
            data.position = pos;
            var hits = new List<RaycastResult>();
            EventSystem.Cast(data, hits);
            data.pointerCurrentRaycast = hits.Count > 0 ? hits[0] : default;
            var over = data.pointerCurrentRaycast.gameObject;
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
            data.pointerPressRaycast = data.pointerCurrentRaycast;
            Hover(over);
            var press = HandlerOf<IPointerDownHandler>(over);
            if (press != null) Execute<IPointerDownHandler>(press, h => h.OnPointerDown(data));
            else press = HandlerOf<IPointerClickHandler>(over);
            data.pointerPress = press;
            data.rawPointerPress = over;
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
            data.rawPointerPress = null;
            if (data.dragging) Execute<IEndDragHandler>(data.pointerDrag, h => h.OnEndDrag(data));
            data.dragging = false;
            data.pointerDrag = null;
            Hover(null);                                   // a lifted finger leaves everything it was over
        }

        static void Drag()
        {
            if (data.pointerDrag == null) return;
            float threshold = EventSystem.current != null ? EventSystem.current.pixelDragThreshold : 10;
            float dx = data.position.x - data.pressPosition.x, dy = data.position.y - data.pressPosition.y;
            if (!data.dragging && dx * dx + dy * dy >= threshold * threshold)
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
                data.rawPointerPress = null;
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
            {
                data.hovered.Remove(t.gameObject);
                Execute<IPointerExitHandler>(t.gameObject, h => h.OnPointerExit(data));
            }
            data.pointerEnter = over;
            foreach (var t in overChain.TakeWhile(t => t != common))
            {
                data.hovered.Add(t.gameObject);
                Execute<IPointerEnterHandler>(t.gameObject, h => h.OnPointerEnter(data));
            }
        }

        static List<Transform> Chain(GameObject go)
        {
            var list = new List<Transform>();
            for (var t = go != null ? go.transform : null; t != null; t = t.parent) list.Add(t);
            return list;
        }

        static bool Handles<T>(Component c) => c is T && c != null && (c is not Behaviour b || b.isActiveAndEnabled);

        // The object itself or the nearest parent with an active, enabled handler of T.
        internal static GameObject HandlerOf<T>(GameObject go)
        {
            foreach (var t in Chain(go))
                if (t.gameObject.GetComponents<Component>().Any(Handles<T>)) return t.gameObject;
            return null;
        }

        // Every active, enabled T on the object gets the event; an exception is logged and the others go on.
        internal static void Execute<T>(GameObject go, Action<T> call)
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
