/*
 * Keeps every live player, pet, enemy, bullet and item in per-kind lists, runs their per-frame
 * Update with a time scale per kind, and routes entity events to them. Creation goes through
 * CreateEnitity, which stamps kind and id on the data and builds the entity. Entities join the
 * lists only through the LoadXFinish methods, which the entity's own setup calls
 * (Item.CreateEnitity does so). DestroyEnitity finds an entity by kind and id, lets it release
 * itself and removes it; for enemies it then asks LevelMgr for the next wave once the list is
 * empty. Init must run before any other member, because every list and the effect data start null.
 */
using UnityEngine;
using System.Collections.Generic;
using AppUtility;
using Model;
using GameEvent;
using GameEnitity;
using GameDrop;
using GameSkill;

namespace GameEnitity
{
public class EnitityMgr : Singleton<EnitityMgr>, IEvent {


    public delegate void LoadEnitity(BaseEnitity enitity);

    /// <summary>
    /// Enemies and bosses share m_EnemyArr. Bullets are split by side: player- and pet-owned ones
    /// go in m_BulletArr and all others in m_EnemyBulletArr, as LoadBulletFinish decides.
    /// </summary>
    List<BaseEnitity> m_PlayerArr = null;
    List<BaseEnitity> m_PetArr = null;
    List<BaseEnitity> m_EnemyArr = null;
    List<BaseEnitity> m_BulletArr = null;
    List<BaseEnitity> m_EnemyBulletArr = null;
    List<BaseEnitity> m_ItemArr = null;
    /// <summary>
    /// One counter is shared by all kinds, so ids within a single kind are not consecutive.
    /// </summary>
    int m_EnitityStaticId = 1;

    /// <summary>
    /// Yields 2..9999 and then wraps. At 9999 the counter resets to 1 and the pre-increment returns
    /// 2. CreateEnitity adds a base of 10000 per kind, so an enemy drawn at 9999 gets 39999 and
    /// GetEnitity can still read its kind from the ten-thousands digit.
    /// </summary>
    int mEnitityStaticId
    {
        get
        {
            if (m_EnitityStaticId >= 9999)
            {
                m_EnitityStaticId = 1;
            }
            return ++m_EnitityStaticId;
        }
    }





    EnitityMgrEffectData m_effectData = null;
    /// <summary>
    /// Every assignment prints enemyMoveSpeedPer to the Unity console.
    /// </summary>
    public EnitityMgrEffectData mEffectData
    {
        get { return m_effectData; }
        set
        {
            m_effectData = value;
            MonoBehaviour.print(m_effectData.enemyMoveSpeedPer);
        }
    }

    /// <summary>
    /// Pauses (true) or resumes (false) enemies, bullets and shooting. The multipliers are stepped
    /// by one rather than set, so a stop from the Reset value 1 gives 0, and each stop needs one
    /// matching resume to return. Update clamps negative values to 0. Enemy animators are frozen at
    /// speed 0 and, on resume, take enemyMoveSpeedPer.
    /// </summary>
    public void PetSkillStop(bool isStop)
    {
        if (isStop)
        {
            mEffectData.enemyBulletSpeedPer--;
            mEffectData.partnerBulletSpeedPer--;
            mEffectData.enemyMoveSpeedPer--;
            for (int i = 0; i < m_EnemyArr.Count; i++)
            {
                // Each enemy's Animator sits on its CREATURE_ROOT child.
                Transform root = m_EnemyArr[i].GetData().m_GameObjectTran.FindChild(EnitityCommon.CREATURE_ROOT);
                root.GetComponent<Animator>().speed = 0;
            }
            mEffectData.partnerCanShoot = false;
            EnitityMgr.GetInstance().GetPlayer().PlayerStop();
            for (int j = 0; j < m_PetArr.Count; j++)
            {
                Pet one = m_PetArr[j] as Pet;
                one.StopShoot();
            }
            return;
        }
        if (!isStop)
        {
            mEffectData.enemyBulletSpeedPer++;
            mEffectData.partnerBulletSpeedPer++;
            mEffectData.enemyMoveSpeedPer++;
            for (int i = 0; i < m_EnemyArr.Count; i++)
            {
                Transform root = m_EnemyArr[i].GetData().m_GameObjectTran.FindChild(EnitityCommon.CREATURE_ROOT);
                root.GetComponent<Animator>().speed = mEffectData.enemyMoveSpeedPer;
            }
            mEffectData.partnerCanShoot = true;
            EnitityMgr.GetInstance().GetPlayer().PlayerShoot();
            for (int j = 0; j < m_PetArr.Count; j++)
            {
                Pet one = m_PetArr[j] as Pet;
                one.Shoot();
            }
            return;
        }

    }

