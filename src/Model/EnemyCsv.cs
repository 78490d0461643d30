/*
 * Loads the enemy table into m_dataList keyed by id, the same way the other tables are loaded. It
 * also decodes each enemy's bullet column into a list of emitters, each paired with a list of
 * bullet ids.
 */
namespace Model
{
    using System.Collections.Generic;
    using Common;
    using AppUtility;



    public class EnemyDto : BassStruct
    {
        public int id 		;      	  
        public int resId 		;      
        public int boold 	;    
        public int attack		;     	
        public int dropId ;    
        public int animId;     
        public int deathEffectId;      
        public List<EmitterBulletDto> bulletList;

        public EnemyDto(Dictionary<string, object> dic)
        {
            if (null != dic)
            {
                parseData(dic);
            }

            // bulletList is always created, so it is empty rather than null when the column is
            // missing or the dictionary is null.
            bulletList = new List<EmitterBulletDto>();
            // Entries are split on ':' and each entry has the form emitterId#id$id. For
            // "3#10$11:4#12" this gives emitter 3 with [10, 11] and emitter 4 with [12]. A value
            // that is not a string makes as return null, and Split then throws.
            if (null != dic && dic.ContainsKey("bullet"))
            {
                string str = dic["bullet"] as string;
                string[] datas = str.Split(':');
                int intTemp;
                foreach (var data in datas)
                {
                    EmitterBulletDto temp = new EmitterBulletDto();
                    var childDatas = data.Split('#');
                    // TryParse sets intTemp to 0 on failure, so a number that cannot be read
                    // becomes 0 instead of raising an error.
                    int.TryParse(childDatas[0], out intTemp);
                    temp.emitterId = intTemp;
                    // An entry with no '#' logs this enemy's id and is dropped. This includes the
                    // single entry an empty column produces.
                    if (childDatas.Length < 2)
                    {
                        Singleton<EngineDebug>.GetInstance().Error(id.ToString());
                        continue;
                    }
                    var childDatasList = childDatas[1].Split('$');
                    foreach (var each in childDatasList)
                    {
                        int.TryParse(each, out intTemp);
                        temp.bulletIds.Add(intTemp);
                    }

                    bulletList.Add(temp);
                }
            }
        }

    }
    public class EmitterBulletDto
    {
        public int pos;
        public int emitterId;
        public List<int> bulletIds;

        public EmitterBulletDto()
        {
            bulletIds = new List<int>();
        }
    }
    public class EnemyCsv : csvReader
    {
        public Dictionary<int, EnemyDto> m_dataList;


        public EnemyCsv()
        {
            
            
            
        }

        public override void Init(string data, CsvType type)
        {
            m_dataList = new Dictionary<int, EnemyDto>();
            base.Init(data, type);
        }

        protected override void Serialize(string[] lineData, CsvType type)
        {
            base.Serialize(lineData, type);

            Dictionary<string, object> jsonDic = (Dictionary<string, object>)Json.Deserialize(stringData);

            EnemyDto data = new EnemyDto(jsonDic);
            m_dataList.Add(data.id, data);
        }
    }
}
