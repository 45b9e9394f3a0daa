/*
 * Copies every column of this table into the destination table, pairing each of its rows with rows
 * of the source table and optionally turning number and date columns into comparisons against the
 * first paired source row. First, missing key names are passed to Aej1wqy, and this table's
 * columns whose type code is 0 get empty arrays typed like the same-named source column. Next,
 * each row is paired with source rows, either by position when no keys are given or by a
 * normalized composite key text. Last, one column per own column is added to the destination: text
 * unchanged, numbers as values or comparisons chosen by AexyVJ, dates as values or floored elapsed
 * counts chosen by AekxBW.
 */
using System;
using System.Collections.Generic;
using System.Text;
namespace PririTia
{
    public partial class aeTable
    {
        /// <summary>
        ///  Copies the columns of this table into the destination table. Rows are matched with the
        ///  rows of the source table on the given key columns. Numeric and date columns may be
        ///  turned into differences, percentages, ratios or elapsed times against the matching source row.
        /// </summary>
        /// <param name="AekjkZ">The source table.</param>
        /// <param name="Ae0kjKq">The destination table that receives the columns.</param>
        /// <param name="Aex5yV2x">The names of the key columns used to match rows.</param>
        /// <param name="AekxBW">The elapsed text.</param>
        /// <param name="AexyVJ">The group1 text.</param>
        /// <param name="Ae4x5y5xW">if set to <c>true</c> Ignore case when matching rows.</param>
        /// <param name="AeX0qvQ">if set to <c>true</c> Ignore space when matching rows.</param>
        /// <returns>An error message, or null on success.</returns>
        public string Ae2j5q3j6y(aeTable AekjkZ, aeTable Ae0kjKq, List<string> Aex5yV2x, string AekxBW,
            string AexyVJ, bool Ae4x5y5xW, bool AeX0qvQ)
        {
            Dictionary<string, int> groupedcols = new Dictionary<string, int>();
            Dictionary<string, int> colnames = new Dictionary<string, int>();
            Dictionary<string, List<int>> rowsByKey = new Dictionary<string, List<int>>();
            SortedList<int, List<int>> matchedRows = new SortedList<int, List<int>>();

            // An empty table whose only column has an empty name is passed to Ae5x9j0jz(0) before
            // any key columns are handled.
            if (Ae2xw3gb == 0 && Aejk8zw.Count == 1 && Aejk8zw[0] == string.Empty)
                Ae5x9j0jz(0);

		    // Each key name not found among this table's column names is passed to Aej1wqy. If a
		    // name is still absent when the keys are built below, the method returns the message
		    // aeCore.g[890].
		    for (int i = 0; i < Aex5yV2x.Count; i++)
		    {
			    int colIndex = -1;
			    foreach (int key in Aejk8zw.Keys)
			    {
				    if (Aex5yV2x[i].Equals(Aejk8zw[key]))
				    {
					    colIndex = key;
					    break;
				    }
			    }
			    if (colIndex < 0)
			    {
				    Aej1wqy(Aex5yV2x[i]);
			    }
		    }
		    // Maps each column name to its key here. When a name repeats, the first key seen wins,
		    // because later duplicates are skipped.
		    foreach (int key in Aejk8zw.Keys)
		    {
			    string name = Aejk8zw[key];
			    if (!groupedcols.ContainsKey(name))
				    groupedcols.Add(name, key);
		    }
		    Dictionary<int, string> sourceNames = AekjkZ.Aejk8zw;
		    List<int> unmatchedCols = new List<int>();
		    // Walks the source columns. Any same-named column of this table with type code 0
		    // receives a new empty array of the source column's type, one slot per own row: string
		    // for 1, double? for 2, DateTime? for 3. unmatchedCols gathers non-key source columns
		    // that are absent here or whose nonzero type codes differ.
		    foreach (int sourceKey in sourceNames.Keys)
		    {
			    string sourceName = sourceNames[sourceKey];
			    if (!colnames.ContainsKey(sourceName))
				    colnames.Add(sourceName, sourceKey);
			    if (Aex5yV2x.Contains(sourceName))
			    {
				    if (groupedcols.ContainsKey(sourceName))
				    {
					    int ownType = Ae3xzj4x[groupedcols[sourceName]];
					    int sourceType = AekjkZ.Aej5wg1b(sourceKey);
					    if (ownType == 0)
					    {
						    if (sourceType == 1)
							    AeXZBk(groupedcols[sourceName], new string[Ae2xw3gb]);
						    else if (sourceType == 2)
							    AeXZBk(groupedcols[sourceName], new double?[Ae2xw3gb]);
						    else if (sourceType == 3)
							    AeXZBk(groupedcols[sourceName], new DateTime?[Ae2xw3gb]);
					    }
				    }
			    }
			    else
			    {
				    if (groupedcols.ContainsKey(sourceName))
				    {
					    int ownType = Ae3xzj4x[groupedcols[sourceName]];
					    int sourceType = AekjkZ.Aej5wg1b(sourceKey);
					    if (ownType == 0)
					    {
						    if (sourceType == 1)
							    AeXZBk(groupedcols[sourceName], new string[Ae2xw3gb]);
						    else if (sourceType == 2)
							    AeXZBk(groupedcols[sourceName], new double?[Ae2xw3gb]);
						    else if (sourceType == 3)
							    AeXZBk(groupedcols[sourceName], new DateTime?[Ae2xw3gb]);
					    }
					    if (!(ownType == 0 || sourceType == 0 || ownType == sourceType))
						    unmatchedCols.Add(sourceKey);
				    }
				    else
					    unmatchedCols.Add(sourceKey);
			    }
		    }

		    int sourceColCount = AekjkZ.Aejk8zw.Count;
		    // Without key columns, rows pair by position up to the shorter table. For example, 5
		    // own rows and 3 source rows pair rows 0, 1 and 2 with themselves, and rows 3 and 4
		    // stay unpaired.
		    if (Aex5yV2x.Count == 0)
		    {
			    int rowCount = Ae2xw3gb;
			    if (AekjkZ.Ae2xw3gb < rowCount)
				    rowCount = AekjkZ.Ae2xw3gb;
			    for (int i = 0; i < rowCount; i++)
			    {
				    List<int> rows = new List<int>();
				    rows.Add(i);
				    matchedRows.Add(i, rows);
			    }
		    }
		    else
		    {
			    int keyCount = Aex5yV2x.Count;
			    // One text per own row and key column. Cells that are null, or whose column has no
			    // array, stay null.
			    string[,] ownKeys = new string[Ae2xw3gb, keyCount];
			    for (int i = 0; i < keyCount; i++)
			    {
				    int colIndex = -1;
				    foreach (int key in Aejk8zw.Keys)
				    {
					    if (Aex5yV2x[i].Equals(Aejk8zw[key]))
					    {
						    colIndex = key;
						    break;
					    }
				    }
				    if (colIndex < 0)
					    return aeCore.g[890];
				    int colType = Ae3xzj4x[colIndex];
				    if (colType == 1)
				    {
					    string[] strings;
					    bool found = Aex1xZK.TryGetValue(colIndex, out strings);
					    if (found)
					    {
						    int length = strings.Length;
						    for (int r = 0; r < length; r++)
						    {
							    string value = strings[r];
							    if (value != null)
							    {
								    // Text keys are lowercased when Ae4x5y5xW is set, and lose
								    // every whitespace character when AeX0qvQ is set. For example,
								    // " Ab C" becomes "abc" with both flags on. The source keys
								    // below get the same treatment, so both sides compare alike.
								    if (Ae4x5y5xW)
									    value = value.ToLower();
								    if (AeX0qvQ)
								    {
									    int valueLength = value.Length;
									    StringBuilder sb = new StringBuilder(valueLength);
									    for (int c = 0; c < valueLength; c++)
										    if (!char.IsWhiteSpace(value, c))
											    sb.Append(value[c]);
									    value = sb.ToString();
								    }
								    ownKeys[r, i] = value;
							    }
						    }
					    }
				    }
				    else if (colType == 2)
				    {
					    double?[] numbers;
					    bool found = AeJ6bzg.TryGetValue(colIndex, out numbers);
					    if (found)
					    {
						    int length = numbers.Length;
						    for (int r = 0; r < length; r++)
							    if (numbers[r].HasValue)
								    ownKeys[r, i] = numbers[r].ToString();
					    }
				    }
				    else if (colType == 3)
				    {
					    DateTime?[] dates;
					    bool found = Ae6xj8wV.TryGetValue(colIndex, out dates);
					    if (found)
					    {
						    int length = dates.Length;
						    for (int r = 0; r < length; r++)
							    if (dates[r].HasValue)
								    ownKeys[r, i] = dates[r].ToString();
					    }
				    }
			    }

		        // Builds each own row's composite key by writing the separator before every part.
		        // Keys "a" and "1" give "ᴁaᴁ1". A null part adds nothing, so it matches an empty
		        // text.
		        for (int r = 0; r < Ae2xw3gb; r++)
		        {
			        StringBuilder keyBuilder = new StringBuilder();
			        string separator = "ᴁ";
			        for (int k = 0; k < keyCount; k++)
			        {
				        keyBuilder.Append(separator);
				        keyBuilder.Append(ownKeys[r, k]);
			        }
			        string rowKey = keyBuilder.ToString();
			        // Rows sharing a composite key collect in one list in ascending row order, so
			        // duplicate keys keep all their rows.
			        if (rowsByKey.ContainsKey(rowKey))
			        {
				        List<int> list = rowsByKey[rowKey];
				        list.Add(r);
				        rowsByKey[rowKey] = list;
			        }
			        else
			        {
				        List<int> list = new List<int>();
				        list.Add(r);
				        rowsByKey.Add(rowKey, list);
			        }
		        }

		        int sourceRowCount = AekjkZ.Ae2xw3gb;
		        int sourceKeyCount = Aex5yV2x.Count;
		        string[,] sourceKeys = new string[sourceRowCount, sourceKeyCount];
		        for (int k = 0; k < sourceKeyCount; k++)
		        {
			        int sourceIndex = -1;
			        foreach (int key in sourceNames.Keys)
			        {
				        if (Aex5yV2x[k].Equals(sourceNames[key]))
				        {
					        sourceIndex = key;
					        break;
				        }
			        }
			        // A key column missing from the source leaves type code 0. Its parts stay
			        // null, so such a column matches only own rows whose part is also null or
			        // empty.
			        int sourceType = 0;
			        if (!(sourceIndex < 0))
				        sourceType = AekjkZ.Aej5wg1b(sourceIndex);
			        if (sourceType == 1)
			        {
				        string[] strings = AekjkZ.AeJ3g5zZ(sourceIndex);
				        int length = strings.Length;
				        for (int r = 0; r < length; r++)
				        {
					        string value = strings[r];
					        if (value != null)
					        {
						        if (Ae4x5y5xW)
							        value = value.ToLower();
						        if (AeX0qvQ)
						        {
							        int valueLength = value.Length;
							        StringBuilder sb = new StringBuilder(valueLength);
							        for (int c = 0; c < valueLength; c++)
								        if (!char.IsWhiteSpace(value, c))
									        sb.Append(value[c]);
							        value = sb.ToString();
						        }
						        sourceKeys[r, k] = value;
					        }
				        }
			        }
			        else if (sourceType == 2)
			        {
				        double?[] numbers = AekjkZ.AeJx7qJ(sourceIndex);
				        int length = numbers.Length;
				        for (int r = 0; r < length; r++)
					        if (numbers[r].HasValue)
						        sourceKeys[r, k] = numbers[r].ToString();
			        }
			        else if (sourceType == 3)
			        {
				        DateTime?[] dates = AekjkZ.AeJWGY(sourceIndex);
				        int length = dates.Length;
				        for (int r = 0; r < length; r++)
					        if (dates[r].HasValue)
						        sourceKeys[r, k] = dates[r].ToString();
			        }
		        }

		        // Each source row is appended to the pairing list of every own row with the same
		        // composite key. Source rows arrive in ascending order, so the first entry of each
		        // list is the lowest matching source row. Own rows with no match get no entry.
		        for (int sourceRow = 0; sourceRow < sourceRowCount; sourceRow++)
		        {
			        StringBuilder keyBuilder = new StringBuilder();
			        string separator = "ᴁ";
			        for (int k = 0; k < sourceKeyCount; k++)
			        {
				        keyBuilder.Append(separator);
				        keyBuilder.Append(sourceKeys[sourceRow, k]);
			        }
			        string rowKey = keyBuilder.ToString();
			        if (rowsByKey.ContainsKey(rowKey))
			        {
				        foreach (int ownRow in rowsByKey[rowKey])
				        {
					        if (matchedRows.ContainsKey(ownRow))
					        {
						        List<int> list = matchedRows[ownRow];
						        list.Add(sourceRow);
						        matchedRows[ownRow] = list;
					        }
					        else
					        {
						        List<int> list = new List<int>();
						        list.Add(sourceRow);
						        matchedRows.Add(ownRow, list);
					        }
				        }
			        }
		        }
		    }

		    // Columns are visited by position 0 to Count-1, and each appends one destination
		    // column under the same name.
		    for (int col = 0; col < Aejk8zw.Count; col++)
		    {
			    if (Ae3xzj4x[col] == 1)
			    {
				    string[] strings = Aex1xZK[col];
				    Ae0kjKq.addColumn(strings, Aejk8zw[col]);
			    }
			    else if (Ae3xzj4x[col] == 2)
			    {
				    double?[] values = AeJ6bzg[col];
				    bool hasBase = false;
				    double?[] baseValues = null;
				    // The base column is the first source column with the same name. It is read
				    // through AeJx7qJ when its type code is 2, and through AeQG4bZ otherwise. If
				    // no source column has this name, every computed cell below stays null.
				    for (int sc = 0; sc < sourceColCount; sc++)
				    {
					    if (AekjkZ.Aexyjg(sc) == Aejk8zw[col])
					    {
						    if (AekjkZ.Aej5wg1b(sc) == 2)
							    baseValues = AekjkZ.AeJx7qJ(sc);
						    else
							    baseValues = AekjkZ.AeQG4bZ(sc);
						    hasBase = true;
						    break;
					    }
				    }

				    // This exact text match copies the numbers unchanged. The other modes below
				    // compare ignoring case.
				    if (AexyVJ == aeCore.g[891])
				    {
					    Ae0kjKq.addColumn(values, Aejk8zw[col]);
				    }
				    else
				    {
					    double?[] result = new double?[Ae2xw3gb];
					    // Difference mode treats a missing own value or a missing base value as 0.
					    // For example, 12 against 10 gives 2, and null against 5 gives -5. Rows
					    // without a paired source row stay null.
					    if (AexyVJ.Equals(aeCore.g[883], StringComparison.OrdinalIgnoreCase))
					    {
						    for (int r = 0; r < Ae2xw3gb; r++)
						    {
							    double? diff = null;
							    double? value = values[r];
							    if (!value.HasValue)
								    value = 0.0;
							    if (hasBase && value.HasValue)
							    {
								    if (matchedRows.ContainsKey(r))
								    {
									    List<int> rows = matchedRows[r];
									    if (rows.Count > 0)
									    {
										    int baseRow = rows[0];
										    double? baseValue = baseValues[baseRow];
										    if (!baseValue.HasValue)
											    baseValue = 0.0;
										    if (baseValue.HasValue)
										    {
											    diff = value - baseValue;
										    }
									    }
								    }
							    }
							    result[r] = diff;
						    }
					    }
					    else if (AexyVJ.Equals(aeCore.g[886], StringComparison.OrdinalIgnoreCase))
					    {
						    for (int r = 0; r < Ae2xw3gb; r++)
						    {
							    double? change = null;
							    double? value = values[r];
							    if (hasBase && value.HasValue)
							    {
								    if (matchedRows.ContainsKey(r))
								    {
								    List<int> rows = matchedRows[r];
								    if (rows.Count > 0)
								    {
									    int baseRow = rows[0];
									    double? baseValue = baseValues[baseRow];
									    if (baseValue.HasValue)
									    {
										    double? checkValue = baseValue;
										    if (!(checkValue.GetValueOrDefault() == 0.0 && checkValue.HasValue))
										    {
											    change = (value - baseValue) / baseValue;
										    }
									    }
								    }
								    }
							    }
							    result[r] = change;
						    }
					    }
					    else if (AexyVJ.Equals(aeCore.g[885], StringComparison.OrdinalIgnoreCase))
					    {
						    for (int r = 0; r < Ae2xw3gb; r++)
						    {
							    double? percent = null;
							    double? value = values[r];
							    if (hasBase && value.HasValue)
							    {
								    if (matchedRows.ContainsKey(r))
								    {
									    List<int> rows = matchedRows[r];
									    if (rows.Count > 0)
									    {
										    int baseRow = rows[0];
										    double? baseValue = baseValues[baseRow];
										    if (baseValue.HasValue)
										    {
											    double? checkValue = baseValue;
											    double factor = 0.0;
											    if (!(checkValue.GetValueOrDefault() == 0.0 && checkValue.HasValue))
											    {
												    factor = 100;
												    double? current = value;
												    double? scaled;
												    if (!current.HasValue)
													    scaled = null;
												    else
													    scaled = factor * current.GetValueOrDefault();
												    percent = scaled / baseValue;
											    }
										    }
									    }
								    }
							    }
							    result[r] = percent;
						    }
					    }
					    else if (AexyVJ.Equals(aeCore.g[884], StringComparison.OrdinalIgnoreCase))
					    {
						    for (int r = 0; r < Ae2xw3gb; r++)
						    {
							    double? ratio = null;
							    double? value = values[r];
							    if (hasBase && value.HasValue)
							    {
								    if (matchedRows.ContainsKey(r))
								    {
									    List<int> rows = matchedRows[r];
									    if (rows.Count > 0)
									    {
										    int baseRow = rows[0];
										    double? baseValue = baseValues[baseRow];
										    if (baseValue.HasValue)
										    {
											    double? checkValue = baseValue;
											    if (!(checkValue.GetValueOrDefault() == 0.0 && checkValue.HasValue))
											    {
												    ratio = value / baseValue;
											    }
										    }
									    }
								    }
							    }
							    result[r] = ratio;
						    }
					    }
					    // When AexyVJ matches none of the modes, the added column is all null.
					    Ae0kjKq.addColumn(result, Aejk8zw[col]);
				    }
			    }
			    else if (Ae3xzj4x[col] == 3)
			    {
				    // Base dates come from the first same-named source column. They are read
				    // through AeJWGY when its type code is 3, and through AeJv7q5z otherwise.
				    DateTime?[] dates = Ae6xj8wV[col];
				    bool hasBase = false;
				    DateTime?[] baseDates = null;
				    for (int sc = 0; sc < sourceColCount; sc++)
				    {
					    if (AekjkZ.Aexyjg(sc) == Aejk8zw[col])
					    {
						    if (AekjkZ.Aej5wg1b(sc) == 3)
							    baseDates = AekjkZ.AeJWGY(sc);
						    else
							    baseDates = AekjkZ.AeJv7q5z(sc);
						    hasBase = true;
						    break;
					    }
				    }
				    // This exact match with aeCore.g[891] copies the dates unchanged. Otherwise
				    // AekxBW is tested with Contains, in order, and the first unit text it
				    // contains decides the unit.
				    if (AekxBW == aeCore.g[891])
				    {
					    Ae0kjKq.addColumn(dates, Aejk8zw[col]);
				    }
				    else
				    {
					    double?[] elapsed = new double?[Ae2xw3gb];
					    if (AekxBW.Contains(aeCore.g[892]))
					    {
						    for (int r = 0; r < Ae2xw3gb; r++)
						    {
							    double? elapsedValue = null;
							    DateTime? date = dates[r];
							    if (hasBase && date.HasValue)
							    {
								    if (matchedRows.ContainsKey(r))
								    {
									    List<int> rows = matchedRows[r];
									    if (rows.Count > 0)
									    {
										    int baseRow = rows[0];
										    DateTime? baseDate = baseDates[baseRow];
										    if (baseDate.HasValue)
										    {
											    // Elapsed time is the own date minus the paired base
											    // date, floored. Floor rounds toward negative
											    // infinity, so negative spans round away from zero.
											    // For example, 90 seconds earlier gives -90 here,
											    // and -2 in the minutes branch.
											    elapsedValue = Math.Floor((date.Value - baseDate.Value).TotalSeconds);
										    }
									    }
								    }
							    }
							    elapsed[r] = elapsedValue;
						    }
					    }
					    else if (AekxBW.Contains(aeCore.g[893]))
					    {
						    for (int r = 0; r < Ae2xw3gb; r++)
						    {
							    double? elapsedValue = null;
							    DateTime? date = dates[r];
							    if (hasBase && date.HasValue)
							    {
								    if (matchedRows.ContainsKey(r))
								    {
									    List<int> rows = matchedRows[r];
									    if (rows.Count > 0)
									    {
										    int baseRow = rows[0];
										    DateTime? baseDate = baseDates[baseRow];
										    if (baseDate.HasValue)
										    {
											    elapsedValue = new double?(Math.Floor((date.Value - baseDate.Value).TotalMinutes));
										    }
									    }
								    }
							    }
							    elapsed[r] = elapsedValue;
						    }
					    }
					    else if (AekxBW.Contains(aeCore.g[894]))
					    {
						    for (int r = 0; r < Ae2xw3gb; r++)
						    {
							    double? elapsedValue = null;
							    DateTime? date = dates[r];
							    if (hasBase && date.HasValue)
							    {
								    if (matchedRows.ContainsKey(r))
								    {
									    List<int> rows = matchedRows[r];
									    if (rows.Count > 0)
									    {
										    int baseRow = rows[0];
										    DateTime? baseDate = baseDates[baseRow];
										    if (baseDate.HasValue)
										    {
											    elapsedValue = new double?(Math.Floor((date.Value - baseDate.Value).TotalHours));
										    }
									    }
								    }
							    }
							    elapsed[r] = elapsedValue;
						    }
					    }
					    else if (AekxBW.Contains(aeCore.g[895]))
					    {
						    for (int r = 0; r < Ae2xw3gb; r++)
						    {
							    double? elapsedValue = null;
							    DateTime? date = dates[r];
							    if (hasBase && date.HasValue)
							    {
								    if (matchedRows.ContainsKey(r))
								    {
									    List<int> rows = matchedRows[r];
									    if (rows.Count > 0)
									    {
										    int baseRow = rows[0];
										    DateTime? baseDate = baseDates[baseRow];
										    if (baseDate.HasValue)
										    {
											    elapsedValue = new double?(Math.Floor((date.Value - baseDate.Value).TotalDays));
										    }
									    }
								    }
							    }
							    elapsed[r] = elapsedValue;
						    }
					    }
					    // The elapsed result is a number column, not a date column. It is all null
					    // when AekxBW contains none of the unit texts.
					    Ae0kjKq.addColumn(elapsed, Aejk8zw[col]);
				    }
			    }
			    else
				    Ae0kjKq.Aej1wqy(Aejk8zw[col]);
		    }
		    // Reaching here means no key column went missing, which is reported as null.
		    return null;
	    }
    }
}
