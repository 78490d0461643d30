/*
 * When the warning animation's track ends, spawns the next boss listed for the level and returns
 * the warning object's parent to the pool. The boss entry comes from LevelMgr.bossWaveEnemys at
 * bossIndex. Its model name is found through the enemy table and then the resource table.
 */
using UnityEngine;
using GameEnitity;
using Model;
using AppUtility;
using GameEvent;

public class WarningEvent : MonoBehaviour
{

	// Use this for initialization
	void Start ()
	{
	
		SkeletonAnimation animation = transform.GetComponent<SkeletonAnimation> ();
		animation.state.End += End;
	}

	void End (Spine.AnimationState state, int trackIndex)
	{
        ResourceDto resource;
        EnemyDto enemy;
        int index = LevelMgr.GetInstance().bossIndex;
        enemy = FileMgr.GetInstance().GetEnemyData(LevelMgr.GetInstance().bossWaveEnemys[index].moudleId);
        resource = FileMgr.GetInstance().GetResourceData(enemy.resId);
        BossEnitityData bossData = new BossEnitityData();
        bossData.m_MoudleId = LevelMgr.GetInstance().bossWaveEnemys[index].moudleId;
        bossData.m_position = LevelMgr.GetInstance().bossWaveEnemys[index].pos;
        bossData.modelName = resource.name;
        bossData.m_animId = LevelMgr.GetInstance().bossWaveEnemys[index].animId;
        EnitityMgr.GetInstance().CreateEnitity(EnitityType.ENITITY_BOSS, bossData);
        // bossIndex wraps around: with two boss entries it goes 0, 1, 0, so repeated warnings
        // cycle through the list.
        if (LevelMgr.GetInstance().bossIndex + 1 >= LevelMgr.GetInstance().bossWaveEnemys.Count)
        {
            LevelMgr.GetInstance().bossIndex = 0;
        }
        else
        {
            LevelMgr.GetInstance().bossIndex++;
        }
        LevelMgr.GetInstance().isShowBoss = true;
        Pool.GetInstance().ClosePoolObject(transform.parent);
    }
}
