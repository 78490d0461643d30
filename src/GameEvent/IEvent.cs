namespace GameEvent
{
    /// <summary>
    /// A receiver of game messages.
    /// </summary>
    public interface IEvent
    {
        void OnMessage(EventMessageBase message);
    }
}
