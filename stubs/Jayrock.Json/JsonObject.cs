// Stand-in for the Jayrock JSON library (Jayrock.Json), which no package registry serves here.
// Only what this project calls: an ordered JSON object that prints itself as JSON text.
using System.Collections.Generic;
using System.Text;

namespace Jayrock.Json
{
    public class JsonObject
    {
        private readonly List<string> names = new List<string>();
        private readonly Dictionary<string, object> values = new Dictionary<string, object>();

        /// <summary>Adds a member; a name given again collects its values into an array.</summary>
        public JsonObject Accumulate(string name, object value)
        {
            object current;
            if (!values.TryGetValue(name, out current))
            {
                names.Add(name);
                values[name] = value;
            }
            else
            {
                JsonArray array = current as JsonArray;
                if (array == null)
                {
                    array = new JsonArray();
                    array.Add(current);
                    values[name] = array;
                }
                array.Add(value);
            }
            return this;
        }

        public object this[string name]
        {
            get { object value; return values.TryGetValue(name, out value) ? value : null; }
        }

        public override string ToString()
        {
            StringBuilder sb = new StringBuilder("{");
            for (int i = 0; i < names.Count; i++)
            {
                if (i > 0) sb.Append(',');
                JsonText.Write(sb, names[i]);
                sb.Append(':');
                JsonText.Write(sb, values[names[i]]);
            }
            return sb.Append('}').ToString();
        }
    }
}
