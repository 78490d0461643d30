using System.Collections.Generic;

namespace NetWork.NetFrame
{
    /// <summary>
    /// Keeps the handler of each server message id. The game has no server connection, so
    /// nothing calls the handlers.
    /// </summary>
    public class NetFrameMgr
    {
        public delegate void MsgHandle(object msg);

        private Dictionary<int, MsgHandle> m_handles = new Dictionary<int, MsgHandle>();

        public void RegisterMsgHanle(int id, MsgHandle handle)
        {
            m_handles[id] = handle;
        }
    }
}
