namespace GameEvent
{
    /// <summary>
    /// Base of every game message. The model says which part of the game the message is for, and
    /// the action tells the messages of one model apart.
    /// </summary>
    public class EventMessageBase
    {
        public EventMessageModel eventMessageModel;
        public int eventMessageAction;
    }
}