    /// <summary>
    /// Creates the empty lists and fresh effect data; assigning through mEffectData also runs the
    /// setter's print.
    /// </summary>
    public void Init()
    {
        m_PlayerArr = new List<BaseEnitity>();
        m_PetArr = new List<BaseEnitity>();
        m_EnemyArr = new List<BaseEnitity>();
        m_BulletArr = new List<BaseEnitity>();
        m_ItemArr = new List<BaseEnitity>();
        m_EnemyBulletArr = new List<BaseEnitity>();
        mEffectData = new EnitityMgrEffectData();
    }

    /// <summary>
    /// Puts every multiplier back to 1 and re-enables shooting, undoing any PetSkillStop steps.
    /// </summary>
    public void Reset()
    {
        mEffectData.enemyBulletSpeedPer = 1;
        mEffectData.enemyCanShoot = true;
        mEffectData.partnerBulletSpeedPer = 1;
        mEffectData.partnerCanShoot = true;
        mEffectData.enemyMoveSpeedPer = 1;
        mEffectData.partnerCanMove = 1;
        mEffectData.itemMoveSpeedPer = 1;
    }

    /// <summary>
    /// Lists are walked from the end, so an entity that removes its own entry during Update does
    /// not make the loop skip another. Players and pets get the raw deltaTime. Enemies, player-side
    /// bullets, enemy bullets and items each get deltaTime times their own multiplier, floored at
    /// 0. Example: after two stops enemyMoveSpeedPer is -1, per becomes 0 and enemies receive 0
    /// each frame.
    /// </summary>
    public void Update(float deltaTime)
    {
        for (int i = m_PlayerArr.Count - 1; i >= 0; --i)
        {
            m_PlayerArr[i].Update(deltaTime);
        }
        for (int i = m_PetArr.Count - 1; i >= 0; --i)
        {
            m_PetArr[i].Update(deltaTime);
        }
        float per = 0;
        if (m_effectData.enemyMoveSpeedPer < 0)
        {
            per = 0;
        }
        else
        {
            per = m_effectData.enemyMoveSpeedPer;
        }
        for (int i = m_EnemyArr.Count - 1; i >= 0; --i)
        {
            m_EnemyArr[i].Update(deltaTime * per);
        }
        if (m_effectData.partnerBulletSpeedPer < 0)
        {
            per = 0;
        }
        else
        {
            per = m_effectData.partnerBulletSpeedPer;
        }
        for (int i = m_BulletArr.Count - 1; i >= 0; --i)
        {
            // A bullet update can shrink the list by more than its own entry, so the index is
            // re-checked against the current count.
            if (i <= m_BulletArr.Count - 1)
                m_BulletArr[i].Update(deltaTime * per);
        }
        if (m_effectData.enemyBulletSpeedPer < 0)
        {
            per = 0;
        }
        else
        {
            per = m_effectData.enemyBulletSpeedPer;
        }
        for (int i = m_EnemyBulletArr.Count - 1; i >= 0; --i)
        {
            m_EnemyBulletArr[i].Update(deltaTime * per);
        }
        if (m_effectData.itemMoveSpeedPer < 0)
        {
            per = 0;
        }
        else
        {
            per = m_effectData.itemMoveSpeedPer;
        }
        for (int i = m_ItemArr.Count - 1; i >= 0; --i)
        {
            m_ItemArr[i].Update(deltaTime * per);
        }
    }


