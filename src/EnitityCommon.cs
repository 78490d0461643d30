/*
 * Holds shared animation names, child paths and tuning values, and connects emitters to bullets.
 * SettingBullet walks every BaseEmitter under an emitter object and gives each one a bullet
 * resource, an attack value and an owner taken from the caller's entity data. It can also give
 * each emitter a prefab for local simulation, then appends it to the caller's list.
 * EnitityMgrEffectData holds global speed and shooting modifiers. Setting its enemyMoveSpeedPer
 * pushes the new rate into the Animator and Spine timeScale of every current enemy.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using GameEnitity;
using Model;
using AppUtility;

public class EnitityCommon
{
    public static string[] AnimArr =  {"run", "attack", "play", "skill", "stand", "attack1", "attack1_stay", "skill01", "skill01_stay", "skill02", "skill02_stay", "out", "crazy"};
    public static string[] PlayerArr = {"crazy", "death", "hited", "run", "skill", "stand", "attack1", "attack2"};
    public static int[] EnemyPointArr = {0,50,200,500,1000,5000};

    public static float ENITITY_AI_THINK_TIME = 0.2f;

    /// <summary>
    /// These child paths are looked up with FindChild from an entity's root transform. The
    /// enemyMoveSpeedPer setter expects an Animator on CREATURE_ROOT and a SkeletonAnimation on
    /// CREATURE_CREATURE.
    /// </summary>
    public static string CREATURE_ROOT = "root";
    public static string CREATURE_CREATURE = "root/creature";
    public static string CREATURE_PAO = "root/pao";
    public static string CREATURE_PET = "root/pet";
    public static string CREATURE_ATTACK_AREA = "root/mingzhongqu";

    public static float COMMON_CD_TIME = 5f;


    /// <summary>
    /// 初始化子弹消息
    /// </summary>
    public static void SettingBullet(GameObject EmitterObject, EmitterBulletDto emitterBulletDto, ref List<BaseEmitter> emitterList, Dictionary<string, UnityEngine.Object> m_objList = null, BaseEnitityData data = null, float attack = 0, int death = 0)
    {
        int index = 0;
        BaseEmitter[] arr = EmitterObject.GetComponentsInChildren<BaseEmitter>(true);
        int count = arr.Length;

        for (index = 0; index < count; index++)
        {
            // Emitters beyond the configured ids reuse the last id. With ids [11, 12] and three
            // emitters, indices 0, 1 and 2 get 11, 12 and 12. An empty bulletIds list throws on
            // the first emitter.
            int bulletId;
            if (index >= emitterBulletDto.bulletIds.Count)
            {
                bulletId = emitterBulletDto.bulletIds[emitterBulletDto.bulletIds.Count - 1];
            }
            else
            {
                bulletId = emitterBulletDto.bulletIds[index];
            }

            ResourceDto bulletResData = FileMgr.GetInstance().GetResourceData(bulletId);
            // This repeats the query that filled arr, inactive children included, so index picks
            // the same emitter that was counted.
            BaseEmitter emitter = EmitterObject.GetComponentsInChildren<BaseEmitter>(true)[index];
            emitter.m_modelPath = bulletResData.name;
            emitter.m_bulletId = bulletId;
			// Without entity data, the emitter keeps whatever attack and owner it already had.
			if (data != null) {
                if (data.m_Type == EnitityType.ENITITY_BOSS)
                {
                    // In infinite levels attack grows linearly with the loop count: a base of 10
                    // with infinityLoopcount 2 gives 10 + 10 * 2 = 30. The cast to
                    // EnemyEnitityData works for bosses because BossEnitityData derives from it.
                    if (LevelMgr.GetInstance().curLevelType == LevelType.LEVEL_INFINITE)
                    {
                        emitter.m_attack = ((EnemyEnitityData)data).m_attack + ( ((EnemyEnitityData)data).m_attack) * LevelMgr.GetInstance().infinityLoopcount ;
                    }
                    else
                    {
                        emitter.m_attack = ((BossEnitityData)data).m_attack;
                    }
                    
                    emitter.m_ownnerId = ((BossEnitityData)data).m_Id;
                }
                else if (data.m_Type == EnitityType.ENITITY_ENEMY)
                {
                    if (LevelMgr.GetInstance().curLevelType == LevelType.LEVEL_INFINITE )
                    {
                        emitter.m_attack = ((EnemyEnitityData)data).m_attack + (((EnemyEnitityData)data).m_attack) * LevelMgr.GetInstance().infinityLoopcount;
                    }
                    else
                    {
                        emitter.m_attack = ((EnemyEnitityData)data).m_attack;
                    }
					emitter.m_ownnerId = ((EnemyEnitityData)data).m_Id;
                    
				}else if(data.m_Type == EnitityType.ENITITY_PET){
					emitter.m_attack = ((PetEnitityData)data).attack;
					emitter.m_ownnerId = ((PetEnitityData)data).m_Id;
					// Pet emitters are marked looping, so after a burst they wait and then
					// restart.
					emitter.m_isLoop = true;
				}else if(data.m_Type == EnitityType.ENITITY_PLAYER){
					// Player attack comes from the attack argument, not from the data object.
					emitter.m_attack = attack;
					emitter.m_ownnerId = ((PlayerEnitityData)data).m_Id;
				}else{
					emitter.m_attack = 1;
				}
			
			}
            // m_objList maps resource names to loaded prefabs, and a missing name makes the
            // dictionary lookup throw. The prefab object itself is rescaled and adjusted here.
            // Those changes therefore stay on it for every later user.
            if (m_objList != null)
            {
                GameObject prefab = m_objList[bulletResData.name] as GameObject;
                prefab.transform.localScale = EmitterObject.transform.parent.parent.parent.localScale;

                if (prefab.transform.FindChild(CREATURE_CREATURE) != null)
                {
                    // Static-sprite bullets take their sort order from the death argument.
                    prefab.transform.FindChild(CREATURE_CREATURE).GetComponent<ElvaLia.StaticSprite>().mSortOrder = death;
                }
                else if (prefab.transform.FindChild("root/GameObject") != null)
                {
                    // A prefab with a root/GameObject child instead gets sorting order 2 on all
                    // its renderers, its root pushed to z 100 and one particle renderer's
                    // lengthScale set. That particle path must exist, or GetComponent is called on
                    // null and throws.
                    Renderer[] arr2 = prefab.transform.FindChild("root/GameObject").GetComponentsInChildren<Renderer>(true);
                    foreach (Renderer p in arr2)
                    {
                        p.sortingOrder = 2;
                    }
                    Vector3 tempPos = prefab.transform.FindChild(CREATURE_ROOT).localPosition;
                    tempPos.z = 100;
                    prefab.transform.FindChild(CREATURE_ROOT).localPosition = tempPos;
                    prefab.transform.FindChild("root/GameObject/240030 /jiguang").GetComponent<ParticleSystemRenderer>().lengthScale = -1.5f;
                }

                // When SimBullet is set, the emitter instantiates and moves bullets itself. When
                // it is null, StrikeEmitter and SimplePathEmitter ask EnitityMgr to create them.
                emitter.SimBullet = prefab;
            }
            else
            {
                emitter.SimBullet = null;
            }
            // emitterList is passed by ref but is only appended to, never reassigned.
            emitterList.Add(emitter);
        }
      
    }


}

/// <summary>
/// Global modifiers for movement and shooting. Every multiplier starts at 1 and both shooting flags
/// start true.
/// </summary>
public class EnitityMgrEffectData
{
    /// <summary>
    /// 除主角外，其他人速度加成百分比
    /// </summary>
    public float enemyBulletSpeedPer;
    /// <summary>
    /// 主角子弹速度加成百分比
    /// </summary>
    public float partnerBulletSpeedPer;

    /// <summary>
    /// 敌人是否可以射
    /// </summary>
    public bool enemyCanShoot;
    /// <summary>
    /// 主角是否可以射
    /// </summary>
    public bool partnerCanShoot;
    /// <summary>
    /// 敌人行动百分比
    /// </summary>
    public float enemyMoveSpeedPer
    {
        get
        {
            return m_enemyMoveSpeedPer;
        }
        set
        {
            // Only a changed value is applied. Each enemy must have root with an Animator and
            // root/creature with a SkeletonAnimation, or the loop throws on that enemy.
            if (m_enemyMoveSpeedPer != value)
            {
                m_enemyMoveSpeedPer = value;
                List<BaseEnitity> enemyList = EnitityMgr.GetInstance().GetEnemyList();
                for (int index = 0; index < enemyList.Count; index++)
                {
                    Animator animator = enemyList[index].GetData().m_GameObjectTran.FindChild(EnitityCommon.CREATURE_ROOT).GetComponent<Animator>();
                    animator.speed = m_enemyMoveSpeedPer;

                    SkeletonAnimation skeletonAnim = enemyList[index].GetData().m_GameObjectTran.FindChild(EnitityCommon.CREATURE_CREATURE).GetComponent<SkeletonAnimation>();
                    skeletonAnim.timeScale = m_enemyMoveSpeedPer;
                }
            }
        }
    }
    private float m_enemyMoveSpeedPer;
    public EnitityMgrEffectData()
    {
        enemyBulletSpeedPer = 1.0f;
        partnerBulletSpeedPer = 1.0f;
        partnerCanShoot = true;
        enemyCanShoot = true;
        // Going through the property walks the enemy list, because the backing field starts at 0
        // and 1.0 differs. EnitityMgr.GetInstance must therefore work whenever this constructor
        // runs.
        enemyMoveSpeedPer = 1.0f;
        partnerCanMove =1.0f;
        itemMoveSpeedPer = 1.0f;
    }
    /// <summary>
    /// 友军是否能行动
    /// </summary>
    public float partnerCanMove;
    /// <summary>
    /// 物品掉落速度百分比
    /// </summary>
    public float itemMoveSpeedPer;
}
