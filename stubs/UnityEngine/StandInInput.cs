// Stand-in for the game engine: typed input of the stand-in (click, drag, hover, type, key press) and a text view of the active UI.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace UnityEngine
{
    public static partial class StandInEngine
    {
        private const int DragFrames = 5;
        private static GameObject s_PointerEnter;

        // A click as the engine's event system sends it: pointer enter, pointer down (and OnMouseDown on a 3D object), one
        // frame with the button down (and holdSeconds more: a press), then pointer up to the object that took the down,
        // click (and OnMouseUp) and one frame with the button up. False when no active object has this path.
        public static bool Click(string path, float holdSeconds = 0f)
        {
            GameObject go = Find(path);
            if (go == null)
            {
                return false;
            }
            bool ui = go.transform is RectTransform;
            PointerEventData data = PointAt(go);
            Input.SetMouseButton(0, true);
            GameObject press = Execute<IPointerDownHandler>(go, h => h.OnPointerDown(data)) ?? Handler<IPointerClickHandler>(go);
            SendMouseMessage(go, ui, "OnMouseDown");
            RunClickFrame();
            RunSeconds(holdSeconds);
            Input.SetMouseButton(0, false);
            Send<IPointerUpHandler>(press, h => h.OnPointerUp(data));
            if (go != null && go.activeInHierarchy)
            {
                if (press == Handler<IPointerClickHandler>(go))
                {
                    Send<IPointerClickHandler>(press, h => h.OnPointerClick(data));
                }
                SendMouseMessage(go, ui, "OnMouseUp");
            }
            RunClickFrame();
            return true;
        }

        // A drag as the engine's event system sends it: pointer down on FROM, begin drag on the first drag handler from FROM
        // up (pointerDrag; the object that took the down gets its pointer up then), the pointer moved to TO over a few frames
        // with a drag each frame, then pointer up, drop (first drop handler from TO up) and end drag; no click. Another
        // button (1 right, 2 middle) only sets Input's button and moves the pointer: the stand-in's pointer events are left-button.
        // A 3D object under FROM gets OnMouseDown at the start and OnMouseUp at the end, as a real left button sends them.
        public static bool Drag(string fromPath, string toPath, int button = 0)
        {
            GameObject from = Find(fromPath), to = Find(toPath);
            if (from == null || to == null)
            {
                return false;
            }
            PointerEventData data = PointAt(from);
            Vector3 start = Input.mousePosition;
            Input.SetMouseButton(button, true);
            GameObject press = button == 0 ? Execute<IPointerDownHandler>(from, h => h.OnPointerDown(data)) : null;
            bool mouse = button == 0 && !(from.transform is RectTransform);
            SendMouseMessage(from, !mouse, "OnMouseDown");
            data.pointerDrag = button == 0 ? Handler<IDragHandler>(from) : null;
            data.dragging = data.pointerDrag != null;
            Send<IBeginDragHandler>(data.pointerDrag, h => h.OnBeginDrag(data));
            if (data.dragging && press != data.pointerDrag)
            {
                Send<IPointerUpHandler>(press, h => h.OnPointerUp(data));
                press = null;
            }
            for (int i = 1; i <= DragFrames; i++)
            {
                data.position = Input.mousePosition = Vector3.Lerp(start, ScreenPoint(to), (float)i / DragFrames);
                if (i == DragFrames)
                {
                    PointAt(to, data);
                }
                Send<IDragHandler>(data.pointerDrag, h => h.OnDrag(data));
                RunClickFrame();
            }
            Input.SetMouseButton(button, false);
            Send<IPointerUpHandler>(press, h => h.OnPointerUp(data));
            SendMouseMessage(from, !mouse, "OnMouseUp");
            if (data.dragging)
            {
                Execute<IDropHandler>(to, h => h.OnDrop(data));
                Send<IEndDragHandler>(data.pointerDrag, h => h.OnEndDrag(data));
            }
            RunClickFrame();
            return true;
        }

        // The pointer moves onto the object (pointer exit / enter), then one frame runs.
        public static bool Hover(string path)
        {
            GameObject go = Find(path);
            if (go != null)
            {
                PointAt(go);
                RunClickFrame();
            }
            return go != null;
        }

        private static Vector3 ScreenPoint(GameObject go)
        {
            Camera cam = Camera.main;
            return go.transform is RectTransform || cam == null ? go.transform.position : cam.WorldToScreenPoint(go.transform.position);
        }

        // The pointer moves onto `go`. As the engine: pointer exit to the objects left, from the previous one up to the
        // common parent, then enter to the objects reached, from `go` up to the common parent.
        private static PointerEventData PointAt(GameObject go, PointerEventData data = null)
        {
            bool ui = go.transform is RectTransform;
            data = data ?? new PointerEventData(EventSystem.current) { button = PointerEventData.InputButton.Left, pressEventCamera = ui ? null : Camera.main };
            Input.pointerOverUI = ui;
            data.position = Input.mousePosition = ScreenPoint(go);
            List<Transform> left = new List<Transform>();
            for (Transform t = s_PointerEnter == null ? null : s_PointerEnter.transform; t != null; t = t.parent)
            {
                left.Add(t);
            }
            Transform common = go.transform;
            while (common != null && !left.Contains(common))
            {
                common = common.parent;
            }
            data.pointerEnter = s_PointerEnter;
            left.TakeWhile(t => t != common).ToList().ForEach(t => Send<IPointerExitHandler>(t.gameObject, h => h.OnPointerExit(data)));
            data.pointerEnter = s_PointerEnter = go;
            for (Transform t = go.transform; t != common; t = t.parent)
            {
                Send<IPointerEnterHandler>(t.gameObject, h => h.OnPointerEnter(data));
            }
            return data;
        }

        private static void RunClickFrame()
        {
            if (!QuitRequested)
            {
                RunFrame();
            }
        }

        // The mouse wheel turns: Input.GetAxis("Mouse ScrollWheel") gives delta during the next frame.
        public static void Scroll(float delta)
        {
            Input.Scroll(delta);
        }

        // Sets the text of the interactable InputField at this path, then ends the edit.
        public static bool Type(string path, string text)
        {
            GameObject go = Find(path);
            InputField field = go == null ? null : go.GetComponent<InputField>();
            if (field == null || !field.IsActive() || !field.IsInteractable())
            {
                return false;
            }
            field.text = text;
            field.onEndEdit.Invoke(field.text);
            return true;
        }

        // The key counts as pressed (Input.GetKeyDown, Input.anyKeyDown) during the next frame.
        public static void PressKey(KeyCode key)
        {
            Input.PressKey(key);
        }

        // One line per active object holding a Text, Button, Toggle or InputField: path, kind and flags, text (a control:
        // its first text, then each other one as NAME="TEXT", but for those of the controls inside it).
        public static string Show()
        {
            StringBuilder sb = new StringBuilder();
            foreach (GameObject root in GetRootObjects())
            {
                ShowObject(root.transform, false, sb);
            }
            return sb.ToString();
        }

        private static void ShowObject(Transform t, bool insideControl, StringBuilder sb)
        {
            GameObject go = t.gameObject;
            if (!go.activeInHierarchy)
            {
                return;
            }
            Selectable control = Control(go);
            if (control != null)
            {
                List<string> flags = new List<string> { control.GetType().Name };
                Toggle toggle = control as Toggle;
                if (toggle != null)
                {
                    flags[0] += toggle.isOn ? " on" : " off";
                }
                if (!control.IsInteractable())
                {
                    flags.Add("not interactable");
                }
                InputField field = control as InputField;
                List<Text> texts = new List<Text>();
                if (field == null)
                {
                    CollectTexts(t, texts);
                }
                sb.Append(GetPath(go)).Append(" [").Append(string.Join(", ", flags)).Append(']');
                sb.Append(field != null ? " \"" + field.text + "\"" : texts.Count == 0 ? "" : " \"" + texts[0].text + "\"");
                texts.Skip(1).Where(l => l.text.Length > 0).ToList().ForEach(l => sb.Append(' ').Append(l.name).Append("=\"").Append(l.text).Append('"'));
                sb.Append('\n');
                insideControl = true;
            }
            else if (!insideControl)
            {
                Text label = Active<Text>(go);
                if (label != null && label.text.Length > 0)
                {
                    sb.Append(GetPath(go)).Append(" \"").Append(label.text).Append("\"\n");
                }
            }
            for (int i = 0; i < t.childCount; i++)
            {
                ShowObject(t.GetChild(i), insideControl, sb);
            }
        }

        // The active texts of a control, in hierarchy order, without those of the controls inside it.
        private static void CollectTexts(Transform t, List<Text> texts)
        {
            Text label = Active<Text>(t.gameObject);
            if (label != null)
            {
                texts.Add(label);
            }
            foreach (Transform child in Enumerable.Range(0, t.childCount).Select(t.GetChild))
            {
                GameObject go = child.gameObject;
                if (go.activeInHierarchy && Control(go) == null)
                {
                    CollectTexts(child, texts);
                }
            }
        }

        // The enabled Button, Toggle or InputField on this object: a control of the text view.
        private static Selectable Control(GameObject go)
        {
            return Active<Button>(go) ?? Active<Toggle>(go) ?? (Selectable)Active<InputField>(go);
        }

        private static T Active<T>(GameObject go) where T : Behaviour
        {
            T c = go.GetComponent<T>();
            return c != null && c.enabled ? c : null;
        }

        // Like the engine: the first object from `go` up its parents with a handler gets the event, on each of its handlers.
        private static GameObject Execute<T>(GameObject go, Action<T> call) where T : class, IEventSystemHandler
        {
            GameObject target = Handler<T>(go);
            Send(target, call);
            return target;
        }

        private static GameObject Handler<T>(GameObject go) where T : class, IEventSystemHandler
        {
            for (Transform t = go == null ? null : go.transform; t != null; t = t.parent)
            {
                if (Handlers<T>(t.gameObject).Count > 0)
                {
                    return t.gameObject;
                }
            }
            return null;
        }

        // The event to each active handler on this object only.
        private static void Send<T>(GameObject go, Action<T> call) where T : class, IEventSystemHandler
        {
            if (go != null)
            {
                Handlers<T>(go).ForEach(h => Guarded(() => call(h)));
            }
        }

        private static List<T> Handlers<T>(GameObject go) where T : class, IEventSystemHandler
        {
            return go.GetComponents<Component>().Where(c => c is T && (!(c is Behaviour) || ((Behaviour)c).isActiveAndEnabled)).Cast<T>().ToList();
        }

        // As in the engine, an exception in a handler is logged and the input goes on.
        private static void Guarded(Action call)
        {
            try
            {
                call();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        }

        private static void SendMouseMessage(GameObject go, bool ui, string message)
        {
            if (ui || go == null)
            {
                return;
            }
            foreach (MonoBehaviour mb in go.GetComponents<MonoBehaviour>())
            {
                if (mb.isActiveAndEnabled)
                {
                    SendMessage(mb, message);
                }
            }
        }
    }
}
