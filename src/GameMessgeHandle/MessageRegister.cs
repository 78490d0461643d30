/*
 * Binds network message ids 0 and 1 to MessgeHandle.HandleMsg2000 and HandleMsg2001 through the
 * NetFrameMgr singleton.
 */
namespace GameMessgeHandle
{
    public class MessageRegister
    {
        //注册消息
        public static void RegisterMessage()
        {
            AppUtility.Singleton<NetWork.NetFrame.NetFrameMgr>.GetInstance().RegisterMsgHanle(0,MessgeHandle.HandleMsg2000);
			AppUtility.Singleton<NetWork.NetFrame.NetFrameMgr>.GetInstance().RegisterMsgHanle(1,MessgeHandle.HandleMsg2001);
        }
    }
}
