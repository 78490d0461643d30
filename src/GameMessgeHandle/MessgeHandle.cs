namespace GameMessgeHandle
{
    /// <summary>
    /// Handlers of the server messages that MessageRegister registers. The game has no server
    /// connection, so they do nothing.
    /// </summary>
    public static class MessgeHandle
    {
        public static void HandleMsg2000(object msg)
        {
        }

        public static void HandleMsg2001(object msg)
        {
        }
    }
}
