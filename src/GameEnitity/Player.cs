/*
 * Ties a player's data record to its loaded character object, its groups of emitters and its state
 * machine. CreateEnitity fills the record from the user data and hands a load request to the
 * bundle manager. The callback, FinshLoadObjectCalkBack, builds the character, mounts the guns and
 * registers the player. It then starts the state machine in PlayerGoInState. The blood and crystal
 * setters push each new value to the fight UI when that UI exists. UpgradeShootLevel and
 * RestRampage tear down every emitter group and rebuild it for the new shoot level, UpdateBuff
 * ticks timed buffs, and UpdateUserControl drags the player by touch inside fixed bounds.
 */
using System.Collections.Generic;
using UnityEngine;
using AppUtility;
using GameEvent;

namespace GameEnitity
{
    public class Player : BaseEnitity
    {
        // player data

        private PlayerEnitityData m_PlayerData;

        /// <summary>
        /// Created only once the character has loaded, so it is null before that. Update checks for
        /// null, but Message uses it directly, so messages must only arrive after loading.
        /// </summary>
        private StateMachine m_stateMachine;

        public float playerSkillTime = 0;

        public Player()
        {
        
        }

        public PlayerEnitityData mPlayerData
        {
            get { return m_PlayerData; }
            set { m_PlayerData = value; }
        }

        public float mBlood
        {
            get { return mPlayerData.m_blood; }
            // Sends the fraction of blood left to the fight UI: 30 blood out of a maximum of 120
            // gives 0.25.
            set 
            { 
                mPlayerData.m_blood = value;
                // The lookup goes through 'as', so ui is null when the fight UI is absent or is
                // not a FightUI, and the UI update is then skipped.
                FightUI ui = AppUtility.Singleton<GameUIMgr>.GetInstance().GetUI(UINameID.UI_NAME_FIGHT) as FightUI;
                if (ui != null)
                {
                    ui.SetPlayerBlood(mPlayerData.m_blood / mPlayerData.m_maxBlood);
                }
            }
        }

        /// <summary>
        /// Refills blood to m_maxBlood by writing the field directly instead of going through
        /// mBlood, so it repeats the UI update itself.
        /// </summary>
        public void ResetBlood()
        {
            mPlayerData.m_blood = mPlayerData.m_maxBlood;
            FightUI ui = AppUtility.Singleton<GameUIMgr>.GetInstance().GetUI(UINameID.UI_NAME_FIGHT) as FightUI;
            if (ui != null)
            {
                ui.SetPlayerBlood(mPlayerData.m_blood / mPlayerData.m_maxBlood);
            }
        }

        public float mAttack
        {
            // The base attack scaled by the percentage bonus: an attack of 100 with
            // m_effectAttackPercent 0.2 gives 100 + 20 = 120. Emitters copy this value only when
            // they are built or when RestEmitter runs.
            get { return mPlayerData.m_attack + mPlayerData.m_attack * mPlayerData.m_effectAttackPercent; }
           
        }

        public List<FightBuffData> mBuffList
        {
            get { return mPlayerData.buffList; }
            set { mPlayerData.buffList = value; }
        }

        public StateMachine mStateMachine
        {
            get { return m_stateMachine; }
            set { m_stateMachine = value; }
        }

        public float mCrystal
        {
            get { return mPlayerData.m_crystal; }
            set
            { 
                mPlayerData.m_crystal = value;
                FightUI ui = AppUtility.Singleton<GameUIMgr>.GetInstance().GetUI(UINameID.UI_NAME_FIGHT) as FightUI;
                if (ui != null)
                {
                    // The UI shows a whole number, so the cast truncates: 12.7 crystals shows as
                    // 12.
                    ui.SetPlayerPoint((int)mPlayerData.m_crystal);
                }
            }
        }

