/*
 * Runs the player's skill as two chained shared states, plus a third used while a pet uses its
 * skill. PlayerUseSkillState pins the player in place and plays the skill animation and start
 * effect. It also lowers the enemy, bullet and item speed multipliers by one, stops enemy fire,
 * clears canUpgrade, and then waits for the skill-attack message. PlayerUseSkillAttackState spawns
 * a process effect every 0.2 seconds until the skill-end message arrives. It then restores those
 * settings, deals a percentage of the player's attack to every enemy and returns to
 * PlayerNormalState. Effects from both phases are named "Skill" so that PlayerNormalState can
 * close them when playerSkillTime runs out.
 */
using UnityEngine;
using System.Collections.Generic;
using Common;
using Model;
using GameEvent;

namespace GameEnitity
{
    /// <summary>
    /// Opening phase of the skill; it does no per-frame work and only moves on from OnMessage.
    /// </summary>
    class PlayerUseSkillState : AIStatBase
    {
        private static PlayerUseSkillState m_state;
        public PlayerUseSkillState()
        {

        }

        public static PlayerUseSkillState Instance
        {
            get
            {
                if (m_state == null)
                {
                    m_state = new PlayerUseSkillState();
                }
                return m_state;
            }
        }

        public override void Enter(BaseEnitity enitity)
        {
            Player player = enitity as Player;

            // The player is snapped to the fixed position (30, 320) for the whole skill.
            enitity.GetData().m_GameObjectTran.position = new Vector3(30, 320, 0);

            player.PlayerStop();
            player.PlayAnim(PlayerAnim.ANIM_SKILL, false);
            player.mOfferVec = Vector3.zero;
            player.mIsControling = false;

            // The skill comes from the current player level's data; a startResId of 0 means no
            // start effect is spawned.
            PlayerLVDto playerLVDto = GameDataCenter.GetInstance().gUserData.GetcurPlayerLvCsvData();
            SkillDto skillDto = FileMgr.GetInstance().GetSkillData(playerLVDto.skillId);
            if (skillDto.startResId != 0)
            {
                ResourceDto startResDto = FileMgr.GetInstance().GetResourceData(skillDto.startResId);
                GameObject skillAnimator = AppUtility.Singleton<Pool>.GetInstance().GetPoolObject(startResDto.name);
                skillAnimator.transform.parent = player.mPlayerData.m_GameObjectTran.FindChild(EnitityCommon.CREATURE_ROOT);
                // Placed under the creature root at the body bone's local position, and named
                // "Skill" for later cleanup.
                skillAnimator.transform.localPosition = player.GetBonePos("body");
                skillAnimator.name = "Skill";
            }

            // These three multipliers are lowered by 1 here and raised by 1 at skill end in
            // PlayerUseSkillAttackState, so the two must run in pairs or the values drift.
            // Example: starting at 1, they sit at 0 during the skill and return to 1.
            AppUtility.Singleton<EnitityMgr>.GetInstance().mEffectData.enemyBulletSpeedPer -= 1;
            AppUtility.Singleton<EnitityMgr>.GetInstance().mEffectData.enemyMoveSpeedPer -= 1;
            AppUtility.Singleton<EnitityMgr>.GetInstance().mEffectData.itemMoveSpeedPer -= 1;
            AppUtility.Singleton<EnitityMgr>.GetInstance().mEffectData.enemyCanShoot  = false;

            // Enemy bullets are cleared on entry and again at skill end, with enemy fire off in
            // between, so none are present while the skill runs.
            AppUtility.Singleton<EnitityMgr>.GetInstance().DestroyAllEnemyBullet();
            // Clearing canUpgrade pauses the timers that PlayerNormalState gates behind it until
            // the skill-end message sets it back.
            AppUtility.Singleton<LevelMgr>.GetInstance().canUpgrade = false;

            AppUtility.Singleton<AppUtility.GlobolFun>.GetInstance().SetSound("CharSkill");
        }

