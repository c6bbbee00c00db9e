// Stand-in for SimpleJSON: JSON.Parse hands the text to System.Text.Json (JsonDocument) and copies it into JSONNode /
// JSONArray / JSONObject trees. Unparsable text gives null. As with SimpleJSON's lazy nodes, a missing key or an index out
// of range gives an empty stand-in node that compares == null, converts to a null string, has Value "" and Count 0,
// and whose AsArray is empty, so a chain such as node["values"].AsArray.Count does not throw.
// A JSON null compares == null too. Nodes are read-only.
using System.Collections.Generic;
using System.Text.Json;

namespace SimpleJSON
{
	public abstract partial class JSONNode
	{
		public virtual JSONNode this[string aKey] => new JSONMissing();
		public virtual JSONNode this[int aIndex] => new JSONMissing();
		public virtual string Value => "";
		public virtual int Count => 0;
		public virtual JSONArray AsArray => this as JSONArray;

		internal virtual bool IsNullLike => false;

		public static implicit operator string(JSONNode d) => d == null ? null : d.Value;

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
	}

	public partial class JSONArray : JSONNode
	{
		internal readonly List<JSONNode> list = new List<JSONNode>();

		public override JSONNode this[int aIndex] => aIndex >= 0 && aIndex < list.Count ? list[aIndex] : new JSONMissing();
		public override int Count => list.Count;
	}

	public partial class JSONObject : JSONNode
	{
		internal readonly List<KeyValuePair<string, JSONNode>> members = new List<KeyValuePair<string, JSONNode>>();

		public override JSONNode this[string aKey]
		{
			get { int i = members.FindIndex(m => m.Key == aKey); return i >= 0 ? members[i].Value : new JSONMissing(); }
		}

		public override JSONNode this[int aIndex] => aIndex >= 0 && aIndex < members.Count ? members[aIndex].Value : new JSONMissing();
		public override int Count => members.Count;
	}

	/// <summary>A string, number, true/false or null; Value is the string, or the number / literal as written.</summary>
	internal sealed class JSONValue : JSONNode
	{
		readonly JsonValueKind kind;
		readonly string value;

		internal JSONValue(JsonValueKind kind, string value) { this.kind = kind; this.value = value; }

		public override string Value => value;
		internal override bool IsNullLike => kind == JsonValueKind.Null;
	}

	/// <summary>What a missing key or index yields (SimpleJSON's lazy node): empty and == null.</summary>
	internal sealed class JSONMissing : JSONNode
	{
		public override JSONArray AsArray => new JSONArray();
		internal override bool IsNullLike => true;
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
					foreach (JsonProperty p in e.EnumerateObject()) obj.members.Add(new KeyValuePair<string, JSONNode>(p.Name, Convert(p.Value)));
					return obj;
				case JsonValueKind.Array:
					var arr = new JSONArray();
					foreach (JsonElement item in e.EnumerateArray()) arr.list.Add(Convert(item));
					return arr;
				case JsonValueKind.String:
					return new JSONValue(JsonValueKind.String, e.GetString());
				default:
					return new JSONValue(e.ValueKind, e.GetRawText());
			}
		}
	}
}