    /// <summary>
    /// Only messages of the entity model are handled. Each case casts the message to the subclass
    /// matching its action.
    /// </summary>
    public void OnMessage(EventMessageBase message)
    {
        if (message.eventMessageModel == EventMessageModel.eEventMessageModel_Enitity)
        {
            switch (((EnitityMessageAction)message.eventMessageAction))
            {
                case EnitityMessageAction.ENITITY_MESSAGE_ACT_BULLET_COLLIDER:
                    {
                        EnitityMessageBulletCollider mess = message as EnitityMessageBulletCollider;
                        // The collision is forwarded to the bullet with that id. A bullet already
                        // destroyed is not found, and the message is dropped.
                        Bullet bullet = GetBullet(mess.m_BulletId);
                        if (bullet != null)
                        {
                            bullet.Message(message);
                        }
                    }
                    break;
                case EnitityMessageAction.ENITITY_MESSAGE_ACT_BULLET_EXIT_COLLIDER:
                    {
                        EnitityMessageBulletExitCollider mess = message as EnitityMessageBulletExitCollider;
                        Bullet bullet = GetBullet(mess.m_BulletId);
                        if (bullet != null)
                        {
                            bullet.Message(message);
                        }
                    }
                    break;
                case EnitityMessageAction.ENITITY_MESSAGE_ACT_BULLET_COLLIDER_PLAYER:
                    {
                        EnitityMessageBulletColliderPlayer mess = message as EnitityMessageBulletColliderPlayer;
                        Bullet bullet = GetBullet(mess.m_BulletId);
                        if (bullet != null)
                        {
                            bullet.Message(message);
                        }
                    }
                    break;
                //enemy drop item
                case EnitityMessageAction.ENITITY_MESSAGE_DROP_ITEM:
                    #region ENITITY_MESSAGE_DROP_ITEM
                    {
                        EnitityMessageEnemyDropItem mess = message as EnitityMessageEnemyDropItem;
                        // Module id 5400040 bypasses the drop table and spawns exactly one item
                        // flagged to go to the player.
                        if (mess.dropId == 5400040)
                        {
                            ItemEnitityData one = new ItemEnitityData();
                            one.m_position = mess.pos;
                            one.m_MoudleId = 5400040;
                            one.isToPlayer = true;
                            one.owner = mess.owner;
                            CreateEnitity(EnitityType.ENITITY_ITEM, one);
                        }
                        else
                        {
                            // The drop table gives how many crystals of each of three sizes to
                            // spawn, all at the dying entity's position and flagged for the
                            // player, plus at most one table item. Example: crystalS 2, crystalM
                            // 1, crystalL 0 and a non-empty dropItemList spawn four items. A drop
                            // id with no table entry drops nothing.
                            DropData _DropData = DropMgr.GetInstance().GetDropData(mess.dropId);
                            if (_DropData != null)
                            {
                                //钻石
                                for (int crystalS = 0; crystalS < _DropData.crystalS; crystalS++)
                                {
                                    ItemEnitityData one = new ItemEnitityData();
                                    one.m_position = mess.pos;
                                    one.m_MoudleId = 5300001;
                                    one.isToPlayer = true;
                                    one.owner = mess.owner;
                                    CreateEnitity(EnitityType.ENITITY_ITEM, one);
                                }
								for (int crystalM = 0; crystalM < _DropData.crystalM; crystalM++)
								{
									ItemEnitityData one = new ItemEnitityData();
									one.m_position = mess.pos;
									one.m_MoudleId = 5300002;
									one.isToPlayer = true;
									one.owner = mess.owner;
									CreateEnitity(EnitityType.ENITITY_ITEM, one);
								}
								for (int crystalL = 0; crystalL < _DropData.crystalL; crystalL++)
								{
									ItemEnitityData one = new ItemEnitityData();
									one.m_position = mess.pos;
									one.m_MoudleId = 5300003;
									one.isToPlayer = true;
									one.owner = mess.owner;
									CreateEnitity(EnitityType.ENITITY_ITEM, one);
								}
                                //道具
                                if (_DropData.dropItemList.Count > 0)
                                {
                                    // Only the first entry of dropItemList is spawned. Unlike the
                                    // crystals, isToPlayer is not set here, and ItemOpenSate later
                                    // reads it to pick the next movement state.
                                    ItemEnitityData one = new ItemEnitityData();
                                    one.m_position = mess.pos;
                                    one.m_MoudleId = _DropData.dropItemList[0].itemId;
                                    one.owner = mess.owner;
                                    CreateEnitity(EnitityType.ENITITY_ITEM, one);
                                }
                            }
                        }
                    }


                    #endregion
                    break;
                //Score Add
                case EnitityMessageAction.ENITITY_MESSAGE_GET_CRYSTAL:
                    {
                        // The crystal count is credited to the first registered player.
                        EnitityMessagePlayerGetCrystal messageCrystal = message as EnitityMessagePlayerGetCrystal;
                        if (messageCrystal!=null)
                        {
                            GetPlayer().GetCrystals(messageCrystal.crystals);
                        }
                    }
                    break;
                default:
                    break;
            }

        }
    }

