/*
 * Static helpers on aeCore that look up values in a string-keyed object dictionary, wrap file,
 * folder and zip operations, parse text files into columns, and encrypt or decrypt strings with
 * AES. The file and folder wrappers turn exceptions into false, null, empty lists, 0 or
 * DateTime.MinValue instead of letting them escape. The parsers return column-major data: each
 * inner list is a column, and columns[c][r] is field c of row r. New columns are back-filled with
 * nulls and short rows are padded with nulls so that fields line up by row. ReadCsvFile hands its
 * reader to ParseDelimited. The zip readers resolve their path through CombinePath, which falls
 * back to AeqJ5jx when no folder is given. EncryptString produces the base64 text that
 * DecryptString expects.
 */
using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Security.Cryptography;
using System.Text;
using Microsoft.Maui.Controls;
using System.IO.Compression;

namespace PririTia
{
	public partial class aeCore : INotifyPropertyChanged
	{
		/// <summary>
		/// True only when the key exists and maps to a non-null value, so a key stored with null
		/// counts as absent.
		/// </summary>
		internal static bool HasValue(Dictionary<string, object> values, string key)
		{
			if (values.ContainsKey(key) && values[key] != null)
			{
				return true;
			}
			return false;
		}

		/// <summary>
		/// Only a string value can match: the as-cast turns any other type into null, so a boxed
		/// number or bool never equals g[107]. Case is ignored using the invariant culture.
		/// </summary>
		internal static bool EqualsFlagValue(Dictionary<string, object> values, string key)
		{
			if (values.ContainsKey(key) && values[key] != null && string.Equals(values[key] as string, g[107], StringComparison.InvariantCultureIgnoreCase))
			{
				return true;
			}
			return false;
		}

		/// <summary>
		/// Dispatches on the exact runtime type, so a type derived from List&lt;string&gt;, or a
		/// number such as long or double, falls through and gives 0.
		/// </summary>
		internal static int GetIntValue(Dictionary<string, object> values, string key)
		{
			if (values.ContainsKey(key) && values[key] != null)
			{
				object value = values[key];
				if (value.GetType() == typeof(string))
				{
					int number = 0;
					bool parsed = int.TryParse((string)value, out number);
					// A string that fails to parse, such as "12a" or "", gives 0, the same as a
					// missing key, so 0 cannot tell absent from zero.
					if (parsed)
					{
						return number;
					}
					return 0;
				}
				else if (value.GetType() == typeof(List<string>))
				{
					// Returns the first item that parses: for {"x", "42", "7"} the result is 42. A
					// list with no parseable item gives 0.
					foreach (string item in (List<string>)value)
					{
						int number = 0;
						bool parsed = int.TryParse(item, out number);
						if (parsed)
						{
							return number;
						}
					}
					return 0;
				}
				else if (value.GetType() == typeof(int))
				{
					return (int)value;
				}
			}
			return 0;
		}

		/// <summary>
		/// Overwrites an existing destination. Any exception, including one from a null or missing
		/// path, shows up only as false.
		/// </summary>
		public static bool CopyFile(string sourcePath, string destinationPath)
		{
			try
			{
				File.Copy(sourcePath, destinationPath, true);
				return true;
			}
			catch
			{
			}
			return false;
		}

		/// <summary>
		/// An empty folder falls back to AeqJ5jx. Null is returned when the resolved folder does
		/// not exist, so a caller that passes the result on to a file API fails there. fileName
		/// itself is not checked.
		/// </summary>
		internal static string? CombinePath(string folder, string fileName)
		{
			if (string.IsNullOrEmpty(folder))
			{
				folder = AeqJ5jx;
			}
			try
			{
				if (Directory.Exists(folder))
				{
					return Path.Combine(folder, fileName);
				}
			}
			catch
			{
			}
			return null;
		}

		/// <summary>
		/// Null for an empty or invalid path, and also for a root path, where Path.GetDirectoryName
		/// itself returns null.
		/// </summary>
		internal static string? GetDirectoryName(string path)
		{
			if (!string.IsNullOrEmpty(path))
			{
				try
				{
					return Path.GetDirectoryName(path);
				}
				catch
				{
				}
			}
			return null;
		}

		internal static string? GetFileName(string path)
		{
			if (!string.IsNullOrEmpty(path))
			{
				try
				{
					return Path.GetFileName(path);
				}
				catch
				{
				}
			}
			return null;
		}

		/// <summary>
		/// An exception is treated the same as a folder that does not exist.
		/// </summary>
		internal static bool DirectoryExists(string folder)
		{
			if (!string.IsNullOrEmpty(folder))
			{
				try
				{
					if (Directory.Exists(folder))
					{
						return true;
					}
				}
				catch
				{
				}
			}
			return false;
		}

