// Stand-in for Unity's EventSystem and input module (written for this project). There is no
// raycasting: the host program names the object under the pointer, and PointerInput sends the
// pointer and drag events the way Unity's input module does for a touch:
//  - enter/exit go to every object from the one under the pointer up to (not including) the first
//    parent shared with the previous one;
//  - down goes to the nearest object, from the target up, having an IPointerDownHandler (the press
//    falls back to the nearest IPointerClickHandler when there is none); up goes to the pressed
//    object; click goes to it when it is also the nearest IPointerClickHandler at release;
//  - begin drag / drag / end drag go to the nearest IDragHandler found at the press; drop goes to the
//    nearest IDropHandler from the object under the pointer at release;
//  - a component gets an event only when it is enabled on an active object.
// Input.mousePosition and mouse button 0 follow the pointer, so code polling Input sees it.
using System;
using System.Collections.Generic;

namespace UnityEngine.EventSystems
{
    public static class PointerInput
    {
        /// <summary>Number of pointer moves a Drag makes between its two objects.</summary>
        public const int DragSteps = 4;

        /// <summary>
        /// Where the pointer is when it is over an object, in screen space. By default the object's
        /// transform.position; the host may set another mapping (e.g. through a camera).
        /// </summary>
        public static Func<GameObject, Vector3> ScreenPoint = go => go.transform.position;

        static PointerEventData pointer;

        /// <summary>A tap on target: enter, down, up, click, exit. afterDown, if given, runs between down and up (e.g. a frame).</summary>
        public static void Tap(GameObject target, Action afterDown = null)
        {
            Down(target);
            afterDown?.Invoke();
            Up(target);
        }

        /// <summary>
        /// A drag from one object onto another: down on from, begin drag, DragSteps moves towards to
        /// (the pointer is over to on the last one), then up, drop on to and end drag.
        /// afterStep, if given, runs after the down and after each move (e.g. a frame).
        /// </summary>
        public static void Drag(GameObject from, GameObject to, Action afterStep = null)
        {
            CheckPointable(to, "to");
            Down(from);
            afterStep?.Invoke();
            Vector2 start = ScreenPoint(from), end = ScreenPoint(to);
            for (int i = 1; i <= DragSteps; i++)
            {
                float f = (float)i / DragSteps;
                Move(i == DragSteps ? to : from, new Vector2(Mathf.Lerp(start.x, end.x, f), Mathf.Lerp(start.y, end.y, f)));
                afterStep?.Invoke();
            }
            Up(to);
        }

        /// <summary>The pointer goes down on target (entering it first).</summary>
        public static void Down(GameObject target)
        {
            CheckPointable(target, "target");
            if (pointer != null) Up(pointer.pointerCurrentRaycast.gameObject);
            var data = new PointerEventData { button = PointerEventData.InputButton.Left };
            pointer = data;
            Vector2 at = ScreenPoint(target);
            data.position = at;
            data.delta = Vector2.zero;
            data.pointerCurrentRaycast = new RaycastResult { gameObject = target };
            Input.SetMousePosition(at);
            Input.SetMouseButton(0, true);

            data.eligibleForClick = true;
            data.dragging = false;
            data.pressPosition = at;
            ExitAndEnter(data, target);
            GameObject pressed = ExecuteHierarchy<IPointerDownHandler>(target, data, h => h.OnPointerDown(data));
            if (pressed == null) pressed = GetEventHandler<IPointerClickHandler>(target);
            data.pointerPress = pressed;
            data.pointerDrag = GetEventHandler<IDragHandler>(target);
        }

        /// <summary>While down, the pointer moves to position, over the object over: enter/exit, then begin drag and drag.</summary>
        public static void Move(GameObject over, Vector2 position)
        {
            PointerEventData data = pointer;
            if (data == null) return;
            data.delta = position - data.position;
            data.position = position;
            data.pointerCurrentRaycast = new RaycastResult { gameObject = over };
            Input.SetMousePosition(position);
            ExitAndEnter(data, over);

            if (data.pointerDrag == null) return;
            if (!data.dragging)
            {
                // The host asked for a drag, so the drag threshold counts as passed.
                Execute<IBeginDragHandler>(data.pointerDrag, data, h => h.OnBeginDrag(data));
                data.dragging = true;
            }
            if (data.pointerPress != data.pointerDrag)
            {
                if (data.pointerPress != null) Execute<IPointerUpHandler>(data.pointerPress, data, h => h.OnPointerUp(data));
                data.eligibleForClick = false;
                data.pointerPress = null;
            }
            Execute<IDragHandler>(data.pointerDrag, data, h => h.OnDrag(data));
        }

