/*
 * Skill-effect handlers that act on the player passed as the target. EffectHpPercent heals a share
 * of maximum blood, and EffectProtect starts or extends a protection timer with a shield object
 * and a fight UI buff. EffectHpNum does nothing, and every handler here returns false.
 */
using UnityEngine;
using GameEnitity;
using AppUtility;
namespace GameSkill
{
    public class EffectHp
    {
        public static bool EffectHpNum(BaseEnitity scr, object dest, string parameter)
        {

            return false;
        }

        public static bool EffectHpPercent(BaseEnitity scr, object dest, string parameter)
        {
            Player player = dest as Player;

            if (player != null)
            {
                string[] array = parameter.Split(new char[] {'#'});

                // Heals a share of maximum blood. With m_maxBlood 1000 and parameter "30", 1000 *
                // 30 * 0.01 = 300 is added.
                float value = player.mPlayerData.m_maxBlood * int.Parse(array[0]) * 0.01f;
                player.mBlood += value;

            }

            return false;
        }

        public static bool EffectProtect(BaseEnitity scr, object dest, string parameter)
        {

            Player player = dest as Player;

            if (player != null)
            {
                // An active protection is only extended by the parameter's value, so the shield
                // object and UI buff are set up once per protection.
                if (player.mPlayerData.m_beProtectTime > 0)
                {
                    string[] array = parameter.Split(new char[] {'#'});
                    player.mPlayerData.m_beProtectTime += int.Parse(array[0]);
                }
                else
                {
                    string[] array = parameter.Split(new char[] {'#'});
                    float percent = int.Parse(array[0]) * 0.01f;
                    player.mPlayerData.m_beProtectTime = int.Parse(array[0]);

                    // The shield comes from the object pool, is attached to the player's transform
                    // at its origin, and gets the fixed name "Defand".
                    GameObject go = Pool.GetInstance().GetPoolObject("Defand");
                    go.transform.parent = player.mPlayerData.m_GameObjectTran;
                    go.transform.localPosition = Vector3.zero;
                    go.name = "Defand";


                    FightUI ui = AppUtility.Singleton<GameUIMgr>.GetInstance().GetUI(UINameID.UI_NAME_FIGHT) as FightUI;
                    // The buff is shown only while the fight UI is loaded and has its transform.
                    // Buff 2 receives the protection time.
                    if (ui != null && ui.mUITrans != null)
                    {
                        ui.SetBuff(2, player.mPlayerData.m_beProtectTime);
                    }
                }
            }

            return false;
        }
    }
}