        public override void OnMessage(EventMessageBase message, BaseEnitity enitity)
        {
            // Only the entity skill-attack message (the skill animation's event) moves on to the
            // attack phase; anything else is ignored.
            if (message.eventMessageModel == EventMessageModel.eEventMessageModel_Enitity && message.eventMessageAction == (int)EnitityMessageAction.ENITITY_MESSAGE_SKILL_ATTACK)
            {
                Player player = enitity as Player;
                player.mStateMachine.ChangeState(PlayerUseSkillAttackState.Instance, player);
            }
        }

        /// <summary>
        /// No per-frame work; the state only changes when OnMessage receives the skill-attack
        /// message.
        /// </summary>
        public override void Execute(float t, BaseEnitity enitity)
        {
          
        }
        /// <summary>
        /// PlayerPetUseSkillState reports this same type.
        /// </summary>
        public override AIStateType GetStateType()
        {
            return AIStateType.AI_STATE_SKILL_START;
        }
    }

    /// <summary>
    /// Active phase of the skill, which pulses effects until the skill-end message arrives.
    /// </summary>
    class PlayerUseSkillAttackState : AIStatBase
    {
        private static PlayerUseSkillAttackState m_state;
        public PlayerUseSkillAttackState()
        {

        }

        public static PlayerUseSkillAttackState Instance
        {
            get
            {
                if (m_state == null)
                {
                    m_state = new PlayerUseSkillAttackState();
                }
                return m_state;
            }
        }

        public override void Enter(BaseEnitity enitity)
        {
            Player player = enitity as Player;
            enitity.GetData().aiDeltaTime = 0;
            // m_skillAttackTime starts at 4, and Execute lowers it by one per pulse.
            player.mPlayerData.m_skillAttackTime = 4;
        }

        public override void OnMessage(EventMessageBase message, BaseEnitity enitity)
        {
            // Only the entity skill-end message ends the skill; everything below runs once, right
            // after the switch to PlayerNormalState.
            if (message.eventMessageModel == EventMessageModel.eEventMessageModel_Enitity && message.eventMessageAction == (int)EnitityMessageAction.ENITITY_MESSAGE_SKILL_END)
            {
                Player player = enitity as Player;
                player.mStateMachine.ChangeState(PlayerNormalState.Instance, player);

               
                // The end screen is only set when the fight UI's transform is loaded.
                UIBass m_FightUIBass = AppUtility.Singleton<GameUIMgr>.GetInstance().GetUI(UINameID.UI_NAME_FIGHT);
                if (m_FightUIBass.mUITrans != null)
                {
                    FightUI m_FightUI = m_FightUIBass as FightUI;
                    m_FightUI.SetScreen(FightUIScreenType.FIGHT_UI_SCREEN_END);
                }

                // Undoes the slowdown, fire stop and canUpgrade change made in
                // PlayerUseSkillState.Enter.
                AppUtility.Singleton<EnitityMgr>.GetInstance().mEffectData.enemyBulletSpeedPer += 1;
                AppUtility.Singleton<EnitityMgr>.GetInstance().mEffectData.enemyMoveSpeedPer += 1;
                AppUtility.Singleton<EnitityMgr>.GetInstance().mEffectData.itemMoveSpeedPer += 1;
                AppUtility.Singleton<EnitityMgr>.GetInstance().mEffectData.enemyCanShoot = true;
                AppUtility.Singleton<LevelMgr>.GetInstance().canUpgrade = true;

       
                List<BaseEnitity> enemyList = AppUtility.Singleton<EnitityMgr>.GetInstance().GetEnemyList();

                PlayerLVDto playerLVDto = GameDataCenter.GetInstance().gUserData.GetcurPlayerLvCsvData();
                SkillDto skillDto = FileMgr.GetInstance().GetSkillData(playerLVDto.skillId);

                // The first '#'-separated field of the skill parameter is a whole-number
                // percentage of the player's attack. Example: "150#..." with mAttack 200 gives 1.5
                // * 200 = 300 damage to each enemy. int.Parse throws if that field is not an
                // integer.
                string[] strArray = skillDto.parameter.Split('#');
                int attackPer = int.Parse(strArray[0]);
                float fAttackPer = attackPer * 0.01f;

                float attackNum = player.mAttack * fAttackPer;


                // Every enemy in the list takes the same damage, walked from the last index to the
                // first.
                for (int i = enemyList.Count - 1; i >= 0; i--)
                {
                    EnemyNormal enemy = enemyList[i] as EnemyNormal;
                    enemy.mBlood -= attackNum;
                }
                AppUtility.Singleton<EnitityMgr>.GetInstance().DestroyAllEnemyBullet();
                player.PlayerShoot();
                // Starts PlayerNormalState's 2-second countdown, which closes every "Skill" effect
                // left on the player.
                player.playerSkillTime = 2;
            }
        }

