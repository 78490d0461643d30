namespace Model
{
    /// <summary>
    /// The tables FileMgr loads. csvReader reads every table the same way, from its header row.
    /// </summary>
    public enum CsvType
    {
        CSV_TYPE_RESOUCE = 0,
        CSV_TYPE_MONSTER,
        CSV_TYPE_ITEM,
        CSV_TYPE_GUIDE,
        CSV_TYPE_SHOP,
        CSV_TYPE_LEVEL,
        CSV_TYPE_PLAYER,
        CSV_TYPE_PLAYERLV,
        CSV_TYPE_TASK,
        CSV_TYPE_INFINITY_BOSS,
        CSV_TYPE_LOTTERY,
        CSV_TYPE_PET,
        CSV_TYPE_SKILL,
        CSV_TYPE_BULLET,
        CSV_TYPE_INFINITY_LEVEL,
    }
}
