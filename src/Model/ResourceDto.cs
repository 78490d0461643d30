/*
 * Holds one resource row, an id with its pack, name and icon strings, filled by parseData; a null
 * dictionary leaves every field at its default.
 */
namespace Model
{
    using System.Collections.Generic;
    using AppUtility;
    using Common;

    public class ResourceDto : BassStruct
    {
        public int id;
        public string packName;
        public string name;
        public string iconAlts;
        public string icon;

        public ResourceDto(Dictionary<string, object> data)
        {
            if (data != null)
            {
                parseData(data);
            }
        }
    }
}
