/*
 * Task event for hitting the boss, counted by TaskMgr when the current task type matches.
 */
using UnityEngine;
using GameEvent;

public class TaskMessageHitBoss : EventMessageBase {
	public TaskMessageHitBoss()
	{
		eventMessageModel = EventMessageModel.eEventMessageModel_Task;
		eventMessageAction = (int)TaskMessageAction.TASK_HIT_BOSS;
	}
}
