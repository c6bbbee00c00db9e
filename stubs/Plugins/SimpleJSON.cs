// Stand-in for SimpleJSON: JSON.Parse hands the text to System.Text.Json (JsonDocument) and copies it into JSONNode /
// JSONArray / JSONObject trees. Unparsable text gives null. As with SimpleJSON's lazy nodes, a missing key or an index out
// of range gives an empty stand-in node that compares == null, converts to a null string, has Value "" and Count 0,
// and whose AsArray / AsObject are empty, so a chain such as node["values"].AsArray.Count does not throw.
// A JSON null compares == null too. Nodes are read-only apart from the indexer setters and Add; ToString writes JSON.
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Text.Json;

namespace SimpleJSON
{
	public abstract partial class JSONNode
	{
		public virtual JSONNode this[string aKey] { get { return new JSONMissing(); } set { } }
		public virtual JSONNode this[int aIndex] { get { return new JSONMissing(); } set { } }
		public virtual string Value { get { return ""; } set { } }
		public virtual int Count => 0;
		public virtual IEnumerable<JSONNode> Children => Enumerable.Empty<JSONNode>();
		public virtual JSONArray AsArray => this as JSONArray;
		public virtual JSONObject AsObject => this as JSONObject;

		public virtual int AsInt => int.TryParse(Value, NumberStyles.Integer, CultureInfo.InvariantCulture, out int i) ? i : (int)AsFloat;
		public virtual float AsFloat => float.TryParse(Value, NumberStyles.Float, CultureInfo.InvariantCulture, out float f) ? f : 0f;
		public virtual bool AsBool => bool.TryParse(Value, out bool b) ? b : !string.IsNullOrEmpty(Value);

		public virtual void Add(string aKey, JSONNode aItem) { }
		public virtual void Add(JSONNode aItem) => Add("", aItem);

		internal virtual bool IsNullLike => false;
		internal abstract void Write(StringBuilder sb);

		public override string ToString()
		{
			var sb = new StringBuilder();
			Write(sb);
			return sb.ToString();
		}

		public static implicit operator string(JSONNode d) => d == null ? null : d.Value;
		public static implicit operator JSONNode(string s) => s == null ? null : new JSONValue(JsonValueKind.String, s);

		public static bool operator ==(JSONNode a, object b)
		{
			if (ReferenceEquals(a, b)) return true;
			bool aNull = a is null || a.IsNullLike;
			bool bNull = b is null || (b is JSONNode n && n.IsNullLike);
			if (aNull || bNull) return aNull && bNull;
			return a.Equals(b);
		}

		public static bool operator !=(JSONNode a, object b) => !(a == b);
		public override bool Equals(object obj) => ReferenceEquals(this, obj);
		public override int GetHashCode() => base.GetHashCode();

		internal static void WriteString(StringBuilder sb, string s) => sb.Append(JsonSerializer.Serialize(s));
	}

	public partial class JSONArray : JSONNode
	{
		readonly List<JSONNode> list = new List<JSONNode>();

		public override JSONNode this[int aIndex]
		{
			get { return aIndex >= 0 && aIndex < list.Count ? list[aIndex] : new JSONMissing(); }
			set { if (aIndex >= 0 && aIndex < list.Count) list[aIndex] = value; else list.Add(value); }
		}

		public override JSONNode this[string aKey] { get { return new JSONMissing(); } set { list.Add(value); } }
		public override int Count => list.Count;
		public override IEnumerable<JSONNode> Children => list;
		public override void Add(string aKey, JSONNode aItem) => list.Add(aItem);

		internal override void Write(StringBuilder sb)
		{
			sb.Append('[');
			for (int i = 0; i < list.Count; i++)
			{
				if (i > 0) sb.Append(',');
				if (list[i] is null) sb.Append("null"); else list[i].Write(sb);
			}
			sb.Append(']');
		}
	}

	public partial class JSONObject : JSONNode
	{
		readonly List<KeyValuePair<string, JSONNode>> members = new List<KeyValuePair<string, JSONNode>>();

		int IndexOf(string key) => members.FindIndex(m => m.Key == key);

		public override JSONNode this[string aKey]
		{
			get { int i = IndexOf(aKey); return i >= 0 ? members[i].Value : new JSONMissing(); }
			set { int i = IndexOf(aKey); if (i >= 0) members[i] = new KeyValuePair<string, JSONNode>(aKey, value); else members.Add(new KeyValuePair<string, JSONNode>(aKey, value)); }
		}

		public override JSONNode this[int aIndex]
		{
			get { return aIndex >= 0 && aIndex < members.Count ? members[aIndex].Value : new JSONMissing(); }
			set { if (aIndex >= 0 && aIndex < members.Count) members[aIndex] = new KeyValuePair<string, JSONNode>(members[aIndex].Key, value); }
		}

		public override int Count => members.Count;
		public override IEnumerable<JSONNode> Children => members.Select(m => m.Value);
		public override void Add(string aKey, JSONNode aItem) => this[aKey ?? ""] = aItem;

		internal override void Write(StringBuilder sb)
		{
			sb.Append('{');
			for (int i = 0; i < members.Count; i++)
			{
				if (i > 0) sb.Append(',');
				WriteString(sb, members[i].Key);
				sb.Append(':');
				if (members[i].Value is null) sb.Append("null"); else members[i].Value.Write(sb);
			}
			sb.Append('}');
		}
	}

	/// <summary>A string, number, true/false or null; Value is the string, or the number / literal as written.</summary>
	internal sealed class JSONValue : JSONNode
	{
		readonly JsonValueKind kind;
		string value;

		internal JSONValue(JsonValueKind kind, string value) { this.kind = kind; this.value = value; }

		public override string Value { get { return value; } set { this.value = value; } }
		internal override bool IsNullLike => kind == JsonValueKind.Null;

		internal override void Write(StringBuilder sb)
		{
			if (kind == JsonValueKind.String) WriteString(sb, value); else sb.Append(value);
		}
	}

	/// <summary>What a missing key or index yields (SimpleJSON's lazy node): empty and == null.</summary>
	internal sealed class JSONMissing : JSONNode
	{
		public override JSONArray AsArray => new JSONArray();
		public override JSONObject AsObject => new JSONObject();
		internal override bool IsNullLike => true;
		internal override void Write(StringBuilder sb) => sb.Append("null");
	}

	public static partial class JSON
	{
		public static JSONNode Parse(string aJSON)
		{
			try
			{
				using (JsonDocument doc = JsonDocument.Parse(aJSON))
				{
					return Convert(doc.RootElement);
				}
			}
			catch (System.Exception)
			{
				return null;
			}
		}

		static JSONNode Convert(JsonElement e)
		{
			switch (e.ValueKind)
			{
				case JsonValueKind.Object:
					var obj = new JSONObject();
					foreach (JsonProperty p in e.EnumerateObject()) obj[p.Name] = Convert(p.Value);
					return obj;
				case JsonValueKind.Array:
					var arr = new JSONArray();
					foreach (JsonElement item in e.EnumerateArray()) arr.Add(Convert(item));
					return arr;
				case JsonValueKind.String:
					return new JSONValue(JsonValueKind.String, e.GetString());
				default:
					return new JSONValue(e.ValueKind, e.GetRawText());
			}
		}
	}
}
