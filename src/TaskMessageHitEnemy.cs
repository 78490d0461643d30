/*
 * Task event for hitting an enemy, counted by TaskMgr when the current task type matches.
 */
using UnityEngine;
using GameEvent;

public class TaskMessageHitEnemy : EventMessageBase {
	public TaskMessageHitEnemy()
	{
		eventMessageModel = EventMessageModel.eEventMessageModel_Task;
		eventMessageAction = (int)TaskMessageAction.TASK_HIT_ENEMY;
	}
}