        public override void CreateEnitity()
        {
 

            // Only starts the load. The rest of the setup happens in FinshLoadObjectCalkBack,
            // which the bundle manager calls with this same requestData.
            if (mPlayerData != null)
            {
                TelsaRen.LoadCreatureData requestData = new TelsaRen.LoadCreatureData();
                // This becomes the character's local position on load, and PlayerGoInState tweens
                // it from there to (200, 320).
                requestData.pos = new Vector3(-50, 320, 0);

                //player moudle id
                mPlayerData.m_MoudleId = AppUtility.Singleton<Model.GameDataCenter>.GetInstance().gUserData.curPlayerMoudleId;
                m_PlayerData.m_UpgradeLevel = AppUtility.Singleton<Model.GameDataCenter>.GetInstance().gUserData.GetcurPlayerData().level;
                Model.PlayerDto playerData = AppUtility.Singleton<Model.FileMgr>.GetInstance().GetPlayerDtoData(mPlayerData.m_MoudleId);
                Model.ResourceDto resData = AppUtility.Singleton<Model.FileMgr>.GetInstance().GetResourceData(mPlayerData.m_MoudleId);

                requestData.packName = resData.packName;
                requestData.name = resData.name;

                // set the call back fun
                requestData.fun = new TelsaRen.LoadCreatureData.FinshLoadObjectCalkBack(FinshLoadObjectCalkBack);

                // resources load
                TelsaRen.BundleMgr.Instance.LoadCharcter(requestData);

                // set player score
                Model.PlayerLVDto data = AppUtility.Singleton<Model.GameDataCenter>.GetInstance().gUserData.GetcurPlayerLvCsvData();
                // The score bonus comes from the table row for the current player level.
                mPlayerData.m_addPoint = data.addScore;
            }
        }

        public void FinshLoadObjectCalkBack(Object ob, TelsaRen.LoadCreatureData data)
        {
            // A null object ends the load here: the player is never registered and m_stateMachine
            // stays null, so Update does nothing.
            if (ob != null)
            {
                GameObject playerObject = Object.Instantiate(ob) as GameObject;
                mPlayerData.m_GameObjectTran = playerObject.transform;
                playerObject.name = mPlayerData.m_Id.ToString();
                // The blood held before loading becomes the cap that the blood ratio in the UI is
                // measured against.
                mPlayerData.m_maxBlood = mPlayerData.m_blood;

                mPlayerData.m_GameObjectTran = playerObject.transform;
                mPlayerData.m_GameObjectTran.localPosition = data.pos;
                // PlayerGoInState later takes the SkeletonAnimation from this child, so the child
                // must exist in the loaded prefab.
                mPlayerData.m_AnimTran = mPlayerData.m_GameObjectTran.FindChild(EnitityCommon.CREATURE_CREATURE);

     
                // Builds the guns from the first emitter set (index 0). Gun i is parented under
                // the mount named CREATURE_PAO + (i + 1), so the first gun goes to mount "1". Each
                // gun yields one list of emitters, stored as one group in emitter.
                for (int i = 0; i < AppUtility.Singleton<Model.GameDataCenter>.GetInstance().gUserData.GetCurPlayerEmitterIds()[0].Count; i++)
                {
                    Model.EmitterBulletDto dto = AppUtility.Singleton<Model.GameDataCenter>.GetInstance().gUserData.GetCurPlayerEmitterIds()[0][i];
                    Model.ResourceDto resData = AppUtility.Singleton<Model.FileMgr>.GetInstance().GetResourceData(dto.emitterId);

                     GameObject gun = Pool.GetInstance().GetPoolObject(resData.name);

                     gun.transform.parent = mPlayerData.m_GameObjectTran.FindChild(EnitityCommon.CREATURE_PAO + (i + 1).ToString());
                     gun.transform.localPosition = Vector3.zero;
                     // After the gun is zeroed on its mount, this shifts it 0.1 along negative
                     // world z, the side where PlayerGoInState places the camera (z -300).
                     gun.transform.position -= new Vector3(0, 0, 0.1f);

                    // set the bullet data
                     List<BaseEmitter> list = new List<BaseEmitter>();

                     EnitityCommon.SettingBullet(gun, dto, ref list, null, mPlayerData, mAttack, 0);


                    mPlayerData.emitter.Add(list);
                }
                AppUtility.Singleton<EnitityMgr>.GetInstance().LoadPlayerFinish(this);


                // The state machine starts only after the transforms above are set, because
                // PlayerGoInState.Enter uses m_GameObjectTran and m_AnimTran.
                m_stateMachine = new StateMachine();
                m_stateMachine.SetCurrentState(PlayerGoInState.Instance, this);

            }
        }

