// Stand-in for the game engine: typed input of the stand-in (click, type, key press) and a text view of the active UI.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Text;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace UnityEngine
{
    public static partial class StandInEngine
    {
        // A click as the engine's event system sends it: pointer down (and OnMouseDown on a 3D object), one frame with
        // the button down, then pointer up, click (and OnMouseUp) and one frame with the button up.
        // False when no active object has this path.
        public static bool Click(string path)
        {
            GameObject go = Find(path);
            if (go == null)
            {
                return false;
            }
            bool ui = go.transform is RectTransform;
            Camera cam = Camera.main;
            Input.pointerOverUI = ui;
            Input.mousePosition = ui || cam == null ? go.transform.position : cam.WorldToScreenPoint(go.transform.position);
            PointerEventData data = new PointerEventData(EventSystem.current)
            {
                button = PointerEventData.InputButton.Left,
                position = Input.mousePosition,
                pointerEnter = go,
                pressEventCamera = ui ? null : cam,
            };
            Input.SetMouseButton(0, true);
            Execute<IPointerDownHandler>(go, h => h.OnPointerDown(data));
            SendMouseMessage(go, ui, "OnMouseDown");
            RunClickFrame();
            Input.SetMouseButton(0, false);
            Execute<IPointerUpHandler>(go, h => h.OnPointerUp(data));
            if (go != null && go.activeInHierarchy)
            {
                Execute<IPointerClickHandler>(go, h => h.OnPointerClick(data));
                SendMouseMessage(go, ui, "OnMouseUp");
            }
            RunClickFrame();
            return true;
        }

        private static void RunClickFrame()
        {
            if (!QuitRequested)
            {
                RunFrame();
            }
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

        // One line per active object holding a Text, Button, Toggle or InputField: path, kind and flags, text.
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
            Selectable control = Active<Button>(go) ?? Active<Toggle>(go) ?? (Selectable)Active<InputField>(go);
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
                string text = field != null ? field.text : FirstText(t);
                sb.Append(GetPath(go)).Append(" [").Append(string.Join(", ", flags)).Append(']');
                sb.Append(text == null ? "" : " \"" + text + "\"").Append('\n');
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

        private static string FirstText(Transform t)
        {
            if (!t.gameObject.activeInHierarchy)
            {
                return null;
            }
            Text label = Active<Text>(t.gameObject);
            if (label != null)
            {
                return label.text;
            }
            for (int i = 0; i < t.childCount; i++)
            {
                string text = FirstText(t.GetChild(i));
                if (text != null)
                {
                    return text;
                }
            }
            return null;
        }

        private static T Active<T>(GameObject go) where T : Behaviour
        {
            T c = go.GetComponent<T>();
            return c != null && c.enabled ? c : null;
        }

        // Like the engine: the first object from `go` up its parents with a handler gets the event, on each of its handlers.
        private static void Execute<T>(GameObject go, Action<T> call) where T : class, IEventSystemHandler
        {
            for (Transform t = go.transform; t != null; t = t.parent)
            {
                List<T> handlers = new List<T>();
                foreach (Component c in t.gameObject.GetComponents<Component>())
                {
                    Behaviour b = c as Behaviour;
                    if (c is T && (b == null || b.isActiveAndEnabled))
                    {
                        handlers.Add(c as T);
                    }
                }
                if (handlers.Count > 0)
                {
                    handlers.ForEach(h => Guarded(() => call(h)));
                    return;
                }
            }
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
                Debug.LogException(e is TargetInvocationException ? e.InnerException : e);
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
                MethodInfo m = null;
                for (System.Type type = mb.GetType(); m == null && type != typeof(MonoBehaviour); type = type.BaseType)
                {
                    m = type.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, System.Type.EmptyTypes, null);
                }
                if (m != null && mb.isActiveAndEnabled)
                {
                    Guarded(() => m.Invoke(mb, null));
                }
            }
        }
    }
}
