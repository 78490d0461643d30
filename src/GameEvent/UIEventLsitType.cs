namespace GameEvent
{
    /// <summary>
    /// UI actions. GameUIMgr reads them back as UIMessageAction, so the values are the same.
    /// </summary>
    public enum UIEventLsitType
    {
        eEventMessageAction_setUIObject = 0,
        eEventMessageAction_UIFinishWait = 1,
    }
}