		/// <summary>
		/// Directory.CreateDirectory also creates missing parent folders and succeeds when the
		/// folder already exists, so true does not mean the folder is new.
		/// </summary>
		internal static bool CreateDirectory(string folder)
		{
			if (!string.IsNullOrEmpty(folder))
			{
				try
				{
					Directory.CreateDirectory(folder);
					return true;
				}
				catch
				{
				}
			}
			return false;
		}

		/// <summary>
		/// There is no empty check here: an empty or invalid path throws inside the try and yields
		/// DateTime.MinValue.
		/// </summary>
		internal static DateTime GetDirectoryCreationTimeUtc(string folder)
		{
			try
			{
				DirectoryInfo directoryInfo = new DirectoryInfo(folder);
				return directoryInfo.CreationTimeUtc;
			}
			catch
			{
			}
			return DateTime.MinValue;
		}

		/// <summary>
		/// Returns bare file names, not full paths, from the top folder only. A missing folder or
		/// any error gives an empty list.
		/// </summary>
		internal static List<string> GetFileNames(string folder, string searchPattern)
		{
			List<string> list = new List<string>();
			try
			{
				if (Directory.Exists(folder))
				{
					DirectoryInfo directoryInfo = new DirectoryInfo(folder);
					FileInfo[] files = directoryInfo.GetFiles(searchPattern);
					if (files != null && files.Length != 0)
					{
						foreach (FileInfo fileInfo in files)
						{
							list.Add(fileInfo.Name);
						}
					}
				}
			}
			catch
			{
			}
			return list;
		}

		internal static bool CreateFile(string path)
		{
			if (!string.IsNullOrEmpty(path))
			{
				try
				{
					// File.Create truncates an existing file to zero bytes. The handle is disposed
					// at once so that later calls can open the file.
					File.Create(path).Dispose();
					return true;
				}
				catch
				{
				}
			}
			return false;
		}

		/// <summary>
		/// For a path that does not exist, .NET returns a fixed default time rather than throwing,
		/// so MinValue here signals only an exception, not a missing file.
		/// </summary>
		internal static DateTime GetCreationTime(string path)
		{
			if (!string.IsNullOrEmpty(path))
			{
				try
				{
					return File.GetCreationTime(path);
				}
				catch
				{
				}
			}
			return DateTime.MinValue;
		}

		/// <summary>
		/// creationTime is interpreted as local time, matching GetCreationTime.
		/// </summary>
		internal static bool SetCreationTime(string path, DateTime creationTime)
		{
			if (!string.IsNullOrEmpty(path))
			{
				try
				{
					File.SetCreationTime(path, creationTime);
					return true;
				}
				catch
				{
				}
			}
			return false;
		}

		/// <summary>
		/// Also returns true when the file was already absent, so true means the file is not there
		/// now.
		/// </summary>
		internal static bool DeleteFile(string path)
		{
			if (!string.IsNullOrEmpty(path))
			{
				try
				{
					if (File.Exists(path))
					{
						File.Delete(path);
					}
					return true;
				}
				catch
				{
				}
			}
			return false;
		}

		internal static bool FileExists(string path)
		{
			if (!string.IsNullOrEmpty(path))
			{
				try
				{
					if (File.Exists(path))
					{
						return true;
					}
				}
				catch
				{
				}
			}
			return false;
		}

		/// <summary>
		/// Local time, with the same missing-file rule as GetCreationTime.
		/// </summary>
		internal static DateTime GetLastAccessTime(string path)
		{
			if (!string.IsNullOrEmpty(path))
			{
				try
				{
					return File.GetLastAccessTime(path);
				}
				catch
				{
				}
			}
			return DateTime.MinValue;
		}

		internal static DateTime GetLastWriteTime(string path)
		{
			if (!string.IsNullOrEmpty(path))
			{
				try
				{
					return File.GetLastWriteTime(path);
				}
				catch
				{
				}
			}
			return DateTime.MinValue;
		}

		/// <summary>
		/// The third argument true lets the move overwrite an existing destination.
		/// </summary>
		internal static bool MoveFile(string sourcePath, string destinationPath)
		{
			if (!string.IsNullOrEmpty(sourcePath) && !string.IsNullOrEmpty(destinationPath))
			{
				try
				{
					File.Move(sourcePath, destinationPath, true);
					return true;
				}
				catch
				{
				}
			}
			return false;
		}

