// Stand-in for the System.Net.Json library (JsonObjectCollection, JsonArrayCollection,
// JsonStringValue, JsonNumericValue, JsonBooleanValue), which NuGet does not serve.
// Only the members that 003_EvleTro and 008_Lordedor call are here; the JSON text itself is
// written by Newtonsoft.Json.
using System.Collections.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace System.Net.Json
{
    /// <summary>
    /// A JSON value with an optional name; the name is used when the value is put into a
    /// JsonObjectCollection and ignored inside a JsonArrayCollection.
    /// </summary>
    public abstract class JsonObject
    {
        public string Name { get; set; }

        internal abstract JToken ToToken();

        public override string ToString()
        {
            return ToToken().ToString(Formatting.None);
        }
    }

    public class JsonStringValue : JsonObject
    {
        public string Value { get; set; }

        public JsonStringValue()
        {
        }

        public JsonStringValue(string name, string value)
        {
            Name = name;
            Value = value;
        }

        internal override JToken ToToken()
        {
            return Value == null ? JValue.CreateNull() : new JValue(Value);
        }
    }

    public class JsonNumericValue : JsonObject
    {
        public double Value { get; set; }

        public JsonNumericValue(double value)
        {
            Value = value;
        }

        public JsonNumericValue(string name, double value)
        {
            Name = name;
            Value = value;
        }

        internal override JToken ToToken()
        {
            // Whole numbers are written without a fraction (12, not 12.0), so that readers taking
            // the text as an integer get it back.
            if (Value == Math.Floor(Value) && Math.Abs(Value) < 9.0e15)
            {
                return new JValue((long)Value);
            }
            return new JValue(Value);
        }
    }

    public class JsonBooleanValue : JsonObject
    {
        public bool Value { get; set; }

        public JsonBooleanValue(string name, bool value)
        {
            Name = name;
            Value = value;
        }

        internal override JToken ToToken()
        {
            return new JValue(Value);
        }
    }

    public abstract class JsonCollection : JsonObject
    {
        protected readonly List<JsonObject> m_items = new List<JsonObject>();

        public void Add(JsonObject item)
        {
            m_items.Add(item);
        }
    }

    /// <summary>
    /// A JSON array; its items' names are not written.
    /// </summary>
    public class JsonArrayCollection : JsonCollection
    {
        public JsonArrayCollection()
        {
        }

        public JsonArrayCollection(string name)
        {
            Name = name;
        }

        internal override JToken ToToken()
        {
            JArray array = new JArray();
            foreach (JsonObject item in m_items)
            {
                array.Add(item.ToToken());
            }
            return array;
        }
    }

    /// <summary>
    /// A JSON object; each item becomes a member under its own name.
    /// </summary>
    public class JsonObjectCollection : JsonCollection
    {
        public JsonObjectCollection()
        {
        }

        public JsonObjectCollection(string name)
        {
            Name = name;
        }

        internal override JToken ToToken()
        {
            JObject obj = new JObject();
            foreach (JsonObject item in m_items)
            {
                obj[item.Name ?? ""] = item.ToToken();
            }
            return obj;
        }
    }
}
