/*
 * Reads JSON text with a recursive-descent parser and writes values back out as JSON text.
 * Deserialize makes a Parser whose readers all share one position in the text: ParseValue looks at
 * the next character and hands off to the object, array, string, literal or number reader, and
 * each reader moves the position past what it read. A syntax error raises FormatException, which
 * Deserialize turns into null. Serialize walks a value recursively through WriteValue, which picks
 * the output form from the value's runtime type and uses WriteString for every string and key.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace AppUtility
{
    /// <summary>
    /// A small JSON reader and writer in the MiniJSON manner. Deserialize gives objects as
    /// Dictionary&lt;string,object&gt;, arrays as List&lt;object&gt;, whole numbers as int,
    /// other numbers as float, strings, bools and null. BassStruct.parseData sets fields without
    /// converting, so ints and floats must come back as exactly these types.
    /// </summary>
    public static class Json
    {
        /// <summary>
        /// Returns null when the text is null or not valid JSON.
        /// </summary>
        public static object Deserialize(string json)
        {
            // The JSON text "null" also gives null, so a caller can't tell that text apart from a
            // failed read.
            if (json == null)
            {
                return null;
            }
            Parser parser = new Parser(json);
            try
            {
                object value = parser.ParseValue();
                // Whitespace after the value is allowed: "[1] " gives a list, but "[1] x" gives
                // null.
                parser.SkipWhite();
                // Anything after the value makes the whole text invalid.
                return parser.AtEnd ? value : null;
            }
            catch (FormatException)
            {
                return null;
            }
        }

        /// <summary>
        /// A null value gives the text "null", since WriteValue handles null first.
        /// </summary>
        public static string Serialize(object obj)
        {
            StringBuilder builder = new StringBuilder();
            WriteValue(obj, builder);
            return builder.ToString();
        }

        private class Parser
        {
            private string m_json;
            /// <summary>
            /// Index of the next unread character; every reader leaves it just past the text it has
            /// read.
            /// </summary>
            private int m_pos;

            public Parser(string json)
            {
                m_json = json;
                m_pos = 0;
            }

            public bool AtEnd
            {
                get { return m_pos >= m_json.Length; }
            }

            public void SkipWhite()
            {
                while (!AtEnd && char.IsWhiteSpace(m_json[m_pos]))
                {
                    m_pos++;
                }
            }

            /// <summary>
            /// Throwing at the end is what makes cut-off text fail: with "[1", the array reader
            /// calls Next for a ',' or ']' and gets this exception.
            /// </summary>
            private char Next()
            {
                if (AtEnd)
                {
                    throw new FormatException("unexpected end of JSON");
                }
                return m_json[m_pos++];
            }

            /// <summary>
            /// Only a prefix has to match, so "trueish" reads true at position 4, and Deserialize
            /// then gives null because text is left over.
            /// </summary>
            private void Expect(string word)
            {
                if (string.CompareOrdinal(m_json, m_pos, word, 0, word.Length) != 0)
                {
                    throw new FormatException("expected " + word);
                }
                m_pos += word.Length;
            }

            public object ParseValue()
            {
                SkipWhite();
                if (AtEnd)
                {
                    throw new FormatException("unexpected end of JSON");
                }
                // Peeks without moving the position; the object, array and string readers skip
                // their own opening character.
                char c = m_json[m_pos];
                switch (c)
                {
                    case '{':
                        return ParseObject();
                    case '[':
                        return ParseArray();
                    case '"':
                        return ParseString();
                    case 't':
                        Expect("true");
                        return true;
                    case 'f':
                        Expect("false");
                        return false;
                    case 'n':
                        Expect("null");
                        return null;
                    default:
                        // A number must start with '-' or a digit, so ".5" and "+1" are rejected
                        // here.
                        if (c == '-' || (c >= '0' && c <= '9'))
                        {
                            return ParseNumber();
                        }
                        throw new FormatException("unexpected character " + c);
                }
            }

            private Dictionary<string, object> ParseObject()
            {
                Dictionary<string, object> table = new Dictionary<string, object>();
                // Skips the '{' that ParseValue only peeked at.
                m_pos++;
                SkipWhite();
                // The empty object is handled before the loop because the loop needs a key after
                // every comma; "{\"a\":1,}" therefore fails with "expected a key".
                if (!AtEnd && m_json[m_pos] == '}')
                {
                    m_pos++;
                    return table;
                }
                while (true)
                {
                    SkipWhite();
                    if (AtEnd || m_json[m_pos] != '"')
                    {
                        throw new FormatException("expected a key");
                    }
                    string key = ParseString();
                    SkipWhite();
                    // Whitespace is allowed between the key and the ':', since SkipWhite runs
                    // first.
                    if (Next() != ':')
                    {
                        throw new FormatException("expected ':'");
                    }
                    // A repeated key keeps its last value.
                    table[key] = ParseValue();
                    SkipWhite();
                    char c = Next();
                    if (c == '}')
                    {
                        return table;
                    }
                    if (c != ',')
                    {
                        throw new FormatException("expected ',' or '}'");
                    }
                }
            }

            private List<object> ParseArray()
            {
                List<object> array = new List<object>();
                m_pos++;
                SkipWhite();
                // As in ParseObject, "[]" is handled here, while "[1,]" fails because ParseValue
                // then meets ']'.
                if (!AtEnd && m_json[m_pos] == ']')
                {
                    m_pos++;
                    return array;
                }
                while (true)
                {
                    array.Add(ParseValue());
                    SkipWhite();
                    char c = Next();
                    if (c == ']')
                    {
                        return array;
                    }
                    if (c != ',')
                    {
                        throw new FormatException("expected ',' or ']'");
                    }
                }
            }

            /// <summary>
            /// Expects the position to be on the opening quote and skips it without checking.
            /// Unescaped characters, raw newlines included, are copied as they are.
            /// </summary>
            private string ParseString()
            {
                StringBuilder s = new StringBuilder();
                m_pos++;
                while (true)
                {
                    char c = Next();
                    if (c == '"')
                    {
                        return s.ToString();
                    }
                    if (c != '\\')
                    {
                        s.Append(c);
                        continue;
                    }
                    c = Next();
                    switch (c)
                    {
                        case '"':
                        case '\\':
                        case '/':
                            s.Append(c);
                            break;
                        case 'b':
                            s.Append('\b');
                            break;
                        case 'f':
                            s.Append('\f');
                            break;
                        case 'n':
                            s.Append('\n');
                            break;
                        case 'r':
                            s.Append('\r');
                            break;
                        case 't':
                            s.Append('\t');
                            break;
                        case 'u':
                            // The position is on the first of the four hex digits; fewer than four
                            // characters left is an error.
                            if (m_pos + 4 > m_json.Length)
                            {
                                throw new FormatException("bad \\u escape");
                            }
                            int code;
                            if (!int.TryParse(m_json.Substring(m_pos, 4), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out code))
                            {
                                throw new FormatException("bad \\u escape");
                            }
                            s.Append((char)code);
                            m_pos += 4;
                            break;
                        default:
                            throw new FormatException("bad escape \\" + c);
                    }
                }
            }

            /// <summary>
            /// Collects a loose run of digits, signs, '.', 'e' and 'E' without checking their
            /// order, then lets int and float parsing decide if it is valid: "12" gives int 12,
            /// "1.5" and "1e3" give float 1.5 and 1000, and "1-2" passes neither parse and throws.
            /// </summary>
            private object ParseNumber()
            {
                int start = m_pos;
                bool whole = true;
                while (!AtEnd)
                {
                    char c = m_json[m_pos];
                    if (c == '.' || c == 'e' || c == 'E')
                    {
                        whole = false;
                    }
                    else if (!(c == '-' || c == '+' || (c >= '0' && c <= '9')))
                    {
                        break;
                    }
                    m_pos++;
                }
                string text = m_json.Substring(start, m_pos - start);
                int i;
                // AllowLeadingSign lets "-7" come back as int -7.
                if (whole && int.TryParse(text, NumberStyles.AllowLeadingSign, CultureInfo.InvariantCulture, out i))
                {
                    return i;
                }
                // Decimals, and whole numbers too big for an int, come back as float.
                float f;
                // For example "3000000000" is above int.MaxValue, so it comes back as float 3E+09
                // with float precision.
                if (float.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out f))
                {
                    return f;
                }
                throw new FormatException("bad number " + text);
            }
        }

        /// <summary>
        /// The branch order matters: dictionaries are tested before lists, and numbers are matched
        /// by exact type. Types such as short, byte or decimal fall through to the last branch and
        /// are written as quoted text, e.g. (short)5 is written as "\"5\"".
        /// </summary>
        private static void WriteValue(object value, StringBuilder builder)
        {
            if (value == null)
            {
                builder.Append("null");
            }
            else if (value is string)
            {
                WriteString((string)value, builder);
            }
            else if (value is bool)
            {
                builder.Append((bool)value ? "true" : "false");
            }
            else if (value is IDictionary)
            {
                IDictionary table = (IDictionary)value;
                bool first = true;
                builder.Append('{');
                foreach (DictionaryEntry entry in table)
                {
                    if (!first)
                    {
                        builder.Append(',');
                    }
                    // Keys are written through ToString, so a non-string key becomes a string key;
                    // entries follow the dictionary's own enumeration order.
                    WriteString(entry.Key.ToString(), builder);
                    builder.Append(':');
                    WriteValue(entry.Value, builder);
                    first = false;
                }
                builder.Append('}');
            }
            else if (value is IList)
            {
                bool first = true;
                builder.Append('[');
                foreach (object item in (IList)value)
                {
                    if (!first)
                    {
                        builder.Append(',');
                    }
                    WriteValue(item, builder);
                    first = false;
                }
                builder.Append(']');
            }
            else if (value is float)
            {
                // "R" with the invariant culture writes a '.' decimal point and enough digits for
                // the float to read back as the same value.
                builder.Append(((float)value).ToString("R", CultureInfo.InvariantCulture));
            }
            else if (value is double)
            {
                builder.Append(((double)value).ToString("R", CultureInfo.InvariantCulture));
            }
            else if (value is int || value is long)
            {
                // Written as plain invariant digits; on reading back, a long outside the int range
                // becomes a float.
                builder.Append(Convert.ToString(value, CultureInfo.InvariantCulture));
            }
            else
            {
                // Any other object is written as its text.
                WriteString(value.ToString(), builder);
            }
        }

        /// <summary>
        /// Only the quote, the backslash and control characters are escaped; '/' and non-ASCII
        /// characters are written as they are.
        /// </summary>
        private static void WriteString(string s, StringBuilder builder)
        {
            builder.Append('"');
            foreach (char c in s)
            {
                switch (c)
                {
                    case '"':
                        builder.Append("\\\"");
                        break;
                    case '\\':
                        builder.Append("\\\\");
                        break;
                    case '\b':
                        builder.Append("\\b");
                        break;
                    case '\f':
                        builder.Append("\\f");
                        break;
                    case '\n':
                        builder.Append("\\n");
                        break;
                    case '\r':
                        builder.Append("\\r");
                        break;
                    case '\t':
                        builder.Append("\\t");
                        break;
                    default:
                        if (c < ' ')
                        {
                            builder.Append("\\u").Append(((int)c).ToString("x4"));
                        }
                        else
                        {
                            builder.Append(c);
                        }
                        break;
                }
            }
            builder.Append('"');
        }
    }
}