		/// <summary>
		/// File.Replace needs the destination to exist. It gives the destination the source's
		/// contents and removes the source, and no backup is kept because the third argument is
		/// null.
		/// </summary>
		internal static bool ReplaceFile(string sourcePath, string destinationPath)
		{
			if (!string.IsNullOrEmpty(sourcePath) && !string.IsNullOrEmpty(destinationPath))
			{
				try
				{
					File.Replace(sourcePath, destinationPath, null);
					return true;
				}
				catch
				{
				}
			}
			return false;
		}

		/// <summary>
		/// For a missing file FileInfo.Length throws, so this also returns 0, the same value an
		/// empty file gives.
		/// </summary>
		internal static long GetFileLength(string path)
		{
			if (!string.IsNullOrEmpty(path))
			{
				try
				{
					FileInfo fileInfo = new FileInfo(path);
					return fileInfo.Length;
				}
				catch
				{
				}
			}
			return 0L;
		}

		/// <summary>
		/// Lines are read as UTF-8 through OpenText. If an error occurs midway, the lines read so
		/// far are returned.
		/// </summary>
		internal static List<string> ReadAllLines(string path)
		{
			List<string> list = new List<string>();
			if (!string.IsNullOrEmpty(path))
			{
				try
				{
					if (File.Exists(path))
					{
						FileInfo fileInfo = new FileInfo(path);
						using (StreamReader streamReader = fileInfo.OpenText())
						{
							while (!streamReader.EndOfStream)
							{
								string line = streamReader.ReadLine();
								list.Add(line ?? string.Empty);
							}
						}
					}
				}
				catch
				{
				}
			}
			return list;
		}

		/// <summary>
		/// Splits each line on the separator, which may be several characters long, into
		/// column-major lists. Double quotes suspend splitting. A field wrapped in quotes loses
		/// them and has doubled quotes collapsed, and a quoted field that spans lines is joined
		/// with Environment.NewLine. Empty fields become null. Errors are swallowed and the columns
		/// built so far are returned.
		/// </summary>
		internal static List<List<string>> ReadDelimitedFile(string path, string separator, string dateFormat, bool hasHeaders, bool trimValues)
		{
			List<List<string>> columns = new List<List<string>>();
			char[] separatorChars = separator.ToCharArray();
			int separatorLength = separatorChars.Length;
			if (!string.IsNullOrWhiteSpace(path))
			{
				try
				{
					int columnCount = 0;
					using (StreamReader streamReader = new StreamReader(path))
					{
						int rowIndex = 0;
						bool fillPrevious = false;
						string line = streamReader.ReadLine();
						// An empty first line ends parsing with no columns. Past this point column
						// 0 always gets created, which the empty-line step below relies on.
						if (string.IsNullOrEmpty(line))
						{
							return columns;
						}
						char[] chars = line.ToCharArray();
						int length = chars.Length;
						int fieldStart = 0;
						int column = 0;
						bool inQuotes = false;
						bool done = false;
						while (!done)
						{
							for (int i = 0; i < length; i++)
							{
								// Every quote toggles the state, so an escaped pair toggles twice
								// and leaves it unchanged. A quote in the middle of an unquoted
								// field also suspends splitting until the next quote.
								if (chars[i] == '"')
								{
									inQuotes = !inQuotes;
								}
								int matched = 0;
								// Compares the separator character by character starting at i. The
								// inner continue re-tests with the next character, and only a full
								// match goes on to emit a field. With separator "||" and text
								// "a||b", the match at i=1 emits "a" and moves i to 2.
								while (!inQuotes && matched < separatorLength && i + matched < length && chars[i + matched] == separatorChars[matched])
								{
									matched++;
									if (matched != separatorLength)
									{
										continue;
									}
									// A column first seen in a later row is back-filled with one
									// null per earlier row. For rows "a,b" then "c,d,e", column 2
									// becomes {null, "e"}.
									while (column >= columnCount)
									{
										columns.Add(new List<string>());
										columnCount++;
										if (fillPrevious)
										{
											for (int j = 0; j < rowIndex; j++)
											{
												columns[column].Add(null);
											}
										}
									}
									// Adjacent separators, where i equals fieldStart, give null
									// rather than an empty string.
									if (i > fieldStart)
									{
										// Quotes are stripped only when the field both starts and
										// ends with one, and doubled quotes inside become single,
										// so "say ""hi""" yields say "hi".
										if (chars[fieldStart] == '"' && chars[i - 1] == '"')
										{
											string field = new string(chars, fieldStart + 1, i - fieldStart - 2).Replace(char.ToString('"') + char.ToString('"'), char.ToString('"'));
											columns[column].Add(field);
										}
										else
										{
											columns[column].Add(new string(chars, fieldStart, i - fieldStart));
										}
									}
									else
									{
										columns[column].Add(null);
									}
									column++;
									// Skips the rest of a multi-character separator. The for
									// loop's i++ then lands on the first character after it.
									i = i + separatorLength - 1;
									fieldStart = i + 1;
								}
								// Runs on the last character of the line, including right after a
								// separator. For "a," this block is reached with fieldStart past
								// the end, and it stores null as the second field.
								if (i + 1 >= length)
								{
									while (column >= columnCount)
									{
										columns.Add(new List<string>());
										columnCount++;
										if (fillPrevious)
										{
											for (int k = 0; k < rowIndex; k++)
											{
												columns[column].Add(null);
											}
										}
									}
									// Still inside quotes at the end of the line: the next
									// physical line is appended with Environment.NewLine and the
									// arrays are refreshed. Because length grows, the for loop
									// keeps scanning the joined text instead of ending the row.
									if (inQuotes)
									{
										string nextLine = streamReader.ReadLine();
										if (nextLine != null)
										{
											line = line + Environment.NewLine + nextLine;
										}
										chars = line.ToCharArray();
										length = chars.Length;
									}
									else if (fieldStart >= length)
									{
										columns[column].Add(null);
									}
									else if (chars[fieldStart] == '"' && chars[length - 1] == '"')
									{
										string field = new string(chars, fieldStart + 1, length - fieldStart - 2).Replace(char.ToString('"') + char.ToString('"'), char.ToString('"'));
										columns[column].Add(field);
									}
									else
									{
										columns[column].Add(new string(chars, fieldStart, length - fieldStart));
									}
								}
							}
							// An empty line yields one null in column 0, since column is still 0
							// here, and the padding below fills the remaining columns.
							if (length == 0)
							{
								columns[column].Add(null);
							}
							// A row shorter than the widest row so far gets nulls in its missing
							// columns, so each existing column grows by one entry per row.
							while (column < columnCount - 1)
							{
								column++;
								columns[column].Add(null);
							}
							// Peek looks ahead without consuming. Resetting column and fieldStart
							// and setting fillPrevious starts the next row.
							if (streamReader.Peek() >= 0)
							{
								line = streamReader.ReadLine();
								if (line == null)
								{
									line = string.Empty;
								}
								chars = line.ToCharArray();
								length = chars.Length;
								fieldStart = 0;
								column = 0;
								rowIndex++;
								fillPrevious = true;
							}
							else
							{
								done = true;
							}
						}
					}
				}
				catch
				{
				}
			}
			return columns;
		}

