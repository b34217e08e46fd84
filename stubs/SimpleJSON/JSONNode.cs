// Stand-in for the SimpleJSON library's nodes and parser (JSON and JSONTextMode ship in src).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace SimpleJSON
{
    public abstract class JSONNode
    {
        /// <summary>
        /// In this stub, indexing a node that is not a container gives a lazy creator, which
        /// compares equal to null and reads as empty. SimpleJSON returns a real null there, so
        /// reading a member of the result throws instead.
        /// </summary>
        public virtual JSONNode this[string key]
        {
            get { return new JSONLazyCreator(this, key); }
            set { }
        }

        public virtual JSONNode this[int index]
        {
            get { return new JSONLazyCreator(this, null); }
            set { }
        }

        public virtual string Value { get { return ""; } set { } }
        public virtual int Count { get { return 0; } }
        public virtual IEnumerable<JSONNode> Children { get { yield break; } }
        public IEnumerator<JSONNode> GetEnumerator() { return Children.GetEnumerator(); }

        public virtual void Add(string key, JSONNode item) { }
        public void Add(JSONNode item) { Add(null, item); }

        public virtual double AsDouble
        {
            get
            {
                double v;
                return double.TryParse(Value, NumberStyles.Float, CultureInfo.InvariantCulture, out v) ? v : 0.0;
            }
        }
        public float AsFloat { get { return (float)AsDouble; } }
        public int AsInt { get { return (int)AsDouble; } }
        public virtual bool AsBool
        {
            get { bool v; return bool.TryParse(Value, out v) ? v : !string.IsNullOrEmpty(Value); }
        }
        public virtual JSONArray AsArray { get { return this as JSONArray ?? new JSONArray(); } }

        public override string ToString()
        {
            var sb = new StringBuilder();
            Write(sb);
            return sb.ToString();
        }

        internal abstract void Write(StringBuilder sb);

        internal static void Quote(StringBuilder sb, string s)
        {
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
                    case '\b': sb.Append("\\b"); break;
                    case '\f': sb.Append("\\f"); break;
                    default:
                        if (c < ' ') sb.Append("\\u").Append(((int)c).ToString("x4"));
                        else sb.Append(c);
                        break;
                }
            }
            sb.Append('"');
        }

        internal static bool IsNullish(object o)
        {
            return o == null || o is JSONNull || o is JSONLazyCreator;
        }

        public static bool operator ==(JSONNode a, object b)
        {
            if (ReferenceEquals(a, b)) return true;
            if (IsNullish(a) && IsNullish(b)) return true;
            return !ReferenceEquals(a, null) && a.Equals(b);
        }
        public static bool operator !=(JSONNode a, object b) { return !(a == b); }
        public override bool Equals(object obj) { return ReferenceEquals(this, obj); }
        public override int GetHashCode() { return base.GetHashCode(); }

        public static implicit operator JSONNode(string s) { return s == null ? (JSONNode)new JSONNull() : new JSONString(s); }
        public static implicit operator JSONNode(int n) { return new JSONNumber(n); }
        public static implicit operator JSONNode(float n) { return new JSONNumber(n); }
        public static implicit operator string(JSONNode d) { return d == null ? null : d.Value; }

        public static JSONNode Parse(string text)
        {
            int i = 0;
            SkipSpace(text, ref i);
            if (i >= text.Length) return null;
            var node = ParseValue(text, ref i);
            SkipSpace(text, ref i);
            if (i < text.Length) throw new FormatException("JSON Parse: unexpected '" + text[i] + "' at " + i);
            return node;
        }

        private static void SkipSpace(string s, ref int i)
        {
            while (i < s.Length && char.IsWhiteSpace(s[i])) i++;
        }

        private static JSONNode ParseValue(string s, ref int i)
        {
            SkipSpace(s, ref i);
            if (i >= s.Length) throw new FormatException("JSON Parse: unexpected end");
            char c = s[i];
            if (c == '{' || c == '[')
            {
                JSONNode container = c == '{' ? (JSONNode)new JSONObject() : new JSONArray();
                char close = c == '{' ? '}' : ']';
                i++;
                while (true)
                {
                    SkipSpace(s, ref i);
                    if (i >= s.Length) throw new FormatException("JSON Parse: missing '" + close + "'");
                    if (s[i] == close) { i++; return container; }
                    if (s[i] == ',') { i++; continue; }
                    string key = null;
                    if (close == '}')
                    {
                        key = s[i] == '"' ? ParseString(s, ref i) : ParseToken(s, ref i);
                        SkipSpace(s, ref i);
                        if (i >= s.Length || s[i] != ':') throw new FormatException("JSON Parse: expected ':' at " + i);
                        i++;
                    }
                    container.Add(key, ParseValue(s, ref i));
                }
            }
            if (c == '"') return new JSONString(ParseString(s, ref i));
            string tok = ParseToken(s, ref i);
            if (tok == "true") return new JSONBool(true);
            if (tok == "false") return new JSONBool(false);
            if (tok == "null") return new JSONNull();
            double d;
            if (double.TryParse(tok, NumberStyles.Float, CultureInfo.InvariantCulture, out d)) return new JSONNumber(d);
            if (tok.Length == 0) throw new FormatException("JSON Parse: unexpected '" + c + "' at " + i);
            return new JSONString(tok);
        }

        private static string ParseToken(string s, ref int i)
        {
            int start = i;
            while (i < s.Length && ",:]}".IndexOf(s[i]) < 0 && !char.IsWhiteSpace(s[i])) i++;
            return s.Substring(start, i - start);
        }

        private static string ParseString(string s, ref int i)
        {
            var sb = new StringBuilder();
            i++;
            while (i < s.Length && s[i] != '"')
            {
                char c = s[i++];
                if (c != '\\') { sb.Append(c); continue; }
                if (i >= s.Length) break;
                char e = s[i++];
                switch (e)
                {
                    case 'n': sb.Append('\n'); break;
                    case 'r': sb.Append('\r'); break;
                    case 't': sb.Append('\t'); break;
                    case 'b': sb.Append('\b'); break;
                    case 'f': sb.Append('\f'); break;
                    case 'u':
                        sb.Append((char)int.Parse(s.Substring(i, 4), NumberStyles.HexNumber, CultureInfo.InvariantCulture));
                        i += 4;
                        break;
                    default: sb.Append(e); break;
                }
            }
            if (i >= s.Length) throw new FormatException("JSON Parse: unterminated string");
            i++;
            return sb.ToString();
        }
    }
}
