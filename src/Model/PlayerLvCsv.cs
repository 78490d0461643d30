/*
 * Loads player level rows into PlayerLVDto objects keyed by playerLvId. The constructor reads up
 * to four columns, emitterNbullet1 to emitterNbullet4, each a ':'-separated list of
 * "emitter#bullet$bullet" entries, and stores each list in bulletdic under keys 0 to 3. An absent
 * column gets no key, and reading a missing key from bulletdic throws.
 */
namespace Model
{
    using System.Collections.Generic;
    using AppUtility;
    using Common;

    public class PlayerLVDto : BassStruct
    {
        public int playerLvId;
        public int life;
        public int attack;
        public int gold;
        public float addScore;
        public int skillId;
        /// <summary>
        /// Maps a column number, counted from 0, to that column's emitters in order.
        /// </summary>
        public Dictionary<int, List<EmitterBulletDto>> bulletdic;

        public PlayerLVDto(Dictionary<string, object> dic)
        {
            if (dic != null)
            {
                parseData(dic);
            }
            // dic must not be null here, because ContainsKey is called on it below.
            bulletdic = new Dictionary<int, List<EmitterBulletDto>>();
            if (dic.ContainsKey("emitterNbullet1"))
            {
                // The cell must be text; `as string` gives null for any other value.
                string str = dic["emitterNbullet1"] as string;
                string[] strs = str.Split(new char[] { ':' });
                int result1, result2;
                // A new list for each column, so each key owns its own list.
                List<EmitterBulletDto> linelist = new List<EmitterBulletDto>();
                foreach (var s in strs)
                {
                    EmitterBulletDto line = new EmitterBulletDto();
                    // For example, "1#5$6:2#7" gives emitter 1 with bullets 5 and 6, then emitter
                    // 2 with bullet 7.
                    string[] cs = s.Split(new char[] { '#' });

                    // An emitter id that does not parse becomes 0.
                    int.TryParse(cs[0], out result1);
                    line.emitterId = result1;
                    // Each entry must contain '#', since cs[1] is read without the length check
                    // that PetDto uses.
                    string[] bs = cs[1].Split(new char[] { '$' });
                    foreach (var b in bs)
                    {
                        // A piece that does not parse adds 0, so "1#5$" gives bullets 5 and 0.
                        int.TryParse(b, out result2);
                        line.bulletIds.Add(result2);
                    }
                    linelist.Add(line);
                }
                // Key 0 stands for emitterNbullet1; the later columns follow as keys 1, 2 and 3.
                bulletdic.Add(0, linelist);
            }
            // Same parsing as the first column, stored under key 1.
            if (dic.ContainsKey("emitterNbullet2"))
            {
                string str = dic["emitterNbullet2"] as string;
                string[] strs = str.Split(new char[] { ':' });
                int result1, result2;
                List<EmitterBulletDto> linelist = new List<EmitterBulletDto>();
                foreach (var s in strs)
                {
                    EmitterBulletDto line = new EmitterBulletDto();
                    string[] cs = s.Split(new char[] { '#' });

                    int.TryParse(cs[0], out result1);
                    line.emitterId = result1;
                    string[] bs = cs[1].Split(new char[] { '$' });
                    foreach (var b in bs)
                    {
                        int.TryParse(b, out result2);
                        line.bulletIds.Add(result2);
                    }
                    linelist.Add(line);
                }
                bulletdic.Add(1, linelist);
            }
            // Same parsing, stored under key 2.
            if (dic.ContainsKey("emitterNbullet3"))
            {
                string str = dic["emitterNbullet3"] as string;
                string[] strs = str.Split(new char[] { ':' });
                int result1, result2;
                List<EmitterBulletDto> linelist = new List<EmitterBulletDto>();
                foreach (var s in strs)
                {
                    EmitterBulletDto line = new EmitterBulletDto();
                    string[] cs = s.Split(new char[] { '#' });

                    int.TryParse(cs[0], out result1);
                    line.emitterId = result1;
                    string[] bs = cs[1].Split(new char[] { '$' });
                    foreach (var b in bs)
                    {
                        int.TryParse(b, out result2);
                        line.bulletIds.Add(result2);
                    }
                    linelist.Add(line);
                }
                bulletdic.Add(2, linelist);
            }
            // Same parsing, stored under key 3.
            if (dic.ContainsKey("emitterNbullet4"))
            {
                string str = dic["emitterNbullet4"] as string;
                string[] strs = str.Split(new char[] { ':' });
                int result1, result2;
                List<EmitterBulletDto> linelist = new List<EmitterBulletDto>();
                foreach (var s in strs)
                {
                    EmitterBulletDto line = new EmitterBulletDto();
                    string[] cs = s.Split(new char[] { '#' });

                    int.TryParse(cs[0], out result1);
                    line.emitterId = result1;
                    string[] bs = cs[1].Split(new char[] { '$' });
                    foreach (var b in bs)
                    {
                        int.TryParse(b, out result2);
                        line.bulletIds.Add(result2);
                    }
                    linelist.Add(line);
                }
                bulletdic.Add(3, linelist);
            }
        }
    }

    public class PlayerLvCsv : csvReader
    {
        public Dictionary<int, PlayerLVDto> m_dataList;

        public override void Init(string data, CsvType type)
        {
            // Created before base.Init; Serialize adds to it without a null check.
            m_dataList = new Dictionary<int, PlayerLVDto>();
            base.Init(data, type);
        }

        protected override void Serialize(string[] lineData, CsvType type)
        {
            base.Serialize(lineData, type);
            var data = (Dictionary<string, object>)AppUtility.Json.Deserialize(stringData);
            PlayerLVDto dto = new PlayerLVDto(data);
            // A repeated playerLvId is logged by its value, then Add throws on the duplicate key.
            if (m_dataList.ContainsKey(dto.playerLvId))
            {
                EngineDebug.GetInstance().Error(dto.playerLvId.ToString());
            }
            m_dataList.Add(dto.playerLvId, dto);
        }
    }
}
