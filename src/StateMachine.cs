/*
 * Keeps one entity's current and previous AIStatBase and sends Enter, Execute and Exit calls to
 * them, passing the entity along each time. SetCurrentState installs a first state without exiting
 * anything, ChangeState runs Exit, records the previous state and runs Enter, and Update calls
 * Execute on the current state.
 */
using UnityEngine;
using GameEnitity;
using GameEvent;
///////////////////////////////////////////////////////////
//
//                     状态机
//
///////////////////////////////////////////////////////////
public class StateMachine  
{
    private AIStatBase m_prevState;//前一状态
    private AIStatBase m_state;//当前状态

    public StateMachine()
    {
    }

    public AIStatBase mPrevState
    {
        get
        {
            return m_prevState;
        }
        set
        {
            m_prevState = value;
        }
    }

    public AIStatBase mState
    {
        get
        {
            return m_state;
        }
        set
        {
            m_state = value;
        }
    }

    /// <summary>  
    /// 设置当前状态  
    /// </summary>  
    /// <param name="newState"></param>  
    /// <param name="enitity"></param>  
    public void SetCurrentState(AIStatBase newState, BaseEnitity enitity)
    {
        // No Exit runs and mPrevState is left as it is; a null newState throws at Enter.
        mState = newState;
        mState.Enter(enitity);
    }

    /// <summary>  
    ///状态切换处理 
    /// </summary>  
    /// <param name="newState">切换的目标状态</param>  
    /// <param name="enitity"></param>  
    public void ChangeState(AIStatBase newState, BaseEnitity enitity)
    {
        //如果当前状态存在,则退出该状态
        if (mState != null)
        {
            // Exit runs on the old state before the swap and Enter runs on the new one after it. A
            // null newState leaves no state, so Update does nothing and GetState returns
            // AI_SATAE_NULL.
            mState.Exit(enitity);
        }

        //更新状态数据
        mPrevState = mState;
        mState = newState;

        //如果新状态存在.则进入新状态
        if (mState != null)
        {
            mState.Enter(enitity);
        }
    }

    /// <summary>  
    /// 状态机执行  
    /// </summary>  
    /// <param name="t">时间间隔</param>  
    /// <param name="enitity"></param>  
    public void Update(float t, BaseEnitity enitity)
    {
        // Does nothing until a state has been set.
        if (mState != null)
        { 
            mState.Execute(t, enitity);
        }
    }

    public AIStateType GetState()
    {
        return mState == null ? AIStateType.AI_SATAE_NULL : mState.GetStateType() ;
    }
}


/// <summary>
/// 有限状态机基类
/// </summary>
public class AIStatBase 
{
    /// <summary>
    /// 进入状态
    /// </summary>
    /// <param name="enitity"></param>
    public virtual void Enter(BaseEnitity enitity)
    { 

    }

    /// <summary>  
    /// 状态执行逻辑  
    /// </summary>  
    public virtual void Execute(float t, BaseEnitity enitity)
    {

    }
    /// <summary>
    /// The default ignores messages, so a state receives collisions only if it overrides this.
    /// </summary>
    public virtual void OnMessage(EventMessageBase message, BaseEnitity enitity)
    {

    }

    /// <summary>
    /// StateMachine never calls Action; a state calls it from its own Execute, as the UI state
    /// does.
    /// </summary>
    public virtual void Action(float t, BaseEnitity enitity)
    {

    }
    /// <summary>
    /// 退出状态
    /// </summary>
    /// <param name="enitity"></param>
    public virtual void Exit(BaseEnitity enitity)
    {

    }

    /// <summary>
    /// Overridden to report move or destroy.
    /// </summary>
    public virtual AIStateType GetStateType()
    {
        return AIStateType.AI_SATAE_NULL;
    }
}