        public void PlayerShoot()
        {
            // Shooting is ignored unless the level is in LEVEL_SIMPLE_FIGHT. When it passes, every
            // emitter in every group fires.
            if (Singleton<LevelMgr>.GetInstance().mLevelMachine.GetState() == LevelStateType.LEVEL_SIMPLE_FIGHT)
            {
                for (int i = 0; i < m_PlayerData.emitter.Count; i++)
                {
                    for (int j = 0; j < m_PlayerData.emitter[i].Count; j++)
                    {
                        m_PlayerData.emitter[i][j].Shoot();
                    }
                }
            }
          
        }

        public void PlayerStop()
        {
            // Unlike PlayerShoot, stopping has no check on the level state.
            for (int i = 0; i < m_PlayerData.emitter.Count; i++)
            {
                for (int j = 0; j < m_PlayerData.emitter[i].Count; j++)
                {
                    m_PlayerData.emitter[i][j].Stop();
                }
            }
        }

        /// <summary>
        /// Ends the entry sequence. PlayerGoInState.Execute calls it once its camera hold has
        /// passed, and PlayerPetSkillGoInState calls it as the tween's finish callback.
        /// </summary>
        public void PlayerMoveFinish()
        {
            mIsCanMove = true;
            mIsControling = false;

            AppUtility.Singleton<Pool>.GetInstance().ClosePoolObject(mPlayerData.m_GameObjectTran.FindChild("ComeInEffect"));

            // ComeInEffectScene is created only by PlayerGoInState, so on the pet-skill entry it
            // is missing, and this check keeps Destroy from running on null.
            if (mPlayerData.m_GameObjectTran.FindChild("ComeInEffectScene") != null)
            {
                Object.Destroy(mPlayerData.m_GameObjectTran.FindChild("ComeInEffectScene").gameObject);
            }
            

            if (AppUtility.Singleton<LevelMgr>.GetInstance().curLevelType == LevelType.LEVEL_INFINITE)
            {
                // Sprinting needs three things: an infinite level, at least one of item 5600020,
                // and a state machine still in AI_STATE_GO_IN. One item is consumed per sprint.
                // Entry through the pet-skill state has a different state type, so it always goes
                // to the normal state.
                GameItemData data = AppUtility.Singleton<Model.GameDataCenter>.GetInstance().gUserData.GetItemByItemId(5600020);
                if (data != null && data.count > 0 && m_stateMachine.GetState() == AIStateType.AI_STATE_GO_IN)
                {
                    m_stateMachine.ChangeState(PlayerSprint.Instance,this);
                    AppUtility.Singleton<Model.GameDataCenter>.GetInstance().gUserData.CutItemCount(5600020, 1);
                }
                else
                {
                    m_stateMachine.ChangeState(PlayerNormalState.Instance, this);
                }
            }
            else
            {
                m_stateMachine.ChangeState(PlayerNormalState.Instance, this);
            }
   

            // after Enter The moudle
            EnitityMessageEnemyGoInEnd msg = new EnitityMessageEnemyGoInEnd();
            // Every pet receives the end-of-entry message once the player's own state has changed.
            List<BaseEnitity> petlist = EnitityMgr.GetInstance().GetPetList();
            for (int i = 0; i < petlist.Count; i++)
            {
                petlist[i].Message(msg);
            }

            

        }

