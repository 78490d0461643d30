/*
 * Defines UI event messages whose constructors tag each instance with the UI model and its own
 * action code, letting receivers tell the kinds apart; senders fill the public fields.
 */
using UnityEngine;
using GameEvent;

public class UIMessageSetObject : EventMessageBase
{
    public UINameID id;
    public Transform UITran;
    
    public UIMessageSetObject()
    {
        eventMessageModel = EventMessageModel.eEventMessageModel_UI;
        eventMessageAction = (int)UIEventLsitType.eEventMessageAction_setUIObject;
    }
}

public class UIMessageFinishWait : EventMessageBase
{
    public UINameID id;

    public UIMessageFinishWait()
    {
        eventMessageModel = EventMessageModel.eEventMessageModel_UI;
        eventMessageAction = (int)UIEventLsitType.eEventMessageAction_UIFinishWait;
    }
}