        public override void Execute(float t, BaseEnitity enitity)
        {
            Player player = enitity as Player;
            enitity.GetData().aiDeltaTime += t;
            // A pulse fires once 0.2 seconds or more has built up; the timer then resets to zero,
            // dropping any remainder.
            if (enitity.GetData().aiDeltaTime >= 0.2f)
            {
                Action(t, enitity);

                enitity.GetData().aiDeltaTime = 0;
                player.mPlayerData.m_skillAttackTime -= 1;
            }
        }

		/// <summary>
		/// Spawns one process effect per pulse when the skill defines processResId, and nothing
		/// when it is 0. Each copy is named "Skill" and placed under the creature root at the body
		/// bone.
		/// </summary>
		public override void  Action(float t, BaseEnitity enitity)  
		{
			List<BaseEnitity> enemyList = AppUtility.Singleton<EnitityMgr>.GetInstance().GetEnemyList();
						
			PlayerLVDto playerLVDto = GameDataCenter.GetInstance().gUserData.GetcurPlayerLvCsvData();
			SkillDto skillDto = FileMgr.GetInstance().GetSkillData(playerLVDto.skillId);

			Player player = enitity as Player;              

			if (skillDto.processResId != 0)
			{
				ResourceDto skillResDto = FileMgr.GetInstance().GetResourceData(skillDto.processResId);
				GameObject processAnimator = AppUtility.Singleton<Pool>.GetInstance().GetPoolObject(skillResDto.name);
				processAnimator.transform.parent = player.mPlayerData.m_GameObjectTran.FindChild(EnitityCommon.CREATURE_ROOT);
				processAnimator.transform.localPosition = player.GetBonePos("body");
                processAnimator.name = "Skill";
			}
		}

        /// <summary>
        /// Reported while the skill is active, distinct from the AI_STATE_SKILL_START of the
        /// opening phase.
        /// </summary>
        public override AIStateType GetStateType()
        {
	        return AIStateType.AI_STATE_SKILL;
        }
    }
    /// <summary>
    /// Used while a pet performs its skill: the player is moved to (-200, 320) and stopped, with no
    /// per-frame work or message handling of its own.
    /// </summary>
    class PlayerPetUseSkillState : AIStatBase
    {
        private static PlayerPetUseSkillState m_state;
        public PlayerPetUseSkillState()
        {

        }

        public static PlayerPetUseSkillState Instance
        {
            get
            {
                if (m_state == null)
                {
                    m_state = new PlayerPetUseSkillState();
                }
                return m_state;
            }
        }

        public override void Enter(BaseEnitity enitity)
        {

            enitity.GetData().m_GameObjectTran.position = new Vector3(-200, 320, 0);
            Player player = enitity as Player;
            player.PlayerStop();
        }

        public override void Execute(float t, BaseEnitity enitity)
        {
            
        }
        public override AIStateType GetStateType()
        {
            return AIStateType.AI_STATE_SKILL_START;
        }
    }
}
