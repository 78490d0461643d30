/*
 * Base skill behaviour. DoSkill looks up the skill's data, and for player skills with a nonzero
 * duration it records a timed buff on the player and on the fight UI. It then dispatches the
 * effect through EffectMgr.
 */
using System.Collections.Generic;
using Model;
using GameEnitity;

namespace GameSkill
{
	public class SkillData{
		public int moudleId;
		public float coolDown;
	}
	
	public class SkillBase
    {

        public SkillData m_skillData;

        public SkillBase()
        {
        }

        /// <summary>
        /// Must run before DoSkill, which reads m_skillData.moudleId.
        /// </summary>
        public virtual void Init(){
			m_skillData = new SkillData();
		}
		

		public virtual bool CanUse(){
			return true;
		}
		
        public virtual void Update(float deltaTime){
		}
		
		public virtual void DoSkill(BaseEnitity scr, List<BaseEnitity> targets){
            //Effect
            SkillDto skillDto = FileMgr.GetInstance().GetSkillData(m_skillData.moudleId);           
            //Buff时间，人的技能
            if (skillDto != null && skillDto.lastTime != 0 && scr.GetData().m_Type == EnitityType.ENITITY_PLAYER)
            {
                FightBuffData buffdata = new FightBuffData();
                buffdata.skillID = m_skillData.moudleId;
                buffdata.lastTime = skillDto.lastTime;
                buffdata.deltaTime = 0f;
                EnitityMgr.GetInstance().GetPlayer().mBuffList.Add(buffdata);
                // The buff icon is only added when the fight UI is loaded.
                FightUI ui = GameUIMgr.GetInstance().GetUI(UINameID.UI_NAME_FIGHT) as FightUI;
                if(ui != null && ui.mUITrans != null){
                    ui.SetBuff(buffdata.skillID, skillDto.lastTime);
                }
            }

            // Targets are passed as a List<BaseEnitity>, the type that handlers such as
            // EffectBulletSpeedFun cast dest to.
            if (skillDto != null)
            {
                //Logic
                EffectMgr.GetInstance().ExecuteEffect(scr, targets, skillDto.effectFun,skillDto.parameter);
            }
		}
    }
}
