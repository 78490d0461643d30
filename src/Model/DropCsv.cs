/*
 * Loads the drop table into m_dataList keyed by id. Each DropDto carries crystal, money and gold
 * values plus five item/rate pairs, filled by parseData.
 */
namespace Model
{
    using System.Collections.Generic;

	public class DropDto : AppUtility.BassStruct
	{
        public int id;  
		public int crystal;    
		public int money;    
		public int gold;   
		public int item1; 
		public int rate1; 
		public int item2; 
		public int rate2; 
		public int item3; 
		public int rate3; 
		public int item4; 
		public int rate4; 
		public int item5; 
		public int rate5; 


		public DropDto(Dictionary<string, object> dic)
		{
			// A null dictionary leaves every field at 0.
			if (null != dic)
			{
				parseData(dic);
			}
		}
	}

	public class DropCsv : csvReader
	{
		public Dictionary<int, DropDto> m_dataList;

		public DropCsv()
		{
		}

		public override void Init(string data, CsvType type)
		{
			m_dataList = new Dictionary<int, DropDto>();
			base.Init(data, type);
		}

		protected override void Serialize(string[] lineData, CsvType type)
		{
			base.Serialize(lineData, type);

			Dictionary<string, object> jsonDic = (Dictionary<string, object>)AppUtility.Json.Deserialize(stringData);

			DropDto data = new DropDto(jsonDic);
			// There is no duplicate check here, so a repeated id makes Add throw
			// ArgumentException.
			m_dataList.Add(data.id, data);
		}
	}
}
