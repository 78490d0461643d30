namespace Model
{
    using AppUtility;
    using Common;

    /// <summary>
    /// 池游戏数据中心
    /// </summary>
    public class GameDataCenter : Singleton<GameDataCenter>
    {
        /// <summary>
        /// 游戏里的数据
        /// </summary>
        private UserData g_userData;

        /// <summary>
        /// 关卡数据
        /// </summary>
        private LevelData g_levelData;

        /// <summary>
        /// Endless-mode session state, kept apart from gLevelData.
        /// </summary>
        private InfinityData g_infinityData;

        /// <summary>
        /// 战斗力
        /// </summary>
        private int g_finghtNum;
        
        /// <summary>
        /// 锁定事件监听
        /// </summary>
        public bool LockListener;

        /// <summary>
        /// Stored here for other code to read. Nothing in this class uses it.
        /// </summary>
        public int sceneSpeedScale = 1;

        /// <summary>
        /// 打开商店页面
        /// </summary>
        public int shopPage = -1;

        /// <summary>
        /// Initializes a new instance of the <see cref="GameDataCenter" /> class.
        /// </summary>
        public GameDataCenter()
        {
        }

        /// <summary>
        /// Gets or sets the user data.
        /// </summary>
        /// <value>The user data.</value>
        public UserData gUserData
        {
            get
            {
                return g_userData;
            }
            set
            {
                g_userData = value;
            }
        }

        public LevelData gLevelData
        {
            get
            {
                return g_levelData;
            }
            set
            {
                g_levelData = value;
            }
        }

        public InfinityData gInfinityData
        {
            get
            {
                return g_infinityData;
            }
            set
            {
                g_infinityData = value;
            }
        }

        public int gfinghtNum
        {
            get
            {
                return g_finghtNum;
            }
            set
            {
                g_finghtNum = value;
            }
        }
    }
}