    //生成实体
    public void CreateEnitity(EnitityType type, BaseEnitityData data)
    {
        switch (type)
        {
            case EnitityType.ENITITY_PLAYER:
                {
                    PlayerEnitityData _data = data as PlayerEnitityData;
                    _data.m_Type = EnitityType.ENITITY_PLAYER;
                    _data.m_Id = 10000 + mEnitityStaticId;
                    _data.m_poolType = Pool.PoolType.POOL_CHARACTAR_N_OTHERS;
                    // The player's module id always comes from the user data and overrides
                    // whatever the caller set.
                    _data.m_MoudleId = GameDataCenter.GetInstance().gUserData.curPlayerMoudleId;
                    Player _player = new Player() { mPlayerData = _data };
                    _player.CreateEnitity();
                }
                break;
            case EnitityType.ENITITY_PET:
                {
                    PetEnitityData _data = data as PetEnitityData;
                    // Pet and item data keep whatever m_poolType the caller gave them; only the
                    // other kinds get one assigned here.
                    _data.m_Type = EnitityType.ENITITY_PET;
                    _data.m_Id = 20000 + mEnitityStaticId;
                    Pet _enitity = new Pet() { mPetData = _data };
                    _enitity.CreateEnitity();
                }

                break;
            case EnitityType.ENITITY_ENEMY:
                {
                    EnemyEnitityData _data = data as EnemyEnitityData;
                    _data.m_Type = EnitityType.ENITITY_ENEMY;
                    _data.m_Id = 30000 + mEnitityStaticId;
                    _data.m_poolType = Pool.PoolType.POOL_ENEMY;
                    EnemyNormal _enitity = new EnemyNormal() { mEnemyData = _data };
                    _enitity.CreateEnitity();
                }

                break;
            case EnitityType.ENITITY_BOSS:
                {
                    // Bosses are built as EnemyBoss, but they end up in the same list as normal
                    // enemies.
                    BossEnitityData _data = data as BossEnitityData;
                    _data.m_Type = EnitityType.ENITITY_BOSS;
                    _data.m_Id = 40000 + mEnitityStaticId;
                    _data.m_poolType = Pool.PoolType.POOL_ENEMY;
                    EnemyBoss _enitity = new EnemyBoss() { mEnemyData = _data };
                    _enitity.CreateEnitity();
                }

                break;
            case EnitityType.ENITITY_BULLET:
                {
                    BulletEnitityData _data = data as BulletEnitityData;
                    _data.m_Type = EnitityType.ENITITY_BULLET;
                    _data.m_Id = 50000 + mEnitityStaticId;
                    _data.m_poolType = Pool.PoolType.POOL_BULLET_FLY;

                    Bullet _bullet = new Bullet() { mBulletData = _data };
                    _bullet.CreateEnitity();

                }

                break;
            case EnitityType.ENITITY_ITEM:
                {
                    ItemEnitityData _data = data as ItemEnitityData;
                    _data.m_Type = EnitityType.ENITITY_ITEM;
                    _data.m_Id = 60000 + mEnitityStaticId;
                    Item _enitity = new Item() { mItemData = _data };
                    _enitity.CreateEnitity();
                }
                break;
            default:
                break;
        }
    }

