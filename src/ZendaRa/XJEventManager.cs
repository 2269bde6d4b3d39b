namespace ZendaRa
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using UnityEngine;

    /// <summary>
    /// Game-wide events: listeners per XJEventType, called in the order they were added.
    /// </summary>
    public class XJEventManager : Singleton<XJEventManager>
    {
        private Dictionary<XJEventType, EventHandler> listeners = new Dictionary<XJEventType, EventHandler>();

        public void AddListener(XJEventType type, EventHandler listener)
        {
            EventHandler handlers;
            listeners.TryGetValue(type, out handlers);
            listeners[type] = handlers + listener;
        }

        public void RemoveListener(XJEventType type, EventHandler listener)
        {
            EventHandler handlers;
            if (listeners.TryGetValue(type, out handlers))
            {
                listeners[type] = handlers - listener;
            }
        }

        public void RemoveAllListener(XJEventType type)
        {
            listeners.Remove(type);
        }

        /// <summary>
        /// Calls the listeners present when posting; ones added or removed meanwhile do not change
        /// this round.
        /// </summary>
        public void PostNotification(XJEventType type, object sender, EventArgs args = null)
        {
            EventHandler handlers;
            if (listeners.TryGetValue(type, out handlers) && handlers != null)
            {
                handlers(sender, args);
            }
        }

        /// <summary>
        /// Posts after the given seconds of scaled time, on a coroutine of host; it is dropped if
        /// host goes away first.
        /// </summary>
        public void PostNotificationDelay(XJEventType type, object sender, EventArgs args, MonoBehaviour host, float seconds)
        {
            host.StartCoroutine(PostLater(type, sender, args, seconds));
        }

        private IEnumerator PostLater(XJEventType type, object sender, EventArgs args, float seconds)
        {
            yield return new WaitForSeconds(seconds);
            PostNotification(type, sender, args);
        }
    }
}
