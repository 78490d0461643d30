/*
 * When any Spine track ends, sets LevelMgr.loadStarAnim and returns the parent object to the pool.
 */
using UnityEngine;
using GameEnitity;
using Model;
using AppUtility;

public class ReadyEvent : MonoBehaviour {

	// Use this for initialization
	void Start () {
        SkeletonAnimation animation = transform.GetComponent<SkeletonAnimation>();
		animation.state.End += End;
	}

	void End(Spine.AnimationState state, int trackIndex){
        LevelMgr.GetInstance().loadStarAnim = true;
	   	Pool.GetInstance().ClosePoolObject(transform.parent);
	}
}