        /// <summary>The pointer is released over target: up, click or drop, end drag, exit.</summary>
        public static void Up(GameObject target)
        {
            PointerEventData data = pointer;
            if (data == null) return;
            Vector2 at = target != null ? (Vector2)ScreenPoint(target) : data.position;
            data.delta = at - data.position;
            data.position = at;
            data.pointerCurrentRaycast = new RaycastResult { gameObject = target };
            Input.SetMousePosition(at);
            Input.SetMouseButton(0, false);

            if (data.pointerPress != null) Execute<IPointerUpHandler>(data.pointerPress, data, h => h.OnPointerUp(data));
            GameObject clickHandler = GetEventHandler<IPointerClickHandler>(target);
            if (data.pointerPress != null && data.pointerPress == clickHandler && data.eligibleForClick)
                Execute<IPointerClickHandler>(data.pointerPress, data, h => h.OnPointerClick(data));
            else if (data.pointerDrag != null && data.dragging)
                ExecuteHierarchy<IDropHandler>(target, data, h => h.OnDrop(data));
            data.eligibleForClick = false;
            data.pointerPress = null;
            if (data.pointerDrag != null && data.dragging)
                Execute<IEndDragHandler>(data.pointerDrag, data, h => h.OnEndDrag(data));
            data.dragging = false;
            data.pointerDrag = null;

            // A touch leaves the screen: the pointer exits what it was over.
            ExitAndEnter(data, null);
            data.pointerEnter = null;
            pointer = null;
        }

        /// <summary>Only an active object can be under the pointer (a raycast never hits an inactive one).</summary>
        static void CheckPointable(GameObject target, string what)
        {
            if (target == null) throw new ArgumentNullException(what);
            if (!target.activeInHierarchy) throw new InvalidOperationException(target.name + " is not active, so the pointer cannot be over it");
        }

        // ---- Unity's ExecuteEvents ----

        static bool ShouldSendTo<T>(Component c) where T : class, IEventSystemHandler
        {
            if (!(c is T) || !c) return false;
            var b = c as Behaviour;
            return b == null || b.isActiveAndEnabled;
        }

        /// <summary>Sends the event to every live handler on target; true if there was one.</summary>
        static bool Execute<T>(GameObject target, PointerEventData data, Action<T> send) where T : class, IEventSystemHandler
        {
            if (!target) return false;
            var handlers = new List<T>();
            foreach (Component c in target.GetComponents<Component>())
                if (ShouldSendTo<T>(c)) handlers.Add(c as T);
            foreach (T h in handlers)
            {
                // Unity logs a handler's exception and goes on with the next one.
                try { send(h); }
                catch (Exception e) { StandIn.Report(e); }
            }
            return handlers.Count > 0;
        }

        /// <summary>Sends the event to the nearest object from root up that handles it, and returns that object.</summary>
        static GameObject ExecuteHierarchy<T>(GameObject root, PointerEventData data, Action<T> send) where T : class, IEventSystemHandler
        {
            if (!root) return null;
            for (Transform t = root.transform; t != null; t = t.parent)
                if (Execute(t.gameObject, data, send)) return t.gameObject;
            return null;
        }

        /// <summary>The nearest object from root up having a live handler of T.</summary>
        static GameObject GetEventHandler<T>(GameObject root) where T : class, IEventSystemHandler
        {
            if (!root) return null;
            for (Transform t = root.transform; t != null; t = t.parent)
                foreach (Component c in t.gameObject.GetComponents<Component>())
                    if (ShouldSendTo<T>(c)) return t.gameObject;
            return null;
        }

        /// <summary>Unity's HandlePointerExitAndEnter: exits up to the shared parent, then enters down from it.</summary>
        static void ExitAndEnter(PointerEventData data, GameObject newEnter)
        {
            if (newEnter == null || data.pointerEnter == null)
            {
                foreach (GameObject h in data.hovered.ToArray()) Execute<IPointerExitHandler>(h, data, x => x.OnPointerExit(data));
                data.hovered.Clear();
                if (newEnter == null)
                {
                    data.pointerEnter = null;
                    return;
                }
            }
            if (data.pointerEnter == newEnter && newEnter) return;

            GameObject commonRoot = CommonRoot(data.pointerEnter, newEnter);
            if (data.pointerEnter != null)
            {
                for (Transform t = data.pointerEnter.transform; t != null; t = t.parent)
                {
                    if (commonRoot != null && commonRoot.transform == t) break;
                    Execute<IPointerExitHandler>(t.gameObject, data, x => x.OnPointerExit(data));
                    data.hovered.Remove(t.gameObject);
                }
            }
            data.pointerEnter = newEnter;
            for (Transform t = newEnter.transform; t != null && t.gameObject != commonRoot; t = t.parent)
            {
                Execute<IPointerEnterHandler>(t.gameObject, data, x => x.OnPointerEnter(data));
                data.hovered.Add(t.gameObject);
            }
        }

        static GameObject CommonRoot(GameObject a, GameObject b)
        {
            if (a == null || b == null) return null;
            for (Transform ta = a.transform; ta != null; ta = ta.parent)
                for (Transform tb = b.transform; tb != null; tb = tb.parent)
                    if (ta == tb) return ta.gameObject;
            return null;
        }
    }
}
