/*
 * Builds and grows a column-oriented table. Each column index maps to a name in Aejk8zw, a type
 * code in Ae3xzj4x and, by type, an array in Aex1xZK, AeJ6bzg or Ae6xj8wV, while Ae2xw3gb holds
 * the shared row count. The type codes used here are 0 for no values, 1 text, 2 number, 3 date, 10
 * formula, and 12, which also gets a numeric array. AejZb and Ae2q0jv infer each column's type
 * from cell data and add the columns after the existing ones, and Ae6q6jB rebuilds the table from
 * delimited lines split by AeXj9q4z. AeJ0k7vQ and Ae2jk7vJ append rows into a new table, matching
 * columns by name and turning conflicting types into text. AeqxqY and Aeqb6xV write the table out
 * as an object grid, and AeQKvY reads selected rows of a text column.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace PririTia
{
	public partial class aeTable
	{
		/// <summary>
		/// Adds the columns of a row list after the existing columns; when AeK6zX1j is set, row 0
		/// supplies the headers and is skipped as data. Every row is read with the width of row 0,
		/// so a shorter row throws and the extra cells of a longer row are ignored; an empty list
		/// throws on Ae5vQJ6z[0].
		/// </summary>
		public void AejZb(List<object[]> Ae5vQJ6z, bool AeK6zX1j)
		{
			// Date detection window as OLE Automation day numbers, from ten years ago to one year
			// ahead of today; a column of small counts such as 5 falls below minDate and stays
			// numeric.
			double minDate = DateTime.Today.AddYears(-10).ToOADate();
			double maxDate = DateTime.Today.AddYears(1).ToOADate();

			// New columns take indexes after those already named, so repeated calls place columns
			// side by side.
			int columnIndex = Aejk8zw.Count;

			int firstRow = 0;
			int lastRow = Ae5vQJ6z.Count - 1;
			if (AeK6zX1j)
				firstRow++;

			int firstColumn = 0;
			int lastColumn = Ae5vQJ6z[0].Length - 1;


			int lastUsedRow = lastRow;

			// Walks up from the bottom to the last row with any non-empty cell, so trailing blank
			// rows are neither typed nor stored; the scan stops above firstRow, which is always
			// kept.
			for (int r = lastRow; r > firstRow; r--)
			{
				bool hasValue = false;
				for (int c = firstColumn; c <= lastColumn; c++)
				{
					if (!string.IsNullOrEmpty(Ae5vQJ6z[r][c]?.ToString()))
					{
						hasValue = true;
						break;
					}
				}
				if (hasValue)
				{
					lastUsedRow = r;
					break;
				}
			}

			lastRow = lastUsedRow;




			for (int c = firstColumn; c <= lastColumn; c++)
			{
				// columnType stays 0 until a non-empty cell is seen, becomes 2 if that cell parses
				// as a number, and drops to 1 at the first non-number, where the scan stops; blank
				// cells never change it.
				int columnType = 0;

				int scanStart = firstRow;
				int scanEnd = lastRow;
				// Cleared by any parsed number outside the window; numbers after a text cell are
				// never examined because the scan has already stopped.
				bool allDates = true;
				for (int r = scanStart; r <= scanEnd; r++)
				{
					object cell = Ae5vQJ6z[r][c];
					int cellType = 0;

					if (cell != null && !string.IsNullOrEmpty(cell.ToString()))
					{
						cellType = 1;

						double number = 0;
						// Any text double.TryParse accepts counts as a number, including numbers
						// held as strings.
						bool isNumber = double.TryParse(cell.ToString(), out number);

						if (isNumber)
						{
							cellType = 2;

							if (number < minDate || number > maxDate)
								allDates = false;
						}


						if (columnType == 0)
						{
							if (cellType == 2)
							{ columnType = 2; }
							else if (cellType == 3)
							{ columnType = 3; }
							else
							{
								columnType = 1;
								break;
							}
						}
						else if (columnType == 2)
						{
							if (cellType != 2)
							{
								columnType = 1;
								break;
							}
						}
						else if (columnType == 3)
						{
							if (cellType != 3)
							{
								columnType = 1;
								break;
							}
						}
						else if (columnType == 1)
						{
							break;
						}
					}
				}

				// Promotion needs every non-empty cell to be numeric and inside the window; a
				// column with no values keeps type 0 and gets no data array.
				if (allDates && columnType == 2)
				{
					columnType = 3;
				}


				// Arrays are sized to the larger of this range's rows and the current row count,
				// so every column shares one length. A longer range also extends the existing
				// columns and raises the count for columns added later.
				int startRow = firstRow;
				int rowCount = 1 + lastRow - startRow;
				// E.g. with 10 existing rows, a 4-row range gives arrays of 10 with indexes 4-9
				// null, while a 12-row range first resizes the existing columns to 12.
				if (Ae2xw3gb > 0)
				{
					if (rowCount < Ae2xw3gb)
						rowCount = Ae2xw3gb;
					else if (rowCount > Ae2xw3gb && columnType > 0)
						ExtendColumns(rowCount);
				}

				// Cell r is stored at r - startRow, so the first data row is index 0 and any
				// padding rows at the end stay null.
				if (columnType == 1)
				{
					string[] strings = new string[rowCount];
					for (int r = startRow; r <= lastRow; r++)
					{
						strings[r - startRow] = Ae5vQJ6z[r][c]?.ToString();
					}

					// Dictionary.Add throws on a duplicate key, so columnIndex must be free in
					// each store; it starts at the header count and rises only when a column is
					// registered.
					Aex1xZK.Add(columnIndex, strings);
					if (strings.Length > Ae2xw3gb)
						Ae2xw3gb = strings.Length;
				}
				else if (columnType == 2)
				{
					double?[] numbers = new double?[rowCount];
					for (int r = startRow; r <= lastRow; r++)
					{
						object value = Ae5vQJ6z[r][c];

						// Conversion of each cell, blank ones included, is left to aeCore.AekqwW.
						numbers[r - startRow] = aeCore.AekqwW(value);
					}

					AeJ6bzg.Add(columnIndex, numbers);
					if (numbers.Length > Ae2xw3gb)
						Ae2xw3gb = numbers.Length;
				}
				else if (columnType == 3)
				{
					DateTime?[] dates = new DateTime?[rowCount];
					for (int r = startRow; r <= lastRow; r++)
					{
						object value = Ae5vQJ6z[r][c];
						if (value != null && !string.IsNullOrEmpty(value.ToString()))
						{
							double oaDate = 0;
							// Every non-empty cell here already parsed as a number during the
							// scan, so each becomes DateTime.FromOADate of that number; blank
							// cells stay null.
							bool isDate = double.TryParse(value.ToString(), out oaDate);
							if (isDate)
							{
								dates[r - startRow] = DateTime.FromOADate(oaDate);
							}
						}
					}

					Ae6xj8wV.Add(columnIndex, dates);
					if (dates.Length > Ae2xw3gb)
						Ae2xw3gb = dates.Length;
				}


				object header = Ae5vQJ6z[0][c];
				// A column with no values is kept only when headers are used and its header cell
				// is not null; otherwise it is dropped without using an index.
				if (columnType > 0 || (AeK6zX1j && header != null))
				{
					Ae3xzj4x.Add(columnIndex, columnType);
					// Without headers the name is aeCore.g[834] followed by a letter code for the
					// position; firstColumn is always 0 here, so the IndexToLetters branch is
					// taken.
					if (AeK6zX1j)
					{
						if (header != null && !string.IsNullOrEmpty(header.ToString()))
						{
							string headerText = header.ToString();
							// A DateTime header is formatted as yyyy-MM-dd, other headers use
							// ToString, and every header is trimmed.
							if (header.GetType() == typeof(DateTime))
							{
								DateTime headerDate = (DateTime)header;
								headerText = headerDate.ToString("yyyy-MM-dd");
							}
							Aejk8zw.Add(columnIndex, headerText.Trim());
						}
						else
							Aejk8zw.Add(columnIndex, string.Empty);
					}
					else if (firstColumn == 1)
						Aejk8zw.Add(columnIndex, aeCore.g[834] + aeCore.AejVkW(c));
					else
						Aejk8zw.Add(columnIndex, aeCore.g[834] + aeCore.IndexToLetters(c));

					columnIndex++;
				}
			}
		}

		/// <summary>
		/// Same loading as AejZb for a two-dimensional array, using its lower bounds, so 1-based
		/// arrays work too. Unlike AejZb, every column is registered, including ones with type 0
		/// and no header.
		/// </summary>
		public void Ae2q0jv(object[,] Ae5vQJ6z, bool AeK6zX1j)
		{
			double minDate = DateTime.Today.AddYears(-10).ToOADate();
			double maxDate = DateTime.Today.AddYears(1).ToOADate();

			int columnIndex = Aejk8zw.Count;

			int firstRow = Ae5vQJ6z.GetLowerBound(0);
			int lastRow = Ae5vQJ6z.GetUpperBound(0);
			if (AeK6zX1j)
				firstRow++;

			int firstColumn = Ae5vQJ6z.GetLowerBound(1);
			int lastColumn = Ae5vQJ6z.GetUpperBound(1);

			int lastUsedRow = lastRow;

			for (int r = lastRow; r > firstRow; r--)
			{
				bool hasValue = false;
				for (int c = firstColumn; c <= lastColumn; c++)
				{
					if (!string.IsNullOrEmpty(Ae5vQJ6z[r, c]?.ToString()))
					{
						hasValue = true;
						break;
					}
				}
				if (hasValue)
				{
					lastUsedRow = r;
					break;
				}
			}

			lastRow = lastUsedRow;


			for (int c = firstColumn; c <= lastColumn; c++)
			{
				int columnType = 0;

				int scanStart = firstRow;
				int scanEnd = lastRow;
				bool allDates = true;
				for (int r = scanStart; r <= scanEnd; r++)
				{
					object cell = Ae5vQJ6z[r, c];
					int cellType = 0;

					if (!string.IsNullOrEmpty(cell?.ToString()))
					{
						cellType = 1;

						double number = 0;
						bool isNumber = double.TryParse(cell.ToString(), out number);

						if (isNumber)
						{
							cellType = 2;

							if (number < minDate || number > maxDate)
								allDates = false;
						}


						if (columnType == 0)
						{
							if (cellType == 2)
							{ columnType = 2; }
							else if (cellType == 3)
							{ columnType = 3; }
							else
							{
								columnType = 1;
								break;
							}
						}
						else if (columnType == 2)
						{
							if (cellType != 2)
							{
								columnType = 1;
								break;
							}
						}
						else if (columnType == 3)
						{
							if (cellType != 3)
							{
								columnType = 1;
								break;
							}
						}
						else if (columnType == 1)
						{
							break;
						}
					}
				}

				if (allDates && columnType == 2)
				{
					columnType = 3;
				}


				int startRow = firstRow;
				int rowCount = 1 + lastRow - startRow;
				if (Ae2xw3gb > 0)
				{
					if (rowCount < Ae2xw3gb)
						rowCount = Ae2xw3gb;
					else if (rowCount > Ae2xw3gb && columnType > 0)
						ExtendColumns(rowCount);
				}

				if (columnType == 1)
				{
					string[] strings = new string[rowCount];
					for (int r = startRow; r <= lastRow; r++)
					{
						strings[r - startRow] = Ae5vQJ6z[r, c]?.ToString();
					}

					Aex1xZK.Add(columnIndex, strings);
					if (strings.Length > Ae2xw3gb)
						Ae2xw3gb = strings.Length;
				}
				else if (columnType == 2)
				{
					double?[] numbers = new double?[rowCount];
					for (int r = startRow; r <= lastRow; r++)
					{
						object value = Ae5vQJ6z[r, c];

						numbers[r - startRow] = aeCore.AekqwW(value);
					}

					AeJ6bzg.Add(columnIndex, numbers);
					if (numbers.Length > Ae2xw3gb)
						Ae2xw3gb = numbers.Length;
				}
				else if (columnType == 3)
				{
					DateTime?[] dates = new DateTime?[rowCount];
					for (int r = startRow; r <= lastRow; r++)
					{
						object value = Ae5vQJ6z[r, c];
						if (value != null && !string.IsNullOrEmpty(value.ToString()))
						{
							double oaDate = 0;
							bool isDate = double.TryParse(value.ToString(), out oaDate);
							if (isDate)
							{
								dates[r - startRow] = DateTime.FromOADate(oaDate);
							}
						}
					}

					Ae6xj8wV.Add(columnIndex, dates);
					if (dates.Length > Ae2xw3gb)
						Ae2xw3gb = dates.Length;
				}


				// The header is always read from the array's first row but is used only when
				// AeK6zX1j is set.
				object header = Ae5vQJ6z[Ae5vQJ6z.GetLowerBound(0), c];
				Ae3xzj4x.Add(columnIndex, columnType);
				// Without headers, 1-based arrays get names from aeCore.AejVkW and 0-based ones
				// from IndexToLetters.
				if (AeK6zX1j)
				{
					if (header != null && !string.IsNullOrEmpty(header.ToString()))
					{
						string headerText = header.ToString();
						if (header.GetType() == typeof(DateTime))
						{
							DateTime headerDate = (DateTime)header;
							headerText = headerDate.ToString("yyyy-MM-dd");
						}
						Aejk8zw.Add(columnIndex, headerText.Trim());
					}
					else
						Aejk8zw.Add(columnIndex, string.Empty);
				}
				else if (firstColumn == 1)
					Aejk8zw.Add(columnIndex, aeCore.g[834] + aeCore.AejVkW(c));
				else
					Aejk8zw.Add(columnIndex, aeCore.g[834] + aeCore.IndexToLetters(c));

				columnIndex++;
			}
		}

		/// <summary>
		/// Returns a new table holding this table's rows followed by the data rows of a grid whose
		/// first row is headers, and this table keeps its own arrays. When the grid has only its
		/// header row, this table itself is returned.
		/// </summary>
		public aeTable AeJ0k7vQ(object[,] Ae5vQJ6z)
		{
			aeTable result = new aeTable();

			int firstRow = Ae5vQJ6z.GetLowerBound(0);
			int lastRow = Ae5vQJ6z.GetUpperBound(0);
			int firstColumn = Ae5vQJ6z.GetLowerBound(1);
			int lastColumn = Ae5vQJ6z.GetUpperBound(1);

			// The header row is not data, so a 3-row grid adds 2 rows.
			int addedRows = lastRow - firstRow;
			if (addedRows == 0)
				return this;

			// E.g. 3 existing rows plus 2 added give 5, with existing values at 0-2 and new ones
			// at 3-4.
			int totalRows = Ae2xw3gb + addedRows;
			int columnCount = Aejk8zw.Count;

			// Copies each existing column into result in the same order, so match indexes found
			// against this table also address result; columns the grid lacks keep null in the
			// added rows.
			for (int c = 0; c < columnCount; c++)
			{
				if (Ae3xzj4x[c] == 1)
				{
					string[] sourceStrings = Aex1xZK[c];
					string[] strings = new string[totalRows];
					for (int row = 0; row < Ae2xw3gb; row++)
					{
						strings[row] = sourceStrings[row];
					}
					result.addColumn(strings, Aejk8zw[c]);
				}
				else if (Ae3xzj4x[c] == 2)
				{
					double?[] sourceNumbers = AeJ6bzg[c];

					double?[] numbers = new double?[totalRows];
					for (int row = 0; row < Ae2xw3gb; row++)
					{
						numbers[row] = sourceNumbers[row];
					}
					result.addColumn(numbers, Aejk8zw[c]);
				}
				else if (Ae3xzj4x[c] == 3)
				{
					DateTime?[] sourceDates = Ae6xj8wV[c];

					DateTime?[] dates = new DateTime?[totalRows];
					for (int row = 0; row < Ae2xw3gb; row++)
					{
						dates[row] = sourceDates[row];
					}
					result.addColumn(dates, Aejk8zw[c]);
				}
				else
				{
					// Type 0 columns carry no array and are passed to result.Aej1wqy by name only.
					result.Aej1wqy(Aejk8zw[c]);
				}
			}


			int dataStart = firstRow + 1;

			for (int c = firstColumn; c <= lastColumn; c++)
			{
				// Incoming name is the header cell text, or g[834] plus a letter code when the
				// header is blank.
				string name = aeCore.g[280];

				object value = Ae5vQJ6z[firstRow, c];
				if (value != null && !string.IsNullOrEmpty(value.ToString()))
					name = value.ToString();
				else
				if (firstColumn == 1)
					name = aeCore.g[834] + aeCore.AejVkW(c);
				else
					name = aeCore.g[834] + aeCore.IndexToLetters(c);

				// The type here comes from each cell's runtime type, not from parsing: strings and
				// bools are text, DateTime is a date, and any other non-empty value is a number.
				int columnType = 0;

				int scanStart = firstRow + 1;
				int scanEnd = lastRow;

				// Only rows up to index Aex3gV are examined; later cells are still written with
				// the type decided from the rows seen.
				if (scanEnd > Aex3gV)
					scanEnd = Aex3gV;

				for (int r = scanStart; r <= scanEnd; r++)
				{
					object cell = Ae5vQJ6z[r, c];
					int cellType = 0;

					if (cell != null && !string.IsNullOrEmpty(cell.ToString()))
					{
						cellType = 2;

						if (cell.GetType() == typeof(string))
							cellType = 1;
						else
						if (cell.GetType() == typeof(bool))
							cellType = 1;
						else
						if (cell.GetType() == typeof(DateTime))
							cellType = 3;
					}

					if (cellType != 0)
					{
						switch (columnType)
						{
							case 0:
								if (cellType == 2)
								{ columnType = 2; }
								else if (cellType == 3)
								{ columnType = 3; }
								else
								{
									columnType = 1;
								}
								break;

							case 2:
								if (cellType != 2)
								{
									columnType = 1;
								}
								break;

							case 3:
								if (cellType != 3)
								{
									columnType = 1;
								}
								break;

							case 1:
								break;
						}
					}

					if (columnType == 1)
						break;
				}

				int match = -1;

				int existingCount = Aejk8zw.Count;

				// Looks for an existing column with the same name; with duplicate names the first
				// wins. Matching types append directly, otherwise the column in result is
				// converted first.
				for (int r = 0; r < existingCount; r++)
				{
					if (name == Aejk8zw[r])
					{
						// column exists in source
						// check type is same

						if (columnType == Ae3xzj4x[r])
						{
							match = r;
							break;
						}
						else
						{
							// if source has a type, force to string
							if (Ae3xzj4x[r] > 0)
							{
								columnType = 1;

								// A typed column of another type is turned into text with
								// result.AejvQq and stored back with Ae4jGV6k, and the incoming
								// cells are then written as text.
								string[] converted = result.AejvQq(r);
								result.Ae4jGV6k(r, converted, name);
								match = r;
								break;
							}
							// this is string, and source is not, force to string
							else
							if (columnType == 1)
							{
								// An existing type 0 column holds no values, so it is replaced by
								// an empty array of the incoming type.
								string[] strings = new string[totalRows];
								result.Ae4jGV6k(r, strings, name);

								match = r;
								break;
							}
							else
							// this is numeric, and source is not, force to null
							if (columnType == 2)
							{
								double?[] numbers = new double?[totalRows];
								result.Ae4jGV6k(r, numbers, name);

								match = r;
								break;
							}
							else
							// otherwise force to date
							if (columnType == 3)
							{
								DateTime?[] dates = new DateTime?[totalRows];
								result.Ae4jGV6k(r, dates, name);

								match = r;
								break;
							}
						}
					}
				}

				// With no name match a new column is added at the end of result; an incoming type
				// 0 column is not added.
				if (match == -1)
				{
					if (columnType == 1)
					{
						string[] strings = new string[totalRows];

						for (int r = dataStart; r <= lastRow; r++)
						{
							value = Ae5vQJ6z[r, c];
							// Grid row dataStart maps to index Ae2xw3gb, right after the copied
							// rows.
							strings[r - dataStart + Ae2xw3gb] = ToString(value);
						}

						result.addColumn(strings, name);
					}
					else if (columnType == 2)
					{
						double?[] numbers = new double?[totalRows];

						for (int r = dataStart; r <= lastRow; r++)
						{
							value = Ae5vQJ6z[r, c];
							numbers[r - dataStart + Ae2xw3gb] = Ae3jzjX(value);
						}
						result.addColumn(numbers, name);
					}
					else if (columnType == 3)
					{
						DateTime?[] dates = new DateTime?[totalRows];
						for (int r = dataStart; r <= lastRow; r++)
						{
							value = Ae5vQJ6z[r, c];
							dates[r - dataStart + Ae2xw3gb] = AevzY7x(value);
						}
						result.addColumn(dates, name);
					}
				}
				else
				{
					if (columnType == 1)
					{
						// Writes into the array result holds for the matched index, which must be
						// the store for columnType after any conversion above.
						string[] strings = result.Aex1xZK[match];
						for (int r = dataStart; r <= lastRow; r++)
						{
							value = Ae5vQJ6z[r, c];
							strings[r - dataStart + Ae2xw3gb] = ToString(value);
						}
					}
					else if (columnType == 2)
					{
						double?[] numbers = result.AeJ6bzg[match];
						for (int r = dataStart; r <= lastRow; r++)
						{
							value = Ae5vQJ6z[r, c];
							numbers[r - dataStart + Ae2xw3gb] = Ae3jzjX(value);
						}
					}
					else if (columnType == 3)
					{
						DateTime?[] dates = result.Ae6xj8wV[match];
						for (int r = dataStart; r <= lastRow; r++)
						{
							value = Ae5vQJ6z[r, c];
							dates[r - dataStart + Ae2xw3gb] = AevzY7x(value);
						}
					}
				}
			}

			return result;
		}

		/// <summary>
		/// Same append as AeJ0k7vQ but from another table: rows of AeXyW7b follow this table's rows
		/// in a new table, and type codes come from AeXyW7b. Returns this table itself when AeXyW7b
		/// has no rows.
		/// </summary>
		public aeTable Ae2jk7vJ(aeTable AeXyW7b)
		{
			aeTable result = new aeTable();

			int addedRows = AeXyW7b.Ae2xw3gb;

			if (addedRows == 0)
				return this;

			int totalRows = Ae2xw3gb + addedRows;
			int columnCount = Aejk8zw.Count;

			for (int c = 0; c < columnCount; c++)
			{
				if (Ae3xzj4x[c] == 1)
				{
					string[] sourceStrings = Aex1xZK[c];
					string[] strings = new string[totalRows];
					for (int r = 0; r < Ae2xw3gb; r++)
					{
						strings[r] = sourceStrings[r];
					}
					result.addColumn(strings, Aejk8zw[c]);
				}
				else if (Ae3xzj4x[c] == 2)
				{
					double?[] sourceNumbers = AeJ6bzg[c];

					double?[] numbers = new double?[totalRows];
					for (int r = 0; r < Ae2xw3gb; r++)
					{
						numbers[r] = sourceNumbers[r];
					}
					result.addColumn(numbers, Aejk8zw[c]);
				}
				else if (Ae3xzj4x[c] == 3)
				{
					DateTime?[] sourceDates = Ae6xj8wV[c];

					DateTime?[] dates = new DateTime?[totalRows];
					for (int r = 0; r < Ae2xw3gb; r++)
					{
						dates[r] = sourceDates[r];
					}
					result.addColumn(dates, Aejk8zw[c]);
				}
				else
				{
					result.Aej1wqy(Aejk8zw[c]);
				}
			}


			int otherCount = AeXyW7b.Aejk8zw.Count;

			for (int otherColumn = 0; otherColumn < otherCount; otherColumn++)
			{
				string name = AeXyW7b.Aejk8zw[otherColumn];
				int columnType = AeXyW7b.Ae3xzj4x[otherColumn];

				int match = -1;

				int existingCount = Aejk8zw.Count;

				for (int r = 0; r < existingCount; r++)
				{
					if (name == Aejk8zw[r])
					{
						// column exists in source
						// check type is same

						if (columnType == Ae3xzj4x[r])
						{
							match = r;
							break;
						}
						else
						{
							// if source has a type, force to string
							if (Ae3xzj4x[r] > 0)
							{
								columnType = 1;

								string[] converted = result.AejvQq(r);
								result.Ae4jGV6k(r, converted, name);
								// On a conflict both sides become text, so the column of AeXyW7b
								// is converted too, changing the table passed in.
								string[] otherConverted = AeXyW7b.AejvQq(otherColumn);
								AeXyW7b.Ae4jGV6k(otherColumn, otherConverted, name);

								match = r;
								break;
							}
							// this is string, and source is not, force to string
							else
							if (columnType == 1)
							{
								string[] strings = new string[totalRows];
								result.Ae4jGV6k(r, strings, name);

								match = r;
								break;
							}
							else
							// this is numeric, and source is not, force to null
							if (columnType == 2)
							{
								double?[] numbers = new double?[totalRows];
								result.Ae4jGV6k(r, numbers, name);

								match = r;

								break;
							}
							else
							// otherwise force to date
							if (columnType == 3)
							{
								DateTime?[] dates = new DateTime?[totalRows];
								result.Ae4jGV6k(r, dates, name);

								match = r;
								break;
							}
						}
					}
				}

				// column doesn't exist

				if (match == -1)
				{
					// Unmatched columns are added at the end of result with this table's rows left
					// null; type 0 columns are added by name only.
					if (columnType == 1)
					{
						string[] strings = new string[totalRows];
						// Row i of AeXyW7b lands at index Ae2xw3gb + i.
						for (int row = 0; row < addedRows; row++)
						{
							strings[row + Ae2xw3gb] = AeXyW7b.Aex1xZK[otherColumn][row];
						}
						result.addColumn(strings, name);
					}
					else if (columnType == 2)
					{
						double?[] numbers = new double?[totalRows];
						for (int row = 0; row < addedRows; row++)
						{
							numbers[row + Ae2xw3gb] = AeXyW7b.AeJ6bzg[otherColumn][row];
						}
						result.addColumn(numbers, name);
					}
					else if (columnType == 3)
					{
						DateTime?[] dates = new DateTime?[totalRows];
						for (int row = 0; row < addedRows; row++)
						{
							dates[row + Ae2xw3gb] = AeXyW7b.Ae6xj8wV[otherColumn][row];
						}
						result.addColumn(dates, name);
					}
					else
						result.Aej1wqy(name);
				}
				else
				{
					if (columnType == 1)
					{
						string[] strings = result.Aex1xZK[match];
						for (int row = 0; row < addedRows; row++)
						{
							strings[row + Ae2xw3gb] = AeXyW7b.Aex1xZK[otherColumn][row];
						}
					}
					else if (columnType == 2)
					{
						double?[] numbers = result.AeJ6bzg[match];
						for (int row = 0; row < addedRows; row++)
						{
							numbers[row + Ae2xw3gb] = AeXyW7b.AeJ6bzg[otherColumn][row];
						}
					}
					else if (columnType == 3)
					{
						DateTime?[] dates = result.Ae6xj8wV[match];
						for (int row = 0; row < addedRows; row++)
						{
							dates[row + Ae2xw3gb] = AeXyW7b.Ae6xj8wV[otherColumn][row];
						}
					}
				}
			}

			return result;
		}

		/// <summary>
		/// Splits one line on the delimiter aeCore.g[150], which may be several characters.
		/// Delimiters inside double quotes are ignored, a quoted field is unwrapped with doubled
		/// quotes reduced to one, and an empty field gives null; writing &lt;d&gt; for the
		/// delimiter, a&lt;d&gt;&lt;d&gt;"x""y" gives a, null and x"y.
		/// </summary>
		public List<string> AeXj9q4z(string Ae7vk3k9k)
		{
			char quote = '\"';
			string quoteText = "\"";
			char[] delimiter = aeCore.g[150].ToCharArray();
			int delimiterLength = delimiter.Length;

			List<string> fields = new List<string>();
			if (string.IsNullOrEmpty(Ae7vk3k9k))
				return fields;

			char[] chars = Ae7vk3k9k.ToCharArray();
			int length = chars.Length;
			int fieldStart = 0;
			int fieldCount = 0;
			bool inQuotes = false;
			for (int c = 0; c < length; c++)
			{
				// Each quote flips the state, so an escaped pair flips it twice and leaves it
				// unchanged.
				if (chars[c] == quote)
					inQuotes = !inQuotes;
				int d = 0;
				while (!inQuotes && d < delimiterLength && chars[c + d] == delimiter[d])
				{
					d++;
					if (d == delimiterLength)
					{
						// at delim
						if (c > fieldStart)
						{
							// Quotes are stripped only when the field both starts and ends with
							// one; otherwise the text is kept as written.
							if (chars[fieldStart] == quote && chars[c - 1] == quote)
							{
								string field = new string(chars, fieldStart + 1, c - fieldStart - 2).Replace(quoteText + quoteText, quoteText);
								fields.Add(field);
							}
							else
								fields.Add(new string(chars, fieldStart, c - fieldStart));
						}
						else
							fields.Add(null);

						fieldCount++;
						// Moves c onto the delimiter's last character; the loop increment then
						// starts the next field right after it.
						c = c + delimiterLength - 1;
						fieldStart = c + 1;
					}
				}

				// if at end
				if (c + 1 >= length)
				{
					// The last character closes the final field: an unclosed quote keeps the rest
					// raw, quote included, and a line ending in a delimiter adds a trailing null,
					// so a<d> gives a and null.
					if (inQuotes)
					{
						fields.Add(new string(chars, fieldStart, length - fieldStart));
					}
					else
					{
						if (fieldStart >= length)
						{
							fields.Add(null);
						}
						else if (chars[fieldStart] == quote
							&& chars[length - 1] == quote)
						{
							string field = new string(chars, fieldStart + 1, length - fieldStart - 2)
								.Replace(quoteText + quoteText, quoteText);
							fields.Add(field);
						}
						else
							fields.Add(new string(chars, fieldStart, length - fieldStart));
					}
				}
			}

			return fields;
		}

		/// <summary>
		/// Rebuilds the table from delimited lines. Line 0 holds the headers. Fewer than 2 lines,
		/// or a null or empty first line, leaves the table cleared. Empty lines are removed from the
		/// caller's list in place.
		/// </summary>
		public void Ae6q6jB(List<string> Ae5vQJ6z, List<int> AeJKy0q)
		{
			Clear();

			if (Ae5vQJ6z == null || Ae5vQJ6z.Count < 2 || string.IsNullOrEmpty(Ae5vQJ6z[0]))
				return;

			int line;
			// Walks backward so RemoveAt does not shift lines still to be checked; the count check
			// ran earlier, so only the header may remain, giving zero data rows.
			for (line = Ae5vQJ6z.Count - 1; line >= 0; line--)
				if (string.IsNullOrEmpty(Ae5vQJ6z[line]))
					Ae5vQJ6z.RemoveAt(line);

			List<string> headers = AeXj9q4z(Ae5vQJ6z[0]);
			if (headers.Count < 1)
				return;

			// Header fields become columns 0 to n-1; an empty header field stays a null name.
			for (int c = 0; c < headers.Count; c++)
				Aejk8zw.Add(c, headers[c]);

			Ae2xw3gb = Ae5vQJ6z.Count - 1;

			// Headers found in these aeCore lists fix the type whatever AeJKy0q says: the first
			// two lists give dates and the third numbers.
			string[] dateHeaders = new string[] { aeCore.g[835], aeCore.g[345], aeCore.g[836] };
			string[] otherDateHeaders = new string[] { aeCore.g[347] };
			string[] numberHeaders = new string[]{
				aeCore.g[349],
				aeCore.g[837],
				aeCore.g[838],
				aeCore.g[839],
				aeCore.g[840],
				aeCore.g[280] + aeCore.g[841],
				aeCore.g[842],
				aeCore.g[843],
				aeCore.g[844],
				aeCore.g[845],
				aeCore.g[846],
				aeCore.g[847],
				aeCore.g[848]
			};

			int columnCount = Aejk8zw.Count;

			for (int c = 0; c < columnCount; c++)
			{
				string header = Aejk8zw[c];

				// Other columns take their type from AeJKy0q by position; columns beyond its
				// length are text.
				int columnType = 1;
				if (dateHeaders.Contains(header))
					columnType = 3;
				else if (otherDateHeaders.Contains(header))
					columnType = 3;
				else if (numberHeaders.Contains(header))
					columnType = 2;
				else if (c < AeJKy0q.Count)
					columnType = AeJKy0q[c];

				Ae3xzj4x.Add(c, columnType);

				// Type 12 also gets a numeric array and other codes get none; the fill loop below
				// writes only types 1, 2 and 3.
				if (columnType == 1)
					Aex1xZK.Add(c, new string[Ae2xw3gb]);
				else
				if (columnType == 2 || columnType == 12)
					AeJ6bzg.Add(c, new double?[Ae2xw3gb]);
				else
				if (columnType == 3)
					Ae6xj8wV.Add(c, new DateTime?[Ae2xw3gb]);
			}


			for (int r = 0; r < Ae2xw3gb; r++)
			{
				List<string> fields = AeXj9q4z(Ae5vQJ6z[r + 1]);

				for (int c = 0; c < columnCount; c++)
				{
					// Lines with fewer fields leave nulls in the missing columns, and extra fields
					// are ignored.
					if (fields.Count > c)
					{
						if (Ae3xzj4x[c] == 1)
						{
							Aex1xZK[c][r] = fields[c];
						}
						else if (Ae3xzj4x[c] == 2)
						{
							string text = fields[c];

							// A number ending in aeCore.g[849] loses that last character and is
							// divided by 100, so text read as 12.5 with that suffix is stored as
							// 0.125.
							if (text != null && text.EndsWith(aeCore.g[849]))
							{
								AeJ6bzg[c][r] = Ae3jzjX(text.Substring(0, text.Length - 1)) / 100.0;
							}
							else
								AeJ6bzg[c][r] = Ae3jzjX(text);
						}
						else if (Ae3xzj4x[c] == 3)
						{
							string text = fields[c];
							// Date text is parsed with format aeCore.g[793], and only when it
							// contains aeCore.g[850]; other text leaves the cell null.
							if (text != null && text.Contains(aeCore.g[850]))
								Ae6xj8wV[c][r] = AevzY7x(text, aeCore.g[793]);
						}
					}
				}
			}
		}

		/// <summary>
		/// Lists Aexyjg(i) for i from 0 to AexXk9w - 1 as one column when AekQw8g is set, or as one
		/// row otherwise; a count of 0 gives a 1x1 array holding null.
		/// </summary>
		public object[,] Aeqb6xV(bool AekQw8g, int AexXk9w)
		{
			// Blank
			if (AexXk9w == 0)
			{
				return new object[1, 1];
			}

			// Vertical
			else if (AekQw8g)
			{
				object[,] vertical = new object[AexXk9w, 1];
				for (int r = 0; r < AexXk9w; r++)
					vertical[r, 0] = Aexyjg(r);
				return vertical;
			}

			// Horizontal
			else
			{

				object[,] horizontal = new object[1, AexXk9w];
				for (int c = 0; c < AexXk9w; c++)
					horizontal[0, c] = Aexyjg(c);
				return horizontal;
			}
		}

		/// <summary>
		/// Uses the anchor aeCore.g[268] and an empty list with the full overload.
		/// </summary>
		public object[,] AeqxqY(bool AeK6zX1j, bool Aex0vK6z)
		{
			return AeqxqY(AeK6zX1j, Aex0vK6z, aeCore.g[268], new List<int>());
		}
		/// <summary>
		/// Writes the table as an object grid. AeK6zX1j adds a header row; when Aex0vK6z is false,
		/// an extra top row holds aeCore.g[853], rows and columns are capped at 50, and a cut adds
		/// a last row holding aeCore.g[852].
		/// </summary>
		public object[,] AeqxqY(bool AeK6zX1j, bool Aex0vK6z, string Ae5xvbg, List<int> Aejx9qw)
		{
			int rowCount = Ae2xw3gb;
			int columnCount = Aejk8zw.Count;
			int truncated = 0;
			int headerRows = 0;

			if (AeK6zX1j)
			{
				headerRows = 1;
			}

			if (!Aex0vK6z)
			{
				headerRows++;

				if (rowCount > 50)
				{
					rowCount = 50;
					truncated = 1;
				}
				if (columnCount > 50)
				{
					columnCount = 50;
					truncated = 1;
				}
			}


			// E.g. 120 rows and 60 columns with headers and Aex0vK6z false give headerRows 2 and a
			// 53 by 50 grid: g[853] at row 0, headers at row 1, data at rows 2-51 and g[852] at
			// row 52.
			object[,] result = new object[rowCount + headerRows + truncated, columnCount];

			for (int c = 0; c < columnCount; c++)
			{
				// Headers go in the last header row, prefixed with an apostrophe.
				if (AeK6zX1j)
					result[headerRows - 1, c] = '\'' + Aexyjg(c)?.ToString();

				int columnType = Ae3xzj4x[c];

				if (columnType == 1)
				{
					// Null text cells stay null; number and date cells are copied as they are,
					// nulls included.
					if (Aex1xZK.TryGetValue(c, out string[] strings))
					{
						for (int r = 0; r < rowCount; r++)
							if (strings[r] != null) result[r + headerRows, c] = strings[r];
					}
				}
				else
				if (columnType == 2)
				{
					if (AeJ6bzg.TryGetValue(c, out double?[] numbers))
					{
						for (int r = 0; r < rowCount; ++r)
							result[r + headerRows, c] = numbers[r];
					}
				}
				else if (columnType == 3)
				{
					if (Ae6xj8wV.TryGetValue(c, out DateTime?[] dates))
					{
						for (int r = 0; r < rowCount; ++r)
							result[r + headerRows, c] = dates[r];
					}
				}
				else if (columnType == 10)
				{
					// Type 10 columns hold a formula template in AeJ5kqX. The anchor address
					// Ae5xvbg is split into letters and digits for the column and row offset of
					// the grid's top-left cell; an anchor without digits makes Convert.ToInt32
					// throw.
					string anchorColumn = string.Empty;
					string anchorRow = string.Empty;

					if (string.IsNullOrEmpty(Ae5xvbg))
						Ae5xvbg = aeCore.g[268];

					foreach (char ch in Ae5xvbg)
						if (char.IsLetter(ch))
							anchorColumn += ch;
						else if (char.IsDigit(ch))
							anchorRow += ch;

					int columnOffset = aeCore.Ae4j7y0j4j(anchorColumn);
					// E.g. anchor row 3 gives rowOffset 2, so with one header row data row 0 is
					// numbered 0 + 1 + 2 + 1 = 4, just under the header at row 3.
					int rowOffset = Convert.ToInt32(anchorRow) - 1;

					string formula = null;
					if (AeJ5kqX.TryGetValue(c, out formula))
					{
						// Each pass resolves the first bracketed reference and replaces every copy
						// of it with a letter code followed by the marker ᴁ, which later becomes
						// the row number.
						while (formula.Contains('[') && formula.Contains(']'))
						{
							int open = formula.IndexOf('[');
							int close = formula.IndexOf(']');
							if (close > open + 1)
							{
								string letters = null;
								string reference = formula.Substring(open + 1, close - open - 1) ?? string.Empty;
								// An @ reference gives a column position as letters, shifted by
								// the anchor column; positions at or past this column's own index
								// move one further right.
								if (reference.StartsWith('@'))
								{
									letters = reference.Substring(1);
									int index = aeCore.Ae4j7y0j4j(letters)
										+ columnOffset;
									if (!(index < c + columnOffset))
										index++;
									letters = aeCore.IndexToLetters(index);
								}
								else
								{
									// Other references are header names; if several columns share
									// a name, the last one is used.
									for (int i = 0; i < Aejk8zw.Count; i++)
										if (Aejk8zw[i].Equals(reference))
											letters = aeCore.IndexToLetters(i + columnOffset);
								}

								// An unknown reference, an empty [] or a ] before the first [
								// stops the loop with brackets left in, and the check below then
								// writes nothing, so the column stays null.
								if (string.IsNullOrEmpty(letters))
								{
									break;
								}
								else
									formula = formula.Replace('[' + $"{reference}" + ']', $"{letters}" + 'ᴁ');
							}
							else
								break;
						}

						if (!formula.Contains('[') && !formula.Contains(']'))
						{
							// Each row gets its own copy with the marker replaced by its sheet row
							// number.
							for (int r = 0; r < rowCount; ++r)
								result[r + headerRows, c] = formula.Replace("ᴁ", $"{r + headerRows + rowOffset + 1}");
						}
					}
				}
			}

			// With no columns the grid would have zero width and the writes to column 0 below
			// would throw, so it is rebuilt one column wide.
			if (columnCount == 0)
				result = new object[1 + headerRows + truncated, 1];

			if (truncated == 1)
				result[rowCount + headerRows + truncated - 1, 0] = aeCore.g[852];
			if (!Aex0vK6z)
				result[0, 0] = aeCore.g[853];

			return result;
		}

		/// <summary>
		/// Returns the text values of column Ae3vqgj at the row indexes in Aev7zbb, in list order;
		/// indexes at or past the row count are skipped and a negative one throws. Without a text
		/// array, one null is returned per in-range index, so the length is the same either way.
		/// </summary>
		public string[] AeQKvY(int Ae3vqgj, List<int> Aev7zbb)
		{
			if (Aex1xZK.ContainsKey(Ae3vqgj))
			{
				string[] values = Aex1xZK[Ae3vqgj];
				List<string> result = new List<string>();
				foreach (int index in Aev7zbb)
					if (index < Ae2xw3gb)
						result.Add(values[index]);
				return result.ToArray();
			}
			else
			{
				List<string> result = new List<string>();
				foreach (int index in Aev7zbb)
					if (index < Ae2xw3gb)
						result.Add(null);
				return result.ToArray();
			}
		}

		// Extends every column to the given number of rows; the added rows are null.
		private void ExtendColumns(int size)
		{
			// Keys are copied with ToList so each resized array can be stored back into its
			// dictionary while looping.
			foreach (int k in Aex1xZK.Keys.ToList())
			{ string[] strings = Aex1xZK[k]; Array.Resize(ref strings, size); Aex1xZK[k] = strings; }
			foreach (int k in AeJ6bzg.Keys.ToList())
			{ double?[] numbers = AeJ6bzg[k]; Array.Resize(ref numbers, size); AeJ6bzg[k] = numbers; }
			foreach (int k in Ae6xj8wV.Keys.ToList())
			{ DateTime?[] dates = Ae6xj8wV[k]; Array.Resize(ref dates, size); Ae6xj8wV[k] = dates; }
		}
	}
}
