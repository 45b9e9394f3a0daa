/*
 * Maintains aeTable's column store. Each column has a name in Aejk8zw and a type code in Ae3xzj4x
 * under the same integer key. Its values sit in the map for that code: Aex1xZK for strings (1),
 * AeJ6bzg for doubles (2), Ae6xj8wV for DateTimes (3) and AeJ5kqX for code 10. The loops here walk
 * keys 0 to Count - 1 of the name map, so inserting or deleting a column shifts the later keys to
 * keep that range without gaps. Replacing a column needs an array of exactly Ae2xw3gb rows, while
 * loading from a two-dimensional object array can leave older columns shorter until Ae5yJQ pads
 * every array to one length. A stacked copy of the table is then built from columns whose names
 * carry numeric suffixes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using System.Text;
namespace PririTia
{
    public partial class aeTable
    {
        /// <summary>This insert the column in the dataTable at the specified index, automatically change the other column index. </summary>
        /// Ae3vqgj == index ; Ae5vQJ6z == column; AeK1vYX == columnName 
        public void Aex6qvy(int Ae3vqgj, DateTime?[] Ae5vQJ6z, String AeK1vYX)
        {
            // Inserts a DateTime? column at key Ae3vqgj by first moving every column at or above
            // that key up by one. The walk runs from the last key downward, so each key is freed
            // before the next column is moved into it. Example with 3 columns and Ae3vqgj = 1: i =
            // 3 moves column 2 to key 3, i = 2 moves column 1 to key 2, then the new column takes
            // key 1.
            int columnCount = Aejk8zw.Count;//number of current columns
            for (int i = columnCount; i > Ae3vqgj; i--)
            {
                // The type code decides which value map moves along with the name and type. The
                // value is read from key i - 1 and added under i before i - 1 is removed.
                if (Ae3xzj4x[i - 1] == 1)
                {
                    Aex1xZK.Add(i, Aex1xZK[i - 1]);
                    Aex1xZK.Remove(i - 1);
                    Aejk8zw.Add(i, Aejk8zw[i - 1]);
                    Aejk8zw.Remove(i - 1);
                    // The type entry is removed before being re-added under i. Dictionary.Add
                    // throws on an existing key, and key i is free only because the previous
                    // iteration moved its occupant, or because it is the count on the first pass.
                    Ae3xzj4x.Remove(i - 1);
                    Ae3xzj4x.Add(i, 1);
                }
                else if (Ae3xzj4x[i - 1] == 2)
                {
                    AeJ6bzg.Add(i, AeJ6bzg[i - 1]);
                    AeJ6bzg.Remove(i - 1);
                    Aejk8zw.Add(i, Aejk8zw[i - 1]);
                    Aejk8zw.Remove(i - 1);
                    Ae3xzj4x.Remove(i - 1);
                    Ae3xzj4x.Add(i, 2);
                }
                else if (Ae3xzj4x[i - 1] == 3)
                {
                    Ae6xj8wV.Add(i, Ae6xj8wV[i - 1]);
                    Ae6xj8wV.Remove(i - 1);
                    Aejk8zw.Add(i, Aejk8zw[i - 1]);
                    Aejk8zw.Remove(i - 1);
                    Ae3xzj4x.Remove(i - 1);
                    Ae3xzj4x.Add(i, 3);
                }
                else if (Ae3xzj4x[i - 1] == 10)
                {
                    AeJ5kqX.Add(i, AeJ5kqX[i - 1]);
                    AeJ5kqX.Remove(i - 1);
                    Aejk8zw.Add(i, Aejk8zw[i - 1]);
                    Aejk8zw.Remove(i - 1);
                    Ae3xzj4x.Remove(i - 1);
                    Ae3xzj4x.Add(i, 10);
                }
                else
                {
                    // Any other type code has no value map here, so only the name and type move,
                    // and the type is written back as 0.
                    Aejk8zw.Add(i, Aejk8zw[i - 1]);
                    Aejk8zw.Remove(i - 1);
                    Ae3xzj4x.Remove(i - 1);
                    Ae3xzj4x.Add(i, 0);
                }
            }
            // Key Ae3vqgj is free at this point, either because the loop moved its occupant up or
            // because it equalled the column count. The new column is always registered as type 3.
            Ae6xj8wV.Add(Ae3vqgj, Ae5vQJ6z);
            Aejk8zw.Add(Ae3vqgj, AeK1vYX);
            Ae3xzj4x.Add(Ae3vqgj, 3);
        }
        /// <summary>Delete the column in the dataTable at the specified index, automatically change the other column index.</summary>
        /// Ae3vqgj == index
        public void Ae5x9j0jz(int Ae3vqgj)
        {
            // Removes the column at Ae3vqgj and moves every later column down one key; an index
            // outside 0..count-1 leaves the table unchanged. Example with 4 columns and index 1:
            // column 1's value entry is dropped, columns 2 and 3 move to keys 1 and 2, and the now
            // duplicated key 3 is removed from names and types at the end.
            int columnCount = Aejk8zw.Count;
            if (Ae3vqgj >= 0 && Ae3vqgj < columnCount)
            {
                for (int i = 0; i < columnCount; i++)
                {
                    if (i == Ae3vqgj)
                    {
                        // Only the value entry is dropped here. The name and type at this key are
                        // overwritten by the next column, or removed after the loop when the
                        // deleted column is the last.
                        if (Ae3xzj4x[i] == 1)
                        {
                            Aex1xZK.Remove(i);
                        }
                        else if (Ae3xzj4x[i] == 2)
                        {
                            AeJ6bzg.Remove(i);
                        }
                        else if (Ae3xzj4x[i] == 3)
                        {
                            Ae6xj8wV.Remove(i);
                        }
                        else if (Ae3xzj4x[i] == 10)
                        {
                            AeJ5kqX.Remove(i);
                        }
                    }
                    else if (i > Ae3vqgj)
                    {
                        if (Ae3xzj4x[i] == 1)
                        {
                            // Key i - 1 is free in this value map: it was removed in the previous
                            // step, either as the deleted column or as the column just moved down,
                            // so Add succeeds. Names and types keep all their keys until the loop
                            // ends, so plain assignment is used for them.
                            Aex1xZK.Add(i - 1, Aex1xZK[i]);
                            Aex1xZK.Remove(i);
                            Ae3xzj4x[i - 1] = 1;
                            Aejk8zw[i - 1] = Aejk8zw[i];
                        }
                        else if (Ae3xzj4x[i] == 2)
                        {
                            AeJ6bzg.Add(i - 1, AeJ6bzg[i]);
                            AeJ6bzg.Remove(i);
                            Ae3xzj4x[i - 1] = 2;
                            Aejk8zw[i - 1] = Aejk8zw[i];
                        }
                        else if (Ae3xzj4x[i] == 3)
                        {
                            Ae6xj8wV.Add(i - 1, Ae6xj8wV[i]);
                            Ae6xj8wV.Remove(i);
                            Ae3xzj4x[i - 1] = 3;
                            Aejk8zw[i - 1] = Aejk8zw[i];
                        }
                        else if (Ae3xzj4x[i] == 10)
                        {
                            AeJ5kqX.Add(i - 1, AeJ5kqX[i]);
                            AeJ5kqX.Remove(i);
                            Ae3xzj4x[i - 1] = 10;
                            Aejk8zw[i - 1] = Aejk8zw[i];
                        }
                        else
                        {
                            // Other type codes have no value entry to move, and the type becomes
                            // 0.
                            Ae3xzj4x[i - 1] = 0;
                            Aejk8zw[i - 1] = Aejk8zw[i];
                        }
                    }
                }
                // After the shift the last key holds a copy of the one below it, so it is dropped
                // from names and types, leaving keys 0..count-2.
                Aejk8zw.Remove(columnCount - 1);
                Ae3xzj4x.Remove(columnCount - 1);
            }
        }
        /// <summary>Rewrite the column at the specified index.</summary>
        /// Ae3vqgj == index; Ae5vQJ6z == column; AeK1vYX == columnName
        public bool Ae4jGV6k(int Ae3vqgj, String[] Ae5vQJ6z, String AeK1vYX)
        {

            // Replaces column Ae3vqgj with a string array. It returns false without any change
            // when the index is outside 0..count-1 or the array length differs from the row count
            // Ae2xw3gb. A double or DateTime array stored under the same key is removed, so the
            // key stays in one value map only, and the type becomes 1. A null AeK1vYX keeps the
            // current name in the branches that rename.
            int columnCount = Aejk8zw.Count;
            if ((Ae3vqgj < 0 || !(Ae3vqgj < columnCount)))
            {
                return false;
            }
            else if ((!(Ae5vQJ6z.Length == Ae2xw3gb)))
            {
                return false;
            }
            else
            {
                if (Ae3xzj4x[Ae3vqgj] == 1) Aex1xZK[Ae3vqgj] = Ae5vQJ6z;
                else if (Ae3xzj4x[Ae3vqgj] == 2)
                {
                    // Add is used because a column of another type has no entry yet under this key
                    // in the string map.
                    Aex1xZK.Add(Ae3vqgj, Ae5vQJ6z);
                    AeJ6bzg.Remove(Ae3vqgj);
                    Ae3xzj4x[Ae3vqgj] = 1;
                    if (AeK1vYX != null) Aejk8zw[Ae3vqgj] = AeK1vYX;
                }
                else if (Ae3xzj4x[Ae3vqgj] == 3)
                {
                    Aex1xZK.Add(Ae3vqgj, Ae5vQJ6z);
                    Ae6xj8wV.Remove(Ae3vqgj);
                    Ae3xzj4x[Ae3vqgj] = 1;
                    if (AeK1vYX != null) Aejk8zw[Ae3vqgj] = AeK1vYX;
                }
                else
                {
                    Aex1xZK.Add(Ae3vqgj, Ae5vQJ6z);
                    Ae3xzj4x[Ae3vqgj] = 1;
                    if (AeK1vYX != null) Aejk8zw[Ae3vqgj] = AeK1vYX;
                }
                return true;
            }
        }
        /// <summary>Rewrite the column at the specified index.</summary>
        /// Ae3vqgj == index; Ae5vQJ6z == column; AeK1vYX == columnName
        public bool Ae4jGV6k(int Ae3vqgj, DateTime?[] Ae5vQJ6z, String AeK1vYX)
        {
            // Uses the same checks and return value as the string overload, but the column ends as
            // type 3 in the DateTime map, and a string or double array under the same key is
            // removed.
            int columnCount = Aejk8zw.Count;
            if ((Ae3vqgj < 0 || !(Ae3vqgj < columnCount)))
            {
                return false;
            }
            else if ((!(Ae5vQJ6z.Length == Ae2xw3gb)))
            {
                return false;
            }
            else
            {
                if (Ae3xzj4x[Ae3vqgj] == 3) Ae6xj8wV[Ae3vqgj] = Ae5vQJ6z;
                else if (Ae3xzj4x[Ae3vqgj] == 2)
                {
                    Ae6xj8wV.Add(Ae3vqgj, Ae5vQJ6z);
                    AeJ6bzg.Remove(Ae3vqgj);
                    Ae3xzj4x[Ae3vqgj] = 3;
                    if (AeK1vYX != null) Aejk8zw[Ae3vqgj] = AeK1vYX;
                }
                else if (Ae3xzj4x[Ae3vqgj] == 1)
                {
                    Ae6xj8wV.Add(Ae3vqgj, Ae5vQJ6z);
                    Aex1xZK.Remove(Ae3vqgj);
                    Ae3xzj4x[Ae3vqgj] = 3;
                    if (AeK1vYX != null) Aejk8zw[Ae3vqgj] = AeK1vYX;
                }
                else
                {
                    Ae6xj8wV.Add(Ae3vqgj, Ae5vQJ6z);
                    Ae3xzj4x[Ae3vqgj] = 3;
                    if (AeK1vYX != null) Aejk8zw[Ae3vqgj] = AeK1vYX;
                }
                return true;
            }
        }
        /// <summary>Rewrite the column at the specified index.</summary>
        /// Ae3vqgj == index; Ae5vQJ6z == column; AeK1vYX == columnName
        public bool Ae4jGV6k(int Ae3vqgj, double?[] Ae5vQJ6z, String AeK1vYX)
        {
            // Uses the same checks and return value as the string overload, but the column ends as
            // type 2 in the double map, and a string or DateTime array under the same key is
            // removed.
            int columnCount = Aejk8zw.Count;
            if ((Ae3vqgj < 0 || !(Ae3vqgj < columnCount)))
            {
                return false;
            }
            else if ((!(Ae5vQJ6z.Length == Ae2xw3gb)))
            {
                return false;
            }
            else
            {
                if (Ae3xzj4x[Ae3vqgj] == 2) AeJ6bzg[Ae3vqgj] = Ae5vQJ6z;
                else if (Ae3xzj4x[Ae3vqgj] == 1)
                {
                    AeJ6bzg.Add(Ae3vqgj, Ae5vQJ6z);
                    Aex1xZK.Remove(Ae3vqgj);
                    Ae3xzj4x[Ae3vqgj] = 2;
                    if (AeK1vYX != null) Aejk8zw[Ae3vqgj] = AeK1vYX;
                }
                else if (Ae3xzj4x[Ae3vqgj] == 3)
                {
                    AeJ6bzg.Add(Ae3vqgj, Ae5vQJ6z);
                    Ae6xj8wV.Remove(Ae3vqgj);
                    Ae3xzj4x[Ae3vqgj] = 2;
                    if (AeK1vYX != null) Aejk8zw[Ae3vqgj] = AeK1vYX;
                }
                else
                {
                    AeJ6bzg.Add(Ae3vqgj, Ae5vQJ6z);
                    Ae3xzj4x[Ae3vqgj] = 2;
                    if (AeK1vYX != null) Aejk8zw[Ae3vqgj] = AeK1vYX;
                }
                return true;
            }
        }

        /// <summary>
        /// Appends the columns of a two-dimensional object array to this table, one table column
        /// per array column, with keys continuing from the current column count. With hasHeader the
        /// first array row gives the names and data starts one row lower. Trailing rows with no
        /// content are dropped. Each column's type is inferred from its non-blank cells, and its
        /// values are copied into the matching value map. Bounds come from GetLowerBound and
        /// GetUpperBound, so 0-based and 1-based arrays are both read.
        /// </summary>
        internal void AeqzbQ(object[,] data, bool hasHeader)
        {
            int columnCount = Aejk8zw.Count; // Number of columns already in data
            int firstRow = data.GetLowerBound(0);
            int lastRow = data.GetUpperBound(0);
            if (hasHeader) firstRow++; // use row0 as header
            int firstCol = data.GetLowerBound(1);
            int lastCol = data.GetUpperBound(1);
            // determine last nonempty row
            int lastDataRow = lastRow;
            // Scans upward from the last row and stops at the first row with any cell whose text
            // is non-empty. The first data row itself is never tested, and if nothing is found
            // lastRow is kept. A cell holding only spaces counts as content here, although the
            // type scan below trims it.
            for (int q = lastRow; q > firstRow; q--)
            {
                bool row = false;
                for (int z = firstCol; z <= lastCol; z++)
                {
                    if (!String.IsNullOrEmpty(data[q, z]?.ToString()))
                    {
                        row = true; break;
                    }
                }
                if (row)
                {
                    lastDataRow = q; break;
                }
            }
            lastRow = lastDataRow;
            for (int j = firstCol; j <= lastCol; j++)
            {
                // The first non-blank cell sets the type to double (2, from a double or decimal),
                // DateTime (3) or string (1). A later non-blank cell of a different kind turns the
                // column into string and ends the scan. Examples: 3.5, blank, "n/a" gives type 1;
                // 3.5 and 4m give type 2; a column of only blanks stays 0.
                int type = 0; // no data
                for (int z = firstRow; z <= lastRow; z++)
                {
                    object value = data[z, j];
                    Type valueType = null;
                    if (value != null)
                    {
                        if (!String.IsNullOrEmpty(value.ToString().Trim()))
                        {
                            valueType = value.GetType();
                            if (type == 0)  //no data type
                            {
                                if (valueType == typeof(double) || valueType == typeof(decimal))
                                {
                                    type = 2; continue;//Double columns
                                }
                                else if (valueType == typeof(DateTime))
                                {
                                    type = 3; continue;//DateTime columns
                                }
                                else
                                {
                                    type = 1; break;//string
                                }//string
                            }
                            else if (type == 2)
                            {
                                if (valueType != typeof(double) && valueType != typeof(decimal)) { type = 1; break; }//String
                            }
                            else if (type == 3)
                            {
                                if (valueType != typeof(DateTime)) { type = 1; break; }//String
                            }
                            else if (type == 1)
                            {
                                break;
                            }
                        }
                    }
                }
                // Arrays are sized to the data rows but are never shorter than the existing row
                // count. With Ae2xw3gb = 10 and 7 data rows, the array has 10 slots and the last 3
                // stay null. With 12 data rows it has 12 slots and Ae2xw3gb becomes 12, leaving
                // older columns shorter until Ae5yJQ pads them.
                int start = firstRow;
                int length = 1 + lastRow - start;
                if (Ae2xw3gb > 0 && length < Ae2xw3gb) length = Ae2xw3gb;
                if (type == 1)//1 -string
                {
                    string[] strings = new string[length];
                    for (int r = start; r <= lastRow; r++)
                    {
                        object col = data[r, j];
                        // DateTime cells in a string column are written as yyyy-MM-dd text; other
                        // cells use ToString, and null stays null.
                        if (col != null && col.GetType() == typeof(DateTime)) strings[r - start] = ((DateTime)data[r, j]).ToString("yyyy-MM-dd");
                        else strings[r - start] = data[r, j]?.ToString();
                    }
                    Aex1xZK.Add(columnCount, strings);
                    if (strings.Length > Ae2xw3gb) Ae2xw3gb = strings.Length;
                }
                else if (type == 2)
                {
                    double?[] doubles = new double?[length];
                    for (int r = start; r <= lastRow; r++)
                    {
                        object raw = data[r, j];
                        // Converting each cell is left to aeCore.AekqwW, and its double? result is
                        // stored as returned; the DateTime branch below does the same through
                        // aeCore.AevzY7x.
                        doubles[r - start] = aeCore.AekqwW(raw);
                    }
                    AeJ6bzg.Add(columnCount, doubles);
                    if (doubles.Length > Ae2xw3gb) Ae2xw3gb = doubles.Length;
                }
                else if (type == 3)
                {
                    DateTime?[] dates = new DateTime?[length];
                    for (int r = start; r <= lastRow; r++)
                    {
                        object raw = data[r, j];
                        dates[r - start] = aeCore.AevzY7x(raw);
                    }
                    Ae6xj8wV.Add(columnCount, dates);
                    if (dates.Length > Ae2xw3gb) Ae2xw3gb = dates.Length;
                }
                // The header is read from the array's first row even without hasHeader, but it is
                // then used only together with hasHeader, so it has no effect.
                object header = data[data.GetLowerBound(0), j];
                // A column is registered only if it has a type or, with hasHeader, a non-empty
                // header. Otherwise columnCount is not advanced, so the next column reuses the key
                // and empty columns leave no gap. A header-only column is stored with type 0 and
                // no value array.
                if (type > 0 || (hasHeader && !String.IsNullOrEmpty(header?.ToString())))
                {
                    Ae3xzj4x.Add(columnCount, type);// 0 unknown, 1 string, 2 double double, 3 DateTime
                    // Without a header, the name is aeCore.g[834] followed by text built from the
                    // array column index j: through AejVkW for 1-based arrays and IndexToLetters
                    // otherwise.
                    if (hasHeader)
                    {
                        if (header != null && !String.IsNullOrEmpty(header.ToString()))
                        {
                            string headerText = header.ToString();
                            if (header.GetType() == typeof(DateTime)) headerText = ((DateTime)header).ToString("yyyy-MM-dd");
                            Aejk8zw.Add(columnCount, headerText.Trim());
                        }
                        else Aejk8zw.Add(columnCount, String.Empty);
                    }
                    else if (firstCol == 1)
                        Aejk8zw.Add(columnCount, aeCore.g[834] + aeCore.AejVkW(j));
                    else
                        Aejk8zw.Add(columnCount, aeCore.g[834] + aeCore.IndexToLetters(j));

                    columnCount++;
                }
            }
        }
        /// <summary>
        /// Works like AeqzbQ with rows and columns swapped: each array row becomes one table
        /// column. With hasHeader the first array column gives the names, and values start one
        /// column to the right. Type inference, sizing against Ae2xw3gb, value conversion and key
        /// assignment follow AeqzbQ.
        /// </summary>
        private void Aej5zv(object[,] data, bool hasHeader)
        {
            int columnCount = Aejk8zw.Count; // Number of columns already in data
            int firstRow = data.GetLowerBound(0);
            int lastRow = data.GetUpperBound(0);
            int firstCol = data.GetLowerBound(1);
            int lastCol = data.GetUpperBound(1);
            if (hasHeader) firstCol++; // use column0 as header
            // determine last nonempty row
            int lastDataRow = lastRow;
            // The scan checks cells from firstCol, which already skips the header column. A
            // trailing row that holds only a header therefore counts as empty and is dropped.
            for (int q = lastRow; q > firstRow; q--)
            {
                bool row = false;
                for (int z = firstCol; z <= lastCol; z++)
                {
                    if (!String.IsNullOrEmpty(data[q, z]?.ToString()))
                    {
                        row = true; break;
                    }
                }
                if (row)
                {
                    lastDataRow = q;
                    break;
                }
            }
            lastRow = lastDataRow;
            for (int i = firstRow; i <= lastRow; i++)
            {
                int type = 0; // no data
                for (int z = firstCol; z <= lastCol; z++)
                {
                    object value = data[i, z];
                    Type valueType = null;
                    if (value != null)
                    {
                        if (!String.IsNullOrEmpty(value.ToString().Trim()))
                        {
                            valueType = value.GetType();
                            if (type == 0)  //no data type
                            {
                                if (valueType == typeof(double) || valueType == typeof(decimal))
                                {
                                    type = 2; continue;//Double columns
                                }
                                else if (valueType == typeof(DateTime))
                                {
                                    type = 3; continue;//DateTime columns
                                }
                                else
                                {
                                    type = 1; break;//string
                                }//string
                            }
                            else if (type == 2)
                            {
                                if (valueType != typeof(double) && valueType != typeof(decimal)) { type = 1; break; }//String
                            }
                            else if (type == 3)
                            {
                                if (valueType != typeof(DateTime)) { type = 1; break; }//String
                            }
                            else if (type == 1)
                            {
                                break;
                            }
                        }
                    }
                }
                int start = firstCol;
                // The length is the number of values per source row. Example: array columns 0..5
                // with a header column give 5 values, padded up to Ae2xw3gb if that is larger.
                int length = 1 + lastCol - start;
                if (Ae2xw3gb > 0 && length < Ae2xw3gb) length = Ae2xw3gb;
                if (type == 1)//1 -string
                {
                    string[] strings = new string[length];
                    for (int r = start; r <= lastCol; r++)
                    {
                        object col = data[i, r];
                        if (col != null && col.GetType() == typeof(DateTime)) strings[r - start] = ((DateTime)data[i, r]).ToString("yyyy-MM-dd");
                        else strings[r - start] = data[i, r]?.ToString();
                    }
                    Aex1xZK.Add(columnCount, strings);
                    if (strings.Length > Ae2xw3gb) Ae2xw3gb = strings.Length;
                }
                else if (type == 2)
                {
                    double?[] doubles = new double?[length];
                    for (int r = start; r <= lastCol; r++)
                    {
                        object raw = data[i, r];
                        doubles[r - start] = aeCore.AekqwW(raw);
                    }
                    AeJ6bzg.Add(columnCount, doubles);
                    if (doubles.Length > Ae2xw3gb) Ae2xw3gb = doubles.Length;
                }
                else if (type == 3)
                {
                    DateTime?[] dates = new DateTime?[length];
                    for (int r = start; r <= lastCol; r++)
                    {
                        object raw = data[i, r];
                        dates[r - start] = aeCore.AevzY7x(raw);
                    }
                    Ae6xj8wV.Add(columnCount, dates);
                    if (dates.Length > Ae2xw3gb) Ae2xw3gb = dates.Length;
                }
                // The header is the row's first array cell, read whether or not hasHeader is set.
                object header = data[i, data.GetLowerBound(1)];
                // A header cell only has to be non-null here, unlike in AeqzbQ. A row whose header
                // is an empty string and which has no data is still registered, with type 0 and an
                // empty name.
                if (type > 0 || (hasHeader && header != null))
                {
                    Ae3xzj4x.Add(columnCount, type);// 0 unknown, 1 string, 2 double double, 3 DateTime
                    // Without a header, the name is aeCore.g[834] plus text built from the array
                    // row index i.
                    if (hasHeader)
                    {
                        if (header != null && !String.IsNullOrEmpty(header.ToString()))
                        {
                            string headerText = header.ToString();
                            if (header.GetType() == typeof(DateTime)) headerText = ((DateTime)header).ToString("yyyy-MM-dd");
                            Aejk8zw.Add(columnCount, headerText.Trim());
                        }
                        else Aejk8zw.Add(columnCount, String.Empty);
                    }
                    else if (firstCol == 1)
                        Aejk8zw.Add(columnCount, aeCore.g[834] + aeCore.AejVkW(i));
                    else
                        Aejk8zw.Add(columnCount, aeCore.g[834] + aeCore.IndexToLetters(i));

                    columnCount++;
                }
            }
        }
        /// <summary>
        /// Pads every string, double and DateTime column to the length of the longest one, then
        /// sets Ae2xw3gb to that length. Values are copied into a new array whose extra slots stay
        /// null, and arrays are never shortened. Example: lengths 10, 12 and 7 all become 12, and
        /// Ae2xw3gb = 12. With no such columns, Ae2xw3gb becomes 0.
        /// </summary>
        internal void Ae5yJQ()
        {
            int maxLength = 0;
            foreach (int key in Aex1xZK.Keys)
            {
                if (Aex1xZK[key].Length > maxLength) maxLength = Aex1xZK[key].Length;
            }
            foreach (int key in AeJ6bzg.Keys)
            {
                if (AeJ6bzg[key].Length > maxLength) maxLength = AeJ6bzg[key].Length;
            }
            foreach (int key in Ae6xj8wV.Keys)
            {
                if (Ae6xj8wV[key].Length > maxLength) maxLength = Ae6xj8wV[key].Length;
            }
            foreach (int key in Aex1xZK.Keys)
            {
                string[] column = Aex1xZK[key];
                if (column.Length != maxLength)
                {
                    int oldLength = column.Length;
                    string[] resized = new string[maxLength];
                    for (int r = 0; r < maxLength; r++)
                    {
                        if (r < oldLength) resized[r] = column[r];
                    }
                    Aex1xZK[key] = resized;
                }
            }
            foreach (int key in AeJ6bzg.Keys)
            {
                double?[] column = AeJ6bzg[key];
                if (column.Length != maxLength)
                {
                    int oldLength = column.Length;
                    double?[] resized = new double?[maxLength];
                    for (int r = 0; r < maxLength; r++)
                    {
                        if (r < oldLength) resized[r] = column[r];
                    }
                    AeJ6bzg[key] = resized;
                }
            }
            foreach (int key in Ae6xj8wV.Keys)
            {
                DateTime?[] column = Ae6xj8wV[key];
                if (column.Length != maxLength)
                {
                    int oldLength = column.Length;
                    DateTime?[] resized = new DateTime?[maxLength];
                    for (int r = 0; r < maxLength; r++)
                    {
                        if (r < oldLength) resized[r] = column[r];
                    }
                    Ae6xj8wV[key] = resized;
                }
            }
            Ae2xw3gb = maxLength;
        }
        /// <summary>Creates and returns a table that stacks the columns whose names carry a numeric suffix into rows.</summary>
        /// <returns>The pivoted table as a new aeTable.</returns>
        internal aeTable AeQGQX()
        {
            // Builds a stacked copy of the table from column names of the form base-N, optionally
            // split into dimensions by '/'. Each name is reduced to a target name without its
            // numeric suffixes, and the suffixes form a group key. The result has one column per
            // target name and rowCount × groupCount rows, with source row r of group g landing on
            // row r × groupCount + g. Targets found only in the first group are repeated onto
            // every group that a source row fills.
            Dictionary<int, string> names = Aejk8zw;
            Dictionary<int, int> types = Ae3xzj4x;
            int columnCount = names.Count;
            // maxParts is the largest number of '/'-separated parts in any name. A name without
            // '/' counts as one part, and a null name is read as empty.
            int maxParts = 0;
            for (int i = 0; i < columnCount; i++)
            {
                string name = names[i] ?? String.Empty;
                int partCount = 1;
                if (name.Contains('/')) partCount = name.Split('/').Length;
                if (partCount > maxParts) maxParts = partCount;
            }
            int[,] suffixes = new int[columnCount, maxParts];
            int[] maxSuffix = new int[maxParts];
            List<string>[] baseNames = new List<string>[maxParts];
            for (int k = 0; k < maxParts; k++) baseNames[k] = new List<string>();
            // For part position k, a trailing -N counts as a suffix only if the text before the
            // last '-' was already seen as a whole part at position k in an earlier column;
            // otherwise the whole part becomes a new base name. Example: columns Age, Age-1, Age-2
            // get suffixes 0, 1, 2. If Age-1 came before any Age column, Age-1 itself would become
            // a base name with suffix 0.
            for (int i = 0; i < columnCount; i++)
            {
                string name = names[i] ?? String.Empty;
                string[] parts = name.Contains('/') ? name.Split('/') : new string[] { name };
                for (int k = 0; k < parts.Length; k++)
                {
                    string part = parts[k];
                    if (part.Contains(char.ToString('-')))
                    {
                        // LastIndexOf splits at the final '-', so A-B-3 has the prefix A-B and the
                        // suffix text 3.
                        string suffixText = part.Substring(part.LastIndexOf('-') + 1);
                        int suffix;
                        if (int.TryParse(suffixText, out suffix))
                        {
                            string prefix = part.Substring(0, part.LastIndexOf('-'));
                            if (baseNames[k].Contains(prefix))
                            {
                                suffixes[i, k] = suffix;
                                if (suffix > maxSuffix[k]) maxSuffix[k] = suffix;
                            }
                            else
                            {
                                suffixes[i, k] = 0;
                                if (!baseNames[k].Contains(part)) baseNames[k].Add(part);
                            }
                        }
                        else
                        {
                            suffixes[i, k] = 0;
                            if (!baseNames[k].Contains(part)) baseNames[k].Add(part);
                        }
                    }
                    else
                    {
                        suffixes[i, k] = 0;
                        if (!baseNames[k].Contains(part)) baseNames[k].Add(part);
                    }
                }
            }
            // largestSuffix starts at 1, so digits is at least 1 even when no suffix was found.
            // digits is the number of decimal digits of the largest suffix, at most 5. Example: a
            // largest suffix of 12 gives 2.
            int largestSuffix = 1;
            foreach (int val in maxSuffix)
            {
                if (largestSuffix < val) largestSuffix = val;
            }
            int digits = 6;
            if (largestSuffix > 9999) digits = 5;
            else if (largestSuffix > 999) digits = 4;
            else if (largestSuffix > 99) digits = 3;
            else if (largestSuffix > 9) digits = 2;
            else digits = 1;

            // Dimension Delimiters
            List<string> targetNames = new List<string>();
            List<int> targetTypes = new List<int>();
            int[] targetIndex = new int[columnCount];
            SortedList<string, List<int>> groups = new SortedList<string, List<int>>();
            for (int i = 0; i < columnCount; i++)
            {
                string name = names[i] ?? String.Empty;
                string[] parts = name.Contains('/') ? name.Split('/') : new string[] { name };
                // targetName joins the parts with '/', each stripped of its -N when it had a
                // suffix. groupKey joins each part's suffix, padded on the left to digits
                // characters with aeCore.g[518]; each part missing from a shorter name adds digits
                // copies of it. Example with digits 2 and one part: Score-3 gives the target Score
                // and the key aeCore.g[518] followed by 3.
                StringBuilder targetName = new StringBuilder();
                StringBuilder groupKey = new StringBuilder();
                for (int k = 0; k < maxParts; k++)
                {
                    if (parts.Length > k)
                    {
                        if (suffixes[i, k] == 0)
                        {
                            if (targetName.Length > 0) targetName.Append('/');
                            targetName.Append(parts[k]);
                        }
                        else
                        {
                            string part = parts[k];
                            part = part.Substring(0, part.LastIndexOf('-'));
                            if (targetName.Length > 0) targetName.Append('/');
                            targetName.Append(part);
                        }
                        char[] suffixChars = suffixes[i, k].ToString().ToCharArray();
                        int padding = digits - suffixChars.Length;
                        if (padding > 0)
                        {
                            for (int p = 0; p < padding; p++) groupKey.Append(aeCore.g[518]);
                        }
                        groupKey.Append(suffixChars);
                    }
                    else
                    {
                        for (int p = 0; p < digits; p++) groupKey.Append(aeCore.g[518]);
                    }
                }
                // Columns that reduce to the same target name share one output column. A type 0
                // target takes the column's type, and two different non-zero types make it string
                // (1). Example: Score of type 2 and Score-1 of type 1 give target type 1.
                if (targetNames.Contains(targetName.ToString()))
                {
                    for (int count = targetNames.Count, t = 0; t < count; t++)
                    {
                        if (targetNames[t] == targetName.ToString())
                        {
                            targetIndex[i] = t;
                            if (types[i] != targetTypes[t])
                            {
                                if (targetTypes[t] == 0) targetTypes[t] = types[i];
                                else if (types[i] > 0) targetTypes[t] = 1;
                            }
                        }
                    }
                }
                else
                {
                    targetNames.Add(targetName.ToString());
                    targetIndex[i] = targetNames.Count - 1;
                    targetTypes.Add(types[i]);
                }
                // groups is a SortedList, so groups are numbered below in the sort order of their
                // keys, not in column order.
                if (groups.ContainsKey(groupKey.ToString())) groups[groupKey.ToString()].Add(i);
                else groups.Add(groupKey.ToString(), new List<int>() { i });
            }
            // groupOfColumn gives each source column its group number. sharedColumns collects the
            // target indexes of columns in the first group and drops any that also occur in a
            // later group, so it ends with the targets that exist only in the first group.
            Dictionary<int, int> groupOfColumn = new Dictionary<int, int>();
            int groupCounter = 0;
            List<int> sharedColumns = new List<int>();
            foreach (string key in groups.Keys)
            {
                foreach (int i in groups[key])
                {
                    groupOfColumn[i] = groupCounter;
                    if (groupCounter == 0) sharedColumns.Add(targetIndex[i]);
                    else if (sharedColumns.Contains(targetIndex[i])) sharedColumns.Remove(targetIndex[i]);
                }
                groupCounter++;
            }
            // Step 2. Pivot
            aeTable pivot = new aeTable(this);
            // Example: rowCount 4 and 3 groups give 12-row output columns, and source row 2 of
            // group 1 goes to row 2 × 3 + 1 = 7.
            int rowCount = this.Ae2xw3gb;
            int groupCount = groups.Count;
            int pivotLength = rowCount * groupCount;
            int targetCount = targetNames.Count;
            // Output columns are added in target order so that the writes below can address
            // pivot's maps by target index t; this relies on the t-th added column getting key t
            // in pivot. Type 0 targets are added through Aej1wqy and receive no values below.
            for (int t = 0; t < targetCount; t++)
            {
                int targetType = targetTypes[t];
                if (targetType == 1)
                {
                    string[] column = new string[pivotLength];
                    pivot.addColumn(column, targetNames[t]);
                }
                else if (targetType == 2)
                {
                    double?[] column = new double?[pivotLength];
                    pivot.addColumn(column, targetNames[t]);
                }
                else if (targetType == 3)
                {
                    DateTime?[] column = new DateTime?[pivotLength];
                    pivot.addColumn(column, targetNames[t]);
                }
                else //type conflict
                {
                    pivot.Aej1wqy(targetNames[t]);
                }
            }

            // Step 3. Recast source columns to the target type
            for (int i = 0; i < columnCount; i++)
            {
                // This step must run before the copy loop, which reads source column j from the
                // map of its target type rather than its original type. AeXZBk is called on this
                // table, not on pivot.
                int target = targetIndex[i];
                int targetType = targetTypes[target];
                if (targetType == types[i]) { } // Type did not change do nothing                 
                else //Type changed: recast
                {
                    if (targetType == 1) AeXZBk(i, AejvQq(i)); // string recast
                    else if (targetType == 2) AeXZBk(i, AeQG4bZ(i)); // double recast
                    else if (targetType == 3) AeXZBk(i, AeJv7q5z(i)); // DateTime recast
                }
            }
            // Step 3.1 check file conflict in one dataset to facilitate the stacking column for later
            for (int r = 0; r < rowCount; r++)
            {
                // usedGroups collects, for this source row, each group that has at least one
                // non-null value. Null cells are skipped, so their output slots stay null.
                List<int> usedGroups = new List<int>();
                for (int j = 0; j < columnCount; j++) // go through column
                {
                    int target = targetIndex[j];
                    int targetType = targetTypes[target];
                    if (targetType == 1)
                    {
                        string[] source = Aex1xZK[j];
                        if (source[r] != null)
                        {
                            string[] destination = pivot.Aex1xZK[target];
                            int group = groupOfColumn[j];
                            if (!usedGroups.Contains(group)) usedGroups.Add(group);
                            destination[r * (groupCount) + group] = source[r];
                        }
                    }
                    else if (targetType == 2)
                    {
                        double?[] source = AeJ6bzg[j];
                        if (source[r] != null)
                        {
                            double?[] destination = pivot.AeJ6bzg[target];
                            int group = groupOfColumn[j];
                            if (!usedGroups.Contains(group)) usedGroups.Add(group);
                            destination[r * groupCount + group] = source[r];
                        }
                    }
                    else if (targetType == 3)
                    {
                        DateTime?[] source = Ae6xj8wV[j];
                        if (source[r] != null)
                        {
                            DateTime?[] destination = pivot.Ae6xj8wV[target];
                            int group = groupOfColumn[j];
                            if (!usedGroups.Contains(group)) usedGroups.Add(group);
                            destination[r * groupCount + group] = source[r];
                        }
                    }
                }
                // When a row fills more than one group, each first-group-only target is copied
                // from its source column into the slot of every used group, so its value repeats
                // on each stacked row. With a single used group, the value already sits in its own
                // slot from the loop above.
                if (usedGroups.Count > 1)
                {
                    foreach (int shared in sharedColumns)
                    {
                        // A match always exists, since every entry of sharedColumns came from some
                        // column's targetIndex; the first such column is used.
                        int sourceColumn = 0;
                        for (int k = 0; k < targetIndex.Length; k++)
                        {
                            if (targetIndex[k] == shared)
                            {
                                sourceColumn = k;
                                break;
                            }
                        }
                        int targetType = targetTypes[shared];
                        if (targetType == 1)
                        {
                            string[] source = Aex1xZK[sourceColumn];
                            string[] destination = pivot.Aex1xZK[shared];
                            foreach (int group in usedGroups)
                            {
                                destination[r * (groupCount) + group] = source[r];
                            }
                        }
                        else if (targetType == 2)
                        {
                            double?[] source = AeJ6bzg[sourceColumn];
                            double?[] destination = pivot.AeJ6bzg[shared];
                            foreach (int group in usedGroups)
                            {
                                destination[r * groupCount + group] = source[r];
                            }
                        }
                        else if (targetType == 3)
                        {
                            DateTime?[] source = Ae6xj8wV[sourceColumn];
                            DateTime?[] destination = pivot.Ae6xj8wV[shared];
                            foreach (int group in usedGroups)
                            {
                                destination[r * groupCount + group] = source[r];
                            }
                        }
                    }
                }
            }
            // Add all headers
            return pivot.AeG4xx(true, false);
        }
    }
}