        public override void DestroyEnitity()
        {
              GameObject.Destroy(m_PlayerData.m_GameObjectTran.gameObject);
        }

        public override void Update(float deltaTime)
        {
            if (m_stateMachine != null)
            {
                m_stateMachine.Update(deltaTime, this);
            }
        }

        public override void Message(EventMessageBase message)
        {
            // Forwards the message to the current state's OnMessage, so how a message is handled
            // depends on the state the player is in.
            m_stateMachine.mState.OnMessage(message, this);
        }

        #region implemented abstract members of BaseEnitity

        /// <summary>
        /// Has an empty body; player animations go through PlayAnim instead.
        /// </summary>
        public override void Play(EnitityAnim type, bool isLoop = true)
        {
           

        }

        public void PlayAnim(PlayerAnim type, bool isLoop = true)
        {
            // Maps the enum to a name through its integer value in PlayerArr and sets it on track
            // 0, replacing whatever that track is playing. m_SkeletonAnim is assigned only in the
            // go-in states' Enter.
            string animName = EnitityCommon.PlayerArr[(int)type];
            mPlayerData.m_SkeletonAnim.state.SetAnimation(0, animName,isLoop);
            
        }

       

        public override BaseEnitityData GetData()
        {
            return mPlayerData;
        }

        #endregion

        public void GetCrystals(int count)
        {
            // Goes through the mCrystal setter so the UI count updates too.
            mCrystal += count;
        }

        public Vector3 GetBonePos(string boneName)
        {
            // Returns the bone's world x and y with z set to 0. A name that is not found gives
            // Vector3.zero, which looks the same as a bone at the origin.
            Spine.Bone bone = mPlayerData.m_SkeletonAnim.skeleton.FindBone(boneName);
            if(bone != null)
                return new Vector3(bone.WorldX, bone.WorldY);
            else
                return Vector3.zero;
        }

        /// <summary>
        /// Acts on the player registered with EnitityMgr, not necessarily this instance.
        /// </summary>
        public void SetRampage()
        {
            Transform trs = Singleton<EnitityMgr>.GetInstance().GetPlayer().GetData().m_GameObjectTran.FindChild("Rampage");
            // Sets the rampage timer to 5 seconds and shows it in buff slot 1 of the fight UI. The
            // effect is attached only when no active "Rampage" child is found.
            mPlayerData.mCrazyTime = 5.0f;
            FightUI ui = AppUtility.Singleton<GameUIMgr>.GetInstance().GetUI(UINameID.UI_NAME_FIGHT) as FightUI;
            if (ui != null && ui.mUITrans != null)
            {
                ui.SetBuff(1, mPlayerData.mCrazyTime);
            }
            if (trs == null || !trs.gameObject.activeSelf)
            {
                Model.PlayerDto playerData = AppUtility.Singleton<Model.FileMgr>.GetInstance().GetPlayerDtoData(mPlayerData.m_MoudleId);
                 Model.ResourceDto res = AppUtility.Singleton<Model.FileMgr>.GetInstance().GetResourceData(playerData.rampageId);
                 GameObject rampageEffect = Singleton<Pool>.GetInstance().GetPoolObject(res.name);
                rampageEffect.transform.parent = Singleton<EnitityMgr>.GetInstance().GetPlayer().GetData().m_GameObjectTran;
                rampageEffect.transform.localPosition = new Vector3(0,0,1.0f);
                rampageEffect.transform.localScale = Vector3.one;
                rampageEffect.name = "Rampage";
                // Shows the effect's start part and hides its end part; RestRampage later swaps
                // the two.
                rampageEffect.transform.FindChild("start").gameObject.SetActive(true);
                rampageEffect.transform.FindChild("end").gameObject.SetActive(false);
            }
        }

