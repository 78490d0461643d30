/*
 * Task event for killing a normal enemy, counted by TaskMgr when the current task type matches.
 */
using UnityEngine;
using GameEvent;

public class TaskMessageKillEnemy : EventMessageBase {
	public TaskMessageKillEnemy()
	{
		eventMessageModel = EventMessageModel.eEventMessageModel_Task;
		eventMessageAction = (int)TaskMessageAction.TASK_KILL_NORMALENEMY;
	}

}