		/// <summary>
		/// Returns at most lineCount lines from the start of the file. A zero or negative lineCount
		/// gives an empty list.
		/// </summary>
		internal static List<string> ReadFirstLines(string path, int lineCount)
		{
			List<string> list = new List<string>();
			if (!string.IsNullOrWhiteSpace(path))
			{
				try
				{
					if (File.Exists(path))
					{
						using (StreamReader streamReader = new StreamReader(path))
						{
							for (int i = 0; i < lineCount; i++)
							{
								string line = streamReader.ReadLine();
								if (line == null)
								{
									break;
								}
								list.Add(line);
							}
							return list;
						}
					}
				}
				catch
				{
				}
			}
			return list;
		}

		/// <summary>
		/// Null, not an empty string, signals a blank path, a missing file or a read error. An
		/// existing empty file gives "".
		/// </summary>
		internal static string ReadAllText(string path)
		{
			string content = null;
			if (!string.IsNullOrWhiteSpace(path))
			{
				try
				{
					if (File.Exists(path))
					{
						using (StreamReader streamReader = new StreamReader(path))
						{
							return streamReader.ReadToEnd();
						}
					}
				}
				catch
				{
				}
			}
			return content;
		}

		/// <summary>
		/// A missing file gives an empty list. Otherwise the file is parsed with a comma separator,
		/// with Aej2gQj passed as dateFormat.
		/// </summary>
		internal static List<List<string>> ReadCsvFile(string path)
		{
			List<List<string>> result = new List<List<string>>();
			if (File.Exists(path))
			{
				using StreamReader sr = new StreamReader(path);
				result = ParseDelimited(sr, char.ToString(','), Aej2gQj, false, false);
			}
			return result;
		}

