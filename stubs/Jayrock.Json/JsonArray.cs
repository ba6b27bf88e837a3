// Stand-in for the Jayrock JSON library (Jayrock.Json), which no package registry serves here.
// Only what this project calls: a JSON array that prints itself as JSON text and imports one from a reader.
using System;
using System.Collections.Generic;
using System.Text;

namespace Jayrock.Json
{
    public class JsonArray
    {
        private readonly List<object> items = new List<object>();

        public void Add(object item)
        {
            items.Add(item);
        }

        public int Count
        {
            get { return items.Count; }
        }

        public object this[int index]
        {
            get { return items[index]; }
        }

        /// <summary>Reads a JSON array and appends its elements (objects become JsonObject, numbers JsonNumber).</summary>
        public void Import(JsonReader reader)
        {
            JsonArray array = reader.ReadValue() as JsonArray;
            if (array == null)
            {
                throw new FormatException("A JSON array was expected.");
            }
            items.AddRange(array.items);
        }

        public override string ToString()
        {
            StringBuilder sb = new StringBuilder("[");
            for (int i = 0; i < items.Count; i++)
            {
                if (i > 0) sb.Append(',');
                JsonText.Write(sb, items[i]);
            }
            return sb.Append(']').ToString();
        }
    }
}
