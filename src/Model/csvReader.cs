namespace Model
{
    using System.Collections.Generic;
    using System.Globalization;

    /// <summary>
    /// Base of the table readers. The first row of a table names the fields; each row after it
    /// is handed to Serialize, in file order, as its cells split on ','.
    /// </summary>
    public class csvReader
    {
        /// <summary>
        /// The current row as a JSON object keyed by the header, set by base.Serialize.
        /// </summary>
        protected string stringData;

        private string[] m_header;

        /// <summary>
        /// The type is not used: some tables are read under another table's type, so the header
        /// alone tells the layout.
        /// </summary>
        public virtual void Init(string data, CsvType type)
        {
            m_header = null;
            foreach (string line in data.Split(new char[] { '\n' }, System.StringSplitOptions.RemoveEmptyEntries))
            {
                string[] cells = line.Split(',');
                if (m_header == null)
                {
                    m_header = cells;
                }
                else
                {
                    Serialize(cells, type);
                }
            }
        }

        /// <summary>
        /// A whole-number cell becomes an int and a decimal cell a float; any other cell,
        /// empty ones too, stays a string.
        /// </summary>
        protected virtual void Serialize(string[] lineData, CsvType type)
        {
            Dictionary<string, object> row = new Dictionary<string, object>();
            for (int i = 0; i < m_header.Length; i++)
            {
                string cell = lineData[i];
                int whole;
                float number;
                if (int.TryParse(cell, NumberStyles.AllowLeadingSign, CultureInfo.InvariantCulture, out whole))
                {
                    row[m_header[i]] = whole;
                }
                else if (cell.Contains(".") && float.TryParse(cell, NumberStyles.AllowLeadingSign | NumberStyles.AllowDecimalPoint, CultureInfo.InvariantCulture, out number))
                {
                    row[m_header[i]] = number;
                }
                else
                {
                    row[m_header[i]] = cell;
                }
            }
            stringData = AppUtility.Json.Serialize(row);
        }
    }
}
