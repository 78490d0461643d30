namespace GameEvent
{
    /// <summary>
    /// The part of the game a message is for.
    /// </summary>
    public enum EventMessageModel
    {
        eEventMessageModel_Enitity = 0,
        eEventMessageModel_Task,
        eEventMessageModel_UI,
    }
}
