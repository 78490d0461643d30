/*
 * Loads task rows into TaskDto objects keyed by taskid; after parseData, the enum field type is
 * set from the raw column.
 */
namespace Model
{
    using System.Collections.Generic;
    using AppUtility;

    public class TaskDto : BassStruct
    {
        public int taskid;
        public string name;
        public taskType type;
        public int count;
        public string descripe;
        //奖励物品Id
        public int dropIcon;
        //奖励物品数量
        public int dropCount;

        public TaskDto(Dictionary<string, object> dic)
        {
            if (dic != null)
            {
                parseData(dic);
            }
            if (dic.ContainsKey("type"))
            {
                // The value must be a boxed int, because unboxing any other type, such as a
                // string, throws InvalidCastException. The int is then cast to taskType with no
                // range check, so an undefined number is kept as it is.
                int tempType = (int)dic["type"];
                type = (taskType)tempType;
            }
        }
    }

    public class TaskCsv : csvReader
    {
        public Dictionary<int, TaskDto> m_dataList;

        public override void Init(string data, CsvType type)
        {
            m_dataList = new Dictionary<int, TaskDto>();
            base.Init(data, type);
        }

        protected override void Serialize(string[] lineData, CsvType type)
        {
            base.Serialize(lineData, type);
            var data = (Dictionary<string, object>)AppUtility.Json.Deserialize(stringData);
            TaskDto dto = new TaskDto(data);
            // A repeated taskid makes Add throw.
            m_dataList.Add(dto.taskid, dto);
        }
    }
}
