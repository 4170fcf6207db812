using System.Globalization;
using UnityEngine;

/// <summary>
/// Stores arrays and vectors as single PlayerPrefs strings. Strings are joined with the unit
/// separator (\u001f), a control character a player cannot type into a name; ints and vector parts
/// are joined with commas in the invariant culture.
/// </summary>
public static class GameDataSaver
{
	const char StringSeparator = '\u001f';

	public static void WriteStringArray(string key, string[] arr)
	{
		PlayerPrefs.SetString(key, string.Join(StringSeparator.ToString(), arr));
	}

	/// <summary>
	/// A missing key or an empty value gives an empty array.
	/// </summary>
	public static string[] ReadStringArray(string key)
	{
		string s = PlayerPrefs.GetString(key, string.Empty);
		if (s.Length == 0)
		{
			return new string[0];
		}
		return s.Split(StringSeparator);
	}

	public static void WriteIntArray(string key, int[] arr)
	{
		string[] parts = new string[arr.Length];
		for (int i = 0; i < arr.Length; i++)
		{
			parts[i] = arr[i].ToString(CultureInfo.InvariantCulture);
		}
		PlayerPrefs.SetString(key, string.Join(",", parts));
	}

	/// <summary>
	/// Null for a missing key; an empty value (as SaveInventory writes) gives an empty array.
	/// </summary>
	public static int[] ReadIntArray(string key)
	{
		if (!PlayerPrefs.HasKey(key))
		{
			return null;
		}
		string s = PlayerPrefs.GetString(key, string.Empty);
		if (s.Length == 0)
		{
			return new int[0];
		}
		string[] parts = s.Split(',');
		int[] arr = new int[parts.Length];
		for (int i = 0; i < parts.Length; i++)
		{
			arr[i] = int.Parse(parts[i], CultureInfo.InvariantCulture);
		}
		return arr;
	}

	public static void WriteVector3(string key, Vector3 v)
	{
		PlayerPrefs.SetString(key, v.x.ToString("R", CultureInfo.InvariantCulture) + "," +
			v.y.ToString("R", CultureInfo.InvariantCulture) + "," + v.z.ToString("R", CultureInfo.InvariantCulture));
	}

	public static Vector3 ParseVector3(string s)
	{
		string[] parts = s.Split(',');
		return new Vector3(float.Parse(parts[0], CultureInfo.InvariantCulture),
			float.Parse(parts[1], CultureInfo.InvariantCulture), float.Parse(parts[2], CultureInfo.InvariantCulture));
	}
}