    //销毁实体
    public void DestroyEnitity(EnitityType type, int id)
    {
        // Each case searches its list from the end, lets the entity release itself, and removes
        // the entry only after the loop. An id that is not found leaves destroyIndex at -1, and
        // nothing is removed.
        int destroyIndex = -1;
    	switch (type)
    	{
            case EnitityType.ENITITY_PLAYER:
    			{
							
    				Player _enitity = null;
    				for (int i = m_PlayerArr.Count - 1; i >= 0; --i)
    				{
    					 _enitity = m_PlayerArr[i] as Player;
                        if (_enitity.mPlayerData.m_Id == id)
    					{
    						_enitity.DestroyEnitity();
    						_enitity = null;
    						destroyIndex = i;
    						break;
    					}
    				}
    			}	
                if (destroyIndex != -1)
                {
                    m_PlayerArr.RemoveAt(destroyIndex);
                }
                break;
            case EnitityType.ENITITY_PET:
    			{
    				Pet _enitity = null;
    				for (int i = m_PetArr.Count - 1; i>=0 ; --i)
    				{
    					_enitity = m_PetArr[i] as Pet;
    					if (_enitity.mPetData.m_Id == id)
    					{
    						_enitity.DestroyEnitity();
    						_enitity = null;
    						destroyIndex = i;
    						break;
    					}
    				}
    			}	
                if (destroyIndex != -1)
                {
                    m_PetArr.RemoveAt(destroyIndex);
                }
                break;
    			
            case EnitityType.ENITITY_ENEMY:
    			{
    				EnemyNormal _enitity = null;
    				for (int i = m_EnemyArr.Count-1; i >=0 ; --i)
    				{
						 _enitity = m_EnemyArr[i] as EnemyNormal;
                        if(_enitity.GetData().m_Id == id)
    					{
                            // An enemy holding the level's boss id is handed to the boss branch.
                            // That branch removes it and may start the next wave. The break leaves
                            // destroyIndex at -1, so nothing is removed here.
                            if (_enitity.mEnemyData.m_Id == LevelMgr.GetInstance().BossId)
                            {
                                DestroyEnitity(EnitityType.ENITITY_BOSS, _enitity.mEnemyData.m_Id);
                                break;
                            }
    						_enitity.DestroyEnitity();
    						_enitity = null;
    						destroyIndex =i; 
    						break;
    					}   
    				}
    			}	     
                if (destroyIndex != -1)
                {
                    m_EnemyArr.RemoveAt(destroyIndex);                   
                }
                // The next wave loads only when no enemy or boss is left and LevelMgr reports
                // thisWaveAllEnitity.
                if (m_EnemyArr.Count == 0 && LevelMgr.GetInstance().thisWaveAllEnitity)
			{
				LevelMgr.GetInstance().LoadNextWave();
			}
                break;

            case EnitityType.ENITITY_BOSS:
                {
                    EnemyBoss _enitity = null;
                    for (int i = m_EnemyArr.Count - 1; i >= 0; --i)
                    {
                        // Normal enemies share this list; the as cast gives null for them, so they
                        // are skipped.
                        _enitity = m_EnemyArr[i] as EnemyBoss;

                        if (_enitity == null)
                        {
                            continue;
                        }
                        if (_enitity.mEnemyData.m_Id == id)
                        {
                            _enitity.DestroyEnitity();
                            _enitity = null;
                            destroyIndex = i;
                            break;
                        }
                    }
                }
                if (destroyIndex != -1)
                {
                    m_EnemyArr.RemoveAt(destroyIndex);
                }
                if (m_EnemyArr.Count == 0 && LevelMgr.GetInstance().thisWaveAllEnitity)
                {
                    LevelMgr.GetInstance().LoadNextWave();
                }
                break;
            case EnitityType.ENITITY_BULLET:
    			{
    				Bullet _enitity =null;
    				// Player-side bullets are searched first. A match returns at once, and only a
    				// miss goes on to the enemy bullets.
    				for (int i = m_BulletArr.Count - 1; i >= 0; --i)
    				{
    					_enitity = m_BulletArr[i] as Bullet;
                        if (_enitity.mBulletData.m_Id == id)
    					{
    						_enitity.DestroyEnitity();
    						_enitity = null;
    						destroyIndex = i;
    						break;
    					}
    				}
    			}
                if (destroyIndex != -1)
                {
                    m_BulletArr.RemoveAt(destroyIndex);
                    return;
                }
                for (int i = m_EnemyBulletArr.Count - 1; i >= 0; --i)
                {
                    Bullet _enitity = m_EnemyBulletArr[i] as Bullet;
                    if (_enitity.mBulletData.m_Id == id)
                    {
                        _enitity.DestroyEnitity();
                        _enitity = null;
                        destroyIndex = i;
                        break;
                    }
                }
                if (destroyIndex != -1)
                {
                    m_EnemyBulletArr.RemoveAt(destroyIndex);
                    return;
                }
                break;
            case EnitityType.ENITITY_ITEM:
    			{
    				Item _enitity = null;
    				for (int i = m_ItemArr.Count - 1; i >= 0; --i)
    				{
    					 _enitity = m_ItemArr[i] as Item;
                        if (_enitity.mItemData.m_Id == id)
    					{
    						_enitity.DestroyEnitity();
    						_enitity = null;
    						destroyIndex = i;
    						break;
    					}
    				}
    			}	
                if (destroyIndex != -1)
                {
                    m_ItemArr.RemoveAt(destroyIndex);
                }
                break;
            default:
                break;
    	}
        

    }
    
    
    public void LoadPlayerFinish(Player player)
    {
        m_PlayerArr.Add(player);
    }
    public void LoadPetFinish(Pet pet)
    {
        m_PetArr.Add(pet);
    }
    public void LoadEnemyFinish(EnemyNormal enemy)
    {
        m_EnemyArr.Add(enemy);
    }
	
