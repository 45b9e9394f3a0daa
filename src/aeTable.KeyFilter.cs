/*
 * Filters this table's rows against a lookup table by a composite key and writes either the
 * matching or the non-matching rows into a result table. Key values from both tables are
 * normalised the same way and joined into one string per row: text may be lowercased and stripped
 * of whitespace, and numbers and dates go through ToString. This table's rows are grouped by that
 * string. Each lookup row's string then marks the own rows that share it. Every column of this
 * table is then copied into resultTable with only the marked or only the unmarked rows, keeping
 * row order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Principal;
using System.Text;

namespace PririTia
{
	public partial class aeTable
	{
		/// <summary>
		/// Returns null on success, or an entry of aeCore.g when a key column still cannot be found
		/// in this table. In that case resultTable has not been touched yet, though this table may
		/// already have been changed by the steps before.
		/// </summary>
		public string AeJx6qz(aeTable lookupTable, aeTable resultTable, List<string> keyColumns, bool ignoreCase, bool ignoreWhitespace, bool keepMatches)
		{
			Dictionary<string, int> columnByName = new Dictionary<string, int>();
			Dictionary<string, List<int>> rowsByKey = new Dictionary<string, List<int>>();
			SortedList<int, List<int>> matchedRows = new SortedList<int, List<int>>();
			// An empty table whose single column has an empty name is passed to Ae5x9j0jz(0)
			// before key columns are looked up.
			if (this.Ae2xw3gb == 0 && this.Aejk8zw.Count == 1 && this.Aejk8zw[0] == string.Empty)
				this.Ae5x9j0jz(0);
			// Each key name not yet among this table's column names is passed to Aej1wqy. The
			// search further down returns the error if the name is still absent afterwards.
			for (int keyIndex = 0; keyIndex < keyColumns.Count; keyIndex++)
			{
				int columnIndex = -1;
				foreach (int column in this.Aejk8zw.Keys)
				{
					if (keyColumns[keyIndex].Equals(this.Aejk8zw[column]))
					{
						columnIndex = column;
						break;
					}
				}
				if (columnIndex < 0)
				{
					this.Aej1wqy(keyColumns[keyIndex]);
				}
			}
			// Maps column name to index. With duplicate names the first index met wins. The map is
			// built after the key columns were handled, so it covers them.
			foreach (int column in this.Aejk8zw.Keys)
			{
				string columnName = this.Aejk8zw[column];
				if (!columnByName.ContainsKey(columnName))
					columnByName.Add(columnName, column);
			}
			Dictionary<int, string> lookupColumns = lookupTable.Aejk8zw;
			// For every lookup column whose name also exists here, an own column with type code 0
			// gets a fresh all-null array of the lookup column's kind (1 string, 2 double?, 3
			// DateTime?), sized to this table's row count. Key and non-key columns take the same
			// path.
			foreach (int lookupColumn in lookupColumns.Keys)
			{
				string lookupName = lookupColumns[lookupColumn];
				if (keyColumns.Contains(lookupName))
				{
					if (columnByName.ContainsKey(lookupName))
					{
						int ownType = this.Ae3xzj4x[columnByName[lookupName]];
						int lookupType = lookupTable.Aej5wg1b(lookupColumn);
						if (ownType == 0)
						{
							if (lookupType == 1)
								this.AeXZBk(columnByName[lookupName], new string[this.Ae2xw3gb]);
							else if (lookupType == 2)
								this.AeXZBk(columnByName[lookupName], new double?[this.Ae2xw3gb]);
							else if (lookupType == 3)
								this.AeXZBk(columnByName[lookupName], new DateTime?[this.Ae2xw3gb]);
						}
					}
				}
				else
				{
					if (columnByName.ContainsKey(lookupName))
					{
						int ownType = this.Ae3xzj4x[columnByName[lookupName]];
						int lookupType = lookupTable.Aej5wg1b(lookupColumn);
						if (ownType == 0)
						{
							if (lookupType == 1)
								this.AeXZBk(columnByName[lookupName], new string[this.Ae2xw3gb]);
							else if (lookupType == 2)
								this.AeXZBk(columnByName[lookupName], new double?[this.Ae2xw3gb]);
							else if (lookupType == 3)
								this.AeXZBk(columnByName[lookupName], new DateTime?[this.Ae2xw3gb]);
						}
					}
				}
			}
			int keyCount = keyColumns.Count;
			// One cell per own row and key column. A null value, a missing array or a type code
			// other than 1 to 3 leaves the cell null.
			string[,] ownKeys = new string[this.Ae2xw3gb,keyCount];
			for (int keyIndex = 0; keyIndex < keyCount; keyIndex++)
			{
				int ownColumn = -1;
				foreach (int column in this.Aejk8zw.Keys)
				{
					if (keyColumns[keyIndex].Equals(this.Aejk8zw[column]))
					{
						ownColumn = column;
						break;
					}
				}
				if (ownColumn < 0)
					return aeCore.g[890];
				int ownType = this.Ae3xzj4x[ownColumn];
				if (ownType == 1)
				{
					bool found = Aex1xZK.TryGetValue(ownColumn, out string[] values);
					if (found)
					{
						int length = values.Length;
						for (int row = 0; row < length; row++)
						{
							string value = values[row];
							if (!(value is null))
							{
								if (ignoreCase)
									value = value.ToLower();
								// Whitespace is removed anywhere in the value, not only at the
								// ends: with both flags set, " Ab c" becomes "abc".
								if (ignoreWhitespace)
								{
									int valueLength = value.Length;
									StringBuilder trimmed = new StringBuilder(valueLength);
									for (int position = 0; position < valueLength; position++)
										if (!Char.IsWhiteSpace(value, position))
											trimmed.Append(value[position]);
									value = trimmed.ToString();
								}
								ownKeys[row, keyIndex] = value;
							}
						}
					}
				}
				else if (ownType == 2)
				{
					bool found = AeJ6bzg.TryGetValue(ownColumn, out double?[] numbers);
					if (found)
					{
						// Numbers and dates become key text through ToString, and the lookup side
						// uses the same calls, so equal values give equal text.
						int length = numbers.Length;
						for (int row = 0; row < length; row++)
							if (numbers[row] != null)
								ownKeys[row, keyIndex] = numbers[row].ToString();
					}
				}
				else if (ownType == 3)
				{
					bool found = Ae6xj8wV.TryGetValue(ownColumn, out DateTime?[] dates);
					if (found)
					{
						int length = dates.Length;
						for (int row = 0; row < length; row++)
							if (dates[row] != null)
								ownKeys[row, keyIndex] = dates[row].ToString();
					}
				}
			}
			for (int row = 0; row < this.Ae2xw3gb; row++)
			{
				StringBuilder keyBuilder = new StringBuilder();
				// The separator goes before every part, so parts "a" and "5" give "ᴁaᴁ5". A null
				// cell adds nothing, so a null value and an empty string produce the same key.
				string separator = "ᴁ";
				for (int keyIndex = 0; keyIndex < keyCount; keyIndex++)
				{
					keyBuilder.Append(separator);
					keyBuilder.Append(ownKeys[row, keyIndex]);
				}
				string rowKey = keyBuilder.ToString();
				// For each distinct key, rowsByKey lists own row indices in ascending order, so
				// rows with duplicate keys are all kept together.
				if (rowsByKey.ContainsKey(rowKey))
				{
					List<int> rows = rowsByKey[rowKey];
					rows.Add(row);
					rowsByKey[rowKey] = rows;
				}
				else
				{
					List<int> rows = new List<int>();
					rows.Add(row);
					rowsByKey.Add(rowKey, rows);
				}
			}
			int lookupRowCount = lookupTable.Ae2xw3gb;
			int lookupKeyCount = keyColumns.Count;
			string[,] lookupKeys = new string[lookupRowCount,lookupKeyCount];
			for (int keyIndex = 0; keyIndex < lookupKeyCount; keyIndex++)
			{
				int lookupColumn = -1;
				foreach (int column in lookupColumns.Keys)
				{
					if (keyColumns[keyIndex].Equals(lookupColumns[column]))
					{
						lookupColumn = column;
						break;
					}
				}
				// If the lookup table lacks a key column, its type stays 0 and that key part stays
				// null in every lookup row. It then matches only own rows whose part is empty.
				int lookupType = 0;
				if (!(lookupColumn < 0))
					lookupType = lookupTable.Aej5wg1b(lookupColumn);
				if (lookupType == 1)
				{
					string[] values = lookupTable.AeJ3g5zZ(lookupColumn);
					int length = values.Length;
					for (int row = 0; row < length; row++)
					{
						string value = values[row];
						if (!(value is null))
						{
							if (ignoreCase)
								value = value.ToLower();
							if (ignoreWhitespace)
							{
								int valueLength = value.Length;
								StringBuilder trimmed = new StringBuilder(valueLength);
								for (int position = 0; position < valueLength; position++)
									if (!Char.IsWhiteSpace(value, position))
										trimmed.Append(value[position]);
								value = trimmed.ToString();
							}
							lookupKeys[row, keyIndex] = value;
						}
					}
				}
				else if (lookupType == 2)
				{
					double?[] numbers = lookupTable.AeJx7qJ(lookupColumn);
					int length = numbers.Length;
					for (int row = 0; row < length; row++)
						if (numbers[row] != null)
							lookupKeys[row, keyIndex] = numbers[row].ToString();
				}
				else if (lookupType == 3)
				{
					DateTime?[] dates = lookupTable.AeJWGY(lookupColumn);
					int length = dates.Length;
					for (int row = 0; row < length; row++)
						if (dates[row] != null)
							lookupKeys[row, keyIndex] = dates[row].ToString();
				}
			}
			for (int lookupRow = 0; lookupRow < lookupRowCount; lookupRow++)
			{
				StringBuilder keyBuilder = new StringBuilder();
				string separator = "ᴁ";
				for (int keyIndex = 0; keyIndex < lookupKeyCount; keyIndex++)
				{
					keyBuilder.Append(separator);
					keyBuilder.Append(lookupKeys[lookupRow, keyIndex]);
				}
				string rowKey = keyBuilder.ToString();
				// A lookup key with no own row sharing it is skipped. One lookup row can mark
				// several own rows. An own row matched by several lookup rows still appears once
				// in matchedRows, with each lookup row added to its list.
				if (rowsByKey.ContainsKey(rowKey))
				{
					foreach (int ownRow in rowsByKey[rowKey])
					{
						if (matchedRows.ContainsKey(ownRow))
						{
							List<int> matches = matchedRows[ownRow];
							matches.Add(lookupRow);
							matchedRows[ownRow] = matches;
						}
						else
						{
							List<int> matches = new List<int>();
							matches.Add(lookupRow);
							matchedRows.Add(ownRow, matches);
						}
					}
				}
			}
			// keepMatches decides which rows survive. With 5 own rows where rows 1 and 3 matched,
			// true gives 2 rows (1, 3) and false gives 3 rows (0, 2, 4), in original order.
			if (keepMatches)
			{
				// matchedRows holds each own row at most once, so its count sizes the arrays
				// exactly and targetRow ends at their length.
				int resultRowCount = matchedRows.Count;
				// Columns are visited by index 0 to Count−1 and added under their own names. A
				// column with a type code other than 1 to 3 is only passed by name to Aej1wqy on
				// resultTable, without copying any values.
				for (int column = 0; column < this.Aejk8zw.Count; column++)
				{
					if (this.Ae3xzj4x[column] == 1)
					{
						string[] source = this.Aex1xZK[column];
						string[] target = new string[resultRowCount];
						int targetRow = 0;
						for (int row = 0; row < this.Ae2xw3gb; row++)
						{
							if (matchedRows.ContainsKey(row))
							{
								target[targetRow] = source[row];
								targetRow++;
							}
						}
						resultTable.addColumn<string>(target, this.Aejk8zw[column]);
					}
					else if (this.Ae3xzj4x[column] == 2)
					{
						double?[] source = this.AeJ6bzg[column];
						double?[] target = new double?[resultRowCount];
						int targetRow = 0;
						for (int row = 0; row < this.Ae2xw3gb; row++)
						{
							if (matchedRows.ContainsKey(row))
							{
								target[targetRow] = source[row];
								targetRow++;
							}
						}
						resultTable.addColumn<double?>(target, this.Aejk8zw[column]);
					}
					else if (this.Ae3xzj4x[column] == 3)
					{
						DateTime?[] source = this.Ae6xj8wV[column];
						DateTime?[] target = new DateTime?[resultRowCount];
						int targetRow = 0;
						for (int row = 0; row < this.Ae2xw3gb; row++)
						{
							if (matchedRows.ContainsKey(row))
							{
								target[targetRow] = source[row];
								targetRow++;
							}
						}
						resultTable.addColumn<DateTime?>(target, this.Aejk8zw[column]);
					}
					else
						resultTable.Aej1wqy(this.Aejk8zw[column]);
				}
			}
			else
			{
				// This is the same copy with the test inverted. The size is the row count minus
				// the matched rows, so own rows whose key matched nothing fill the arrays.
				int resultRowCount = this.Ae2xw3gb - matchedRows.Count;
				for (int column = 0; column < this.Aejk8zw.Count; column++)
				{
					if (this.Ae3xzj4x[column] == 1)
					{
						string[] source = this.Aex1xZK[column];
						string[] target = new string[resultRowCount];
						int targetRow = 0;
						for (int row = 0; row < this.Ae2xw3gb; row++)
						{
							if (!matchedRows.ContainsKey(row))
							{
								target[targetRow] = source[row];
								targetRow++;
							}
						}
						resultTable.addColumn<string>(target, this.Aejk8zw[column]);
					}
					else if (this.Ae3xzj4x[column] == 2)
					{
						double?[] source = this.AeJ6bzg[column];
						double?[] target = new double?[resultRowCount];
						int targetRow = 0;
						for (int row = 0; row < this.Ae2xw3gb; row++)
						{
							if (!matchedRows.ContainsKey(row))
							{
								target[targetRow] = source[row];
								targetRow++;
							}
						}
						resultTable.addColumn<double?>(target, this.Aejk8zw[column]);
					}
					else if (this.Ae3xzj4x[column] == 3)
					{
						DateTime?[] source = this.Ae6xj8wV[column];
						DateTime?[] target = new DateTime?[resultRowCount];
						int targetRow = 0;
						for (int row = 0; row < this.Ae2xw3gb; row++)
						{
							if (!matchedRows.ContainsKey(row))
							{
								target[targetRow] = source[row];
								targetRow++;
							}
						}
						resultTable.addColumn<DateTime?>(target, this.Aejk8zw[column]);
					}
					else
						resultTable.Aej1wqy(this.Aejk8zw[column]);
				}
			}
			// Success is signalled by null, and the filtered rows are now held in resultTable.
			return null;
		}
	}
}
