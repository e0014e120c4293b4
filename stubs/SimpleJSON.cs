// Stand-in for the SimpleJSON library (no package registry serves it): parsing is handed to
// System.Text.Json. Nodes index by key and by position, convert to string and int, and a key
// that is missing gives a node that compares equal to null.
using System.Text.Json;

namespace SimpleJSON
{
	public static class JSON
	{
		public static JSONNode Parse(string text) { return JSONNode.Parse(text); }
	}

	public class JSONNode
	{
		readonly JsonElement? _element;

		internal JSONNode(JsonElement? element) { _element = element; }

		public static JSONNode Parse(string text) { return Wrap(JsonDocument.Parse(text).RootElement.Clone()); }

		static JSONNode Wrap(JsonElement? e) {
			return e?.ValueKind == JsonValueKind.Array ? new JSONArray(e) : new JSONNode(e);
		}

		public JSONNode this[string key] {
			get { return Wrap(_element?.ValueKind == JsonValueKind.Object && _element.Value.TryGetProperty(key, out JsonElement v) ? v : null); }
		}

		public JSONNode this[int index] {
			get { return Wrap(index < Count ? _element.Value[index] : null); }
		}

		public int Count { get { return _element?.ValueKind == JsonValueKind.Array ? _element.Value.GetArrayLength() : 0; } }
		public JSONArray AsArray { get { return this as JSONArray; } }
		public int AsInt { get { return int.TryParse(Value, out int i) ? i : 0; } }

		string Value {
			get {
				if (_element == null || _element.Value.ValueKind == JsonValueKind.Null) return null;
				return _element.Value.ValueKind == JsonValueKind.String ? _element.Value.GetString() : _element.Value.GetRawText();
			}
		}

		public override string ToString() { return Value ?? string.Empty; }
		public static implicit operator string(JSONNode node) { return node?.Value; }
		public static bool operator ==(JSONNode a, object b) { return (a?.Value) == (b?.ToString()); }
		public static bool operator !=(JSONNode a, object b) { return !(a == b); }
		public override bool Equals(object obj) { return this == obj; }
		public override int GetHashCode() { return (Value ?? string.Empty).GetHashCode(); }
	}

	public class JSONArray : JSONNode
	{
		internal JSONArray(System.Text.Json.JsonElement? element) : base(element) {}
	}
}