        public void UpgradeShootLevel()
        {
            // With m_maxLevel 3, as both go-in states set it, levels go 0 to 1 and 1 to 2. At
            // level 2, 2 < 2 fails, so the level becomes 3 and rampage starts. Further calls stay
            // at 3 and restart the 5-second timer. The emitter-id table must therefore have
            // entries for indices 0 through m_maxLevel.
            if (mPlayerData.m_curLevel < mPlayerData.m_maxLevel - 1)
            {
                mPlayerData.m_curLevel++;
            }
            else
            {
                mPlayerData.m_curLevel = mPlayerData.m_maxLevel;
                SetRampage();
               
            }
          

            for (int i = 0; i < mPlayerData.emitter.Count; i++)
            {
                // Each group is returned to the pool through its first emitter. If that emitter
                // has no parent, or a parent whose name contains "pao", the emitter's own
                // transform is detached and pooled; otherwise its parent is detached and pooled.
                if (mPlayerData.emitter[i][0].transform.parent == null || mPlayerData.emitter[i][0].transform.parent.name.Contains("pao"))
                {
                    mPlayerData.emitter[i][0].transform.parent = null;
                    AppUtility.Singleton<Pool>.GetInstance().ClosePoolObject(mPlayerData.emitter[i][0].transform);
                }
                else
                {
                    mPlayerData.emitter[i][0].transform.parent.parent = null;
                    AppUtility.Singleton<Pool>.GetInstance().ClosePoolObject(mPlayerData.emitter[i][0].transform.parent);
                }
               
            }

            // The groups are cleared after pooling so that PlayerShoot never reaches guns that
            // were returned to the pool.
            mPlayerData.emitter.Clear();


            // Rebuilds the guns the same way as at load, but uses the emitter set for the new
            // level.
            for (int i = 0; i < AppUtility.Singleton<Model.GameDataCenter>.GetInstance().gUserData.GetCurPlayerEmitterIds()[mPlayerData.m_curLevel].Count; i++)
            {
                Model.EmitterBulletDto dto = AppUtility.Singleton<Model.GameDataCenter>.GetInstance().gUserData.GetCurPlayerEmitterIds()[mPlayerData.m_curLevel][i];
                Model.ResourceDto resData = AppUtility.Singleton<Model.FileMgr>.GetInstance().GetResourceData(dto.emitterId);

                GameObject gun = Pool.GetInstance().GetPoolObject(resData.name);
               
                gun.transform.parent = mPlayerData.m_GameObjectTran.FindChild(EnitityCommon.CREATURE_PAO + (i + 1).ToString());
                gun.transform.localPosition = Vector3.zero;

                List<BaseEmitter> list = new List<BaseEmitter>();

                EnitityCommon.SettingBullet(gun, dto, ref list, null, mPlayerData, mAttack, 0);

                 mPlayerData.emitter.Add(list);

                 // This call sits inside the loop, so each time a gun is added, every group built
                 // so far is told to Shoot again. PlayerShoot still applies its level-state check.
                 if (AppUtility.Singleton<LevelMgr>.GetInstance().canUpgrade)
                 {
                     PlayerShoot();
                 }
            }
 
        }

