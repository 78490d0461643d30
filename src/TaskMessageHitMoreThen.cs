/*
 * Task event for being hit, counted by TaskMgr when the current task type matches its action.
 */
using UnityEngine;
using GameEvent;

public class TaskMessageHitMoreThen : EventMessageBase {
	public TaskMessageHitMoreThen()
	{
		eventMessageModel = EventMessageModel.eEventMessageModel_Task;
		eventMessageAction = (int)TaskMessageAction.TASK_BEHIT_MORETHEN;
	}
}
