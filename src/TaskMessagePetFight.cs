/*
 * Pet-fight task event, which TaskMgr's OnMessage accepts but does not count.
 */
using UnityEngine;
using GameEvent;

public class TaskMessagePetFight : EventMessageBase {
	public TaskMessagePetFight()
	{
		eventMessageModel = EventMessageModel.eEventMessageModel_Task;
		eventMessageAction = (int)TaskMessageAction.TASK_PET_FIGHT;
	}
}
