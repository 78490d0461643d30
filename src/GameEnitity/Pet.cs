/*
 * Builds and runs a pet companion in two steps. CreateEnitity reads the level and pet tables,
 * scales attack for the current level and asks BundleMgr to load the model. The load callback then
 * creates the scene object, bullet emitters, skill and AI state machine, and reports to
 * EnitityMgr. Update and Message forward to the current AI state, which starts as PetGoInState, so
 * both rely on the callback having run. Shoot and StopShoot drive the emitters gathered while
 * loading.
 */
using System;
using System.Collections.Generic;
using TelsaRen;
using Model;
using Spine;

namespace GameEnitity
{
	public class Pet:BaseEnitity
	{
		private PetEnitityData m_PetData;
		private GameSkill.SkillBase m_skill;
		public StateMachine m_aiMachine;
		
		public PetEnitityData mPetData{
			get{return m_PetData;}
			set{m_PetData = value;}
		}
		
		public GameSkill.SkillBase mSkill{
			get{return m_skill;}
			set{m_skill = value;}
		}
		
		/// <summary>
		/// An assigned followPoint wins; otherwise the player's child named CREATURE_PET plus
		/// posIndex (index 2 gives CREATURE_PET + "2") is looked up and cached in followPoint. With
		/// no player it returns null and caches nothing.
		/// </summary>
		public UnityEngine.Transform mFollowPos{
			get{
				if(mPetData.followPoint != null)
				{
					return mPetData.followPoint;
				}
				else
				{
					Player player =  AppUtility.Singleton<EnitityMgr>.GetInstance().GetPlayer();
					if(player != null)
					{
						UnityEngine.Transform follow = player.mPlayerData.m_GameObjectTran.FindChild(EnitityCommon.CREATURE_PET + mPetData.posIndex.ToString());
						mPetData.followPoint = follow;
						return mPetData.followPoint;
					}
					else
					{
						return null;
					}
				}
			}
		}
		public StateMachine mAIMachine{
			get{return m_aiMachine;}
			set{m_aiMachine = value;}
		}
		
		public override void CreateEnitity()
		{
			if(mPetData != null)
			{
				//技能数据
				PetLevelDto leveldata = AppUtility.Singleton<FileMgr>.GetInstance().GetPetLevelData(mPetData.m_MoudleId*100+mPetData.level);
				// leveldata is looked up by a key that packs module id and level: module 12 at
				// level 3 gives 12*100+3 = 1203.
				mPetData.skillID = leveldata.skillID;
				mPetData.attack = leveldata.attack;
				mPetData.m_addPoint = leveldata.addPoint;
				//当前关卡数据进行数值调配
				if(AppUtility.Singleton<LevelMgr>.GetInstance().curLevelType != LevelType.LEVEL_INFINITE)
				{
					// Infinite levels keep the table attack; other levels scale it by powerGap,
					// which is the player's fight number minus the level's.
					LevelDto levelDto = AppUtility.Singleton<FileMgr>.GetInstance().GetLevelDtoData(AppUtility.Singleton<LevelMgr>.GetInstance().leveldata.id);
					int powerGap = AppUtility.Singleton<GameDataCenter>.GetInstance().gfinghtNum - levelDto.fightNum;
					// Within the open range -2000..2000, each full 100 of gap is one step. A gap
					// of 350 gives 3 steps and attack x1.6, and -250 gives 2 steps and x1/(1+1.0)
					// = x0.5. A gap of 0 lands in the else branch with factor 1.
					if(powerGap > -2000 && powerGap < 2000){
						if(powerGap > 0)
						{
							int steps = powerGap / 100;
							float factor = 1.0f + steps*0.2f;
							mPetData.attack *= factor;
						}
						else
						{
							int steps = -powerGap / 100;
							float factor = 1.0f / (1.0f + steps*0.5f);
							mPetData.attack *= factor;
						}
					}
					else
					{
						// At 2000 or more in either direction the factor is fixed: x3 when ahead,
						// x0.3 when behind.
						if(powerGap > 0)
						{
							mPetData.attack *= 3.0f;
						}
						else
						{
							mPetData.attack *= 0.3f;
						}
					}
				}
				
				LoadCreatureData data = new LoadCreatureData();
				data.pos = new UnityEngine.Vector3(-200,400,0);
				
				PetDto petdto = AppUtility.Singleton<FileMgr>.GetInstance().GetPetData(mPetData.m_MoudleId);
				ResourceDto resoucepet = AppUtility.Singleton<FileMgr>.GetInstance().GetResourceData(petdto.resId);
				data.packName = resoucepet.packName;
				data.name = resoucepet.name;
				data.fun = FinshLoadObjectCalkBack;
				BundleMgr.Instance.LoadCharcter(data);
			}
			
		}
		
