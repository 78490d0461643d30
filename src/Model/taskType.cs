namespace Model
{
    /// <summary>
    /// A level's task. TaskMgr compares it with TaskMessageAction as an int, so both are numbered
    /// alike.
    /// </summary>
    public enum taskType
    {
        TASK_NULL = 0,
        TASK_BEHIT_LESSTHEN,
        TASK_BEHIT_MORETHEN,
        TASK_HIT_ENEMY,
        TASK_HIT_BOSS,
        TASK_TIME_RESTICT,
        TASK_BEHIT_MISSILE,
        TASK_PET_FIGHT,
        TASK_KILL_NORMALENEMY,
    }
}