		/// <summary>
		/// Uses the same algorithm as ReadDelimitedFile, but on a reader owned by the caller, which
		/// is left open. Instead of swallowing errors, it appends an extra inner list holding
		/// g[111] and the exception message after the columns already built.
		/// </summary>
		internal static List<List<string>> ParseDelimited(StreamReader sr, string separator, string dateFormat, bool hasHeaders, bool trimValues)
		{
			List<List<string>> columns = new List<List<string>>();
			try
			{
				string quote = char.ToString('"');
				char[] separatorChars = separator.ToCharArray();
				int separatorLength = separatorChars.Length;
				int columnCount = 0;
				int rowIndex = 0;
				bool fillPrevious = false;
				string line = sr.ReadLine();
				if (string.IsNullOrEmpty(line))
				{
					return columns;
				}
				char[] chars = line.ToCharArray();
				int length = chars.Length;
				int fieldStart = 0;
				int column = 0;
				bool inQuotes = false;
				bool done = false;
				while (!done)
				{
					for (int i = 0; i < length; i++)
					{
						if (chars[i] == '"')
						{
							inQuotes = !inQuotes;
						}
						int matched = 0;
						while (!inQuotes && matched < separatorLength && i + matched < length && chars[i + matched] == separatorChars[matched])
						{
							matched++;
							if (matched != separatorLength)
							{
								continue;
							}
							while (column >= columnCount)
							{
								columns.Add(new List<string>());
								columnCount++;
								if (fillPrevious)
								{
									for (int j = 0; j < rowIndex; j++)
									{
										columns[column].Add(null);
									}
								}
							}
							if (i > fieldStart)
							{
								if (chars[fieldStart] == '"' && chars[i - 1] == '"')
								{
									string field = new string(chars, fieldStart + 1, i - fieldStart - 2).Replace(quote + quote, quote);
									columns[column].Add(field);
								}
								else
								{
									columns[column].Add(new string(chars, fieldStart, i - fieldStart));
								}
							}
							else
							{
								columns[column].Add(null);
							}
							column++;
							i = i + separatorLength - 1;
							fieldStart = i + 1;
						}
						if (i + 1 >= length)
						{
							while (column >= columnCount)
							{
								columns.Add(new List<string>());
								columnCount++;
								if (fillPrevious)
								{
									for (int k = 0; k < rowIndex; k++)
									{
										columns[column].Add(null);
									}
								}
							}
							if (inQuotes)
							{
								string nextLine = sr.ReadLine();
								if (nextLine != null)
								{
									line = line + Environment.NewLine + nextLine;
								}
								chars = line.ToCharArray();
								length = chars.Length;
							}
							else if (fieldStart >= length)
							{
								columns[column].Add(null);
							}
							else if (chars[fieldStart] == '"' && chars[length - 1] == '"')
							{
								string field = new string(chars, fieldStart + 1, length - fieldStart - 2).Replace(quote + quote, quote);
								columns[column].Add(field);
							}
							else
							{
								columns[column].Add(new string(chars, fieldStart, length - fieldStart));
							}
						}
					}
					if (length == 0)
					{
						columns[column].Add(null);
					}
					while (column < columnCount - 1)
					{
						column++;
						columns[column].Add(null);
					}
					if (sr.Peek() >= 0)
					{
						line = sr.ReadLine();
						if (line == null)
						{
							line = string.Empty;
						}
						chars = line.ToCharArray();
						length = chars.Length;
						fieldStart = 0;
						column = 0;
						rowIndex++;
						fillPrevious = true;
					}
					else
					{
						done = true;
					}
				}
			}
			catch (Exception ex)
			{
				// This error list is added as if it were a column, so after a failure the result
				// holds one list more than there are real columns.
				List<string> errorRow = new List<string> { g[111], ex.Message };
				columns.Add(errorRow);
			}
			return columns;
		}

