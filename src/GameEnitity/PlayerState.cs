/*
 * Provides the two shared entry states that the player's state machine runs before normal play.
 * PlayerGoInState plays music and effects and tweens the player in. It resets the shoot level and
 * zooms the camera in on the fight UI's start screen. Its Execute then waits 2 seconds, widens and
 * pans the camera out to full view, holds it for about 1.5 seconds and calls PlayerMoveFinish.
 * PlayerPetSkillGoInState runs a shorter entry: PlayerMoveFinish is fired by the tween's finish
 * callback, the player plays the forward attack and starts shooting, and the shoot level is left
 * as it was.
 */
using UnityEngine;
using AppUtility;
using Common;
using Model;
using GameEvent;

namespace GameEnitity
{
    class PlayerGoInState : AIStatBase
    {
        /// <summary>
        /// Created on first access, so every entity running this state shares one instance and its
        /// camera field.
        /// </summary>
        private static PlayerGoInState m_state;


        public static PlayerGoInState Instance
        {
            get 
            {
                if (m_state == null)
                {
                    m_state = new PlayerGoInState();
                }
                return m_state;
            }
        }


        Camera camera = null;

        public override void Enter(BaseEnitity enitity)
        {

            Player player = enitity as Player;

            // Counts down the 2-second wait before the camera starts moving out.
            player.GetData().aiDeltaTime = 2.0f;

            AppUtility.GlobolFun.GetInstance().SetBgMusic("Fighting");
            AppUtility.GlobolFun.GetInstance().SetSound("GO");



            TweenPosition pos = player.mPlayerData.m_GameObjectTran.gameObject.AddComponent("TweenPosition") as TweenPosition;


            pos.from = player.mPlayerData.m_GameObjectTran.localPosition;
            pos.to = new Vector3(200, 320, 0);
            pos.PlayForward();

            // 将人物位置暂定并相机越来越远直到lp动画播放完毕
            ResourceDto resData = Singleton<FileMgr>.GetInstance().GetResourceData(250031);
            GameObject effect = Pool.GetInstance().GetPoolObject(resData.name);
            effect.transform.parent = player.mPlayerData.m_GameObjectTran;
            effect.transform.localPosition = Vector3.zero;
            effect.transform.localScale = Vector3.one;
            effect.name = "ComeInEffect";

            // 特效
            effect = Pool.GetInstance().GetPoolObject("Effect_200020_beijingsuduxian");
            effect.transform.parent = player.mPlayerData.m_GameObjectTran;
            effect.transform.localPosition = Vector3.zero;
            effect.transform.localScale = Vector3.one;
            effect.name = "ComeInEffectScene";

            player.mPlayerData.m_SkeletonAnim = player.mPlayerData.m_AnimTran.GetComponent<SkeletonAnimation>();
            player.mPlayerData.m_maxLevel = 3;
            player.mPlayerData.m_curLevel = 0;

            player.PlayAnim(PlayerAnim.ANIM_RUN);

            Transform cameraTrans = GameObject.Find("GameMain").GetComponent<Common.common>().mainCamera.transform;
            camera = cameraTrans.GetComponent<Camera>();
            // The camera starts close in at size 200. Execute grows it to 320.
            camera.orthographicSize = 200;

            cameraTrans.position = new Vector3(300.0f, 320.0f, -300.0F);
            FightUI fightui = Singleton<GameUIMgr>.GetInstance().GetUI(UINameID.UI_NAME_FIGHT) as FightUI;
            fightui.enabled = true;
            fightui.SetScreen(FightUIScreenType.FIGHT_UI_SCREEN_START);
        }

        public override void Execute(float t, BaseEnitity enitity)
        {
            // Phase one: wait until the 2-second timer has run out.
            if (enitity.GetData().aiDeltaTime > 0)
            {
                enitity.GetData().aiDeltaTime -= t;
            }
            else
            {
                // Growing by 150 a second from 200 to 320 takes 0.8 seconds, and in that time the
                // camera moves about 180 units right, from x 300 toward the 480 it is snapped to.
                if (camera.orthographicSize >= 320)
                {
                    enitity.GetData().aiDeltaTime -= t;

                    // fix ture to 320
                    Player player = enitity as Player;
                    FightUI fightui = Singleton<GameUIMgr>.GetInstance().GetUI(UINameID.UI_NAME_FIGHT) as FightUI;
                    // On the first frame at full size the timer is near 0, above -10. That frame
                    // snaps the camera, shows the end screen and sets the timer to -10. Later
                    // frames count down from there, and below -11.5, about 1.5 seconds later,
                    // PlayerMoveFinish changes the state.
                    if (enitity.GetData().aiDeltaTime > -10)
                    {
                        camera.orthographicSize = 320;
                        camera.transform.position = new Vector3(480.0f, 320.0f, -300);
                        fightui.Show();
                        fightui.SetScreen(FightUIScreenType.FIGHT_UI_SCREEN_END);
                        enitity.GetData().aiDeltaTime = -10;
                    }
                    else if (enitity.GetData().aiDeltaTime < -11.5f)
                    {
                        player.PlayerMoveFinish();
                    }
                }
                else
                {
                    camera.orthographicSize += t * 150;
                    camera.transform.position += Vector3.right * t * 225;
                }

            }
        }

        public override AIStateType GetStateType()
        {
            return AIStateType.AI_STATE_GO_IN;
        }
    }

    // 宠物技能时，玩家的出场状态
    class PlayerPetSkillGoInState : AIStatBase
    {
        private static PlayerPetSkillGoInState m_state;

        public static PlayerPetSkillGoInState Instance
        {
            get
            {
                if (m_state == null)
                {
                    m_state = new PlayerPetSkillGoInState();
                }
                return m_state;
            }
        }

        /// <summary>
        /// Differs from PlayerGoInState: there is no camera work or scene effect, the tween's end
        /// calls PlayerMoveFinish, and m_curLevel is not reset.
        /// </summary>
        public override void Enter(BaseEnitity enitity)
        {
            Player player = enitity as Player;

            TweenPosition pos = player.mPlayerData.m_GameObjectTran.gameObject.AddComponent("TweenPosition") as TweenPosition;


            pos.from = player.mPlayerData.m_GameObjectTran.localPosition;
            pos.to = new Vector3(200, 320, 0);
            EventDelegate.Add(pos.onFinished, new EventDelegate.Callback(player.PlayerMoveFinish));
            pos.PlayForward();

            // 将人物位置暂定并相机越来越远直到lp动画播放完毕
            ResourceDto resData = Singleton<FileMgr>.GetInstance().GetResourceData(250031);
            GameObject effect = Pool.GetInstance().GetPoolObject(resData.name);
            effect.transform.parent = player.mPlayerData.m_GameObjectTran;
            effect.transform.localPosition = Vector3.zero;
            effect.transform.localScale = Vector3.one;
            effect.name = "ComeInEffect";

            GlobolFun.GetInstance().SetSound("GO");

            player.mPlayerData.m_SkeletonAnim = player.mPlayerData.m_AnimTran.GetComponent<SkeletonAnimation>();
            player.mPlayerData.m_maxLevel = 3;

            player.PlayAnim(PlayerAnim.ANIM_ATTACK_FORWARD);
            player.PlayerShoot();
        }

        /// <summary>
        /// Does nothing; the tween callback drives the exit from this state.
        /// </summary>
        public override void Execute(float t, BaseEnitity enitity)
        {
        }

        public override AIStateType GetStateType()
        {
            return AIStateType.AI_STATE_SKILL_GO_IN;
        }
    }

}
