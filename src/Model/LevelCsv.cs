/*
 * Loads level rows into LevelDto objects keyed by id. After parseData fills the plain fields, the
 * constructor rebuilds three lists from text columns: dropIcon from '#'-separated ids, and rewards
 * and boxRewards from ':'-separated "id#count" pairs. A missing column leaves its list empty, and
 * LevelReward holds one parsed pair.
 */
namespace Model
{
    using System.Collections.Generic;
    using AppUtility;
    using Common;

    /// <summary>
    /// One reward: an item id and a count, parsed from one "id#count" piece.
    /// </summary>
    public class LevelReward
    {
        public int id;
        public int count;
    }

    public class LevelDto : BassStruct
    {
        public int id;
        public int type;
        public int sceneId;
        public int bossSceneId;
        public int countdown;
        public int levelId;
        public int isBoss;
        public int taskid;
        public string name;
        public List<int> dropIcon;
        public List<LevelReward> rewards;

        public List<LevelReward> boxRewards;

        public int fightNum;
        public string describe;
        public int score;
        public int lotteryGroupID;

        public LevelDto(Dictionary<string, object> dic)
        {
            if (dic != null)
            {
                parseData(dic);
            }

            dropIcon = new List<int>();
            if (dic.ContainsKey("dropIcon"))
            {
                string str = dic["dropIcon"] as string;
                // dropIcon "3#5#7" gives [3, 5, 7]; empty pieces are skipped, and int.Parse throws
                // on a piece that is not an integer.
                string[] strs = str.Split(new string[] { "#" }, System.StringSplitOptions.RemoveEmptyEntries);
                foreach (var str1 in strs)
                {
                    dropIcon.Add(int.Parse(str1));
                }
            }
            rewards = new List<LevelReward>();
            if (dic.ContainsKey("reward"))
            {
                string str = dic["reward"] as string;
                // Reward entries are split by ':' and each entry is split by '#'. For example,
                // "101#5:102#1" gives two rewards. An empty piece, such as after a trailing ':',
                // has no '#' and is dropped.
                string[] strs = str.Split(new char[] { ':' });
                foreach (var s in strs)
                {
                    string[] cs = s.Split(new char[] { '#' });
                    LevelReward getReward = new LevelReward();
                    try
                    {
                        // TryParse leaves a bad number at 0. The catch below only handles an entry
                        // with no '#', where cs[1] is out of range, and that reward is dropped.
                        int.TryParse(cs[0], out getReward.id);
                        // A third piece, as in "101#5#9", is ignored.
                        int.TryParse(cs[1], out getReward.count);
                    }
                    catch
                    {
                        // The log carries this level's id, set earlier by parseData.
                        EngineDebug.GetInstance().Error("Level reward error ：" + id);
                        continue;
                    }
                    rewards.Add(getReward);
                }
            }
            // boxReward uses the same "id#count:id#count" format and the same rules as reward, but
            // fills boxRewards.
            boxRewards = new List<LevelReward>();
            if (dic.ContainsKey("boxReward"))
            {
                string str = dic["boxReward"] as string;
                string[] strs = str.Split(new char[] { ':' });
                foreach (var s in strs)
                {
                    string[] cs = s.Split(new char[] { '#' });
                    LevelReward getReward = new LevelReward();
                    try
                    {
                        int.TryParse(cs[0], out getReward.id);
                        // For example, "7#2" gives one box reward with id 7 and count 2, and "x#2"
                        // keeps count 2 with id 0.
                        int.TryParse(cs[1], out getReward.count);
                    }
                    catch
                    {
                        EngineDebug.GetInstance().Error("Level reward error ：" + id);
                        continue;
                    }
                    boxRewards.Add(getReward);
                }
            }
        }
    }

    public class LevelCsv : csvReader
    {
        public Dictionary<int, LevelDto> m_dataList;

        public override void Init(string data, CsvType type)
        {
            // Created before base.Init so that Serialize can add rows; Serialize has no null
            // check.
            m_dataList = new Dictionary<int, LevelDto>();
            base.Init(data, type);
        }

        protected override void Serialize(string[] lineData, CsvType type)
        {
            base.Serialize(lineData, type);
            var data = (Dictionary<string, object>)AppUtility.Json.Deserialize(stringData);
            LevelDto dto = new LevelDto(data);
            // A repeated id makes Add throw.
            m_dataList.Add(dto.id, dto);
        }
    }
}
