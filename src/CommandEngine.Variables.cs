/*
 * Runs table, request, file and variable commands for the command engine. Each handler reads its
 * settings from the named entries in Ae6jbjG through the typed getters (Ae2x1kQv, Ae1qZK0x,
 * Aeq7k3bZ, Aej0yzW, AeQGb6g), works on the table stored under "ᴁ Current Table" in Ae7xW7w0w, and
 * writes its result table back under that same key for the next command. AeV3qVq fills Ae6jbjG
 * from name=value text. It can replace a value, take a list from a "ᴁ"-prefixed entry or a
 * current-table column, or append to what is already stored. Aeqk7gG expands [name] placeholders
 * from the same two sources, and Ae5vx0b runs it after an optional async lookup. Aeqby0k discards
 * every entry whose key lacks the "ᴁ" prefix.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.Json;
using System.Threading;
using System.Threading.Tasks;
using System.Net.Mail;
using MimeKit;
using static PririTia.aeCore;
using Syncfusion.XlsIO;
using Syncfusion.Pdf;
using Syncfusion.XlsIORenderer;
using System.Collections.Immutable;
using System.Net.Http.Headers;
using System.Text.Encodings.Web;
using System.IO.Compression;
using System.Reflection.Metadata;
namespace PririTia
{
	public partial class CommandEngine
	{
		/// <summary>
		/// Replaces the current table with the table that AeqgbY returns from it, and always
		/// returns null.
		/// </summary>
		private string AeXX6y1w(string parameters)
		{
			// Adding an empty table bound to this engine when the key is missing lets the indexer
			// read below succeed on a first command.
			if (!Ae7xW7w0w.ContainsKey("ᴁ Current Table")) Ae7xW7w0w.Add("ᴁ Current Table", new aeTable(this));
			aeTable currentTable = Ae7xW7w0w["ᴁ Current Table"];
			aeTable resultTable = currentTable.AeqgbY();
			Ae7xW7w0w["ᴁ Current Table"] = resultTable;
			return null;
		}
		/// <summary>
		/// A source name, resolved through AeJkqJ.AeG3xj, wins over a table name looked up in
		/// Ae7xW7w0w. An unknown table name returns g[568], and getting no table either way returns
		/// g[569].
		/// </summary>
		private async Task<string> AejWB1v(string parameters, CancellationTokenSource cts)
		{
			if (cts.IsCancellationRequested) return null;
			if (!Ae7xW7w0w.ContainsKey("ᴁ Current Table")) Ae7xW7w0w.Add("ᴁ Current Table", new aeTable(this));
            string tableName = Ae2x1kQv(g[499]);
			// Each name goes through Ae5vx0b (lookup plus bracket substitution) only when its
			// companion flag is set.
			if (Ae1qZK0x(g[500])) tableName = await Ae5vx0b(tableName, cts);
			string sourceName = Ae2x1kQv(g[501]);
			if (Ae1qZK0x(g[502])) sourceName = await Ae5vx0b(sourceName, cts);
			aeTable otherTable = null;
			if (!string.IsNullOrEmpty(sourceName)) otherTable = await AeJkqJ.AeG3xj(sourceName, cts);
			else if (!string.IsNullOrEmpty(tableName))
			{
				if (!Ae7xW7w0w.ContainsKey(tableName)) return g[568];
				otherTable = Ae7xW7w0w[tableName];
			}
			if (otherTable == null) return g[569];
			aeTable currentTable = Ae7xW7w0w["ᴁ Current Table"];
			aeTable resultTable = new aeTable(this);
			List<string> keyColumns = Aeq7k3bZ(g[539]);
			bool firstOption = Ae1qZK0x(g[767]);
			bool secondOption = Ae1qZK0x(g[768]);
			bool ignoreCase = Ae1qZK0x("ignorecase");
			bool thirdOption = Ae1qZK0x(g[572]);
			bool fourthOption = Ae1qZK0x(g[570]);
			bool fifthOption = Ae1qZK0x(g[571]);
			string err = currentTable.AeJv7j8x(otherTable, resultTable, keyColumns, firstOption, secondOption, ignoreCase, thirdOption, fourthOption, fifthOption);
			// The result table becomes current even when AeJv7j8x returned an error string.
			Ae7xW7w0w["ᴁ Current Table"] = resultTable;
			return err;
		}
		/// <summary>
		/// Builds a request from the method, URL, header and body settings, sends it through
		/// aeCore.Ae8kzxX, and turns the response into the new current table. The response is
		/// parsed as JSON, as delimited text, or wrapped whole.
		/// </summary>
		private async Task<string> Ae1jqzy(string parameters, CancellationTokenSource cts)
		{
			if (cts.IsCancellationRequested) return null;
			string method = Ae2x1kQv(g[576]);
            string url = await Ae9qJy0q(Ae2x1kQv(g[769]), cts);
			List<string> headerLines = Aeq7k3bZ(g[770]);
			// A single line containing '!' is resolved through Ae9qJy0q and split into lines.
			// Splitting on each newline character separately can leave empty entries between CR
			// and LF; headers skip them because they lack the separator, and the body loop skips
			// empty strings.
			if (headerLines.Count == 1 && headerLines[0] != null && headerLines[0].Contains('!'))
			{
                string resolved = await Ae9qJy0q(headerLines[0], cts);
				if (!string.IsNullOrEmpty(resolved)) headerLines = resolved.Split(Environment.NewLine.ToCharArray()).ToList();
			}
            string contentType = Ae2x1kQv(g[771]);
			List<string> bodyLines = Aeq7k3bZ(g[772]);
			if (bodyLines.Count == 1 && bodyLines[0] != null && bodyLines[0].Contains('!'))
			{
                string resolved = await Ae9qJy0q(bodyLines[0], cts);
				if (!string.IsNullOrEmpty(resolved)) bodyLines = resolved.Split(Environment.NewLine.ToCharArray()).ToList();
			}
            string delimiter = Ae2x1kQv(g[609]);
			// Delimiter aliases are checked one after another, so the first matching alias decides
			// the value.
			if (delimiter == g[773]) delimiter = g[150]; if (delimiter == g[774]) delimiter = "\t"; if (delimiter == g[775]) delimiter = g[617];
            string format = Ae2x1kQv(g[676]);
			string jsonPath = Ae2x1kQv(g[677]);
			NameValueCollection headers = new NameValueCollection();
			foreach (string line in headerLines)
			{
				if (line.Contains(g[776]))
				{
					// The key is cut at the first ':', while the value starts one character after
					// the first g[776].
					string key = line.Substring(0, line.IndexOf(':'));
					string value = line.Substring(line.IndexOf(g[776]) + 1)?.Trim();
					headers.Add(key, value);
				}
			}
			// Non-empty body lines are joined with Environment.NewLine, so ["a", "", "b"] becomes
			// "a" + newline + "b".
			StringBuilder body = new StringBuilder();
			foreach (string s in bodyLines)
			{
				if (!string.IsNullOrEmpty(s))
				{
					if (body.Length > 0) body.AppendLine();
					body.Append(s);
				}
			}
            aeTable resultTable = new aeTable();
			string response = await aeCore.Ae8kzxX(method, url, null, headers, contentType, body.ToString(), false, 100, cts);
			// An empty response yields g[777], and a response starting with g[56] is returned
			// unchanged as the command's result.
			if (string.IsNullOrEmpty(response))
			{
				return g[777];
			}
			if (response.StartsWith(g[56]))
			{
				return response;
			}
            // The JSON path is taken only when the decoder returns at least one column. Otherwise
            // the raw response is wrapped through aeCore.AeJ8vqk.
            if (format == g[778] || !string.IsNullOrEmpty(jsonPath))
			{
                object[,] decoded = SharedJsonDecoder.JsonDecode(response, jsonPath);
				if (decoded != null && decoded.GetLength(1)>0)
				{
					resultTable.AeqzbQ(decoded, true);
				}
				else
				{
					resultTable = new aeTable(aeCore.AeJ8vqk(response));
				}
			}
			else if (!string.IsNullOrEmpty(delimiter))
			{
                // Delimited text is parsed with the fixed date format "yyyy-MM-dd", '.' as decimal
                // mark and ',' as thousands mark.
                using (Stream stream = AeQZ6xk(response))
				{
					List<List<string>> rows = new List<List<string>>();
					using (StreamReader reader = new StreamReader(stream))
					{
						rows = aeCore.Ae9jv(reader, delimiter, "yyyy-MM-dd", false, false);
						resultTable.AeqQW8w(rows, true, "yyyy-MM-dd", new Dictionary<int, string>(), '.'.ToString(), ','.ToString());
					}
				}
			}
			else resultTable = new aeTable(aeCore.AeJ8vqk(response));
			Ae7xW7w0w["ᴁ Current Table"] = resultTable;
			return null;
		}
		/// <summary>
		/// Writes the current table to a delimited file through Ae8j9vgg. The outcome message then
		/// replaces the current table as a one-cell table, and only a message starting with '!' is
		/// returned; anything else returns null.
		/// </summary>
		private string AeJq5zW(string parameters, bool useOptions)
		{
			if (!Ae7xW7w0w.ContainsKey("ᴁ Current Table")) Ae7xW7w0w.Add("ᴁ Current Table", new aeTable(this));
			string delimitedErrors = null;
            string workingFolder = Ae2x1kQv(g[712]);
            string filePath = Ae2x1kQv(g[670]);
			if (!string.IsNullOrEmpty(workingFolder))
			{
				// Path.Combine returns filePath unchanged when it is already rooted, so an
				// absolute path ignores the working folder.
				filePath = Path.Combine(workingFolder, filePath);
			}
            string delimiter = Ae2x1kQv(g[609]);
			// The g[610] alias redirects to the g[679] setting before the alias chain runs, so the
			// redirected value can itself be an alias.
			if (delimiter.Equals(g[610], StringComparison.OrdinalIgnoreCase)) delimiter = Ae2x1kQv(g[679]);
			if (delimiter.Equals(g[613], StringComparison.OrdinalIgnoreCase)) delimiter = char.ToString(' ');
			else if (delimiter.Equals(g[614], StringComparison.OrdinalIgnoreCase)) delimiter = char.ToString(',');
			else if (delimiter.Equals(g[615], StringComparison.OrdinalIgnoreCase)) delimiter = "\t";
			else if (delimiter.Equals(g[616], StringComparison.OrdinalIgnoreCase)) delimiter = g[617];
			else if (delimiter.Equals(g[618], StringComparison.OrdinalIgnoreCase)) delimiter = Environment.NewLine;
            string dateFormat = Ae2x1kQv(g[671]);
			// Both flags stay false unless useOptions is set.
			bool firstFlag = false; bool secondFlag = false;
			if (useOptions)
			{
				firstFlag = Ae1qZK0x(g[672]);
				secondFlag = Ae1qZK0x(g[673]);
			}
			if (string.IsNullOrEmpty(dateFormat)) dateFormat = "yyyy-MM-dd";
            aeTable currentTable = Ae7xW7w0w["ᴁ Current Table"];
			// An empty table skips the write and reports g[779].
			if (currentTable.Ae2xw3gb == 0) delimitedErrors = g[779];
			else
				delimitedErrors = currentTable.Ae8j9vgg(filePath, delimiter, firstFlag, secondFlag, dateFormat);
            // The current table is replaced even on success, so later commands see the message
            // table and not the data that was written.
            aeTable resultTable = new aeTable(this);
			string[] values = { delimitedErrors };
            resultTable.addColumn(values, g[780]);
			Ae7xW7w0w["ᴁ Current Table"] = resultTable;
			if (delimitedErrors != null)
			if (!delimitedErrors.StartsWith('!')) delimitedErrors = null;
			return delimitedErrors;
		}
		/// <summary>
		/// Needs both values present and returns g[669] otherwise. Cancellation during aeCore.AeVxW
		/// replaces any result with g[47].
		/// </summary>
		private async Task<string> AeGz4x(string parameters, CancellationTokenSource cts)
		{
			if (cts.IsCancellationRequested) return null;
			if (!Ae7xW7w0w.ContainsKey("ᴁ Current Table")) Ae7xW7w0w.Add("ᴁ Current Table", new aeTable(this));
            aeTable currentTable = Ae7xW7w0w["ᴁ Current Table"];
            string firstValue = Ae2x1kQv(g[668]);
            string secondValue = Ae2x1kQv(g[282]);
			if (string.IsNullOrEmpty(firstValue) || string.IsNullOrEmpty(secondValue))
			{
				return g[669];
			}
			string dateFormat = Ae2x1kQv(g[671]);
            string err = await aeCore.AeVxW(this, currentTable, firstValue, secondValue, dateFormat, cts);
			if (cts.IsCancellationRequested) err = g[47];
			return err;
		}
		/// <summary>
		/// Writes the current table to a sheet through AeJkqJ.Ae7qV5qk. When useOptions is false,
		/// five of the settings are forced off or null. AeJkqJ.Ae5qWq4w always runs afterwards,
		/// whether the write reported an error or not.
		/// </summary>
		private async Task<string> AeQQ2v8j(bool useOptions, CancellationTokenSource cts)
		{
			if (cts.IsCancellationRequested) return null;
			if (!Ae7xW7w0w.ContainsKey("ᴁ Current Table")) Ae7xW7w0w.Add("ᴁ Current Table", new aeTable(this));
			aeTable currentTable = Ae7xW7w0w["ᴁ Current Table"];
			// The sheet name is truncated and sanitised by AeQkVG before the emptiness check, so
			// an empty setting returns g[503].
			string sheetName = AeQkVG(Ae2x1kQv(g[501]));
            if (string.IsNullOrEmpty(sheetName)) return g[503];
			bool useDefaultName = false;
			string targetName = Ae2x1kQv(g[269]);
			if (string.IsNullOrEmpty(targetName))
			{
				useDefaultName = true;
				// useDefaultName records that g[268] was supplied here and not by the user.
				targetName = g[268];
			}
			bool firstOption = Ae1qZK0x(g[783]);
			bool secondOption = Ae1qZK0x(g[672]);
			bool thirdOption = Ae1qZK0x(g[262]);
			bool fourthOption = Ae1qZK0x(g[673]);
			bool fifthOption = Ae1qZK0x(g[784]);
			bool sixthOption = Ae1qZK0x(g[785]);
			string textOption = Ae2x1kQv(g[786]);
			bool seventhOption = Ae1qZK0x(g[787]);

			if (!useOptions)
			{
				fifthOption = false;
				fourthOption = false;
				sixthOption = false;
				textOption = null;
				seventhOption = false;
			}

			string err = await AeJkqJ.Ae7qV5qk(Aexw6g1y,
				sheetName,
				targetName,
				secondOption,
				thirdOption,
				firstOption,
				useDefaultName,
				currentTable,
				fifthOption,
				fourthOption,
				sixthOption,
				textOption,
				seventhOption, cts);
			if (string.IsNullOrEmpty(err) || !err.StartsWith('!'))
			{
				// Only non-error results for sheet names without the "ᴁ" prefix are passed to
				// aeCore.AekvXk.AejkKZ as g[788] + sheet + "!" + target.
				if (!sheetName.StartsWith("ᴁ")) aeCore.AekvXk.AejkKZ(g[788] + sheetName + "!" + targetName);

			}
			await AeJkqJ.Ae5qWq4w(cts);
			return err;
		}

		/// <summary>
		/// Keeps only entries whose key starts with "ᴁ" (ordinal). It builds a new dictionary
		/// instead of removing keys, because removing during the enumeration would throw.
		/// </summary>
		private void Aeqby0k()
		{
			if (Ae6jbjG != null)
			{
				Dictionary<string, object> kept = new Dictionary<string, object>();
				foreach (string key in Ae6jbjG.Keys)
				{
					if (key != null && key.StartsWith("ᴁ", StringComparison.Ordinal))
						kept.Add(key, Ae6jbjG[key]);
				}
				Ae6jbjG = kept;
			}
		}
		/// <summary>
		/// Stores one name=value assignment in Ae6jbjG and always returns null. Text with no '=', a
		/// leading '=' or a blank name changes nothing.
		/// </summary>
		private string AeV3qVq(string assignment)
		{
			int separatorIndex = assignment.IndexOf('=');
			if (separatorIndex < 1) return null;
			else
			{
                string name = assignment.Substring(0, separatorIndex);
				string value = assignment.Substring(separatorIndex + 1);
				if (string.IsNullOrWhiteSpace(name))
				{
					return null;
				}
				else
				{
					// These three names take the raw value as a straight replacement, without
					// placeholder substitution.
					if (name == g[599] || name == g[699] || name == g[700])
					{
						if (Ae6jbjG.ContainsKey(name))
						{
							Ae6jbjG.Remove(name);
						}
						Ae6jbjG.Add(name, value);
					}
					else if (value.StartsWith('{') && value.EndsWith('}'))
					{
						bool found = false;
						foreach (string key in Ae6jbjG.Keys)
						{
							if (!string.IsNullOrEmpty(key) && key.StartsWith("ᴁ", StringComparison.Ordinal))
							{
                                string placeholder = '{' + key.Substring(1) + '}'; 
								if (value.Contains(placeholder))
								{
									found = true;
                                    object stored = Ae6jbjG[key];
									// A stored list is put under the name as the same list
									// instance. A match of any other type sets found without
									// storing anything, and the scan goes on.
									if (stored.GetType() == typeof(List<string>))
									{
										Ae6jbjG.Remove(name); Ae6jbjG.Add(name, stored);
										break;
									}
									if (stored.GetType() == typeof(string))
									{
										Ae6jbjG.Remove(name); Ae6jbjG.Add(name, new List<string>() { (string)stored });
										break;
									}
								}
							}
						}
						if (!found)
						{
							// The indexer here expects a current table to exist. The first column
							// whose {header} appears in the value stores that column's values as a
							// list.
							aeTable table = Ae7xW7w0w["ᴁ Current Table"];
							for (int columnCount = table.Aejk8zw.Count, column=0; column < columnCount; column++)
							{
                                string placeholder = '{' + table.Aexyjg(column) + '}';
								if (value.Contains(placeholder))
								{
									found = true;
                                    string[] columnValues = table.AejvQq(column);
                                    List<string> valueList = columnValues.ToList();
									if (Ae6jbjG.ContainsKey(name)) Ae6jbjG.Remove(name);
									Ae6jbjG.Add(name, valueList);
									break;
								}
							}
						}
						// The value is stored as literal text when nothing matched, replacing
						// any value already stored under the name.
						if (!found)
						{
							Ae6jbjG.Remove(name); Ae6jbjG.Add(name, value);
						}
					}

					else
					{
						// A plain value is bracket-substituted first. Repeating a name accumulates
						// values: x=1 then x=2 leaves ["1","2"].
						value = Aeqk7gG(value);
						if (Ae6jbjG.ContainsKey(name))
						{
                            object existing = Ae6jbjG[name];
							if (existing.GetType() == typeof(string))
							{
                                List<string> values = new List<string>();
								values.Add((string)existing);
								values.Add(value);
								Ae6jbjG.Remove(name);
								Ae6jbjG.Add(name, values);
							}
							else if (existing.GetType() == typeof(List<string>))
							{
                                // The list is copied before appending, because a list stored by
                                // the brace branch may be shared with another entry.
                                List<string> values = new List<string>((List<string>)existing);
								values.Add(value);
								Ae6jbjG.Remove(name);
								Ae6jbjG.Add(name, values);
							}
						}
						else
							Ae6jbjG.Add(name, value);
					}
					return null;
				}
			}
		}
		/// <summary>
		/// Replaces [name] placeholders, first from "ᴁ"-prefixed entries, then from current-table
		/// column headers. It only starts when a '[' occurs before the first ']'. A list
		/// contributes its first item, or an empty string when it is empty. With "ᴁDay" holding
		/// "Mon", "Report [Day]" becomes "Report Mon".
		/// </summary>
		internal string Aeqk7gG(string value)
		{
			if (string.IsNullOrEmpty(value)) return value;
			else
			{
                string result = value;
				if (result.Contains('[') && result.Contains(']') && result.IndexOf('[') < result.IndexOf(']'))
				{
					foreach (string key in Ae6jbjG.Keys)
					{
						if (key.StartsWith("ᴁ", StringComparison.Ordinal))
						{
                            string placeholder = '[' + key.Substring(1) + ']';
							if (result.Contains(placeholder))
							{
                                object stored = Ae6jbjG[key];
								if (stored.GetType() == typeof(List<string>))
								{
                                    List<string> list = (List<string>)stored;
                                    string first = string.Empty;
									if (list.Count > 0) first = list[0];
									result = result.Replace(placeholder, first);
									// The scan stops early once no bracket pair remains, because
									// nothing more could match.
									if (!result.Contains('[') || !result.Contains(']'))
									{
										break;
									}
								}
								else if (stored.GetType() == typeof(string))
								{
                                    string text = (string)stored;
									if (string.IsNullOrEmpty(text)) text = string.Empty;
									result = result.Replace(placeholder, text);
									if (!result.Contains('[') || !result.Contains(']'))
									{
										break;
									}
								}
							}
						}
					}
					// Column headers are tried only if placeholders survive the entry pass, and
					// each column contributes its first value.
					if (result.Contains('[') && result.Contains(']') && result.IndexOf('[') < result.IndexOf(']'))
					{
						aeTable table = Ae7xW7w0w["ᴁ Current Table"];
						for (int columnCount = table.Aejk8zw.Count, column = 0; column < columnCount; column++)
						{
                            string placeholder = '[' + table.Aexyjg(column) + ']';
							if (result.Contains(placeholder))
							{
                                string[] columnValues = table.AejvQq(column);
                                List<string> valueList = columnValues.ToList();
								string first = string.Empty;
								if (valueList.Count > 0) first = valueList[0];
								result = result.Replace(placeholder, first);
								if (!result.Contains('[') || !result.Contains(']'))
								{
									break;
								}
							}
						}
					}
				}



				return result;
			}
		}
		/// <summary>
		/// Returns null when cancellation is already requested. When aeCore.Ae4q1wQ7z accepts the
		/// value, AeJkqJ.Aey6gB replaces it before bracket substitution.
		/// </summary>
		internal async Task<string> Ae5vx0b(string value, CancellationTokenSource cts)
		{
			if (cts.IsCancellationRequested) return null;
			if (aeCore.Ae4q1wQ7z(value))
			{
				value = await AeJkqJ.Aey6gB(value, cts);
            }
			value = Aeqk7gG(value);
			return value;
		}
		/// <summary>
		/// Fits Excel's sheet-name rules: at most 31 characters, and ':' '\' '/' '?' '*' '[' ']'
		/// become '_'. For example, "Q1/Q2: [draft]" becomes "Q1_Q2_ _draft_".
		/// </summary>
		private string AeQkVG(string name)
		{
			StringBuilder builder;
			if (name.Length <= 31) builder = new StringBuilder(name);
			else builder = new StringBuilder(name, 0, 31, 31);
			for (int i = 0; i < builder.Length; i++)
			{
				if (builder[i] == ':' || builder[i] == '\\' || builder[i] == '/' || builder[i] == '?' || builder[i] == '*' || builder[i] == '[' || builder[i] == ']') builder[i] = '_';
			}
			return builder.ToString();
		}
		/// <summary>
		/// A missing key, a null value or an empty list gives an empty string, and a list gives its
		/// first item. Any other type falls back to ToString.
		/// </summary>
		internal string Ae2x1kQv(string key)
		{
			if (Ae6jbjG.ContainsKey(key))
			{
                object stored = Ae6jbjG[key];
				if (stored == null) return string.Empty;
				else if (stored.GetType() == typeof(string)) return (string)stored;
				else if (stored.GetType() == typeof(List<string>))
				{
					if (((List<string>)stored).Count > 0) return ((List<string>)stored)[0];
					else return string.Empty;
				}
				else return stored.ToString();
			}
			else return string.Empty;
		}
		/// <summary>
		/// Same as the single-argument overload, except a stored DateTime is rendered with format.
		/// </summary>
		internal string Ae2x1kQv(string key, string format)
		{
			if (Ae6jbjG.ContainsKey(key))
			{
                object stored = Ae6jbjG[key];
				if (stored == null) return string.Empty;
				else if (stored.GetType() == typeof(string)) return (string)stored;
				else if (stored.GetType() == typeof(List<string>))
				{
					if (((List<string>)stored).Count > 0) return ((List<string>)stored)[0];
					else return string.Empty;
				}
				else if (stored.GetType() == typeof(DateTime))
					return ((DateTime)stored).ToString(format);
				else return stored.ToString();
			}
			else return string.Empty;
		}
		/// <summary>
		/// A list is joined with commas and each item is quoted by Ae2vVVW. A comma is added only
		/// once the result is non-empty, so ["", "x"] gives "x". Types other than string and list
		/// give an empty string.
		/// </summary>
		internal string Ae3qBkz(string key)
		{
			if (Ae6jbjG.ContainsKey(key))
			{
                object stored = Ae6jbjG[key];
				if (stored.GetType() == typeof(string))
				{
					return (string)stored;
				}
				else if (stored.GetType() == typeof(List<string>))
				{
                    List<string> items = (List<string>)stored;
                    string result = string.Empty;
					foreach (string item in items)
					{
						if (!string.IsNullOrEmpty(result)) result += ",";
						result += Ae2vVVW(item);
					}
					return result;
				}
				else return string.Empty;
			}
			else return string.Empty;
		}
		/// <summary>
		/// True only for a string value equal to g[107] ignoring case. Lists, other types and
		/// missing keys give false.
		/// </summary>
		internal bool Ae1qZK0x(string key)
		{
			if (Ae6jbjG.ContainsKey(key))
			{
				if (string.Equals(Ae6jbjG[key] as string, g[107], StringComparison.InvariantCultureIgnoreCase))
				{
					return true;
				}
			}
			return false;
		}
		internal bool Ae8jqXY(string key)
		{
			if (Ae6jbjG.ContainsKey(key))
			{
				return true; 
			}
			else return false;
		}
		/// <summary>
		/// A list returns its first parseable item, so ["x","12","5"] gives 12. Unparseable text,
		/// other types and missing keys give 0.
		/// </summary>
		internal int Aej0yzW(string key)
		{
			if (Ae6jbjG.ContainsKey(key))
			{
                object stored = Ae6jbjG[key];
				if (stored.GetType() == typeof(string))
				{
                    int number = 0;
                    bool parsed = Int32.TryParse((string)stored, out number);
					if (parsed)
						return number;
					return 0;
				}
				if (stored.GetType() == typeof(List<string>))
				{
					foreach (string s in (List<string>)stored)
					{
                        int number = 0;
                        bool parsed = Int32.TryParse(s, out number);
						if (parsed) return number;
					}
					return 0;
				}
				if (stored.GetType() == typeof(int))
				{
					return (int)stored;
				}
			}
			return 0;
		}
		/// <summary>
		/// Keeps every parseable item. A stored List&lt;int&gt; is returned as the same instance,
		/// so changing the result changes the stored value.
		/// </summary>
		internal List<int> AeQGb6g(string key)
		{
			if (Ae6jbjG.ContainsKey(key))
			{
                object stored = Ae6jbjG[key];
				if (stored.GetType() == typeof(string))
				{
                    List<int> numbers = new List<int>();
                    int number = 0;
                    bool parsed = Int32.TryParse((string)stored, out number);
					if (parsed) numbers.Add(number);
					return numbers;
				}
				else if (stored.GetType() == typeof(List<string>))
				{
                    List<int> numbers = new List<int>();
					foreach (string s in (List<string>)stored)
					{
                        int number = 0;
                        bool parsed = Int32.TryParse(s, out number);
						if (parsed) numbers.Add(number);
					}
					return numbers;
				}
				else if (stored.GetType() == typeof(int))
				{
                    List<int> numbers = new List<int>();
					numbers.Add((int)stored);
					return numbers;
				}
				else if (stored.GetType() == typeof(List<int>))
				{
					return (List<int>)stored;
				}
				else return new List<int>();
			}
			else return new List<int>();
		}
		/// <summary>
		/// A stored list is returned itself and not copied. Callers that need different lines
		/// assign a new list instead of editing this one.
		/// </summary>
		internal List<string> Aeq7k3bZ(string key)
		{
			if (Ae6jbjG.ContainsKey(key))
			{
                object stored = Ae6jbjG[key];
				if (stored.GetType() == typeof(string))
				{
                    List<string> list = new List<string>();
					list.Add((string)stored);
					return list;
				}
				else if (stored.GetType() == typeof(List<string>))
				{
					return (List<string>)stored;
				}
				else return new List<string>();
			}
			else return new List<string>();
		}
		/// <summary>
		/// Quotes a value holding a quote or a comma and doubles its quotes, so a"b becomes "a""b".
		/// </summary>
		internal string Ae2vVVW(string v)
		{
			if (v.Contains('"') || v.Contains(',')) return '"' + v.Replace("\"", "\"\"") + '"';
			else return v;
		}
		/// <summary>
		/// Picks the date in priority order: the g[789] text as is, then a relative keyword from
		/// g[790] evaluated against DateTime.Today, then g[791] (or g[792]) formatted with format.
		/// If none applies, g[280] is returned.
		/// </summary>
		internal async Task<string> AeJ5qxK(string format, CancellationTokenSource cts)
		{
			if (cts.IsCancellationRequested) return null;
            string fixedDate = Ae2x1kQv(g[789]);
            string relativeDate = Ae2x1kQv(g[790]);
            string dateSetting = Ae2x1kQv(g[791], format);
			if (string.IsNullOrEmpty(dateSetting)) dateSetting = Ae2x1kQv(g[792], format);
			if (!string.IsNullOrEmpty(fixedDate)) return fixedDate;
			else if (!string.IsNullOrEmpty(relativeDate))
			{
				DateTime today = DateTime.Today;
				if (relativeDate.Equals(g[350], StringComparison.Ordinal)) return today.ToString(format);
				else if (relativeDate.Equals(g[351], StringComparison.Ordinal)) return today.AddDays(-1).ToString(format);
				else if (relativeDate.Equals(g[352], StringComparison.Ordinal))
				{
                    // DayOfWeek counts Sunday as 0, so this goes back to the current week's
                    // Sunday: a Wednesday (3) moves back 3 days.
                    int offset = 0 - (int)today.DayOfWeek;
					return today.AddDays(offset).ToString(format);
				}
				else if (relativeDate.Equals(g[353], StringComparison.Ordinal))
				{
                    // This goes back to the current week's Monday. On a Sunday the offset of 1
                    // becomes -6, the Monday before.
                    int offset = 1 - (int)today.DayOfWeek;
					if (offset > 0) offset -= 7;
					return today.AddDays(offset).ToString(format);
				}
				else if (relativeDate.StartsWith(g[354], StringComparison.Ordinal))
				{
                    // On day 17 the offset is -16, which lands on day 1 of the month.
                    int offset = 1 - today.Day;
					return today.AddDays(offset).ToString(format);
				}
				else if (relativeDate.StartsWith(g[355], StringComparison.Ordinal))
				{
                    int month = today.Month;
					// Months 1–3, 4–6, 7–9 and 10–12 map to the first day of months 1, 4, 7 and
					// 10.
					if (month < 4) return new DateTime(today.Year, 1, 1).ToString(format);
					else if (month < 7) return new DateTime(today.Year, 4, 1).ToString(format);
					else if (month < 10) return new DateTime(today.Year, 7, 1).ToString(format);
					else return new DateTime(today.Year, 10, 1).ToString(format);
				}
				else if (relativeDate.StartsWith(g[356], StringComparison.Ordinal))
				{
					return new DateTime(today.Year, 1, 1).ToString(format);
				}
				else if (relativeDate.Equals(g[357], StringComparison.Ordinal))
				{
                    int offset = 0 - (int)today.DayOfWeek;
					// Same as the Sunday case, one week earlier.
					return (today.AddDays(offset - 7).ToString(format));
				}
				else if (relativeDate.Equals(g[358], StringComparison.Ordinal))
				{
                    int offset = 1 - (int)today.DayOfWeek;
					if (offset > 0) offset -= 7;
					return today.AddDays(offset - 7).ToString(format);
				}
				else if (relativeDate.Equals(g[359], StringComparison.Ordinal))
				{
                    int offset = 1 - today.Day;
					// Moving to day 1 before subtracting a month always lands on the previous
					// month's first day. From day 17 of month 3 it gives day 1 of month 2.
					return today.AddDays(offset).AddMonths(-1).ToString(format);
				}
				else if (relativeDate.StartsWith(g[360], StringComparison.Ordinal))
				{
                    int month = today.Month;
					// The quarter before the current one. In months 1–3 that is month 10 of the
					// previous year.
					if (month < 4) return new DateTime(today.Year - 1, 10, 1).ToString(format);
					else if (month < 7) return new DateTime(today.Year, 1, 1).ToString(format);
					else if (month < 10) return new DateTime(today.Year, 4, 1).ToString(format);
					else return new DateTime(today.Year, 7, 1).ToString(format);
				}
				else if (relativeDate.StartsWith(g[361], StringComparison.Ordinal))
				{
					return new DateTime(today.Year - 1, 1, 1).ToString(format);
				}
			}
			else if (!string.IsNullOrEmpty(dateSetting))
			{
				if (dateSetting.Contains(g[56]))
				{
					return await Ae9qJy0q(dateSetting, g[793], cts);
				}
				else return dateSetting;
			}
			// Also reached when a relative keyword matches none of the cases, since the date
			// setting branch is then skipped.
			return g[280];

		}
	}
}