   public void LoadBulletFinish(Bullet bullet)
   {
       // This choice also sets the speed scale: the first list uses partnerBulletSpeedPer in
       // Update and the second uses enemyBulletSpeedPer.
       if (bullet.mBulletData.m_ownnerType == EnitityType.ENITITY_PLAYER || bullet.mBulletData.m_ownnerType == EnitityType.ENITITY_PET)
       {
           m_BulletArr.Add(bullet);
       }
       else
       {
           m_EnemyBulletArr.Add(bullet);
       }
   }
	
	public void LoadItemFinish(Item item)
    {
        m_ItemArr.Add(item);
    }
	
    /// <summary>
    /// Linear search by id; returns null when no player has that id.
    /// </summary>
    public Player GetPlayer(int id)
    {
        for (int i = 0; i < m_PlayerArr.Count; i++)
        {
            if (id == m_PlayerArr[i].GetData().m_Id)
            {
                return m_PlayerArr[i] as Player;
            }
        }
        return null;
    }
	
	/// <summary>
	/// Returns the first registered player, or null before any player has finished loading.
	/// </summary>
	public Player GetPlayer()
    {
		if(m_PlayerArr.Count > 0)
        {
            return m_PlayerArr[0] as Player;
        }
        return null;
    }

    /// <summary>
    /// Returns the live list rather than a copy, so changes made by callers change what the manager
    /// updates.
    /// </summary>
    public List<BaseEnitity> GetPetList()
    {
        return m_PetArr;
    }

    public Pet GetPet(int id)
    {
        for (int i = 0; i < m_PetArr.Count; i++)
        {
            if (id == m_PetArr[i].GetData().m_Id)
            {
                return m_PetArr[i] as Pet;
            }
        }
        return null;
    }

    public EnemyNormal GetEnemy(int id)
    {
        for (int i = 0; i < m_EnemyArr.Count; i++)
        {
            if (id == m_EnemyArr[i].GetData().m_Id)
            {
                return m_EnemyArr[i] as EnemyNormal;
            }
        }
        return null;
    }

    public List<BaseEnitity> GetEnemyList()
    {
        return m_EnemyArr;
    }

    /// <summary>
    /// Skips the enemy whose id is given, and any enemy whose creature position is not strictly
    /// inside 0..1140 × 0..720. The score is |dx| + |dy|. Returns null when no enemy qualifies.
    /// </summary>
    public BaseEnitity GetNearestEnemy(Vector3 pos, int id = -1)
    {
        BaseEnitity findEnemy = null;
        float minlength = float.MaxValue;
        for (int i = 0; i < m_EnemyArr.Count; ++i)
        {
            if (m_EnemyArr[i].GetData().m_Id == id)
            {//its my self
                continue;
            }
            Vector3 tempPos = m_EnemyArr[i].GetData().m_GameObjectTran.FindChild(EnitityCommon.CREATURE_CREATURE).transform.position;
            if (tempPos.x <= 0 || tempPos.x >= 1140 || tempPos.y <= 0 || tempPos.y >= 720)
            {
                continue;
            }

            float templength = Mathf.Abs(tempPos.x - pos.x) + Mathf.Abs(tempPos.y - pos.y);
            // Strict less-than keeps the earlier enemy on a tie. From pos (100,100), enemies at
            // (200,150) and (130,220) both score 150, and the first one wins.
            if (templength < minlength)
            {
                findEnemy = m_EnemyArr[i];
                minlength = templength;
            }
        }
        return findEnemy;
    }

