using UnityEngine;
using AppUtility;
using Model;
using GameEvent;

/// <summary>
/// Tracks progress on the current level's objective. Only messages whose action matches the active
/// task type are counted.
/// </summary>
public class TaskMgr : Singleton<TaskMgr> ,IEvent {
	private int m_taskCount;
	private int m_killEnimyCount;
	private int m_totalEnimyCount;
	private int m_taskType;

	public void OnMessage(EventMessageBase message)
	{
		if(message.eventMessageModel == EventMessageModel.eEventMessageModel_Task)
		{
			TaskMessageAction taskAction = (TaskMessageAction)message.eventMessageAction;
			// This compares the enum value against the int stored by SetTaskType, so the numbering
			// of taskType and TaskMessageAction must match.
			if((int)taskAction != m_taskType)
				return;

			switch(taskAction)
			{
				case TaskMessageAction.TASK_BEHIT_LESSTHEN:
				case TaskMessageAction.TASK_BEHIT_MORETHEN:
				case TaskMessageAction.TASK_HIT_ENEMY:
				case TaskMessageAction.TASK_HIT_BOSS:
				case TaskMessageAction.TASK_BEHIT_MISSILE:
				case TaskMessageAction.TASK_KILL_NORMALENEMY:
					++m_taskCount;
				break;
				case TaskMessageAction.TASK_TIME_RESTICT:
				break;
				case TaskMessageAction.TASK_PET_FIGHT:
				break;
			}
		}
	}

	public bool GetTaskWin()
	{
		bool res = false;
		LevelDto levelDto = Singleton<FileMgr>.GetInstance().GetLevelDtoData(Singleton<LevelMgr>.GetInstance().leveldata.id);
		TaskDto taskDto = Singleton<FileMgr>.GetInstance().GetTaskDtoData(levelDto.taskid);
		// For TASK_BEHIT_LESSTHEN, staying under the count is a win. For example, with count 3,
		// being hit twice is a win.
		if(m_taskType == (int)taskType.TASK_BEHIT_LESSTHEN)
		{
			if(m_taskCount < taskDto.count)
			{
				res = true;
			}
		}
		else if(m_taskType == (int)taskType.TASK_TIME_RESTICT)
		{
			// Here the level wins only while the countdown is below the task count.
			if(Singleton<LevelMgr>.GetInstance().leveldata.countdown < taskDto.count)
			{
				res = true;
			}
		}
		else if(m_taskType == (int)taskType.TASK_PET_FIGHT)
		{
			// Here the win depends on how many fight pets are chosen, not on any counted events.
			if(Singleton<GameDataCenter>.GetInstance().gUserData.GetFightPetList().Count >= taskDto.count)
			{
				res = true;
			}
		}
		else
		{
			// Every other type wins once the event count reaches the target.
			if(m_taskCount >= taskDto.count)
			{
				res = true;
			}
		}

		return res;
	}

	public int GetTotalEnemyCount()
	{
		return m_totalEnimyCount;
	}

	public void AddTotalEnemyCount(int num)
	{
		m_totalEnimyCount += num;
	}

	public void AddKillEnimy(int num)
	{
		m_killEnimyCount +=	num;
	}
	
	public int GetKillEnimy()
	{
		return m_killEnimyCount;
	}

	/// <summary>
	/// Must be called when a level starts, because it zeroes all counters.
	/// </summary>
	public void SetTaskType(taskType type)
	{
		m_taskType = (int)type;
		m_taskCount = 0;
		m_killEnimyCount = 0;
		m_totalEnimyCount = 0;
	}
}
