/*
 * Plays the one-shot "winstart" Spine animation on this object's skeleton. When a track ends on
 * that animation, it hides the object and moves the player's state machine into the go-out state.
 */
using Spine;
using UnityEngine;

public class ResultUIWinAnimEvent : MonoBehaviour
{
    private string lastAnimName;

    private void Start()
    {
        SkeletonAnimation animation = GetComponent<SkeletonAnimation>();
        animation.loop = false;
        animation.AnimationName = "winstart";
        animation.state.End += End;
    }
	
    public void End(Spine.AnimationState state, int trackIndex)
    {
        SkeletonAnimation animation = transform.GetComponent<SkeletonAnimation>();
        // End is raised for every track end. The handoff runs only while the current animation is
        // "winstart" and lastAnimName is not also "winstart".
        if (animation.AnimationName == "winstart" && lastAnimName != "winstart")
        {
            this.gameObject.SetActive(false);
            GameEnitity.Player player = AppUtility.Singleton<GameEnitity.EnitityMgr>.GetInstance().GetPlayer();
            player.mStateMachine.ChangeState(GameEnitity.PlayerGoOutState.Instance, player);
        }
    }
}
