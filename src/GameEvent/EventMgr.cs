using System.Collections.Generic;

namespace GameEvent
{
    /// <summary>
    /// Keeps the registered listeners, in the order they were added.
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
    }
}
