/*
 * Time-limit task event, which TaskMgr's OnMessage accepts but does not count.
 */
using UnityEngine;
using GameEvent;

public class TaskMessageTimeRestrict : EventMessageBase {
	public TaskMessageTimeRestrict()
	{
		eventMessageModel = EventMessageModel.eEventMessageModel_Task;
		eventMessageAction = (int)TaskMessageAction.TASK_TIME_RESTICT;
	}
}
