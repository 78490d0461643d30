/*
 * Handles a dropped item in the field. On creation it takes a pooled object chosen through the
 * item and resource tables, registers with EnitityMgr, and starts an ItemMachine whose current
 * state moves it on each Update. It ends through BeGotPoint, which credits crystals, or GetBuff,
 * which applies a player effect. Both then destroy it through EnitityMgr, which returns the object
 * to the pool and clears its data.
 */
using UnityEngine;
using AppUtility;
using Model;
using GameSkill;
using GameDrop;

namespace GameEnitity
{
    public class Item : BaseEnitity
    {

        public ItemEnitityData m_ItemData = null;

        private ItemMachine m_itemMachine = null;//道具状态

        public Item()
        {

        }

        public ItemEnitityData mItemData
        {
            get { return m_ItemData; }
            set { m_ItemData = value; }
        }

        public ItemMachine mitemMachine
        {
            get { return m_itemMachine; }
            set { m_itemMachine = value; }
        }


        /// <summary>
        /// Does nothing without data. The object is named after the entity id and placed at
        /// m_position before the machine starts, because SetMachineState runs the first state's
        /// Enter at once and that Enter reads the item data.
        /// </summary>
        public override void CreateEnitity()
        {
            if (mItemData != null)
            {
                ItemDto _itemData = FileMgr.GetInstance().GetItemData(mItemData.m_MoudleId);
                ResourceDto resData = FileMgr.GetInstance().GetResourceData(_itemData.resId);                  

                GameObject itemObject = Pool.GetInstance().GetPoolObject(resData.name);
                itemObject.name = mItemData.m_Id.ToString();
                itemObject.transform.position = mItemData.m_position;
                mItemData.m_GameObjectTran = itemObject.transform;
                mItemData.m_AnimTran = mItemData.m_GameObjectTran.FindChild(EnitityCommon.CREATURE_CREATURE);
                mItemData.m_SkeletonAnim = mItemData.m_AnimTran.GetComponent<SkeletonAnimation>();
                if (mItemData.m_SkeletonAnim != null)
                {
                    Play(EnitityAnim.ANIM_PLAY);
                }

                // Module id 5400040 starts in BoxOpenSate; every other item starts in
                // ItemOpenSate. The item is registered before its machine exists, and Update skips
                // it until the machine is set.
                if (mItemData.m_MoudleId == 5400040)
                {
                    EnitityMgr.GetInstance().LoadItemFinish(this);
                    m_itemMachine = new ItemMachine(this);
                    BoxOpenSate state = new BoxOpenSate();
                    m_itemMachine.SetMachineState(state);
                    return;
                }
                
                EnitityMgr.GetInstance().LoadItemFinish(this);
                m_itemMachine = new ItemMachine(this);
                ItemOpenSate _openState = new ItemOpenSate();
                m_itemMachine.SetMachineState(_openState);
            }
        }




        /// <summary>
        /// After this, Update does nothing and GetData returns null.
        /// </summary>
        public override void DestroyEnitity()
        {
            ///////////////////////////////////////////////////回收
            Pool.GetInstance().ClosePoolObject(mItemData.m_GameObjectTran);
            mItemData = null;
            m_itemMachine = null;
        }

        public override void Update(float deltaTime)
        {       
            if (m_ItemData != null && m_itemMachine != null)
            {
                m_itemMachine.Update(deltaTime);
            }
        }

        public override void Message(GameEvent.EventMessageBase message)
        {
        
        }

        public override void Play(EnitityAnim type, bool isLoop = true)
        {
            string animName = EnitityCommon.AnimArr[(int)type];
            // loop is set to true whatever isLoop holds.
            mItemData.m_SkeletonAnim.loop = true;
            mItemData.m_SkeletonAnim.AnimationName = animName;
            
        }
        public override BaseEnitityData GetData()
        {
            return mItemData;
        }
        /////////////////////////////////////////////////////////////////////////////

        public void BeGotPoint()
        {
            EnitityMessagePlayerGetCrystal mes = new EnitityMessagePlayerGetCrystal();
            if (mItemData.m_MoudleId == 5300001)
            {
                mes.crystals = DropCommon.DROP_CRYSTAL_SMALL_COUNT;
            }
            else if (mItemData.m_MoudleId == 5300002)
            {
                mes.crystals = DropCommon.DROP_CRYSTAL_MINDLE_COUNT;
            }
            else if (mItemData.m_MoudleId == 5300003)
            {
                mes.crystals = DropCommon.DROP_CRYSTAL_LARGE_COUNT;
            }
            AppUtility.Singleton<AppUtility.GlobolFun>.GetInstance().SetSound("item01");
            EnitityMgr.GetInstance().OnMessage(mes);
            EnitityMgr.GetInstance().DestroyEnitity(EnitityType.ENITITY_ITEM, mItemData.m_Id);
        }

        /// <summary>
        /// Returns without effect, leaving the item in play, while the player is in AI_STATE_GO_OUT
        /// or AI_STATE_SPRINT or the level is in LEVEL_KILL_BOSS. Otherwise it parents a pooled
        /// effect from resource 250032 to the player and plays its play animation once. The module
        /// id then picks the buff, and the item is destroyed even when none of the three ids
        /// matches.
        /// </summary>
        public void GetBuff()
        { 
            
            if (EnitityMgr.GetInstance().GetPlayer().mStateMachine.GetState() == AIStateType.AI_STATE_GO_OUT || EnitityMgr.GetInstance().GetPlayer().mStateMachine.GetState() == AIStateType.AI_STATE_SPRINT)
            {
                return;
            }
            else if (LevelMgr.GetInstance().mLevelMachine.GetState() == LevelStateType.LEVEL_KILL_BOSS)
            {
                return;
            }
            ResourceDto resData = FileMgr.GetInstance().GetResourceData(250032);
            GameObject effectGo = Pool.GetInstance().GetPoolObject(resData.name);
            effectGo.transform.parent = EnitityMgr.GetInstance().GetPlayer().GetData().m_GameObjectTran;
            effectGo.transform.localPosition = Vector3.zero;
            SkeletonAnimation effectAnim = effectGo.transform.GetChild(0).GetComponent<SkeletonAnimation>();
            effectAnim.state.SetAnimation(0, "play", false);
            effectGo.name = "GetEffect";

            AppUtility.Singleton<AppUtility.GlobolFun>.GetInstance().SetSound("item01");


            if (mItemData.m_MoudleId == 5400010)
            {
                AppUtility.Singleton<EnitityMgr>.GetInstance().GetPlayer().UpgradeShootLevel();
            }
            else if (mItemData.m_MoudleId == 5400020)
            {
                AppUtility.Singleton<GameSkill.EffectMgr>.GetInstance().ExecuteEffect(this, EnitityMgr.GetInstance().GetPlayer(), "EffectProtect", "6#");
            }
            else if (mItemData.m_MoudleId == 5400030)
            {              
                AppUtility.Singleton<GameSkill.EffectMgr>.GetInstance().ExecuteEffect(this, EnitityMgr.GetInstance().GetPlayer(), "EffectHpPercent", "25#");
            }
            AppUtility.Singleton<EnitityMgr>.GetInstance().DestroyEnitity(EnitityType.ENITITY_ITEM, mItemData.m_Id);
        }
    }

}
