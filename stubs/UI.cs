// Stand-in for the engine's events and UI (UnityEngine.Events, UnityEngine.UI): nothing is drawn.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Events
{
    /// <summary>A callback with no arguments.</summary>
    public delegate void UnityAction();

    /// <summary>An event that calls its listeners in order.</summary>
    [Serializable]
    public class UnityEvent
    {
        private readonly List<UnityAction> _listeners = new List<UnityAction>();

        public void AddListener(UnityAction call) => _listeners.Add(call);

        public void Invoke() => _listeners.ToList().ForEach(l => l());
    }
}

namespace UnityEngine.UI
{
    /// <summary>A button; the host's click invokes onClick.</summary>
    public class Button : Behaviour
    {
        public Events.UnityEvent onClick = new Events.UnityEvent();
    }

    /// <summary>A text label.</summary>
    public class Text : Behaviour
    {
    }
}
