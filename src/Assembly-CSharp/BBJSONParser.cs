/*
 * Converts JSON text to Hashtable, ArrayList, double, string, bool and null values, and back.
 * Decoding is recursive descent. parseValue looks at the first non-space character and hands off
 * to the parser for that kind. Every parser moves one shared index forward by ref and clears one
 * shared success flag on bad input, which ends every enclosing loop. JsonDecode then requires the
 * whole text to be used. Encoding walks the value tree depth first into a single StringBuilder.
 */
using System;
using System.Collections;
using System.Globalization;
using System.Text;

// JSON to Hashtable (objects), ArrayList (arrays), double (every number), string, bool and null
public class BBJSONParser
{
	// null when the text is not JSON
	public static object JsonDecode(string json)
	{
		if (json == null) return null;
		int index = 0;
		bool success = true;
		object value = parseValue(json, ref index, ref success);
		skipWhitespace(json, ref index);
		// Text left over after the value fails the whole decode, so "1 2" gives null; the text
		// "null" also decodes to null, the same result as a failure.
		if (!success || index != json.Length) return null;
		return value;
	}

	public static string JsonEncode(object json)
	{
		StringBuilder builder = new StringBuilder();
		return encodeValue(json, builder) ? builder.ToString() : null;
	}

	static void skipWhitespace(string json, ref int index)
	{
		while (index < json.Length && char.IsWhiteSpace(json[index])) index++;
	}

	static object parseValue(string json, ref int index, ref bool success)
	{
		skipWhitespace(json, ref index);
		if (index >= json.Length) { success = false; return null; }
		char c = json[index];
		if (c == '{') return parseObject(json, ref index, ref success);
		if (c == '[') return parseArray(json, ref index, ref success);
		if (c == '"') return parseString(json, ref index, ref success);
		if (c == '-' || char.IsDigit(c)) return parseNumber(json, ref index, ref success);
		// The literals are matched as prefixes, so "trueX" yields true with the index left on X,
		// where the caller's separator check or end check then fails.
		if (string.CompareOrdinal(json, index, "true", 0, 4) == 0) { index += 4; return true; }
		if (string.CompareOrdinal(json, index, "false", 0, 5) == 0) { index += 5; return false; }
		if (string.CompareOrdinal(json, index, "null", 0, 4) == 0) { index += 4; return null; }
		success = false;
		return null;
	}

	static Hashtable parseObject(string json, ref int index, ref bool success)
	{
		Hashtable table = new Hashtable();
		index++;
		skipWhitespace(json, ref index);
		if (index < json.Length && json[index] == '}') { index++; return table; }
		while (success) {
			skipWhitespace(json, ref index);
			// Keys must be strings; a trailing comma, as in {"a":1,}, comes back here facing '}'
			// and fails.
			if (index >= json.Length || json[index] != '"') { success = false; break; }
			string key = parseString(json, ref index, ref success);
			skipWhitespace(json, ref index);
			if (!success || index >= json.Length || json[index] != ':') { success = false; break; }
			index++;
			// A repeated key overwrites the earlier value, so {"a":1,"a":2} keeps 2.
			table[key] = parseValue(json, ref index, ref success);
			skipWhitespace(json, ref index);
			if (index < json.Length && json[index] == ',') { index++; continue; }
			if (index < json.Length && json[index] == '}') { index++; break; }
			success = false;
		}
		return table;
	}

	static ArrayList parseArray(string json, ref int index, ref bool success)
	{
		ArrayList array = new ArrayList();
		index++;
		skipWhitespace(json, ref index);
		if (index < json.Length && json[index] == ']') { index++; return array; }
		while (success) {
			// After a trailing comma, as in [1,], parseValue meets ']' and fails.
			array.Add(parseValue(json, ref index, ref success));
			skipWhitespace(json, ref index);
			if (index < json.Length && json[index] == ',') { index++; continue; }
			if (index < json.Length && json[index] == ']') { index++; break; }
			success = false;
		}
		return array;
	}

	static string parseString(string json, ref int index, ref bool success)
	{
		StringBuilder builder = new StringBuilder();
		index++;
		while (index < json.Length) {
			char c = json[index++];
			if (c == '"') return builder.ToString();
			if (c != '\\') { builder.Append(c); continue; }
			if (index >= json.Length) break;
			c = json[index++];
			switch (c) {
				case 'b': builder.Append('\b'); break;
				case 'f': builder.Append('\f'); break;
				case 'n': builder.Append('\n'); break;
				case 'r': builder.Append('\r'); break;
				case 't': builder.Append('\t'); break;
				case 'u':
					int code;
					if (index + 4 > json.Length || !int.TryParse(json.Substring(index, 4), NumberStyles.AllowHexSpecifier, CultureInfo.InvariantCulture, out code)) { success = false; return null; }
					builder.Append((char)code);
					index += 4;
					break;
				default: builder.Append(c); break;
			}
		}
		success = false;
		return null;
	}

	static object parseNumber(string json, ref int index, ref bool success)
	{
		int start = index;
		while (index < json.Length && "0123456789+-.eE".IndexOf(json[index]) >= 0) index++;
		double number;
		if (!double.TryParse(json.Substring(start, index - start), NumberStyles.Float, CultureInfo.InvariantCulture, out number)) {
			success = false;
		}
		return number;
	}

	static bool encodeValue(object value, StringBuilder builder)
	{
		if (value == null) { builder.Append("null"); return true; }
		if (value is string) { encodeString((string)value, builder); return true; }
		if (value is bool) { builder.Append((bool)value ? "true" : "false"); return true; }
		if (value is IDictionary) {
			builder.Append('{');
			bool first = true;
			IDictionary table = (IDictionary)value;
			// Keys are written through ToString in the dictionary's own enumeration order, which
			// for a Hashtable is not insertion order.
			foreach (object key in table.Keys) {
				if (!first) builder.Append(',');
				first = false;
				encodeString(key.ToString(), builder);
				builder.Append(':');
				if (!encodeValue(table[key], builder)) return false;
			}
			builder.Append('}');
			return true;
		}
		if (value is IList) {
			builder.Append('[');
			bool first = true;
			foreach (object item in (IList)value) {
				if (!first) builder.Append(',');
				first = false;
				if (!encodeValue(item, builder)) return false;
			}
			builder.Append(']');
			return true;
		}
		if (value is int || value is long || value is short || value is byte) { builder.Append(Convert.ToInt64(value).ToString(CultureInfo.InvariantCulture)); return true; }
		// The "R" format writes a double that parses back to the same value, e.g. 0.1 as 0.1, with
		// an invariant dot whatever the culture.
		if (value is double || value is float || value is decimal) { builder.Append(Convert.ToDouble(value).ToString("R", CultureInfo.InvariantCulture)); return true; }
		// Any other type is quoted by its ToString, so BBLanguage.FRENCH is written as "FRENCH".
		encodeString(value.ToString(), builder);
		return true;
	}

	static void encodeString(string text, StringBuilder builder)
	{
		builder.Append('"');
		foreach (char c in text) {
			switch (c) {
				case '"': builder.Append("\\\""); break;
				case '\\': builder.Append("\\\\"); break;
				case '\b': builder.Append("\\b"); break;
				case '\f': builder.Append("\\f"); break;
				case '\n': builder.Append("\\n"); break;
				case '\r': builder.Append("\\r"); break;
				case '\t': builder.Append("\\t"); break;
				default:
					if (c < ' ') builder.Append("\\u" + ((int)c).ToString("x4"));
					else builder.Append(c);
					break;
			}
		}
		builder.Append('"');
	}
}