		/// <summary>
		/// Splits each line on single spaces, like ParseDelimited with a fixed one-space separator.
		/// In the field at column index 3, square brackets instead of quotes keep spaces together.
		/// For x y z [a b] "c d" the fields are x, y, z, a b and c d. Consecutive spaces give null
		/// fields. Errors append the same g[111] list.
		/// </summary>
		internal static List<List<string>> ParseLogLines(StreamReader sr)
		{
			List<List<string>> columns = new List<List<string>>();
			try
			{
				string quote = char.ToString('"');
				char[] separatorChars = new char[1] { ' ' };
				int separatorLength = separatorChars.Length;
				int columnCount = 0;
				int rowIndex = 0;
				bool fillPrevious = false;
				string line = sr.ReadLine();
				if (string.IsNullOrEmpty(line))
				{
					return columns;
				}
				char[] chars = line.ToCharArray();
				int length = chars.Length;
				int fieldStart = 0;
				int column = 0;
				bool inQuotes = false;
				bool done = false;
				while (!done)
				{
					for (int i = 0; i < length; i++)
					{
						// In column 3 quotes are ignored and a '[' opens grouping only when none
						// is open. The ']' test comes after, so a bracket pair is opened and
						// closed on separate characters.
						if (column == 3)
						{
							if (!inQuotes && chars[i] == '[')
							{
								inQuotes = true;
							}
							if (inQuotes && chars[i] == ']')
							{
								inQuotes = false;
							}
						}
						else if (chars[i] == '"')
						{
							inQuotes = !inQuotes;
						}
						int matched = 0;
						while (!inQuotes && matched < separatorLength && i + matched < length && chars[i + matched] == separatorChars[matched])
						{
							matched++;
							if (matched != separatorLength)
							{
								continue;
							}
							while (column >= columnCount)
							{
								columns.Add(new List<string>());
								columnCount++;
								if (fillPrevious)
								{
									for (int j = 0; j < rowIndex; j++)
									{
										columns[column].Add(null);
									}
								}
							}
							if (i > fieldStart)
							{
								if (chars[fieldStart] == '"' && chars[i - 1] == '"')
								{
									string field = new string(chars, fieldStart + 1, i - fieldStart - 2).Replace(quote + quote, quote);
									columns[column].Add(field);
								}
								else if (chars[fieldStart] == '[' && chars[i - 1] == ']')
								{
									// Brackets are removed without collapsing any doubled
									// characters. This applies to any field that starts with '['
									// and ends with ']', not only to column 3.
									string field = new string(chars, fieldStart + 1, i - fieldStart - 2);
									columns[column].Add(field);
								}
								else
								{
									columns[column].Add(new string(chars, fieldStart, i - fieldStart));
								}
							}
							else
							{
								columns[column].Add(null);
							}
							column++;
							i = i + separatorLength - 1;
							fieldStart = i + 1;
						}
						if (i + 1 >= length)
						{
							while (column >= columnCount)
							{
								columns.Add(new List<string>());
								columnCount++;
								if (fillPrevious)
								{
									for (int k = 0; k < rowIndex; k++)
									{
										columns[column].Add(null);
									}
								}
							}
							if (inQuotes)
							{
								string nextLine = sr.ReadLine();
								if (nextLine != null)
								{
									line = line + Environment.NewLine + nextLine;
								}
								chars = line.ToCharArray();
								length = chars.Length;
							}
							else if (fieldStart >= length)
							{
								columns[column].Add(null);
							}
							else if (chars[fieldStart] == '"' && chars[length - 1] == '"')
							{
								string field = new string(chars, fieldStart + 1, length - fieldStart - 2).Replace(quote + quote, quote);
								columns[column].Add(field);
							}
							else if (chars[fieldStart] == '[' && chars[length - 1] == ']')
							{
								string field = new string(chars, fieldStart + 1, length - fieldStart - 2);
								columns[column].Add(field);
							}
							else
							{
								columns[column].Add(new string(chars, fieldStart, length - fieldStart));
							}
						}
					}
					if (length == 0)
					{
						columns[column].Add(null);
					}
					while (column < columnCount - 1)
					{
						column++;
						columns[column].Add(null);
					}
					if (sr.Peek() >= 0)
					{
						line = sr.ReadLine();
						if (line == null)
						{
							line = string.Empty;
						}
						chars = line.ToCharArray();
						length = chars.Length;
						fieldStart = 0;
						column = 0;
						rowIndex++;
						fillPrevious = true;
					}
					else
					{
						done = true;
					}
				}
			}
			catch (Exception ex)
			{
				List<string> errorRow = new List<string> { g[111], ex.Message };
				columns.Add(errorRow);
			}
			return columns;
		}

		/// <summary>
		/// Column starts are 1-based character positions. They are copied and sorted, and position
		/// 1 is added when missing so the first column begins at the line start; then each start is
		/// made 0-based. A column runs up to the character before the next start, and the last
		/// column runs to the end of the line. With starts {5, 1} and the line "abcdefg" the
		/// columns are "abcd" and "efg"; for "ab" they are "ab" and null. Values keep their padding
		/// spaces, and empty lines add no row.
		/// </summary>
		internal static List<List<string>> ParseFixedWidth(StreamReader sr, List<int> columnStarts, string dateFormat, bool hasHeaders, bool trimValues)
		{
			List<List<string>> columns = new List<List<string>>();
			List<int> starts = new List<int>(columnStarts);
			starts.Sort();
			if (starts.Count == 0)
			{
				starts.Add(1);
			}
			if (starts[0] != 1)
			{
				starts.Insert(0, 1);
			}
			int count = starts.Count;
			for (int i = 0; i < count; i++)
			{
				List<string> item = new List<string>();
				columns.Add(item);
				starts[i]--;
			}
			while (sr.Peek() >= 0)
			{
				string line = sr.ReadLine();
				if (!string.IsNullOrEmpty(line))
				{
					char[] chars = line.ToCharArray();
					int lastIndex = chars.Length - 1;
					int end = lastIndex;
					for (int j = 0; j < count; j++)
					{
						int start = starts[j];
						if (start <= lastIndex)
						{
							// A duplicate start makes end one less than start. The earlier column
							// then gets an empty string rather than an error.
							end = ((j < count - 1) ? (starts[j + 1] - 1) : lastIndex);
							if (end > lastIndex)
							{
								end = lastIndex;
							}
							columns[j].Add(new string(chars, start, end - start + 1));
						}
						else
						{
							columns[j].Add(null);
						}
					}
				}
			}
			return columns;
		}

