using System.Globalization;
using System.Security.Cryptography;
using System.Text;

namespace PririTia
{
	// The aeCore helpers the table engine calls. The cell conversions and column letters are the "(aeCore)" helpers ColumnTable carries.
	public partial class aeCore
	{
		// Separator between the fields of a rule, a list entry or a label and its id: three characters, as the
		// callers that skip past it (CommandEngine.TableCommands, AdsInsights.Connect) count.
		public const string Ae3kQKK = " ᴁ ";

		// Column letters: 0-based index, 1-based number, letters to 0-based index.
		internal static string IndexToLetters(int index) => ColumnTable.IndexToLetters(index);
		internal static string AejVkW(int number) => ColumnTable.NumberToLetters(number);
		internal static int Ae4j7y0j4j(string letters) => ColumnTable.LettersToIndex(letters);

		// Cell value to number / date; null when it does not read as one.
		internal static double? AekqwW(object o) => ColumnTable.ToDouble(o);
		internal static double? AekqwW(string s, NumberFormatInfo numberFormat) => ColumnTable.ToDouble(s, numberFormat);
		internal static DateTime? AevzY7x(object o) => ColumnTable.ToDateTime(o);
		internal static DateTime? AevzY7x(string s, string format) => ColumnTable.ToDateTime(s, format);

		// Reads the digits of a column number such as "12"; other characters are skipped.
		internal static int stringToIntFast(string s)
		{
			int value = 0;
			foreach (char c in s)
			{
				if (c >= '0' && c <= '9')
				{
					value = value * 10 + (c - '0');
				}
			}
			return value;
		}

		// SHA-512 of the UTF-8 text, as lower-case hex.
		internal static string ae_GetSha512Hash(string text)
		{
			return Convert.ToHexStringLower(SHA512.HashData(Encoding.UTF8.GetBytes(text)));
		}
	}
}
