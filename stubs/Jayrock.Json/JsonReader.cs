// Stand-in for the Jayrock JSON library (Jayrock.Json), which no package registry serves here.
// JsonReader / JsonTextReader: parse JSON text into JsonObject, JsonArray, string, JsonNumber, bool and null;
// JsonNumber keeps the number's literal text; JsonText writes values as JSON text.
using System;
using System.Globalization;
using System.IO;
using System.Text;

namespace Jayrock.Json
{
    public abstract class JsonReader
    {
        /// <summary>
        /// Jayrock's JsonReader is a public token reader with members such as Read and ReadToken;
        /// this stub has only this internal method, which parses one whole value.
        /// </summary>
        internal abstract object ReadValue();
    }

    public class JsonTextReader : JsonReader
    {
        private readonly string text;
        private int pos;

        public JsonTextReader(TextReader reader)
        {
            // This stub reads all of the TextReader into a string at once, while Jayrock's
            // JsonTextReader reads characters as it parses.
            text = reader.ReadToEnd();
        }

        internal override object ReadValue()
        {
            SkipSpace();
            if (pos >= text.Length) throw new FormatException("Unexpected end of JSON text.");
            char c = text[pos];
            if (c == '{')
            {
                JsonObject obj = new JsonObject();
                pos++;
                SkipSpace();
                if (Peek() == '}') { pos++; return obj; }
                while (true)
                {
                    SkipSpace();
                    string name = ReadString();
                    SkipSpace();
                    Expect(':');
                    obj.Accumulate(name, ReadValue());
                    SkipSpace();
                    if (Peek() == ',') { pos++; continue; }
                    Expect('}');
                    return obj;
                }
            }
            if (c == '[')
            {
                JsonArray array = new JsonArray();
                pos++;
                SkipSpace();
                if (Peek() == ']') { pos++; return array; }
                while (true)
                {
                    array.Add(ReadValue());
                    SkipSpace();
                    if (Peek() == ',') { pos++; continue; }
                    Expect(']');
                    return array;
                }
            }
            if (c == '"' || c == '\'') return ReadString();
            int start = pos;
            while (pos < text.Length && "+-.0123456789eEtruefalsn".IndexOf(text[pos]) >= 0) pos++;
            string word = text.Substring(start, pos - start);
            if (word == "true") return true;
            if (word == "false") return false;
            if (word == "null") return null;
            double number;
            if (word.Length > 0 && double.TryParse(word, NumberStyles.Float, CultureInfo.InvariantCulture, out number))
                return new JsonNumber(word);
            throw new FormatException("Invalid JSON text at position " + start + ".");
        }

        private char Peek()
        {
            return pos < text.Length ? text[pos] : '\0';
        }

        private void SkipSpace()
        {
            while (pos < text.Length && char.IsWhiteSpace(text[pos])) pos++;
        }

        private void Expect(char c)
        {
            if (Peek() != c) throw new FormatException("'" + c + "' expected at position " + pos + ".");
            pos++;
        }

        private string ReadString()
        {
            char quote = Peek();
            if (quote != '"' && quote != '\'') throw new FormatException("String expected at position " + pos + ".");
            pos++;
            StringBuilder sb = new StringBuilder();
            while (true)
            {
                if (pos >= text.Length) throw new FormatException("Unterminated string.");
                char c = text[pos++];
                if (c == quote) return sb.ToString();
                if (c != '\\') { sb.Append(c); continue; }
                char e = text[pos++];
                switch (e)
                {
                    case 'n': sb.Append('\n'); break;
                    case 'r': sb.Append('\r'); break;
                    case 't': sb.Append('\t'); break;
                    case 'b': sb.Append('\b'); break;
                    case 'f': sb.Append('\f'); break;
                    case 'u': sb.Append((char)Convert.ToInt32(text.Substring(pos, 4), 16)); pos += 4; break;
                    default: sb.Append(e); break;
                }
            }
        }
    }

    /// <summary>A JSON number, kept as its literal text.</summary>
    public sealed class JsonNumber
    {
        private readonly string text;

        public JsonNumber(string text)
        {
            this.text = text;
        }

        public override string ToString()
        {
            return text;
        }
    }

    internal static class JsonText
    {
        internal static void Write(StringBuilder sb, object value)
        {
            if (value == null || value is DBNull) { sb.Append("null"); return; }
            if (value is bool) { sb.Append((bool)value ? "true" : "false"); return; }
            if (value is JsonNumber || value is JsonObject || value is JsonArray) { sb.Append(value.ToString()); return; }
            if (value is int || value is long || value is short || value is byte || value is double || value is float || value is decimal)
            {
                sb.Append(Convert.ToString(value, CultureInfo.InvariantCulture));
                return;
            }
            string s = value.ToString();
            sb.Append('"');
            foreach (char c in s)
            {
                switch (c)
                {
                    case '"': sb.Append("\\\""); break;
                    case '\\': sb.Append("\\\\"); break;
                    case '\n': sb.Append("\\n"); break;
                    case '\r': sb.Append("\\r"); break;
                    case '\t': sb.Append("\\t"); break;
                    default:
                        if (c < ' ') sb.Append("\\u").Append(((int)c).ToString("x4"));
                        else sb.Append(c);
                        break;
                }
            }
            sb.Append('"');
        }
    }
}
