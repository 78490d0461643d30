/*
 * Returns a pooled effect to the pool once it is done. If the object has a Spine
 * SkeletonAnimation, its parent is closed when an animation track ends. Otherwise closehitTime
 * counts down each frame and the object closes itself once the time drops below zero. The time
 * defaults to 1.5 seconds unless a non-negative time was set before Start.
 */
using UnityEngine;
using GameEnitity;
using AppUtility;
using GameEvent;
using Model;

public class EffectEvent : MonoBehaviour {

    private float closehitTime = -1;
	public void SetCloseEffectTime(float t)
	{
		closehitTime = t;
	}
    // Use this for initializations
    void Start()
    {
        SkeletonAnimation animation = transform.GetComponent<SkeletonAnimation>();
        if (animation != null)
        {
            animation.state.End += Event;
        }
        else
        {
            if (closehitTime < 0)
            {
                closehitTime = 1.5f;
            }
        }
     
	}

	public void Event(Spine.AnimationState state, int trackIndex){
        Pool.GetInstance().ClosePoolObject(transform.parent);
	}

    public void CloseHitEffect()
    {
        closehitTime = 1.5f;
    }

	// Update is called once per frame
	void Update () {
		if (closehitTime > 0)
        {
            closehitTime -= Time.deltaTime;
            if (closehitTime < 0 )
            {
                Pool.GetInstance().ClosePoolObject(this.transform);
            }
        }
	}
}
