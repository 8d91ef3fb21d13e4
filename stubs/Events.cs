// Stand-in for the Unity engine (no Unity here): UnityEvent and UnityAction.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    [Serializable]
    public class UnityEvent
    {
        // Runtime listeners are not serialized, so a clone starts without them.
        [NonSerialized] List<UnityAction> m_listeners;

        List<UnityAction> Listeners => m_listeners ??= new List<UnityAction>();

        public void AddListener(UnityAction call) { Listeners.Add(call); }

        public void Invoke()
        {
            foreach (var call in Listeners.ToArray()) call();
        }
    }
}