		/// <summary>
		/// Applies the same column rules as ParseFixedWidth but opens the file itself. A blank path
		/// returns one empty list per start. Any error stops reading and keeps the rows read so
		/// far.
		/// </summary>
		internal static List<List<string>> ReadFixedWidthFile(string path, List<int> columnStarts, string dateFormat, bool hasHeaders, bool trimValues)
		{
			List<int> starts = new List<int>(columnStarts);
			starts.Sort();
			if (starts.Count == 0)
			{
				starts.Add(1);
			}
			if (starts[0] != 1)
			{
				starts.Insert(0, 1);
			}
			List<List<string>> columns = new List<List<string>>();
			int count = starts.Count;
			for (int i = 0; i < count; i++)
			{
				List<string> item = new List<string>();
				columns.Add(item);
				starts[i]--;
			}
			if (string.IsNullOrWhiteSpace(path))
			{
				return columns;
			}
			try
			{
				using StreamReader streamReader = new StreamReader(path);
				while (streamReader.Peek() >= 0)
				{
					string line = streamReader.ReadLine();
					if (string.IsNullOrEmpty(line))
					{
						continue;
					}
					char[] chars = line.ToCharArray();
					int lastIndex = chars.Length - 1;
					int end = lastIndex;
					for (int j = 0; j < count; j++)
					{
						int start = starts[j];
						if (start <= lastIndex)
						{
							end = ((j < count - 1) ? (starts[j + 1] - 1) : lastIndex);
							if (end > lastIndex)
							{
								end = lastIndex;
							}
							columns[j].Add(new string(chars, start, end - start + 1));
						}
						else
						{
							columns[j].Add(null);
						}
					}
				}
			}
			catch
			{
			}
			return columns;
		}

		/// <summary>
		/// Concatenates the text of every entry in archive order, with nothing between entries. If
		/// CombinePath returns null because the folder is missing, the FileStream constructor
		/// throws and null is returned.
		/// </summary>
		internal static string? ReadZipText(string folder, string fileName)
		{
			string text=null;
			if (!string.IsNullOrEmpty(fileName))
			{
				try
				{
					string zipPath = CombinePath(folder, fileName);
					using FileStream stream = new FileStream(zipPath, FileMode.Open);
					using ZipArchive zipArchive = new ZipArchive(stream, ZipArchiveMode.Read);
					{
						foreach (ZipArchiveEntry entry in zipArchive.Entries)
						{
							using Stream entryStream = entry.Open();
							using StreamReader streamReader = new StreamReader(entryStream);
							// text starts as null, and null += s gives s, so an archive with no
							// entries returns null.
							text += streamReader.ReadToEnd();
						}
						return text;
					}
				}
				catch
				{
				}
			}
			return text;
		}

		/// <summary>
		/// Collects the lines of all entries, in archive order, into one list. A missing folder, a
		/// missing archive or an error returns the lines read so far.
		/// </summary>
		internal static List<string> ReadZipLines(string folder, string fileName)
		{
			List<string> list = new List<string>();
			if (!string.IsNullOrEmpty(fileName))
			{
				try
				{
					string zipPath = CombinePath(folder, fileName);
					using FileStream stream = new FileStream(zipPath, FileMode.Open);
					using ZipArchive zipArchive = new ZipArchive(stream, ZipArchiveMode.Read);
					{
						foreach (ZipArchiveEntry entry in zipArchive.Entries)
						{
							using Stream entryStream = entry.Open();
							using StreamReader streamReader = new StreamReader(entryStream);
							string item;
							while ((item = streamReader.ReadLine()) != null)
							{
								list.Add(item);
							}
						}
						return list;
					}
				}
				catch
				{
				}
			}
			return list;
		}

		/// <summary>
		/// StreamWriter creates or overwrites the file and writes UTF-8 without a byte order mark.
		/// Disposing it at the end of the scope flushes the text.
		/// </summary>
		internal static bool WriteAllText(string path, string content)
		{
			if (!string.IsNullOrEmpty(path))
			{
				try
				{
					using StreamWriter streamWriter = new StreamWriter(path);
					streamWriter.Write(content);
					return true;
				}
				catch
				{
				}
			}
			return false;
		}

