// Stand-in for Unity's packages, not the packages: UnityEvent, UI Image, TextMeshPro, the Input
// System, XR input and management, the XR Interaction Toolkit and XR Core Utils, with only what the
// scripts in src/ and their host call. No headset is attached.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction<T0>(T0 arg0);

    public class UnityEvent<T0>
    {
        private UnityAction<T0> calls;

        public void AddListener(UnityAction<T0> call) => calls += call;
        public void Invoke(T0 arg0) => calls?.Invoke(arg0);
    }
}

namespace UnityEngine.UI
{
    public class Image : Behaviour
    {
        public Color color { get; set; } = new Color(1, 1, 1);
    }
}

namespace TMPro
{
    public class TMP_Text : UnityEngine.Behaviour
    {
        public string text { get; set; }
    }

    public class TextMeshProUGUI : TMP_Text
    {
    }
}

namespace UnityEngine.InputSystem
{
    public class InputAction
    {
        private object value;

        public event Action<CallbackContext> performed;

        public TValue ReadValue<TValue>() where TValue : struct => value is TValue typed ? typed : default;

        /// <summary>
        /// Host: the value the controls give from now on.
        /// </summary>
        public void SetValue(object newValue) => value = newValue;

        /// <summary>
        /// Host: the bound control is actuated.
        /// </summary>
        public void Perform() => performed?.Invoke(new CallbackContext { performed = true });

        public struct CallbackContext
        {
            public bool performed { get; internal set; }
        }
    }

    public struct InputActionProperty
    {
        public InputActionProperty(InputAction action)
        {
            this.action = action;
        }

        public InputAction action { get; }
    }

    public class InputActionReference : Object
    {
        public InputAction action { get; private set; }

        public static InputActionReference Create(InputAction action) => new InputActionReference { action = action };
    }
}

namespace UnityEngine.XR
{
    public enum XRNode
    {
        LeftHand,
        RightHand
    }

    public struct InputFeatureUsage<T>
    {
    }

    public static class CommonUsages
    {
        public static readonly InputFeatureUsage<Vector2> primary2DAxis;
    }

    public struct InputDevice
    {
        /// <summary>
        /// No device is attached, so there is never a value.
        /// </summary>
        public bool TryGetFeatureValue(InputFeatureUsage<Vector2> usage, out Vector2 value)
        {
            value = default;
            return false;
        }
    }

    public static class InputDevices
    {
        public static InputDevice GetDeviceAtXRNode(XRNode node) => default;
    }
}

namespace UnityEngine.XR.Management
{
    public class XRLoader : Object
    {
    }

    public class XRManagerSettings
    {
        /// <summary>
        /// Null: no headset. The host may set one.
        /// </summary>
        public XRLoader activeLoader { get; set; }
    }

    public class XRGeneralSettings
    {
        public static XRGeneralSettings Instance { get; } = new XRGeneralSettings();
        public XRManagerSettings Manager { get; } = new XRManagerSettings();
    }
}

namespace Unity.XR.CoreUtils
{
    public class XROrigin : UnityEngine.MonoBehaviour
    {
    }
}

namespace UnityEngine.XR.Interaction.Toolkit
{
    public class BaseInteractionEventArgs
    {
        public XRBaseInteractor interactor { get; set; }
        public XRBaseInteractable interactable { get; set; }
    }

    public class SelectEnterEventArgs : BaseInteractionEventArgs
    {
    }

    public class SelectExitEventArgs : BaseInteractionEventArgs
    {
    }

    public class SelectEnterEvent : Events.UnityEvent<SelectEnterEventArgs>
    {
    }

    public class SelectExitEvent : Events.UnityEvent<SelectExitEventArgs>
    {
    }

    public class XRBaseInteractable : MonoBehaviour
    {
        public List<XRBaseInteractor> hoveringInteractors { get; } = new List<XRBaseInteractor>();
        public SelectEnterEvent selectEntered { get; } = new SelectEnterEvent();
        public SelectExitEvent selectExited { get; } = new SelectExitEvent();
    }

    public class XRGrabInteractable : XRBaseInteractable
    {
    }

    public class XRBaseInteractor : MonoBehaviour
    {
        public SelectEnterEvent selectEntered { get; } = new SelectEnterEvent();
        public SelectExitEvent selectExited { get; } = new SelectExitEvent();
    }

    public class XRDirectInteractor : XRBaseInteractor
    {
    }

    public class XRSocketInteractor : XRBaseInteractor
    {
    }

    public class XRBaseController : MonoBehaviour
    {
        /// <summary>
        /// Host: the last impulse sent, as there is no controller to feel it.
        /// </summary>
        public (float amplitude, float duration) lastHapticImpulse { get; private set; }

        public bool SendHapticImpulse(float amplitude, float duration)
        {
            lastHapticImpulse = (amplitude, duration);
            return true;
        }
    }

    public class ActionBasedController : XRBaseController
    {
        public InputSystem.InputActionProperty selectAction { get; set; }
    }
}
