/*
 * Turns nested string-keyed dictionaries into typed frame and size objects. Each constructor first
 * builds child objects for keys holding sub-dictionaries, then passes the same dictionary to the
 * inherited parseData.
 */
using System.Collections.Generic;
using AppUtility;

namespace ElvaLia
{
	public class AnimFrameData : BassStruct
	{
		public float x;
		public float y;
		public float w;
		public float h;
		/// <summary>
		/// Leaves x, y, w and h at 0.
		/// </summary>
		public AnimFrameData()
		{
		}

		public AnimFrameData(Dictionary<string, object> dic)
		{
			parseData(dic);
		}
	}

	public class AnimData : BassStruct
	{
		public AnimFrameData frame;
		public AnimFrameData spriteSourceSize;
		public MetaSize sourceSize;
		public string eventFun;
		public string audio;
		public string beEffect;
		public AnimData(Dictionary<string, object> dic)
		{
			// A nested value must be a Dictionary<string, object>, or the cast throws; a missing
			// key leaves the field null.
			if (dic.ContainsKey("frame"))
			{
				frame = new AnimFrameData((Dictionary<string, object>)dic["frame"]);
			}
			if (dic.ContainsKey("spriteSourceSize"))
			{
				spriteSourceSize = new AnimFrameData((Dictionary<string, object>)dic["spriteSourceSize"]);
			}
			if (dic.ContainsKey("sourceSize"))
			{
				sourceSize = new MetaSize((Dictionary<string, object>)dic["sourceSize"]);
			}
			parseData(dic);
		}
	}

	public class MetaSize : BassStruct
	{
		public int w;
		public int h;
		public MetaSize(Dictionary<string, object> dic)
		{
			parseData(dic);
		}
	}

	public class MetaData : BassStruct
	{
		public MetaSize size;

		public int pos;
		public MetaData(Dictionary<string, object> dic)
		{
			// A null dictionary leaves size null and pos 0, whereas AnimData would throw on null
			// at ContainsKey.
			if (dic != null)
			{
				if (dic.ContainsKey("size"))
				{
					size = new MetaSize((Dictionary<string, object>)dic["size"]);
				}
				parseData(dic);
			}
		}
	}
}