		public void FinshLoadObjectCalkBack(UnityEngine.Object ob,LoadCreatureData data)
		{	
			UnityEngine.GameObject petObject = UnityEngine.Object.Instantiate(ob) as UnityEngine.GameObject;
			mPetData.m_GameObjectTran = petObject.transform;
			// The object is named by m_Id, and PetAnimEvent parses an ancestor's name as the pet
			// id to route its events.
			petObject.name = mPetData.m_Id.ToString();
			mPetData.m_GameObjectTran = petObject.transform;
			mPetData.m_GameObjectTran.localPosition = data.pos;
			mPetData.m_AnimTran = mPetData.m_GameObjectTran.FindChild(EnitityCommon.CREATURE_CREATURE);
			mPetData.m_SkeletonAnim = mPetData.m_AnimTran.GetComponent<SkeletonAnimation>();
			
			Play(EnitityAnim.ANIM_STAND);
			
			PetDto pet = AppUtility.Singleton<FileMgr>.GetInstance().GetPetData(mPetData.m_MoudleId);
			PetLevelDto leveldata = AppUtility.Singleton<FileMgr>.GetInstance().GetPetLevelData(mPetData.m_MoudleId*100+mPetData.level);
			//子弹设置 发射点开启数量控制
			for(int i = 0;i < pet.bulletList.Count;i++)
			{
				// Entry i's pooled emitter sits at child CREATURE_PAO+i with zero local offset and
				// rotation. SettingBullet fills one list per entry, and Shoot and StopShoot walk
				// these lists.
				ResourceDto resourceDto = AppUtility.Singleton<FileMgr>.GetInstance().GetResourceData(pet.bulletList[i].emitterId);
				UnityEngine.GameObject emitterObject = AppUtility.Singleton<Pool>.GetInstance().GetPoolObject(resourceDto.name);
				emitterObject.transform.parent = mPetData.m_GameObjectTran.FindChild(EnitityCommon.CREATURE_PAO+i.ToString());
				emitterObject.transform.localPosition = UnityEngine.Vector3.zero;
				emitterObject.transform.localRotation = UnityEngine.Quaternion.identity;
				List<BaseEmitter> emitterList = new List<BaseEmitter>();
				
				EnitityCommon.SettingBullet(emitterObject,pet.bulletList[i],ref emitterList,null,mPetData,0,0 );
				mPetData.emitter.Add(emitterList);
			}
			
			
			//技能
			m_skill = new GameSkill.SkillBase();
			m_skill.Init();
			m_skill.m_skillData.moudleId = mPetData.skillID;
			
			// From here on, Update and Message have a machine to call.
			mAIMachine = new StateMachine();
			mAIMachine.SetCurrentState(PetGoInState.Instance,this);

			AppUtility.Singleton<EnitityMgr>.GetInstance().LoadPetFinish(this);
		}
		
		public void StopShoot()
		{
			for(int i = 0;i < m_PetData.emitter.Count;i++)
			{
				List<BaseEmitter> emitters = m_PetData.emitter[i];
				foreach(BaseEmitter emitter in emitters)
				{
					emitter.Stop();
				}
			}
		}
		
		public void Shoot()
		{
			for(int i = 0;i < m_PetData.emitter.Count;i++)
			{
				List<BaseEmitter> emitters = m_PetData.emitter[i];
				foreach(BaseEmitter emitter in emitters)
				{
					emitter.Shoot();
				}
			}
			
		}
		
		public override void DestroyEnitity()
		{
			// mPetData is null afterwards, so GetData returns null and the pet must not be updated
			// or played again.
			UnityEngine.Object.Destroy(mPetData.m_GameObjectTran.gameObject);
			mPetData = null;
		}
		
		public override void Update(float deltaTime)
		{
			mAIMachine.Update(deltaTime,this);	
		}
		
		public override void Message(GameEvent.EventMessageBase message)
		{
			mAIMachine.mState.OnMessage(message,this);
		}
	
		public override void Play(EnitityAnim type,bool isLoop = true)
		{	
			string animString = EnitityCommon.AnimArr[(int)type];
			mPetData.m_SkeletonAnim.loop = isLoop;
			mPetData.m_SkeletonAnim.AnimationName = animString;
		}
		
		/// <summary>
		/// Returns bone world coordinates, or Vector3.zero when no bone has that name.
		/// PetSkillAttack uses the result as a local position under CREATURE_ROOT.
		/// </summary>
		public UnityEngine.Vector3 GetBonePos(string boneName)
		{
			Bone bone = mPetData.m_SkeletonAnim.skeleton.FindBone(boneName);
			if(bone != null)
			{
				return new UnityEngine.Vector3(bone.WorldX,bone.WorldY,0);
			}
			return UnityEngine.Vector3.zero;
		}
		
		public override BaseEnitityData GetData ()
		{
			return mPetData;
		}
		
		public void ChangeState(AIStatBase state)
		{
			mAIMachine.ChangeState(state,this);
		}
	}
}
