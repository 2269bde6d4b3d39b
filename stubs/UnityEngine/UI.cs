// Stand-in for the Unity engine: the UI components, UI events and drag interfaces (nothing is drawn).
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine
{
    public enum TextAnchor
    {
        UpperLeft,
        UpperCenter,
        UpperRight,
        MiddleLeft,
        MiddleCenter,
        MiddleRight,
        LowerLeft,
        LowerCenter,
        LowerRight
    }

    /// <summary>The root of a UI tree.</summary>
    public class Canvas : Behaviour
    {
    }

    public struct UIVertex
    {
        public Vector3 position;
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    /// <summary>A list of callbacks run by Invoke.</summary>
    public class UnityEvent
    {
        readonly List<UnityAction> calls = new List<UnityAction>();

        public void AddListener(UnityAction call)
        {
            calls.Add(call);
        }

        public void RemoveAllListeners()
        {
            calls.Clear();
        }

        public void Invoke()
        {
            foreach (UnityAction call in calls.ToArray())
            {
                call();
            }
        }
    }
}

namespace UnityEngine.EventSystems
{
    public class UIBehaviour : MonoBehaviour
    {
        public virtual bool IsActive()
        {
            return isActiveAndEnabled;
        }
    }

    /// <summary>The UI input hub; only here as the type PointerEventData is made with.</summary>
    public class EventSystem : UIBehaviour
    {
    }

    /// <summary>A pointer event as the drag handlers get it.</summary>
    public class PointerEventData
    {
        public Vector2 position;
        public Vector2 delta;

        public PointerEventData(EventSystem eventSystem)
        {
        }
    }

    public interface IEventSystemHandler
    {
    }

    public interface IBeginDragHandler : IEventSystemHandler
    {
        void OnBeginDrag(PointerEventData eventData);
    }

    public interface IDragHandler : IEventSystemHandler
    {
        void OnDrag(PointerEventData eventData);
    }

    public interface IEndDragHandler : IEventSystemHandler
    {
        void OnEndDrag(PointerEventData eventData);
    }
}

namespace UnityEngine.UI
{
    public class Graphic : UIBehaviour
    {
        public Color color = Color.white;
    }

    public class Text : Graphic
    {
        public string text = "";
        public Font font;
        public int fontSize = 14;
        public TextAnchor alignment;
    }

    public class Image : Graphic
    {
        public Sprite sprite;
        float fill = 1;

        /// <summary>Kept within [0, 1].</summary>
        public float fillAmount
        {
            get { return fill; }
            set { fill = Mathf.Clamp01(value); }
        }

        /// <summary>Would size the image to its sprite; the placeholder sprites have no size, so nothing changes.</summary>
        public void SetNativeSize()
        {
        }
    }

    public class Selectable : UIBehaviour
    {
        public bool interactable = true;
        public Graphic targetGraphic;

        /// <summary>The target graphic as an Image; unset, the Image of the same object (as the editor sets it).</summary>
        public Image image
        {
            get { return targetGraphic != null ? targetGraphic as Image : GetComponent<Image>(); }
            set { targetGraphic = value; }
        }
    }

    public class Button : Selectable
    {
        [System.NonSerialized] ButtonClickedEvent clicked = new ButtonClickedEvent();

        /// <summary>Run by a click (the host's click command).</summary>
        public ButtonClickedEvent onClick
        {
            get { return clicked; }
            set { clicked = value; }
        }

        public class ButtonClickedEvent : UnityEvent
        {
        }
    }

    /// <summary>
    /// A horizontal scroll view. Each frame it keeps its content within bounds: the content's left
    /// edge starts on the view's left edge at x 0, so x stays between 0 and the view's width less
    /// the content's.
    /// </summary>
    public class ScrollRect : UIBehaviour
    {
        public RectTransform content;

        /// <summary>Would stop the scrolling inertia; there is none here.</summary>
        public void StopMovement()
        {
        }

        void Update()
        {
            if (content != null)
            {
                float least = System.Math.Min(0, GetComponent<RectTransform>().sizeDelta.x - content.sizeDelta.x);
                content.anchoredPosition = new Vector2(Mathf.Clamp(content.anchoredPosition.x, least, 0), content.anchoredPosition.y);
            }
        }
    }

    public class CanvasScaler : UIBehaviour
    {
        public float matchWidthOrHeight;
    }

    /// <summary>A mesh modifier of a UI graphic; nothing draws, so ModifyMesh is never called.</summary>
    public abstract class BaseMeshEffect : UIBehaviour
    {
        public abstract void ModifyMesh(VertexHelper vh);
    }

    /// <summary>The vertices of a UI mesh (quads of 4 vertices, 6 indices).</summary>
    public class VertexHelper
    {
        readonly List<UIVertex> vertices = new List<UIVertex>();

        public int currentVertCount
        {
            get { return vertices.Count; }
        }

        public int currentIndexCount
        {
            get { return vertices.Count / 4 * 6; }
        }

        public void GetUIVertexStream(List<UIVertex> stream)
        {
            stream.Clear();
            stream.AddRange(vertices);
        }

        public void SetUIVertex(UIVertex vertex, int i)
        {
            vertices[i] = vertex;
        }
    }
}
