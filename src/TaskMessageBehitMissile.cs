/*
 * Task event for being hit by a missile, counted by TaskMgr when the current task type matches.
 */
using UnityEngine;
using GameEvent;

public class TaskMessageBehitMissile : EventMessageBase {
	public TaskMessageBehitMissile()
	{
		eventMessageModel = EventMessageModel.eEventMessageModel_Task;
		eventMessageAction = (int)TaskMessageAction.TASK_BEHIT_MISSILE;
	}
}
