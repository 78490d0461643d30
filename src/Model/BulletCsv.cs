/*
 * Loads the bullet table: each CSV line is turned into a BulletDto and stored in m_dataList under
 * its id.
 */
namespace Model
{
    using System.Collections.Generic;
    using Common;
    using AppUtility;



    public class BulletDto : BassStruct
    {
        public int id 		;      	  
        public int resId 		;      
        public int resId2 	;    
        public int type		;     	
        public int effectId ;    
        public int skillResId;     
        public int skillEffectId;      
        public string parameter	;      	

        public BulletDto(Dictionary<string, object> dic)
        {
            if (null != dic)
            {
                parseData(dic);
            }
        }

    }

    public class BulletCsv : csvReader
    {
        public Dictionary<int, BulletDto> m_dataList;


        public BulletCsv()
        {



        }

        public override void Init(string data, CsvType type)
        {
            // The table is replaced before base.Init, so rows from an earlier Init are dropped.
            m_dataList = new Dictionary<int, BulletDto>();
            base.Init(data, type);
        }

        protected override void Serialize(string[] lineData, CsvType type)
        {
            base.Serialize(lineData, type);

            // stringData is read only after base.Serialize has handled this line. A null result
            // leaves the DTO unparsed with id 0, and a result that is not a dictionary makes the
            // cast throw.
            Dictionary<string, object> jsonDic = (Dictionary<string, object>)Json.Deserialize(stringData);

            BulletDto data = new BulletDto(jsonDic);
            // A repeated id is logged, but the Add below still throws ArgumentException because
            // the key is already present.
            if (m_dataList.ContainsKey(data.id))
            {
                Singleton<EngineDebug>.GetInstance().Error(data.id.ToString());
            }
            m_dataList.Add(data.id, data);
        }
    }
}