        public void RestRampage()
        {
            // Needs the "Rampage" child that SetRampage attached; it turns the effect over to its
            // end part, whose cutTime is set to 1 second.
            Transform trs = Singleton<EnitityMgr>.GetInstance().GetPlayer().GetData().m_GameObjectTran.FindChild("Rampage");
            trs.FindChild("start").gameObject.SetActive(false);
            Transform fxTrs = trs.FindChild("end");
            fxTrs.gameObject.SetActive(true);
             fxTrs.GetComponent<PlayerCrazyEffect>().cutTime = 1.0f;

            PlayerEnitityData playerData = Singleton<EnitityMgr>.GetInstance().GetPlayer().mPlayerData;
            // Drops the shoot level by one, for example from 3 back to 2, and then rebuilds the
            // emitters for that level exactly as UpgradeShootLevel does.
            playerData.m_curLevel--;

            for (int i = 0; i < playerData.emitter.Count; i++)
            {
                if (playerData.emitter[i][0].transform.parent == null || playerData.emitter[i][0].transform.parent.name.Contains("pao"))
                {
                    playerData.emitter[i][0].transform.parent = null;
                    AppUtility.Singleton<Pool>.GetInstance().ClosePoolObject(playerData.emitter[i][0].transform);
                }
                else
                {
                    playerData.emitter[i][0].transform.parent.parent = null;
                    AppUtility.Singleton<Pool>.GetInstance().ClosePoolObject(playerData.emitter[i][0].transform.parent);
                }
            }

            playerData.emitter.Clear();


            for (int i = 0; i < AppUtility.Singleton<Model.GameDataCenter>.GetInstance().gUserData.GetCurPlayerEmitterIds()[playerData.m_curLevel].Count; i++)
            {
                Model.EmitterBulletDto dto = AppUtility.Singleton<Model.GameDataCenter>.GetInstance().gUserData.GetCurPlayerEmitterIds()[playerData.m_curLevel][i];
                Model.ResourceDto resData = AppUtility.Singleton<Model.FileMgr>.GetInstance().GetResourceData(dto.emitterId);

                GameObject gun = Pool.GetInstance().GetPoolObject(resData.name);

                gun.transform.parent = playerData.m_GameObjectTran.FindChild(EnitityCommon.CREATURE_PAO + (i + 1).ToString());
                gun.transform.localPosition = Vector3.zero;

                List<BaseEmitter> list = new List<BaseEmitter>();

                EnitityCommon.SettingBullet(gun,dto,ref list,null, playerData, mAttack, 0);
            
                playerData.emitter.Add(list);

                if (AppUtility.Singleton<LevelMgr>.GetInstance().canUpgrade)
                {
                    PlayerShoot();
                }
            }
        }

        public void RestEmitter()
        {
            // Copies the current mAttack into every emitter, so changes to the attack bonus reach
            // guns that already exist.
            for (int i = 0; i < mPlayerData.emitter.Count; i++)
            {
                for (int j = 0; j < mPlayerData.emitter[i].Count; j++)
                {
                    mPlayerData.emitter[i][j].m_attack = mAttack;
                }
            }
        }

        public void UpdateBuff(float t)
        {
            // Walks the list backwards so that RemoveAt does not skip the entry that moves into
            // the freed index.
            for (int i = mBuffList.Count - 1; i >= 0; i--)
            {
                Model.SkillDto skillData = Singleton<Model.FileMgr>.GetInstance().GetSkillData(mBuffList[i].skillID);
                // A skill with deltaTime 0 never fires a periodic effect; it only counts down to
                // its end effect.
                if (skillData.deltaTime != 0)
                {
                    mBuffList[i].deltaTime += t;

                    // With a skill deltaTime of 1.0 and frames of 0.4, the effect fires at 1.2 and
                    // the count resets to 0, so the extra 0.2 is dropped.
                    if (mBuffList[i].deltaTime >= skillData.deltaTime)
                    {
                        mBuffList[i].deltaTime = 0;

                        GameSkill.EffectMgr.GetInstance().ExecuteEffect(this,Singleton<EnitityMgr>.GetInstance().GetEnemyList(), skillData.effectFun, skillData.parameter);
                    }
                }

                mBuffList[i].lastTime -= t;
                // Once lastTime reaches zero, the end effect runs against the current enemy list
                // and the buff is removed.
                if (mBuffList[i].lastTime <= 0)
                {
                    GameSkill.EffectMgr.GetInstance().ExecuteEffectEnd(this, Singleton<EnitityMgr>.GetInstance().GetEnemyList(), skillData.effectFun, skillData.parameter);
                    mBuffList.RemoveAt(i);
                }

            }
        }