		/// <summary>
		/// Encoding.UTF8 writes a byte order mark at the start of the file, unlike WriteAllText
		/// above.
		/// </summary>
		internal static bool WriteAllLines(string path, List<string> lines)
		{
			if (!string.IsNullOrEmpty(path))
			{
				try
				{
					File.WriteAllLines(path, lines, Encoding.UTF8);
					return true;
				}
				catch
				{
				}
			}
			return false;
		}

		/// <summary>
		/// AES-256 in CBC mode with the default PKCS7 padding turns base64 ciphertext back into
		/// UTF-8 text. Empty input gives an empty string, and so does any failure, such as bad
		/// base64 or a wrong key or padding, so the two cases look alike to callers.
		/// </summary>
		internal static string? DecryptString(string Input)
		{
			if (string.IsNullOrEmpty(Input)) return string.Empty;

			string result = null;
			string paddedKey = "<aes-key-placeholder>";
			string paddedIv = "<aes-iv-placeholder>";

			try
			{
				// One '=' is appended to complete the key's base64 padding, and two are appended
				// to the IV's. Only the first 32 and 16 decoded bytes are used, and Array.Copy
				// throws if fewer bytes decode.
				byte[] keyBuffer = Convert.FromBase64String(paddedKey + "=");
				byte[] key = new byte[32];
				Array.Copy(keyBuffer, 0, key, 0, 32);

				byte[] ivBuffer = Convert.FromBase64String(paddedIv + "==");
				byte[] iv = new byte[16];
				Array.Copy(ivBuffer, 0, iv, 0, 16);

				using (Aes aes = Aes.Create())
				{
					aes.Mode = CipherMode.CBC;
					aes.Key = key;
					aes.IV = iv;

					var decryptor = aes.CreateDecryptor();

					using (MemoryStream msDecrypt = new MemoryStream())
					{
						using (CryptoStream csDecrypt = new CryptoStream(msDecrypt, decryptor, CryptoStreamMode.Write))
						{
							byte[] inputBytes = Convert.FromBase64String(Input);

							csDecrypt.Write(inputBytes, 0, inputBytes.Length);
							// FlushFinalBlock processes the last block and strips the padding.
							// Reading msDecrypt before this call would miss that block.
							csDecrypt.FlushFinalBlock();

							byte[] decryptedBytes = msDecrypt.ToArray();
							result = System.Text.Encoding.UTF8.GetString(decryptedBytes, 0, decryptedBytes.Length);
						}
					}
				}
			}
			catch 
			{
				
			}

			// Although the return type is nullable, null never leaves this method.
			return result ?? string.Empty;
		}

		/// <summary>
		/// Mirrors DecryptString: the UTF-8 bytes of Input are encrypted with AES-256-CBC and
		/// returned as base64. The key text is built from g[108] and g[109] and the IV text from
		/// g[110], then padded, decoded and cut to length as in DecryptString. A failure gives an
		/// empty string.
		/// </summary>
		internal static string? EncryptString(string Input)
		{
			if (string.IsNullOrEmpty(Input)) return string.Empty;

			string result = null;
			string paddedKey = g[108] + g[109];
			string paddedIv = g[110];

			try
			{
				byte[] keyBuffer = Convert.FromBase64String(paddedKey + "=");
				byte[] key = new byte[32];
				Array.Copy(keyBuffer, 0, key, 0, 32);

				byte[] ivBuffer = Convert.FromBase64String(paddedIv + "==");
				byte[] iv = new byte[16];
				Array.Copy(ivBuffer, 0, iv, 0, 16);

				using (Aes aes = Aes.Create())
				{
					aes.Mode = CipherMode.CBC;
					aes.Key = key;
					aes.IV = iv;

					var encryptor = aes.CreateEncryptor();

					using (MemoryStream msEncrypt = new MemoryStream())
					{
						using (CryptoStream csEncrypt = new CryptoStream(msEncrypt, encryptor, CryptoStreamMode.Write))
						{
							byte[] inputBytes = System.Text.Encoding.UTF8.GetBytes(Input);

							csEncrypt.Write(inputBytes, 0, inputBytes.Length);
							csEncrypt.FlushFinalBlock();

							byte[] encryptedBytes = msEncrypt.ToArray();
							// Input of 1 to 15 UTF-8 bytes pads to one 16-byte block, which gives
							// 24 base64 characters. Exactly 16 bytes pads to 32 bytes, which gives
							// 44 characters.
							result = Convert.ToBase64String(encryptedBytes, 0, encryptedBytes.Length);
						}
					}
				}
			}
			catch
			{
				
			}

			return result ?? string.Empty;
		}
    }
}
