// Stand-in for the engine's UI, event system, events and scene manager. Not Unity; only the members
// the scripts, the host and the tests use. Nothing is drawn: each part keeps what it would show.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public Color color = Color.white;
        /// <summary>The vertices of the mesh last built by OnPopulateMesh.</summary>
        public List<Vector3> vertices = new List<Vector3>();

        public RectTransform rectTransform => (RectTransform)transform;

        /// <summary>Rebuilds the mesh at once, where the engine would wait for the next canvas update.</summary>
        public void SetVerticesDirty()
        {
            VertexHelper helper = new VertexHelper();
            OnPopulateMesh(helper);
            vertices = helper.positions;
        }

        protected virtual void OnPopulateMesh(VertexHelper vh) => vh.Clear();
    }

    public class MaskableGraphic : Graphic
    {
    }

    public class VertexHelper
    {
        internal List<Vector3> positions = new List<Vector3>();
        internal List<int> triangles = new List<int>();

        public void Clear()
        {
            positions.Clear();
            triangles.Clear();
        }

        public void AddVert(Vector3 position, Color color, Vector2 uv0) => positions.Add(position);
        public void AddTriangle(int idx0, int idx1, int idx2) => triangles.AddRange(new[] { idx0, idx1, idx2 });
    }

    public class Text : MaskableGraphic
    {
        public string text = "";
        public int fontSize = 14;
    }

    public class Image : MaskableGraphic
    {
        public Sprite sprite;
        public float fillAmount = 1f;
        /// <summary>Blank sprites have no size, so the rect keeps its own.</summary>
        public void SetNativeSize() { }
    }

    public class Slider : Behaviour
    {
        public float value;
    }

    public class InputField : Behaviour
    {
        public string text = "";
    }

    public class GridLayoutGroup : Behaviour
    {
        public Vector2 cellSize;

        /// <summary>
        /// Places the active children row by row from the top left of the rect, as many to a row as
        /// fit its width, as the engine does before drawing.
        /// </summary>
        internal void Layout()
        {
            Vector2 size = ((RectTransform)transform).sizeDelta;
            int columns = cellSize.x > 0 ? Math.Max(1, (int)(size.x / cellSize.x)) : 1;
            int index = 0;
            foreach (Transform child in transform.children)
            {
                if (!child.gameObject.activeSelf)
                    continue;
                child.localPosition = new Vector3(-size.x / 2 + cellSize.x * (index % columns + 0.5f), size.y / 2 - cellSize.y * (index / columns + 0.5f), child.localPosition.z);
                index++;
            }
        }
    }

    public class VerticalLayoutGroup : Behaviour
    {
        public float spacing;
    }

    public class Button : Behaviour
    {
        public UnityEvent onClick = new UnityEvent();
    }

    /// <summary>Clips what lies under it to its rect, centred on its position.</summary>
    public class RectMask2D : Behaviour
    {
        public bool IsRaycastLocationValid(Vector2 sp, Camera eventCamera)
        {
            Vector3 half = Vector3.Scale(((RectTransform)transform).sizeDelta, transform.lossyScale) * 0.5f;
            return Math.Abs(sp.x - transform.position.x) <= Math.Abs(half.x) && Math.Abs(sp.y - transform.position.y) <= Math.Abs(half.y);
        }
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

    /// <summary>
    /// Calls wired as a scene would wire them: a target object, a method name and an optional
    /// argument, so that a copied object's calls point at the copies.
    /// </summary>
    [Serializable]
    public class UnityEvent
    {
        public List<PersistentCall> calls = new List<PersistentCall>();

        public void AddPersistentListener(Object target, string methodName, object argument = null)
            => calls.Add(new PersistentCall { target = target, methodName = methodName, argument = argument });

        public void Invoke()
        {
            foreach (PersistentCall call in calls.ToArray())
            {
                MethodInfo method = call.target.GetType().GetMethod(call.methodName);
                ParameterInfo[] parameters = method.GetParameters();
                object argument = call.argument ?? (parameters.Length == 1 && parameters[0].HasDefaultValue ? parameters[0].DefaultValue : null);
                method.Invoke(call.target, parameters.Length == 0 ? null : new[] { argument });
            }
        }
    }

    [Serializable]
    public class PersistentCall
    {
        public Object target;
        public string methodName;
        public object argument;
    }
}

namespace UnityEngine.EventSystems
{
    public class EventSystem
    {
        public static EventSystem current { get; } = new EventSystem();
        public GameObject currentSelectedGameObject { get; private set; }
        public void SetSelectedGameObject(GameObject selected) => currentSelectedGameObject = selected;
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public int buildIndex { get; internal set; }
    }

    public static class SceneManager
    {
        internal static AsyncOperation loading;
        private static int loadingIndex;
        private static Scene active;

        /// <summary>Raised when a loaded scene becomes the active one; the host reports it.</summary>
        public static event UnityAction<Scene, Scene> activeSceneChanged;

        /// <summary>
        /// Reaches 0.9 at the next frame and holds there while allowSceneActivation is false; once
        /// allowed, this scene unloads and the scene with that build index becomes active.
        /// </summary>
        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex)
        {
            loading = new AsyncOperation();
            loadingIndex = sceneBuildIndex;
            return loading;
        }

        internal static void Step()
        {
            if (loading == null)
                return;
            loading.progress = 0.9f;
            if (!loading.allowSceneActivation)
                return;
            AsyncOperation done = loading;
            loading = null;
            Engine.Unload();
            done.progress = 1f;
            Scene previous = active;
            active = new Scene { buildIndex = loadingIndex };
            activeSceneChanged?.Invoke(previous, active);
        }
    }
}