        /// <summary>
        /// True while a touch drag is moving the player.
        /// </summary>
        private bool m_IsControling = false;
        /// <summary>
        /// The pointer's world position from the previous frame of a drag; reset to zero when the
        /// drag ends.
        /// </summary>
        private Vector3 m_OfferVec = Vector3.zero;
        private Vector3 m_LastVec;

        private bool m_isAdjust = false;

        public bool mIsControling
        {
            get { return m_IsControling; }
            set { m_IsControling = value; }
        }

        public Vector3 mOfferVec
        {
            get { return m_OfferVec; }
            set { m_OfferVec = value; }
        }

        /// <summary>
        /// Set to true by PlayerMoveFinish once the entry sequence is over.
        /// </summary>
        private bool m_IsCanMove = false;

        public bool mIsCanMove
        {
            get { return m_IsCanMove; }
            set { m_IsCanMove = value; }
        }

        public void UpdateUserControl(float deltaTime)
        {

            //响应触摸

            if (!mIsControling)//如果还没有开始控制玩家
            {

               
                if (Input.touchCount > 0)//触摸移动时，则开始控制
                {
                    // A drag starts only when the first touch is in the Moved phase, not when the
                    // touch begins.
                    if (Input.GetTouch(0).phase == TouchPhase.Moved)
                    {
                        mIsControling = true;
                        Vector3 offsetVec = Vector3.zero;
                        m_LastVec = Camera.main.ScreenToWorldPoint(Input.mousePosition);
                        offsetVec = mPlayerData.m_GameObjectTran.position - m_LastVec;
                        offsetVec.z = 0f;
                        // Seeding mOfferVec with the current pointer position makes the move
                        // below, which runs in this same frame, start from a delta of zero.
                        mOfferVec = m_LastVec;
                    }
                }
            }
            else//如果开始控制玩家
            {


                if (Input.touchCount > 0)//触摸结束时，则结束控制
                {
                    if (Input.GetTouch(0).phase == TouchPhase.Ended || Input.GetTouch(0).phase == TouchPhase.Canceled)
                    {
                        mIsControling = false;

                        mOfferVec = Vector3.zero;
                    }
                }
  

            }




            if (mIsControling)//如果开始控制玩家，则对游戏对象进行位置设置
            {
                Vector3 tempVec = Camera.main.ScreenToWorldPoint(Input.mousePosition);
                // The pointer's change in world space since the last frame, with z dropped.
                Vector3 tempOfferVec = tempVec - mOfferVec;
                tempOfferVec.z = 0f;

                // The player moves 1.3 times as far as the pointer: a pointer move of 10 units to
                // the right moves the player 13.
                mPlayerData.m_GameObjectTran.position += tempOfferVec * 1.3f;

                // x and y are each clamped to their bounds.
                if (mPlayerData.m_GameObjectTran.position.x < -5.0f)
                {
                    Vector3 v3 = mPlayerData.m_GameObjectTran.position;
                    v3.x = -5.0f;
                    mPlayerData.m_GameObjectTran.position = v3;
                }
                else if (mPlayerData.m_GameObjectTran.position.x > 965.0f)
                {
                    Vector3 v3 = mPlayerData.m_GameObjectTran.position;
                    v3.x = 965.0f;
                    mPlayerData.m_GameObjectTran.position = v3;
                }

                if (mPlayerData.m_GameObjectTran.position.y < 0.0f)
                {
                    Vector3 v3 = mPlayerData.m_GameObjectTran.position;
                    v3.y = 0.0f;
                    mPlayerData.m_GameObjectTran.position = v3;
                }
                else if (mPlayerData.m_GameObjectTran.position.y > 640.0f)
                {
                    Vector3 v3 = mPlayerData.m_GameObjectTran.position;
                    v3.y = 640.0f;
                    mPlayerData.m_GameObjectTran.position = v3;
                }

                // Stores the current pointer position so that the next frame's delta is measured
                // from here.
                mOfferVec = tempVec;
                    
            }
        }
    }
}
