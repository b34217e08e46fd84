// Stand-in for the SimpleJSON library's nodes and parser (JSON and JSONTextMode ship in src).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace SimpleJSON
{
    public class JSONArray : JSONNode
    {
        private readonly List<JSONNode> list = new List<JSONNode>();

        public override JSONNode this[int index]
        {
            get { return index >= 0 && index < list.Count ? list[index] : new JSONLazyCreator(this, null); }
            set
            {
                if (value == null) value = new JSONNull();
                if (index >= 0 && index < list.Count) list[index] = value; else list.Add(value);
            }
        }

        public override JSONNode this[string key]
        {
            get { return new JSONLazyCreator(this, null); }
            set { Add(value); }
        }

        public override int Count { get { return list.Count; } }
        public override IEnumerable<JSONNode> Children { get { return list.ToArray(); } }
        public override void Add(string key, JSONNode item) { list.Add(item ?? new JSONNull()); }

        internal override void Write(StringBuilder sb)
        {
            sb.Append('[');
            for (int i = 0; i < list.Count; i++)
            {
                if (i > 0) sb.Append(',');
                list[i].Write(sb);
            }
            sb.Append(']');
        }
    }

    public class JSONObject : JSONNode
    {
        private readonly List<KeyValuePair<string, JSONNode>> pairs = new List<KeyValuePair<string, JSONNode>>();

        private int IndexOf(string key)
        {
            for (int i = 0; i < pairs.Count; i++) if (pairs[i].Key == key) return i;
            return -1;
        }

        public override JSONNode this[string key]
        {
            get { int i = IndexOf(key); return i >= 0 ? pairs[i].Value : new JSONLazyCreator(this, key); }
            set { Add(key, value); }
        }

        public override JSONNode this[int index]
        {
            get { return index >= 0 && index < pairs.Count ? pairs[index].Value : new JSONLazyCreator(this, null); }
            set
            {
                if (index >= 0 && index < pairs.Count) pairs[index] = new KeyValuePair<string, JSONNode>(pairs[index].Key, value ?? new JSONNull());
                else Add(null, value);
            }
        }

        public override int Count { get { return pairs.Count; } }

        public override IEnumerable<JSONNode> Children
        {
            get { return pairs.ConvertAll(p => p.Value); }
        }

        public override void Add(string key, JSONNode item)
        {
            if (item == null) item = new JSONNull();
            if (string.IsNullOrEmpty(key)) key = Guid.NewGuid().ToString();
            int i = IndexOf(key);
            if (i >= 0) pairs[i] = new KeyValuePair<string, JSONNode>(key, item);
            else pairs.Add(new KeyValuePair<string, JSONNode>(key, item));
        }

        internal override void Write(StringBuilder sb)
        {
            sb.Append('{');
            for (int i = 0; i < pairs.Count; i++)
            {
                if (i > 0) sb.Append(',');
                Quote(sb, pairs[i].Key);
                sb.Append(':');
                pairs[i].Value.Write(sb);
            }
            sb.Append('}');
        }
    }

    public class JSONString : JSONNode
    {
        private string data;
        public JSONString(string data) { this.data = data; }
        public override string Value { get { return data; } set { data = value; } }
        internal override void Write(StringBuilder sb) { Quote(sb, data); }
        public override bool Equals(object obj)
        {
            var s = obj as JSONString;
            return obj is string ? (string)obj == data : s != null ? s.data == data : false;
        }
        public override int GetHashCode() { return data.GetHashCode(); }
    }

    public class JSONNumber : JSONNode
    {
        private double data;
        public JSONNumber(double data) { this.data = data; }
        /// <summary>
        /// This stub stores a float as its shortest decimal form, so 0.1f is kept as 0.1.
        /// SimpleJSON widens the float to double directly, which keeps 0.10000000149011612.
        /// </summary>
        public JSONNumber(float data)
        {
            this.data = double.Parse(data.ToString("R", CultureInfo.InvariantCulture), CultureInfo.InvariantCulture);
        }
        public override double AsDouble { get { return data; } }
        public override bool AsBool { get { return data != 0; } }
        public override string Value
        {
            get
            {
                if (data == Math.Floor(data) && Math.Abs(data) < 1e15) return ((long)data).ToString(CultureInfo.InvariantCulture);
                return data.ToString("R", CultureInfo.InvariantCulture);
            }
            set { double.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out data); }
        }
        internal override void Write(StringBuilder sb) { sb.Append(Value); }
        public override bool Equals(object obj)
        {
            var n = obj as JSONNumber;
            if (n != null) return n.data == data;
            return obj is int || obj is float || obj is double ? Convert.ToDouble(obj) == data : false;
        }
        public override int GetHashCode() { return data.GetHashCode(); }
    }

    public class JSONBool : JSONNode
    {
        private bool data;
        public JSONBool(bool data) { this.data = data; }
        public override bool AsBool { get { return data; } }
        public override string Value { get { return data ? "true" : "false"; } set { bool.TryParse(value, out data); } }
        internal override void Write(StringBuilder sb) { sb.Append(Value); }
        public override bool Equals(object obj)
        {
            var b = obj as JSONBool;
            return b != null ? b.data == data : obj is bool && (bool)obj == data;
        }
        public override int GetHashCode() { return data.GetHashCode(); }
    }

    public class JSONNull : JSONNode
    {
        public override string Value { get { return "null"; } set { } }
        public override bool AsBool { get { return false; } }
        internal override void Write(StringBuilder sb) { sb.Append("null"); }
        public override bool Equals(object obj) { return IsNullish(obj); }
        public override int GetHashCode() { return 0; }
    }

    // What a missing key or index reads as: null, 0, "" and empty; assigning into it (or taking
    // AsArray/AsObject) creates the container in its parent, as SimpleJSON's lazy creator does.
    internal class JSONLazyCreator : JSONNode
    {
        private JSONNode parent;
        private readonly string key;

        public JSONLazyCreator(JSONNode parent, string key) { this.parent = parent; this.key = key; }

        private T Set<T>(T node) where T : JSONNode
        {
            if (parent != null)
            {
                if (key == null) parent.Add(node); else parent.Add(key, node);
                parent = null;
            }
            return node;
        }

        public override JSONNode this[int index]
        {
            get { return new JSONLazyCreator(this, null); }
            set { Set(new JSONArray()).Add(value); }
        }

        public override JSONNode this[string key]
        {
            get { return new JSONLazyCreator(this, key); }
            set { Set(new JSONObject()).Add(key, value); }
        }

        public override void Add(string key, JSONNode item)
        {
            if (key == null) Set(new JSONArray()).Add(item); else Set(new JSONObject()).Add(key, item);
        }

        public override JSONArray AsArray { get { return Set(new JSONArray()); } }
        public override bool Equals(object obj) { return IsNullish(obj); }
        public override int GetHashCode() { return 0; }
        internal override void Write(StringBuilder sb) { }
    }
}
