/*
 * File helpers rooted at Application.persistentDataPath, plus converters that coerce loosely typed
 * hashtable values (double, int, float or string) into int, float or bool. They give 0 or false
 * for null and for input they cannot parse.
 */
using UnityEngine;
using System.Collections;
using System.IO;

public class BBSystemHelper
{
	// callers append file names directly
	public static string documentsDirectory()
	{
		return Application.persistentDataPath + "/";
	}

	public static string stringWithContentsOfFile(string path)
	{
		if (!File.Exists(path)) {
			return null;
		}
		return File.ReadAllText(path);
	}

	public static void saveStringToFile(string content, string path)
	{
		writeStringToFile(path, content, false);
	}

	public static void writeStringToFile(string path, string content, bool append)
	{
		// Creates any missing parent folders first, so a missing directory does not make the write
		// fail.
		Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(path)));
		if (append) {
			File.AppendAllText(path, content);
		} else {
			File.WriteAllText(path, content);
		}
	}

	public static int intFromHashObject(object value)
	{
		if (value == null) return 0;
		if (value is double) return (int)(double)value;
		if (value is int) return (int)value;
		if (value is float) return (int)(float)value;
		int result;
		// A non-string gives null here and fails to parse. A string such as "2.5" fails as an int
		// and goes through float, giving 2. Any other type, such as long, ends at 0.
		if (int.TryParse(value as string, out result)) return result;
		return (int)floatFromHashObject(value);
	}

	public static float floatFromHashObject(object value)
	{
		if (value == null) return 0f;
		if (value is double) return (float)(double)value;
		if (value is int) return (float)(int)value;
		if (value is float) return (float)value;
		float result;
		if (float.TryParse(value as string, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out result)) return result;
		return 0f;
	}

	public static bool boolFromHashObject(object value)
	{
		if (value == null) return false;
		if (value is bool) return (bool)value;
		// "YES" must match exactly, while "true" may be in any case. Numeric strings never reach
		// intFromHashObject, so "1" gives false.
		if (value is string) return (value as string) == "YES" || (value as string).ToLower() == "true";
		return intFromHashObject(value) != 0;
	}

	public static void debugArray(ArrayList array)
	{
		foreach (object item in array) {
			Debug.Log(item);
		}
	}

	public static void debugHashtable(Hashtable table)
	{
		foreach (object key in table.Keys) {
			Debug.Log(key + " -> " + table[key]);
		}
	}
}
