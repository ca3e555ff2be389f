// Stand-in for MiniJSON (the small JSON reader/writer for Unity). Deserialize hands parsing to
// System.Text.Json and returns MiniJSON's object model: objects as Dictionary<string,object>, arrays as
// List<object>, integers as long, other numbers as double, strings, bools and null. Serialize writes
// dictionaries, lists/arrays, strings, numbers, bools and null, escaping characters outside 32..126.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System.Text.Json;

namespace MiniJSON
{
	public static class Json
	{
		/// The value the JSON text holds, or null when the text is null or not valid JSON.
		public static object Deserialize(string json)
		{
			if (json == null) return null;
			try
			{
				using (JsonDocument doc = JsonDocument.Parse(json))
				{
					return Convert(doc.RootElement);
				}
			}
			catch (JsonException)
			{
				return null;
			}
		}

		static object Convert(JsonElement e)
		{
			switch (e.ValueKind)
			{
				case JsonValueKind.Object:
					Dictionary<string, object> d = new Dictionary<string, object>();
					foreach (JsonProperty p in e.EnumerateObject()) d[p.Name] = Convert(p.Value);
					return d;
				case JsonValueKind.Array:
					List<object> l = new List<object>();
					foreach (JsonElement x in e.EnumerateArray()) l.Add(Convert(x));
					return l;
				case JsonValueKind.String:
					return e.GetString();
				case JsonValueKind.Number:
					long n;
					if (e.TryGetInt64(out n)) return n;
					return e.GetDouble();
				case JsonValueKind.True:
					return true;
				case JsonValueKind.False:
					return false;
				default:
					return null;
			}
		}

		public static string Serialize(object obj)
		{
			StringBuilder sb = new StringBuilder();
			Write(sb, obj);
			return sb.ToString();
		}

		static void Write(StringBuilder sb, object v)
		{
			if (v == null) { sb.Append("null"); return; }
			if (v is string) { WriteString(sb, (string)v); return; }
			if (v is bool) { sb.Append((bool)v ? "true" : "false"); return; }
			if (v is char) { WriteString(sb, v.ToString()); return; }
			if (v is IDictionary)
			{
				IDictionary d = (IDictionary)v;
				sb.Append('{');
				bool first = true;
				foreach (DictionaryEntry kv in d)
				{
					if (!first) sb.Append(',');
					first = false;
					WriteString(sb, kv.Key.ToString());
					sb.Append(':');
					Write(sb, kv.Value);
				}
				sb.Append('}');
				return;
			}
			// Any IEnumerable becomes an array in this stub, whereas MiniJSON only does so for an
			// IList and writes other enumerables as their ToString text in quotes.
			if (v is IEnumerable)
			{
				sb.Append('[');
				bool first = true;
				foreach (object x in (IEnumerable)v)
				{
					if (!first) sb.Append(',');
					first = false;
					Write(sb, x);
				}
				sb.Append(']');
				return;
			}
			if (v is float) { sb.Append(((float)v).ToString("R", CultureInfo.InvariantCulture)); return; }
			if (v is double || v is decimal) { sb.Append(System.Convert.ToDouble(v).ToString("R", CultureInfo.InvariantCulture)); return; }
			// Enums are written as their integer value here, whereas MiniJSON writes an enum as
			// its name in quotes.
			if (v is Enum) { sb.Append(System.Convert.ToInt64(v).ToString(CultureInfo.InvariantCulture)); return; }
			if (v is sbyte || v is byte || v is short || v is ushort || v is int || v is uint || v is long || v is ulong)
			{
				sb.Append(((IFormattable)v).ToString(null, CultureInfo.InvariantCulture));
				return;
			}
			WriteString(sb, v.ToString());
		}

		static void WriteString(StringBuilder sb, string s)
		{
			sb.Append('"');
			foreach (char c in s)
			{
				switch (c)
				{
					case '"': sb.Append("\\\""); break;
					case '\\': sb.Append("\\\\"); break;
					case '\b': sb.Append("\\b"); break;
					case '\f': sb.Append("\\f"); break;
					case '\n': sb.Append("\\n"); break;
					case '\r': sb.Append("\\r"); break;
					case '\t': sb.Append("\\t"); break;
					default:
						if (c < 32 || c > 126) sb.Append("\\u").Append(((int)c).ToString("x4"));
						else sb.Append(c);
						break;
				}
			}
			sb.Append('"');
		}
	}
}
