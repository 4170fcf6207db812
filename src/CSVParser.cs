using System.Collections;
using System.Text;

/// <summary>
/// Splits one CSV line into string cells. A quoted cell may hold commas and doubled quotes; empty
/// cells stay as empty strings, so "a,,b" gives three cells and an empty line gives one.
/// </summary>
public static class CSVParser
{
	public static ArrayList ParseLine(string line)
	{
		ArrayList tokens = new ArrayList();
		StringBuilder cell = new StringBuilder();
		bool bQuoted = false;
		for (int i = 0; i < line.Length; i++)
		{
			char c = line[i];
			if (bQuoted)
			{
				if (c != '"')
				{
					cell.Append(c);
				}
				else if (i + 1 < line.Length && line[i + 1] == '"')
				{
					cell.Append('"');
					i++;
				}
				else
				{
					bQuoted = false;
				}
			}
			else if (c == '"')
			{
				bQuoted = true;
			}
			else if (c == ',')
			{
				tokens.Add(cell.ToString());
				cell.Length = 0;
			}
			else
			{
				cell.Append(c);
			}
		}
		tokens.Add(cell.ToString());
		return tokens;
	}
}
