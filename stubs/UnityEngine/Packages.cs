// A stand-in for Unity's UI, TextMeshPro and Input System packages, written from what Caldarel calls.
using System;
using UnityEngine;
using UnityEngine.Events;

namespace UnityEngine.Events
{
    public class UnityEvent
    {
        private Action _listeners;

        public void AddListener(Action call) => _listeners += call;
        public void Invoke() => _listeners?.Invoke();
    }

    public class UnityEvent<T>
    {
        private Action<T> _listeners;

        public void AddListener(Action<T> call) => _listeners += call;
        public void Invoke(T value) => _listeners?.Invoke(value);
    }
}

namespace UnityEngine.UI
{
    public class Button : Component
    {
        public UnityEvent onClick { get; } = new();
    }

    public class Image : Component
    {
        public Sprite sprite;
    }

    // Ranges from 0 to 1; a change of value calls the listeners.
    public class Slider : Component
    {
        private float _value;

        public UnityEvent<float> onValueChanged { get; } = new();

        public float value
        {
            get => _value;
            set
            {
                float clamped = Math.Clamp(value, 0f, 1f);
                if (clamped == _value) { return; }
                _value = clamped;
                onValueChanged.Invoke(clamped);
            }
        }
    }
}

namespace TMPro
{
    public class TextMeshProUGUI : Component
    {
        public string text;
    }
}

namespace UnityEngine.InputSystem
{
    public class InputAction
    {
        public struct CallbackContext
        {
            public bool performed { get; init; }
        }
    }
}

// The scripts name these namespaces but use nothing in them.
namespace UnityEngine.InputSystem.UI { internal class Unused { } }
namespace UnityEngine.SceneManagement { internal class Unused { } }
namespace UnityEngine.Audio { internal class Unused { } }
