/*
 * Connects the player's Spine animation callbacks to the game. Start subscribes to the event and
 * end callbacks, disables the component and sets the sort order of its skinned mesh renderers to
 * 0. The event subscriptions still fire after the component is disabled. A "hited" event returns
 * the player to the looping forward attack, and the skill event sends a skill-attack message. When
 * the skill animation ends, the forward attack loops and a skill-end message is sent. The public
 * methods do the same jobs for callers outside the callbacks.
 */
using UnityEngine;
using GameEnitity;
using GameEvent;
using AppUtility;
using Spine;
using System.Collections.Generic;


public class PlayerAnimEvent : MonoBehaviour
{
    void Start()
    {
        SkeletonAnimation anim = transform.GetComponent<SkeletonAnimation>();
        anim.state.Event += PlayerEvent;
        anim.state.End += PlayerEndEvent;
        this.enabled = false;
        SetSort(0);
    }

    public void PlayerEvent(Spine.AnimationState state, int trackIndex, Spine.Event e)
    {
        

        // The event's string form is compared against names: "hited" loops the forward attack
        // again, and the skill animation's name triggers the skill attack.
        if(e.ToString() == "hited")
        {

            Player player = Singleton<EnitityMgr>.GetInstance().GetPlayer();
            player.PlayAnim(PlayerAnim.ANIM_ATTACK_FORWARD, true);
        }
        else if (e.ToString() == EnitityCommon.PlayerArr[(int)PlayerAnim.ANIM_SKILL])
        {
            EnitityMessageSkillAttack msg = new EnitityMessageSkillAttack();
            Singleton<EnitityMgr>.GetInstance().GetPlayer().Message(msg);
        }
    }

    private string lastAnimationName;

    public void PlayerEndEvent(Spine.AnimationState state, int trackIndex)
    {
        SkeletonAnimation anim = transform.GetComponent<SkeletonAnimation>();
        // Reads the current animation name from the component, and each branch records in
        // lastAnimationName the animation it switches to.
        if (anim.AnimationName == EnitityCommon.PlayerArr[(int)PlayerAnim.ANIM_SKILL] && lastAnimationName != EnitityCommon.PlayerArr[(int)PlayerAnim.ANIM_SKILL])
        {
            lastAnimationName = EnitityCommon.PlayerArr[(int)PlayerAnim.ANIM_SKILL];
            // After the skill animation ends, the forward attack animation loops.
            state.SetAnimation(0, EnitityCommon.PlayerArr[(int)PlayerAnim.ANIM_ATTACK_FORWARD], true);
            // The recorded name ends as the forward attack, so the next time the skill animation
            // ends this branch runs again.
            lastAnimationName = EnitityCommon.PlayerArr[(int)PlayerAnim.ANIM_ATTACK_FORWARD];

            EnitityMessageSkillEnd msg = new EnitityMessageSkillEnd();
            Singleton<EnitityMgr>.GetInstance().GetPlayer().Message(msg);
        }
        else if (anim.AnimationName == "hited" && lastAnimationName != "hited")
        {
            lastAnimationName = "hited";
            Player player = Singleton<EnitityMgr>.GetInstance().GetPlayer();
            player.PlayAnim(PlayerAnim.ANIM_ATTACK_FORWARD, true);
            lastAnimationName = EnitityCommon.PlayerArr[(int)PlayerAnim.ANIM_ATTACK_FORWARD];
        }
    }

      
    public void hited()
    {
        Player player = Singleton<EnitityMgr>.GetInstance().GetPlayer();
        player.PlayAnim(PlayerAnim.ANIM_ATTACK_FORWARD,true);
    }

    public void Skill()
    {
        EnitityMessageSkillAttack msg = new EnitityMessageSkillAttack();
        Singleton<EnitityMgr>.GetInstance().GetPlayer().Message(msg);
    }

    public void SkillEnd()
    {
        Singleton<EnitityMgr>.GetInstance().GetPlayer().PlayAnim(PlayerAnim.ANIM_ATTACK_FORWARD, true);

        EnitityMessageSkillEnd msg = new EnitityMessageSkillEnd();
        Singleton<EnitityMgr>.GetInstance().GetPlayer().Message(msg);
    }

    /// <summary>
    /// Applies one sorting order to every SkinnedMeshRenderer under this object.
    /// </summary>
    public void SetSort(int sort)
    {
        List<SkinnedMeshRenderer> list = new List<SkinnedMeshRenderer>();
        transform.GetComponentsInChildren<SkinnedMeshRenderer>(list);
        for (int i = 0; i < list.Count; i++)
        {
            list[i].sortingOrder = sort;
        }
    }
}
