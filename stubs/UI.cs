// Stand-in for UGUI, the EventSystem, TextMeshPro, Post Processing and Cinemachine, not those
// products: plain components holding the values that the scripts in src/ read and write.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        readonly List<UnityAction> listeners = new List<UnityAction>();
        public void AddListener(UnityAction call) => listeners.Add(call);
        public void Invoke()
        {
            foreach (UnityAction call in listeners.ToArray()) call();
        }
    }
}

namespace UnityEngine.EventSystems
{
    public class UIBehaviour : MonoBehaviour { }

    public class BaseEventData
    {
        public BaseEventData(EventSystem eventSystem) { }
    }

    public class PointerEventData : BaseEventData
    {
        public Vector2 position;
        public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }
    }

    public struct RaycastResult
    {
        public GameObject gameObject;
    }

    /// <summary>
    /// Left-button clicks on the object that the pointer rests on: the press picks it, and the
    /// release over it selects it and runs its button's onClick.
    /// </summary>
    public class EventSystem : UIBehaviour
    {
        public static EventSystem current;

        GameObject pointerOver, pressed;

        public GameObject currentSelectedGameObject { get; private set; }

        /// <summary>The host's pointer now rests on this object, or on nothing.</summary>
        public void PointerRestsOn(GameObject target) => pointerOver = target;

        public void SetSelectedGameObject(GameObject selected) => currentSelectedGameObject = selected;

        public void RaycastAll(PointerEventData eventData, List<RaycastResult> raycastResults)
        {
            if (pointerOver != null && pointerOver.activeInHierarchy) raycastResults.Add(new RaycastResult { gameObject = pointerOver });
        }

        void OnEnable() => current = this;

        void Update()
        {
            if (Input.GetKeyDown(KeyCode.Mouse0)) pressed = pointerOver;
            if (!Input.GetKeyUp(KeyCode.Mouse0)) return;
            GameObject target = pressed;
            pressed = null;
            if (target == null || target != pointerOver || !target.activeInHierarchy) return;
            SetSelectedGameObject(target);
            target.GetComponent<UnityEngine.UI.Button>()?.onClick.Invoke();
        }
    }
}

namespace UnityEngine.UI
{
    public class Selectable : UnityEngine.EventSystems.UIBehaviour { }

    public class Button : Selectable
    {
        public class ButtonClickedEvent : UnityEvent { }
        public ButtonClickedEvent onClick = new ButtonClickedEvent();
    }

    public class Toggle : Selectable
    {
        public bool isOn;
    }

    public class Slider : Selectable
    {
        float current;
        public float value { get => current; set => current = Mathf.Clamp01(value); }
    }

    public class Scrollbar : Selectable
    {
        float current;
        public float value { get => current; set => current = Mathf.Clamp01(value); }
    }

    public class Image : UnityEngine.EventSystems.UIBehaviour { }
}

namespace TMPro
{
    public class TextMeshProUGUI : UnityEngine.EventSystems.UIBehaviour
    {
        public string text = "";
    }
}

namespace UnityEngine.Rendering.PostProcessing
{
    public class PostProcessVolume : MonoBehaviour
    {
        public float weight;
    }
}

namespace Cinemachine
{
    public struct AxisState
    {
        public float m_MaxSpeed;
        public bool m_InvertInput;
    }

    public class CinemachineFreeLook : MonoBehaviour
    {
        public AxisState m_XAxis, m_YAxis;
    }

    public class CinemachineCameraOffset : MonoBehaviour
    {
        public Vector3 m_Offset;
    }
}