    /// <summary>
    /// Walks from the end because each DestroyEnitity call removes the entry it destroys. The boss
    /// id is sent to the boss case, which looks for an EnemyBoss.
    /// </summary>
    public void DestroyAllEnemy()
    {
        for (int i = m_EnemyArr.Count-1; i >=0; --i)
        {
            if (m_EnemyArr[i].GetData().m_Id == LevelMgr.GetInstance().BossId)
            {
                DestroyEnitity(EnitityType.ENITITY_BOSS, m_EnemyArr[i].GetData().m_Id);
                continue;  
            }
            DestroyEnitity(EnitityType.ENITITY_ENEMY,m_EnemyArr[i].GetData().m_Id);
        }
    }

    public BaseEnitity GetEnitity(int id)
    {
        // The kind comes from the ten-thousands digit of the id: 30005 × 0.0001 = 3.0005,
        // truncated to 3 and cast to EnitityType. A case matches only when the enum's integer
        // values equal those digits. Pet and item ids reach the default and return null.
        EnitityType type = (EnitityType)(int)(id * 0.0001);
        switch (type)
        {
            case EnitityType.ENITITY_PLAYER:
                return GetPlayer(id);
                
            case EnitityType.ENITITY_ENEMY:
                return GetEnemy(id);
                
            case EnitityType.ENITITY_BOSS:
                return GetEnemy(id);
                
            case EnitityType.ENITITY_BULLET:
                return GetBullet(id);
                
            default:
                return null;
                
        }
    }

    /// <summary>
    /// Enemy bullets are searched before player-side ones. Returns null once the bullet has been
    /// destroyed.
    /// </summary>
    public Bullet GetBullet(int id)
    {
        for (int i = 0; i < m_EnemyBulletArr.Count; i++)
        {
            if (id == m_EnemyBulletArr[i].GetData().m_Id)
            {
                return m_EnemyBulletArr[i] as Bullet;
            }
        }

        for (int i = 0; i < m_BulletArr.Count; i++)
        {
            if (id == m_BulletArr[i].GetData().m_Id)
            {
                return m_BulletArr[i] as Bullet;
            }
        }
        return null;
    }
    //销毁子弹
    public void DestroyAllBullet()
    {
        for (int i = m_BulletArr.Count - 1; i >= 0; --i)
        {
            if (m_BulletArr[i].GetData() == null)
            {
                m_BulletArr.RemoveAt(i);
                continue;
            }
            DestroyEnitity(EnitityType.ENITITY_BULLET, m_BulletArr[i].GetData().m_Id);
        }

        for (int i = m_EnemyBulletArr.Count - 1; i >= 0; --i)
        {
            if (m_EnemyBulletArr[i].GetData() == null)
            {
                m_EnemyBulletArr.RemoveAt(i);
                continue;
            }
            DestroyEnitity(EnitityType.ENITITY_BULLET, m_EnemyBulletArr[i].GetData().m_Id);
        }
    }
    /// <summary>
    /// Clears only the enemy-side bullets and leaves player and pet bullets in place.
    /// </summary>
    public void DestroyAllEnemyBullet()
    {
        for (int i = m_EnemyBulletArr.Count - 1; i >= 0; --i)
        {
            if (m_EnemyBulletArr[i].GetData() == null)
            {
                m_EnemyBulletArr.RemoveAt(i);
                continue;
            }
            DestroyEnitity(EnitityType.ENITITY_BULLET, m_EnemyBulletArr[i].GetData().m_Id);
        }
    }
    //返回发射弹幕的对象
    public BaseEnitity GetBulletOwner(int id)
    {
        Bullet bullet = GetBullet(id);
        if (bullet != null)
        {
            if (bullet.mBulletData.m_ownnerType == EnitityType.ENITITY_PLAYER)
            {
                return GetPlayer(bullet.mBulletData.m_ownnerId);
            }
            if (bullet.mBulletData.m_ownnerType == EnitityType.ENITITY_PET)
            {
                return GetPet(bullet.mBulletData.m_ownnerId);
            }
            return GetEnemy(bullet.mBulletData.m_ownnerId);
        }
        return null;
    }

    /// <summary>
    /// Walks from the end, since each DestroyEnitity call removes one entry.
    /// </summary>
    public void DestroyAllItem()
    {
        for (int i = m_ItemArr.Count - 1; i >= 0; --i)
        {
            DestroyEnitity(EnitityType.ENITITY_ITEM, m_ItemArr[i].GetData().m_Id);
        }
    }
}
}
