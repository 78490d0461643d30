/*
 * Describes one guide step read from a dictionary; after parseData, the Transforms and arrow
 * columns are read again as '#'-separated text and turned into Vector4 values.
 */
namespace Model
{
    using System.Collections.Generic;
    using AppUtility;
    using UnityEngine;

    /// <summary>
    /// 引导数据结构
    /// </summary>
    public class GuideDto : BassStruct
    {
        public int id;
        public int isShowGirl;
        public int isBoard;
        public int isClick;
        public string describe;
        public string path;
        public string UIName;
        public int UseWidgetPos;
        public Vector4 Transforms;
        public Vector4 arrow;

        public GuideDto(Dictionary<string, object> dic)
        {
            if (dic != null)
            {
                parseData(dic);
            }
            //初始化指向箭头的位置
            string str = dic["Transforms"] as string;
            // Each column must hold four integers. RemoveEmptyEntries skips empty pieces, so
            // "10##20#30#40" gives (10, 20, 30, 40) and pieces after the fourth are ignored. Fewer
            // than four pieces is logged, and int.Parse throws on a piece that is not an integer.
            string[] transformParts = str.Split(new string[]{"#"}, System.StringSplitOptions.RemoveEmptyEntries);
            if (transformParts.Length < 4) Debug.LogError("GuideCsv Transform Error");
            Transforms = new Vector4(int.Parse(transformParts[0]), int.Parse(transformParts[1]), int.Parse(transformParts[2]), int.Parse(transformParts[3]));
            str = dic["arrow"] as string;
            string[] arrowParts = str.Split(new string[] { "#" }, System.StringSplitOptions.RemoveEmptyEntries);
            if (arrowParts.Length < 4) Debug.LogError("GuideCsv arrow Error");
            arrow = new Vector4(int.Parse(arrowParts[0]), int.Parse(arrowParts[1]), int.Parse(arrowParts[2]), int.Parse(arrowParts[3]));
        }
    }
}
