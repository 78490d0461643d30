namespace GameEnitity
{
    /// <summary>
    /// Entity kinds. EnitityMgr makes ids as type * 10000 + n and reads the type back from the
    /// id, so the values are fixed.
    /// </summary>
    public enum EnitityType
    {
        ENITITY_PLAYER = 1,
        ENITITY_PET = 2,
        ENITITY_ENEMY = 3,
        ENITITY_BOSS = 4,
        ENITITY_BULLET = 5,
        ENITITY_ITEM = 6,
    }
}
