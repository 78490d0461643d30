/*
 * Loads pet rows into PetDto objects keyed by id. Besides the fields parseData fills, the bullet
 * column is split into EmitterBulletDto entries: ':' separates emitters, '#' separates an emitter
 * id from its bullets, and '$' separates bullet ids.
 */
namespace Model
{
    using System.Collections.Generic;
    using AppUtility;
    using Common;

    public class PetDto : BassStruct
    {
        public int id;
        public int resId;
        public string name;
        public string description;
        public int money;
        public int gold;
        /// <summary>
        /// One entry per emitter, in column order.
        /// </summary>
        public List<EmitterBulletDto> bulletList;
        public int itemid;
        public PetDto(Dictionary<string, object> dic)
        {
            if (dic != null)
            {
                parseData(dic);
                // Created only when dic is not null; a null dic leaves bulletList null.
                bulletList = new List<EmitterBulletDto>();
                if (dic.ContainsKey("bullet"))
                {
                    // A cell of digits alone comes as an int.
                    string str = System.Convert.ToString(dic["bullet"]);
                    // For example, "3#10$11:4#12" gives emitter 3 with bullets 10 and 11, then
                    // emitter 4 with bullet 12.
                    string[] strs = str.Split(new char[] { ':' });
                    int result1, result2;
                    foreach (var s in strs)
                    {
                        EmitterBulletDto line = new EmitterBulletDto();
                        string[] cs = s.Split(new char[] { '#' });

                        int.TryParse(cs[0], out result1);
                        line.emitterId = result1;
                        // An entry with no '#', an empty cell too, is logged with this pet's id and
                        // dropped.
                        if (cs.Length < 2)
                        {
                            EngineDebug.GetInstance().Error(id.ToString());
                            continue;
                        }
                        string[] bs = cs[1].Split(new char[] { '$' });
                        foreach (var b in bs)
                        {
                            // A piece that does not parse, such as the empty one at the end of
                            // "3#10$", adds 0.
                            int.TryParse(b, out result2);
                            line.bulletIds.Add(result2);
                        }
                        bulletList.Add(line);
                    }
                }
            }
        }
    }

    public class PetCsv : csvReader
    {
        public Dictionary<int, PetDto> m_dataList;

        public override void Init(string data, CsvType type)
        {
            m_dataList = new Dictionary<int, PetDto>();
            base.Init(data, type);
        }

        protected override void Serialize(string[] lineData, CsvType type)
        {
            base.Serialize(lineData, type);
            var data = (Dictionary<string, object>)AppUtility.Json.Deserialize(stringData);
            PetDto dto = new PetDto(data);
            // A repeated id makes Add throw.
            m_dataList.Add(dto.id, dto);
        }
    }
}
