/// <summary>
/// Holds one current level state, calling Exit on the old state and Enter on the new one when
/// switching, and forwarding each Update to Execute.
/// </summary>
public class LevelStateMachine
{
    public LevelStateMachine()
    {
       
    }

    LevelStat.LevelStatBase _state { get; set; }

    /// <summary>
    /// 切换状态
    /// </summary>
    public void ChangeState(LevelStat.LevelStatBase newState)
    {
        if (_state != null)
        {
            _state.Exit();
        }
        // Assigned before Enter, so a state that switches inside its Enter ends up current.
        _state = newState;
        
        if (_state != null)
        {
            _state.Enter();
        }
    }
    /// <summary>
    /// 获取当前状态
    /// </summary>
    public LevelStateType  GetState()
    {
        return _state.GetStateType();
    }
    /// <summary>
    /// 每帧更新
    /// </summary>
    public void Update(float t)
    {
        if (_state != null)
        {
            _state.Execute(t);
        }

    }
}
