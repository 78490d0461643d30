using System.Collections.Generic;

namespace GameEvent
{
    /// <summary>
    /// Keeps the registered listeners and hands each dispatched message to all of them, in the
    /// order they were added.
    /// </summary>
    public class EventMgr
    {
        private List<IEvent> m_listeners = new List<IEvent>();

        /// <summary>
        /// A listener added twice still gets each message once.
        /// </summary>
        public void AddLinsener(IEvent listener)
        {
            if (listener != null && !m_listeners.Contains(listener))
            {
                m_listeners.Add(listener);
            }
        }

        public void Dispatch(EventMessageBase message)
        {
            // A snapshot, so a listener may add another while the message goes round.
            foreach (IEvent listener in m_listeners.ToArray())
            {
                listener.OnMessage(message);
            }
        }
    }
}
