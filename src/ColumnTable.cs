namespace PririTia
{
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO.Compression;
using System.Xml.XPath;
using System.Globalization;

    /// <summary>
    /// Column-oriented table: every column is keyed by its position 0..n-1 in columnNames,
    /// columnTypes says which store holds it (0 = no data, 1 = string, 2 = double, 3 = DateTime),
    /// and a column has an entry in at most one of the three typed dictionaries. Every method that
    /// shifts or retypes columns must keep all of these maps in step.
    /// </summary>
    internal class ColumnTable
    {
        /// <summary>
        /// Upper limit on the row index used when sampling a column's type in loadRange. Rows past
        /// it are still loaded but do not affect the chosen type.
        /// </summary>
        private const int MaxSampleRows = 2000;

        //Dictionaries
        internal System.Collections.Generic.Dictionary<int, System.Collections.Generic.List<string>> stringColumns; 
        internal System.Collections.Generic.Dictionary<int, System.Collections.Generic.List<double?>> doubleColumns; 
        internal System.Collections.Generic.Dictionary<int, System.Collections.Generic.List<System.DateTime?>> dateColumns; 
        internal System.Collections.Generic.Dictionary<int, string> columnNames;
        internal System.Collections.Generic.Dictionary<int, int> columnTypes;

        /// <summary>
        /// Length every typed column list is expected to have. normalizeRows and append pad shorter
        /// lists with nulls to reach it.
        /// </summary>
        internal int rowCount;
        internal string tableName = null;

        //Initializer: Empty
        internal ColumnTable()
        {
            // Both constructors go through Clear so the dictionaries are never null before the
            // first use.
            this.Clear();
        } //--- End Function: Init (empty)

        //Initializer: Build worksheet from array
        internal ColumnTable(object[,] data, bool hasHeader)
        {
            // Clear has to run first because loadRange does not recreate the three typed
            // dictionaries and adds columns to them.
            this.Clear();
            this.loadRange(data, hasHeader, false);
        } //--- End Function: Init (array)

        //Initializer: Clear
        internal void Clear()
        {
            stringColumns = new System.Collections.Generic.Dictionary<int, System.Collections.Generic.List<string>>();
            doubleColumns = new System.Collections.Generic.Dictionary<int, System.Collections.Generic.List<double?>>();
            dateColumns = new System.Collections.Generic.Dictionary<int, System.Collections.Generic.List<System.DateTime?>>();
            columnNames = new System.Collections.Generic.Dictionary<int, string>();
            columnTypes = new System.Collections.Generic.Dictionary<int, int>();
            rowCount = 0;
        } //--- End Function: Clear

        //Render to objects for serialization --------------------------------------
        internal object[] objects()
        {
            // Fixed layout for the caller: [0] types, [1] names, [2] string arrays, [3] double
            // arrays, [4] date arrays. Types and names are handed over as the live dictionaries,
            // while the columns are converted to arrays.
            object[] returnValue = new object[5];

            System.Collections.Generic.Dictionary<int, string[]> dictOutput1 = new System.Collections.Generic.Dictionary<int, string[]>();
            System.Collections.Generic.Dictionary<int, double?[]> dictOutput2 = new System.Collections.Generic.Dictionary<int, double?[]>();
            System.Collections.Generic.Dictionary<int, DateTime?[]> dictOutput3 = new System.Collections.Generic.Dictionary<int, DateTime?[]>();

            foreach (int key in stringColumns.Keys)
            {
                dictOutput1.Add(key, stringColumns[key].ToArray());
            } //--- End Loop: Dictionary of columns (string)

            foreach (int key in doubleColumns.Keys)
            {
                dictOutput2.Add(key, doubleColumns[key].ToArray());
            } //--- End Loop: Dictionary of columns (double)

            foreach (int key in dateColumns.Keys)
            {
                dictOutput3.Add(key, dateColumns[key].ToArray());
            } //--- End Loop: Dictionary of columns (DateTime)

            //Set return values and return
            returnValue[0] = columnTypes;
            returnValue[1] = columnNames;
            returnValue[2] = dictOutput1;
            returnValue[3] = dictOutput2;
            returnValue[4] = dictOutput3;

            return returnValue;
        } //--- End Subroutine: objects

        //add a string column
        internal void addColumn(System.Collections.Generic.List<string> values, string name)
        {
            // New keys come from the current column count, so the keys stay contiguous only while
            // no gaps exist in columnNames.
            int newKey = columnNames.Count;

            //Add the column
            stringColumns.Add(newKey, values);
            columnNames.Add(newKey, name);
            columnTypes.Add(newKey, 1);

            //If the count of the list differs from the number of rows, recalc the number of rows
            if (values.Count != rowCount) normalizeRows();

            return;
        } //--- End Subroutine: String column

        //add a double column
        internal void addColumn(System.Collections.Generic.List<double?> values, string name)
        {
            int newKey = columnNames.Count;

            //Add the column
            doubleColumns.Add(newKey, values);
            columnNames.Add(newKey, name);
            columnTypes.Add(newKey, 2);

            //If the count of the list differs from the number of rows, recalc the number of rows
            if (values.Count != rowCount) normalizeRows();
            return;
        } //--- End Subroutine: Add double column

        //add a date column
        internal void addColumn(System.Collections.Generic.List<System.DateTime?> values, string name)
        {
            int newKey = columnNames.Count;

            //Add the column
            dateColumns.Add(newKey, values);
            columnNames.Add(newKey, name);
            columnTypes.Add(newKey, 3);

            //If the count of the list differs from the number of rows, recalc the number of rows
            if (values.Count != rowCount) normalizeRows();
            return;
        } //--- End Subroutine: Add date column
        
        //add a null column
        internal void addNullColumn(string name)
        {
            // A type-0 column has a name and a type but no list in any store. Readers must handle
            // this, and the getters return all-null lists for it.
            int newKey = columnNames.Count;

            //Add the column
            columnNames.Add(newKey, name);
            columnTypes.Add(newKey, 0);
            return;
        } //--- End Subroutine: Add null column
        
        
        //Update a Column - string
        internal void replaceColumn(int column, System.Collections.Generic.List<string> values)
        {
            //Remove it if exists
            if ( columnTypes[column] == 1) stringColumns.Remove(column);
                else if ( columnTypes[column] == 2) doubleColumns.Remove(column);
                else if ( columnTypes[column] == 3) dateColumns.Remove(column);

            //Add it
            stringColumns.Add(column, values);
            // The indexer assignment works whether or not the column had a type before. It still
            // needs the column key to exist, because the earlier lookups on columnTypes throw when
            // it is missing.
            columnTypes[column] = 1;

            return;
        } //--- End Function: Update column column

        //Update a Column - double
        internal void replaceColumn(int column, System.Collections.Generic.List<double?> values)
        {
            //Remove it if exists
            if (columnTypes[column] == 1) stringColumns.Remove(column);
                else if (columnTypes[column] == 2) doubleColumns.Remove(column);
                else if (columnTypes[column] == 3) dateColumns.Remove(column);

            //Add it
            doubleColumns.Add(column, values);
            columnTypes[column] = 2;

            return;
        } //--- End Function: Update column column

        //Update a Column - DateTime
        internal void replaceColumn(int column, System.Collections.Generic.List<System.DateTime?> values)
        {
            //Remove it if exists
            if (columnTypes[column] == 1) stringColumns.Remove(column);
                else if (columnTypes[column] == 2) doubleColumns.Remove(column);
                else if (columnTypes[column] == 3) dateColumns.Remove(column);

            //Add it
            dateColumns.Add(column, values);
            columnTypes[column] = 3;

            return;
        } //--- End Function: Update column column
        
        
        //Get Column Name
        internal string getColumnName(int column)
        {
            //Get the column name
            string returnValue;
            bool rt = columnNames.TryGetValue(column, out returnValue);

            if (rt) return returnValue;
            return null;
        } //--- End Function: Get column name

        //Get Column Type
        internal int getColumnType(int column)
        {
            //Get the column type
            int returnValue;
            bool rt = columnTypes.TryGetValue(column, out returnValue);

            if (rt) return returnValue;
            // Type 0 is also the answer for an unknown column, so a missing column and a no-data
            // column look the same to callers.
            return 0;
        } //--- End Function: Get column type

        //Get a column which is a string column
        internal System.Collections.Generic.List<string> getStringColumn(int column)
        {
            //Get the column
            System.Collections.Generic.List<string> returnValue = new System.Collections.Generic.List<string>();
            // TryGetValue replaces the list allocated above with null on a miss, so a fresh list
            // is built below.
            bool rt = stringColumns.TryGetValue(column, out returnValue);

            if (rt) return returnValue;

            //If you made it here, we need to return a blank string filled list
            returnValue = new System.Collections.Generic.List<string>();
            for (int j = 0; j < rowCount; j++)
            {
                returnValue.Add(null);
            } //End Loop: Blank Column

            return returnValue;
        } //--- End Function: Get Column as string, un-typed


        //Get Column Index, given a name
        internal int findStringColumn(string name)
        {
            int returnValue = -1;

            if (string.IsNullOrEmpty(name)) return -1;

            //Lookup the column
            for (int j = 0; j < columnNames.Count; j++)
            {
                // This assumes keys 0..Count-1 are all present. A gap in the keys throws
                // KeyNotFoundException.
                if (columnNames[j] == name)
                {
                    returnValue = j;
                    break;
                }
            } //End Loop: Search for column

            //Check for string type
            if (returnValue > -1)
            {
                // The first column with a matching name decides the result. A later string column
                // with the same name is never found when the first match has another type.
                if (columnTypes[returnValue] == 1) return returnValue;
                else return -1;
            } //End If

            return -1;

        } //--- End Function: Lookup Column Index, given a name

        //Get Column Strings
        internal System.Collections.Generic.List<string> getColumnAsStrings(int column)
        {
            //Get the column
            System.Collections.Generic.List<string> returnValue = new System.Collections.Generic.List<string>();

            // For a type-1 column with no list, TryGetValue sets returnValue to null, so the
            // padding Add below would throw.
            if (columnTypes[column] == 1)
            {
                //Try to get the column
                bool rt = stringColumns.TryGetValue(column, out returnValue);

                if (!rt)
                {
                    //If you made it here, we need to return a blank string filled list
                    for (int j = 0; j < rowCount; j++)
                    {
                        returnValue.Add(null);
                    } //End Loop: Blank Column
                }
            } //End If
            else if (columnTypes[column] == 2)
            {
                //Convert a double column to a string 
                System.Collections.Generic.List<double?> source = doubleColumns[column];
                for (int j = 0; j < source.Count; j++)
                {
                    if (!source[j].HasValue) returnValue.Add(null);
                    else returnValue.Add(Convert.ToString(source[j]));
                } //End Loop: Convert Column
            } //End If
            else if (columnTypes[column] == 3)
            {
                //Convert a date column to a string 
                System.Collections.Generic.List<System.DateTime?> source = dateColumns[column];
                for (int j = 0; j < source.Count; j++)
                {
                    if (!source[j].HasValue) returnValue.Add(null);
                    else returnValue.Add(source[j].Value.ToString("yyyy-MM-dd"));
                } //End Loop: Convert Column
            } //End If
            else
            {
                for (int j = 0; j < rowCount; j++)
                {
                    returnValue.Add(null);
                } //End Loop: Blank Column
            } //End If

            return returnValue;
        } //--- End Function: Get Column as string

        //Get Column Strings
        internal System.Collections.Generic.List<string> getColumnAsStrings(int column, string format)
        {
            //Get the column
            System.Collections.Generic.List<string> returnValue = new System.Collections.Generic.List<string>();

            // Only date columns produce output. Every other type returns an empty list, not one of
            // rowCount nulls. The loop runs to rowCount, so the date list must be at least that
            // long.
            if (columnTypes[column] == 3)
            {
                //Convert a date column to a string 
                System.Collections.Generic.List<System.DateTime?> source = dateColumns[column];
                for (int j = 0; j < rowCount; j++)
                {
                    if (!source[j].HasValue) returnValue.Add(null);
                    else returnValue.Add(source[j].Value.ToString(format));
                } //End Loop: Convert Column
            } //End If

            return returnValue;
        } //--- End Function: Get Column as string

        //Get Column Strings
        internal string[] getStringColumnRows(int column, System.Collections.Generic.List<int> rows)
        {
            //Get the column
            System.Collections.Generic.List<string> returnValue;
            bool rt = stringColumns.TryGetValue(column, out returnValue);

            if (rt)
            {
                System.Collections.Generic.List<string> returnList = new System.Collections.Generic.List<string>();

                //Filter out the indices
                foreach (int row in rows)
                {
                    //Check is a valid index
                    if (row < rowCount)
                    {
                        returnList.Add(returnValue[row]);
                    } //End If

                } //End Loop: Filter out the indices

                //Convert to an array and return
                return returnList.ToArray();
            } //End If


            //If you made it here, we need to return a blank string filled list
            System.Collections.Generic.List<string> output = new System.Collections.Generic.List<string>();
            foreach (int row in rows)
            {
                // Mirrors the filter in the typed branch so the blank result has the same length
                // as a real one would.
                if (row < rowCount) output.Add(null);
            }

            return output.ToArray();
        } //--- End Function: Get Column as string, un-typed

        //Get Column as Double
        internal System.Collections.Generic.List<double?> getDoubleColumn(int column)
        {
            //Get the column
            System.Collections.Generic.List<double?> returnValue;
            bool rt = doubleColumns.TryGetValue(column, out returnValue);

            //If you made it here, we need to return a blank double filled list
            if (rt) return returnValue;
            // The blank result has rowCount entries whatever the input; this differs from
            // getDoubleColumnRows, whose blank result also ignores rows.
            return new System.Collections.Generic.List<double?>(new double?[rowCount]);
        } //--- End Function: Get Column as double

        //Get Column as string to double
        internal System.Collections.Generic.List<double?> getColumnAsDoubleCopy(int column)
        {
            //Get the column
            System.Collections.Generic.List<double?> returnValue = new System.Collections.Generic.List<double?>();

            if (columnTypes[column] == 1)
            {
                //Get the original column and divide
                System.Collections.Generic.List<string> source = stringColumns[column];
                int colLen = source.Count;

                returnValue = new System.Collections.Generic.List<double?>(new double?[colLen]);

                for (int j = 0; j < colLen; j++)
                {
                    string text = source[j];
                    if (text != null)
                    {
                        //Try to parse the original value
                        double parsed;
                        // NumberStyles.Any with the invariant culture accepts signs, thousands
                        // separators, currency and exponent text, for example "$1,234.50" parses
                        // to 1234.5.
                        bool isParsed = Double.TryParse(text, NumberStyles.Any, CultureInfo.InvariantCulture, out parsed);
                        if (isParsed)
                        {
                            returnValue[j] = parsed; 
                        }
                        else
                        {
                            //Retry after keeping only digits, and a decimal point or leading minus sign next to a digit
                            text = NumberText(text, '.');

                            isParsed = Double.TryParse(text, NumberStyles.Any, CultureInfo.InvariantCulture, out parsed);
                            if (isParsed)
                            {
                                returnValue[j] = parsed;
                            } //End If
                        } //End If
                    } //--- End IF: not null

                } //End Loop: Convert Column
            }
            else if (columnTypes[column] == 2)
            {
                System.Collections.Generic.List<double?> source;
                bool rt = doubleColumns.TryGetValue(column, out source);

                if (rt)
                {
                    // The values are copied into a new list, so the caller may change the result
                    // without touching the table. getColumnAsDoubles returns the live list
                    // instead.
                    foreach (double? t in source)
                    {
                        returnValue.Add(t);
                    }
                } //End If With Column
                else
                {
                    //If you made it here, we need to return a blank double filled list
                    returnValue = new System.Collections.Generic.List<double?>(new double?[rowCount]);
                } //End If
            }
            else if (columnTypes[column] == 3)
            {
                //Get the original column and divide
                System.Collections.Generic.List<System.DateTime?> source = dateColumns[column];
                int colLen = source.Count;

                returnValue = new System.Collections.Generic.List<double?>(new double?[colLen]);

                for (int j = 0; j < colLen; j++)
                {
                    Nullable<DateTime> date = source[j];
                    if (date != null)
                    {
                        // Dates become OLE Automation serial days, for example 1900-01-01 is 2 and
                        // noon adds 0.5, which matches spreadsheet date serials.
                        returnValue[j] = date.Value.ToOADate(); 
                    }  //--- End IF: not null
                } //End Loop: Convert Column
            }
            else
            {
                returnValue = new System.Collections.Generic.List<double?>(new double?[rowCount]);
            } //End If

            return returnValue;

        } //--- End Function: Get Column as double

        //Get Column as double, Table Version
        internal double?[] getDoubleColumnRows(int column, System.Collections.Generic.List<int> rows)
        {
            //Get the column
            System.Collections.Generic.List<double?> returnValue;
            bool rt = doubleColumns.TryGetValue(column, out returnValue);

            if (rt)
            {
                System.Collections.Generic.List<double?> returnList = new System.Collections.Generic.List<double?>();

                //Filter out the indices
                foreach (int row in rows)
                {
                    //Check is a valid index
                    if (row < rowCount)
                    {
                        returnList.Add(returnValue[row]);
                    } //End If

                } //End Loop: Filter out the indices

                //Convert to an array and return
                return returnList.ToArray();
            } //End If

            //If you made it here, we need to return a blank double filled list
            return new double?[rowCount];
        } //--- End Function: Get Column as double, Table version

        //Get Column as string to double, Table Version
        internal double?[] getColumnAsDoubleRows(int column, System.Collections.Generic.List<int> rows)
        {
            //Get the column
            double?[] returnValue;

            if (columnTypes[column] == 1)
            {
                //Get the original column and divide
                string[] source = getStringColumnRows(column, rows);
                int colLen = source.Length;

                returnValue = new double?[colLen];

                for (int j = 0; j < colLen; j++)
                {
                    string text = source[j];
                    if (text != null)
                    {
                        //Try to parse the original value
                        double parsed;
                        bool isParsed = Double.TryParse(text, NumberStyles.Any, CultureInfo.InvariantCulture, out parsed);
                        if (isParsed)
                        {
                            returnValue[j] = parsed;
                        }
                        else
                        {
                            //Retry after keeping only digits, and a decimal point or leading minus sign next to a digit
                            text = NumberText(text, '.');

                            isParsed = Double.TryParse(text, NumberStyles.Any, CultureInfo.InvariantCulture, out parsed);
                            if (isParsed)
                            {
                                returnValue[j] = parsed;
                            } //End If
                        } //End If
                    } //--- End IF: not null

                } //End Loop: Convert Column
            }
            else if (columnTypes[column] == 2)
            {
                returnValue = getDoubleColumnRows(column, rows);
            }
            else if (columnTypes[column] == 3)
            {
                //Get the original column and divide
                DateTime?[] source = getDateColumnRows(column, rows);
                int colLen = source.Length;

                returnValue = new double?[colLen];

                for (int j = 0; j < colLen; j++)
                {
                    Nullable<DateTime> date = source[j];
                    if (date != null)
                    {
                        returnValue[j] = date.Value.ToOADate();
                    }  //--- End IF: not null
                } //End Loop: Convert Column
            }
            else
            {
                returnValue = new double?[rowCount];
            } //End If

            return returnValue;

        } //--- End Function: Get Column as string to double

        //Get Column as string to double
        internal System.Collections.Generic.List<double?> getColumnAsDoubles(int column)
        {
            //Get the column
            System.Collections.Generic.List<double?> returnValue = new System.Collections.Generic.List<double?>();

            if (columnTypes[column] == 1)
            {
                //Get the original column and divide
                System.Collections.Generic.List<string> source = stringColumns[column];
                int colLen = source.Count;

                returnValue = new System.Collections.Generic.List<double?>(new double?[colLen]);

                for (int j = 0; j < colLen; j++)
                {
                    string text = source[j];
                    if (text != null)
                    {
                        //Try to parse the original value
                        double parsed;
                        bool isParsed = Double.TryParse(text, NumberStyles.Any, CultureInfo.InvariantCulture, out parsed);
                        if (isParsed)
                        {
                            returnValue[j] = parsed;
                        }
                        else
                        {
                            //Retry after keeping only digits, and a decimal point or leading minus sign next to a digit
                            text = NumberText(text, '.');

                            isParsed = Double.TryParse(text, NumberStyles.Any, CultureInfo.InvariantCulture, out parsed);
                            if (isParsed)
                            {
                                returnValue[j] = parsed;
                            } //End If
                        } //End If
                    } //--- End IF: not null

                } //End Loop: Convert Column
            } //End If
            else if (columnTypes[column] == 2)
            {
                System.Collections.Generic.List<double?> source;
                bool rt = doubleColumns.TryGetValue(column, out source);

                // This is the stored list itself, not a copy. Changes to the result change the
                // table.
                if (rt) return source;
                // A type-2 column with no list gives an empty list here, while the other branches
                // give rowCount nulls.
                return new System.Collections.Generic.List<double?>();
            }
            else if (columnTypes[column] == 3)
            {
                //Get the original column and divide
                System.Collections.Generic.List<System.DateTime?> source = dateColumns[column];
                int colLen = source.Count;

                returnValue = new System.Collections.Generic.List<double?>(new double?[colLen]);

                for (int j = 0; j < colLen; j++)
                {
                    Nullable<DateTime> date = source[j];
                    if (date != null)
                    {
                        returnValue[j] = date.Value.ToOADate();
                    }  //--- End IF: not null
                } //End Loop: Convert Column
            }
            else
            {
                returnValue = new System.Collections.Generic.List<double?>(new double?[rowCount]);
            } //End If

            return returnValue;

        } //--- End Function: Get Column as string to double

        //Get Column as DateTime
        internal System.Collections.Generic.List<System.DateTime?> getDateColumn(int column)
        {
            //Get the column
            System.Collections.Generic.List<System.DateTime?> returnValue;
            bool rt = dateColumns.TryGetValue(column, out returnValue);

            //If you made it here, we need to return a blank date filled list
            if (rt) return returnValue;
            return new System.Collections.Generic.List<System.DateTime?>(new System.DateTime?[rowCount]);
        } //--- End Function: Get Column as DateTime


        //Get Column as string to DateTime
        internal System.Collections.Generic.List<System.DateTime?> getColumnAsDates(int column, string format)
        {
            //Get the column
            System.Collections.Generic.List<System.DateTime?> returnValue;

            if (columnTypes[column] == 1)
            {
                //Get the original column and divide
                System.Collections.Generic.List<string> source = stringColumns[column];
                int colLen = source.Count;

                returnValue = new System.Collections.Generic.List<System.DateTime?>(new System.DateTime?[colLen]);

                for (int j = 0; j < colLen; j++)
                {
                    //Try to parse the original value
                    bool isValid = false;

                    //Make sure we don't try to pass a null value
                    string text = source[j];
                    System.DateTime parsed = System.DateTime.Today;
                    // The string must match format exactly under the invariant culture. Any text
                    // that fails, and any null, leaves the slot null, so the Today default is
                    // never stored.
                    if (text != null) isValid = System.DateTime.TryParseExact(text, format, CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.None, out parsed);
                    if (isValid) returnValue[j] = parsed;

                } //End Loop: Convert Column
            }
            else if (columnTypes[column] == 2)
            {
                //Get the original column and divide
                System.Collections.Generic.List<double?> source = doubleColumns[column];
                int colLen = source.Count;

                returnValue = new System.Collections.Generic.List<System.DateTime?>(new System.DateTime?[colLen]);

                for (int j = 0; j < colLen; j++)
                {
                    //Convert the original value
                    if (source[j] != null) returnValue[j] = System.DateTime.FromOADate((double)source[j]);

                } //End Loop: Convert Column
            }
            else if (columnTypes[column] == 3)
            {
                bool rt = dateColumns.TryGetValue(column, out returnValue);
                if (rt) return returnValue;
                else return new System.Collections.Generic.List<System.DateTime?>(new System.DateTime?[rowCount]);
            }
            else
            {
                returnValue = new System.Collections.Generic.List<System.DateTime?>(new System.DateTime?[rowCount]);
            } //End If

            return returnValue;

        } //--- End Function: Get Column as string to DateTime
        
        //Get Column as DateTime, Table version
        internal System.DateTime?[] getDateColumnRows(int column, System.Collections.Generic.List<int> rows)
        {
            //Get the column
            System.Collections.Generic.List<System.DateTime?> returnValue;
            bool rt = dateColumns.TryGetValue(column, out returnValue);

            //If you made it here, we need to return a blank date filled list
            if (rt)
            {
                System.Collections.Generic.List<System.DateTime?> returnList = new System.Collections.Generic.List<System.DateTime?>();

                //Filter out the indices
                foreach (int row in rows)
                {
                    //Check is a valid index
                    if (row < rowCount)
                    {
                        returnList.Add(returnValue[row]);
                    } //End If

                } //End Loop: Filter out the indices

                //Convert to an array and return
                return returnList.ToArray();
            } //End If

            return new System.DateTime?[rowCount];

        } //--- End Function: Get Column as DateTime, tablish

        //Get Column as string to DateTime
        internal System.Collections.Generic.List<System.DateTime?> parseColumnAsLocalDates(int column, string format)
        {
            //Get the column
            System.Collections.Generic.List<System.DateTime?> returnValue;

            // Unlike getColumnAsDates, parsing here follows the current culture, so month and day
            // names in format are read in the user's language.
            CultureInfo culture = System.Globalization.CultureInfo.CurrentCulture;

            if (columnTypes[column] == 1)
            {
                //Get the original column and divide
                System.Collections.Generic.List<string> source = stringColumns[column];
                int colLen = source.Count;

                returnValue = new System.Collections.Generic.List<System.DateTime?>(new System.DateTime?[colLen]);

                for (int j = 0; j < colLen; j++)
                {
                    //Make sure we don't try to pass a null value
                    string text = source[j];

                    if (text != null)
                    {
                        try
                        {
                            System.DateTime parsed = System.DateTime.ParseExact(text, format, culture);
                            // ParseExact yields an Unspecified kind, which ToLocalTime treats as
                            // UTC. For example 10:00 parsed becomes 12:00 in a UTC+2 zone.
                            returnValue[j] = parsed.ToLocalTime();
                        }
                        catch { }
                    }

                } //End Loop: Convert Column
            } //End If

            else returnValue = new System.Collections.Generic.List<System.DateTime?>(new System.DateTime?[rowCount]);

            return returnValue;

        } //--- End Function: Get Column as string to DateTime
        
        //Insert Column - string
        internal void insertColumn(int column, System.Collections.Generic.List<string> values, string name)
        {
            //Shift all columns to the right
            int newKey = columnNames.Count;
            // The loop walks from the right end down to column, so each target key j is already
            // free when Add runs. Walking left to right would hit duplicate-key exceptions.
            for (int j = newKey; j > column; j--)
            {
                if (columnTypes[j - 1] == 1)
                {
                    stringColumns.Add(j, stringColumns[j - 1]);
                    stringColumns.Remove(j - 1);

                    columnNames.Add(j, columnNames[j - 1]);
                    columnNames.Remove(j - 1);

                    columnTypes.Add(j, 1);
                    columnTypes.Remove(j - 1);
                }
                else if (columnTypes[j - 1] == 2)
                {
                    doubleColumns.Add(j, doubleColumns[j - 1]);
                    doubleColumns.Remove(j - 1);

                    columnNames.Add(j, columnNames[j - 1]);
                    columnNames.Remove(j - 1);

                    columnTypes.Add(j, 2);
                    columnTypes.Remove(j - 1);
                }
                else if (columnTypes[j - 1] == 3)
                {
                    dateColumns.Add(j, dateColumns[j - 1]);
                    dateColumns.Remove(j - 1);

                    columnNames.Add(j, columnNames[j - 1]);
                    columnNames.Remove(j - 1);

                    columnTypes.Add(j, 3);
                    columnTypes.Remove(j - 1);
                }
                else
                {
                    columnNames.Add(j, columnNames[j - 1]);
                    columnNames.Remove(j - 1);

                    columnTypes.Add(j, 0);
                    columnTypes.Remove(j - 1);
                } //End If
            } //End Loop: Shift all columns to the right

            //Insert the column at the index
            stringColumns.Add(column, values);
            columnNames.Add(column, name);
            columnTypes.Add(column, 1);

            return;
        } //--- End Subroutine: Shift/Insert Column - string

        //Remove Column
        internal void removeColumn(int column)
        {
            //Get the number of columns
            int newKey = columnNames.Count;

            // An index outside the range does nothing, and the method returns silently.
            if (column >= 0 && column < newKey)
            {
                for (int j = 0; j < newKey; j++)
                {
                    if (j == column)
                    {
                        //Remove the column
                        if (columnTypes[j] == 1)
                        {
                            stringColumns.Remove(j);
                        }
                        else if (columnTypes[j] == 2)
                        {
                            doubleColumns.Remove(j);
                        }
                        else if (columnTypes[j] == 3)
                        {
                            dateColumns.Remove(j);
                        }
                    }
                    else if (j > column)
                    {
                        //Shift all columns to the right of the one you just deleted
                        if (columnTypes[j] == 1)
                        {
                            // Key j-1 in the typed store is already free, either because it was
                            // the removed column or because it was moved on the previous pass.
                            // That ordering is what makes Add safe here.
                            stringColumns.Add(j - 1, stringColumns[j]);
                            stringColumns.Remove(j);
                            columnTypes[j - 1] = 1;
                            // Names and types are overwritten in place, so only the last slot is
                            // left over, and it is removed after the loop.
                            columnNames[j - 1] = columnNames[j];
                        }
                        else if (columnTypes[j] == 2)
                        {
                            doubleColumns.Add(j - 1, doubleColumns[j]);
                            doubleColumns.Remove(j);
                            columnTypes[j - 1] = 2;
                            columnNames[j - 1] = columnNames[j];
                        }
                        else if (columnTypes[j] == 3)
                        {
                            dateColumns.Add(j - 1, dateColumns[j]);
                            dateColumns.Remove(j);
                            columnTypes[j - 1] = 3;
                            columnNames[j - 1] = columnNames[j];
                        }
                        else
                        {
                            // A type-0 column owns no list, so only its metadata moves.
                            columnTypes[j - 1] = 0;
                            columnNames[j - 1] = columnNames[j];
                        } //End If
                    } //End If
                } //End Loop: Iterate through the columns


                //Remove the position of the old last one
                columnNames.Remove(newKey - 1);
                columnTypes.Remove(newKey - 1);
                return;


            } //End If Range Check

            return;

        } //--- End Function: Remove a column, string built . . . 
        
        
        
        //Update or insert a Column - string
        internal bool setColumn(int column, System.Collections.Generic.List<string> values, string name)
        {

            //Get the number of columns
            int newKey = columnNames.Count;

            if (column < 0 || column >= newKey) return false;

            //See if we need to set the Column Count
            if (rowCount == 0) rowCount = values.Count;

            // This overload never compares values.Count with rowCount, unlike the date and double
            // overloads. It only compares against the list it replaces.
            if (columnTypes[column] == 1)
            {
                //Verify that it has the same number of rows
                if (stringColumns[column].Count != values.Count) return false;

                //Update the column
                stringColumns[column] = values;

            }
            else if (columnTypes[column] == 2)
            {
                //Verify that it has the same number of rows
                if (doubleColumns[column].Count != values.Count) return false;

                //Add the column then remove
                stringColumns.Add(column, values);
                doubleColumns.Remove(column);

                //Update the type
                columnTypes[column] = 1; //To string

                // A null name keeps the existing name. Note that the same-type branch above never
                // renames the column.
                if (name != null) columnNames[column] = name;
            }
            else if (columnTypes[column] == 3)
            {
                //Verify that it has the same number of rows
                if (dateColumns[column].Count != values.Count) return false;

                //Add the column then remove
                stringColumns.Add(column, values);
                dateColumns.Remove(column);

                //Update the type
                columnTypes[column] = 1; //To string

                //Replace the name
                if (name != null) columnNames[column] = name;
            }
            else
            {
                //This doesn't exist yet, so we'll just add it. 
                stringColumns.Add(column, values);
                columnTypes[column] = 1; //To string

                //Replace the name
                if (name != null) columnNames[column] = name;
            } //End If

            return true;
        } //--- End Function: Update or Insert Column based upon relative position of Column ID - string

        //Update or insert a Column - DateTime
        internal bool setColumn(int column, System.Collections.Generic.List<System.DateTime?> values, string name)
        {

            //Get the number of columns
            int newKey = columnNames.Count;

            if (column < 0 || column >= newKey) return false;

            //See if we need to set the Column Count
            if (rowCount == 0) rowCount = values.Count;

            //Verify that it has the same number of rows
            if (values.Count != rowCount) return false;

            if (columnTypes[column] == 3)
            {
                //Verify that it has the same number of rows
                if (dateColumns[column].Count != values.Count) return false;

                //Update the column
                dateColumns[column] = values;

            }
            else if (columnTypes[column] == 2)
            {
                //Verify that it has the same number of rows
                if (doubleColumns[column].Count != values.Count) return false;

                //Add the column then remove
                dateColumns.Add(column, values);
                doubleColumns.Remove(column);

                //Update the type
                columnTypes[column] = 3; //To date

                if (name != null) columnNames[column] = name;
            }
            else if (columnTypes[column] == 1)
            {
                //Verify that it has the same number of rows
                if (stringColumns[column].Count != values.Count) return false;

                //Add the column then remove
                dateColumns.Add(column, values);
                stringColumns.Remove(column);

                //Update the type
                columnTypes[column] = 3; //To date

                //Replace the name
                if (name != null) columnNames[column] = name;
            }
            else
            {
                //This doesn't exist yet, so we'll just add it. 
                dateColumns.Add(column, values);
                columnTypes[column] = 3; //To date

                //Replace the name
                if (name != null) columnNames[column] = name;
            } //End If
            
            return true;
        } //--- End Function: Update or Insert Column based upon relative position of Column ID - DateTime

        //Update or insert a Column - double
        internal bool setColumn(int column, System.Collections.Generic.List<double?> values, string name)
        {

            //Get the number of columns
            int newKey = columnNames.Count;

            if (column < 0 || column >= newKey) return false;

            //See if we need to set the Column Count
            if (rowCount == 0) rowCount = values.Count;

            //Verify that it has the same number of rows
            if (values.Count != rowCount) return false;
            
            if ( columnTypes[column] == 2)
            {
                //Verify that it has the same number of rows
                if (doubleColumns[column].Count != values.Count) return false;
                
                //Update the column
                doubleColumns[column] = values;

            }
            else if ( columnTypes[column] == 1)
            {
                //Verify that it has the same number of rows
                if (stringColumns[column].Count != values.Count) return false;
                
                //Add the column then remove
                doubleColumns.Add(column, values);
                stringColumns.Remove(column);
                
                //Update the type
                columnTypes[column] = 2; //To double

                //Replace the name
                if (name != null) columnNames[column] = name;
            } 
            else if (columnTypes[column] == 3)
            {
                //Verify that it has the same number of rows
                if (dateColumns[column].Count != values.Count) return false;
                
                //Add the column then remove
                doubleColumns.Add(column, values);
                dateColumns.Remove(column);
                
                //Update the type
                columnTypes[column] = 2; //To double

                //Replace the name
                if (name != null) columnNames[column] = name;
            }
            else
            {
                //This doesn't exist yet, so we'll just add it. 
                doubleColumns.Add(column, values);
                columnTypes[column] = 2; //To double

                //Replace the name
                if (name != null) columnNames[column] = name;
            } //End If
            
            return true;

        } //--- End Function: Update or Insert Column based upon relative position of Column ID - double

        //Convert Cell Value to String (aeCore)
        internal static string ToString(object o)
        {
            if (o == null) return null;

            return o.ToString();
        } //--- End Function: To String

        //Convert Cell Value to DateTime (aeCore)
        internal static System.DateTime? ToDateTime(object o)
        {
            if (o == null) return null;

            // Only a boxed DateTime is passed through as is. Everything else is parsed from its
            // text under the current culture.
            if (o.GetType() == typeof(System.DateTime)) return (System.DateTime?)o;

            System.DateTime result;
            bool isValid = System.DateTime.TryParse(o.ToString(), out result);
            if (isValid) return result;
            
            return null;
        } //--- End Function: To DateTime

        //Convert Cell Value to DateTime (aeCore) None-generic
        internal static System.DateTime? ToDateTime(string s, string format)
        {
            if (s == null) return null;

            System.DateTime result;
            bool isValid = System.DateTime.TryParseExact(s, format, CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.None, out result);
            if (isValid) return result;
            
            return null;
        } //--- End Function: To DateTime
        
        // The digits of the text, with a decimal separator between digits and a minus sign that starts the
        // number: "ca. 12.5 kg" gives "12.5", "-3 kg" gives "-3" and "SKU-123" gives "123".
        internal static string NumberText(string text, char decimalSeparator)
        {
            int length = text.Length;
            StringBuilder digits = new StringBuilder(length);
            for (int i = 0; i < length; i++)
                if (Char.IsDigit(text, i) || (i + 1 < length && Char.IsDigit(text, i + 1) && (text[i] == decimalSeparator ? digits.Length > 0 : text[i] == '-' && digits.Length == 0 && (i == 0 || !Char.IsLetterOrDigit(text, i - 1)))))
                    digits.Append(text[i]);
            return digits.ToString();
        }

        //Convert Cell Value to Double (aeCore)
        internal static double? ToDouble(object o)
        {
            if (o == null) return null;

            // The exact type is compared, so boxed int, float or long values take the text parse
            // path below.
            if (o.GetType() == typeof(double)) return (double?)o;
            if (o.GetType() == typeof(decimal)) return Convert.ToDouble(o);
            
            double result;
            bool isValid = double.TryParse(o.ToString(), NumberStyles.Any, CultureInfo.InvariantCulture, out result);
            if (isValid) return result;

            return null;
        } //--- End Function: To Double

        //Convert Cell Value to Double (aeCore) None-generic
        internal static double? ToDouble(string s)
        {
            if (s == null) return null;

            double result;
            bool isValid = double.TryParse(s, NumberStyles.Any, CultureInfo.InvariantCulture, out result);
            if (isValid) return result;

            return null;
        } //--- End Function: To Double

        //Convert Cell Value to Double (aeCore) None-generic
        internal static double? ToDouble(string s, NumberFormatInfo numberFormat)
        {
            if (s == null) return null;

            double result;
            bool isValid = double.TryParse(s, NumberStyles.Any, numberFormat, out result);
            if (isValid) return result;

            return null;
        } //--- End Function: To Double

        //Check whether a Cell Value is a number (aeCore) None-generic
        internal static bool IsNumber(string s, NumberFormatInfo numberFormat)
        {
            if (string.IsNullOrEmpty(s)) return false;

            double number;
            bool isValid = double.TryParse(s, NumberStyles.Any, numberFormat, out number);
            // Text with a leading zero that is worth at least 1, such as "0042", is treated as a
            // code, not a number. "0.5" and "0" still count. When parsing fails the number is 0,
            // so this check does not flip a failure.
            if (s[0] == '0' && number >= 1) return false; //Indicates 0000

            return isValid;
        } //--- End Function: Is Number

        //Get type of object
        internal static int GetDataType(object o)
        {
            if (o == null)
            {
                return 0;
            }
            else
            {
                bool isValid = false;
                double result;
                // Number comes before date, so text that reads both ways, such as "2024", counts
                // as a double.
                isValid = double.TryParse(o.ToString(), NumberStyles.Any, CultureInfo.InvariantCulture, out result);
                if (isValid) return 2; //Type is double

                else
                {
                    System.DateTime date;
                    isValid = System.DateTime.TryParse(o.ToString(), out date);
                    if (isValid) return 3;


                    //Default to string
                    else
                    {
                        return 1;
                    }
                } //End If: Double
            } //End If: String
        } //--- End Function: Get Data Type


        //Convert Letter(s) to Index (aeCore Special)
        internal static int LettersToIndex(string letters)
        {
            //Convert special to numeric character
            return LettersToNumber(letters) - 1;
        } //--- End Function: Convert Letter to Index

        //Convert Letter(s) to Index (aeCore Special)
        internal static int LettersToNumber(string letters)
        {
            // Letters map to 1-based numbers: "A" gives 1, "Z" gives 26, "AA" gives 27, "ABC"
            // gives 731. Input longer than three letters returns 0.
            int returnValue = 0;

            //Make the string uppercase
            string base2 = letters.ToUpper();

            //Verify valid string
            if (letters.Length > 3) return 0;

            //Perform the conversion
            for (int i = base2.Length - 1; i >= 0; i--)
            {
                char baseChar = base2[i];
                int val = (baseChar - 64);
                returnValue += val * (int)Math.Pow(26, base2.Length - (i + 1));
            } //End Loop

            return returnValue;
        } //--- End Function: Convert From Letter value to Index

        // Convert an index to letters (Table Express)
        internal static string IndexToLetters(int index)
        {
            // IndexToLetters is 0-based: 0 gives "A", 26 gives "AA".
            return NumberToLetters(index + 1);
        }

        //Convert An Integer to a Column Index
        internal static string NumberToLetters(int number)
        {
            //Build the letters from right to left
            string returnValue = aeCore.g[280];

            decimal baseValue = number;

            while (baseValue > 0)
            {
                // This is bijective base 26 with no zero digit. Subtracting 1 before taking the
                // remainder lets 26 map to "Z" instead of carrying. For example 28 gives (27 % 26)
                // = 1, that is "B", then (28 - 2) / 26 = 1, that is "A", so the result is "AB".
                decimal modValue = (baseValue - 1) % 26;
                returnValue = ((char)(modValue + 65)) + returnValue;
                baseValue = (baseValue - (modValue + 1)) / 26;
            } //End Loop

            return returnValue;
        } //--- End Function: Converts Number To Alphabet

        //Adjust number of rows (Table)
        internal int normalizeRows()
        {
            // The first pass finds the longest column and the second pads the others. rowCount
            // never goes down here.
            foreach (int key in stringColumns.Keys)
            {
                if (stringColumns[key].Count > rowCount) rowCount = stringColumns[key].Count;
            }
            foreach (int key in doubleColumns.Keys)
            {
                if (doubleColumns[key].Count > rowCount) rowCount = doubleColumns[key].Count;
            }
            foreach (int key in dateColumns.Keys)
            {
                if (dateColumns[key].Count > rowCount) rowCount = dateColumns[key].Count;
            } //End Loop: Determine maximum number of rows

            //If you made it here, row count accounted for
            foreach (int key in stringColumns.Keys)
            {
                while (stringColumns[key].Count < rowCount)
                {
                    stringColumns[key].Add(null);
                } //End Loop
            }
            //End Loop: Normalize string lists

            foreach (int key in doubleColumns.Keys)
            {
                while (doubleColumns[key].Count < rowCount)
                {
                    doubleColumns[key].Add(null);
                } //End Loop
            }
            //End Loop: Normalize double lists

            foreach (int key in dateColumns.Keys)
            {
                while (dateColumns[key].Count < rowCount)
                {
                    dateColumns[key].Add(null);
                } //End Loop
            }
            //End Loop: Normalize DateTime lists

            return rowCount;
        } //--- End Function: Adjust number of rows (Table)

        //Become Excel Range
        internal void loadRange(object[,] data, bool hasHeader, bool stopAtBlank)
        {
            // The name and type maps are recreated, but the typed stores are not. loadRange relies
            // on the caller having run Clear, or keys from newKey 0 upward would collide.
            columnNames = new System.Collections.Generic.Dictionary<int, string>();
            columnTypes = new System.Collections.Generic.Dictionary<int, int>();
            rowCount = 0;

            int newKey = 0;

            int firstRow = data.GetLowerBound(0);
            int lastRow = data.GetUpperBound(0);

            int firstColumn = data.GetLowerBound(1);
            int lastColumn = data.GetUpperBound(1);

            //Empty table check, resize rows
            if (stopAtBlank)
            {
                // With stopAtBlank, the first empty cell in the first column ends the table. A
                // blank first row, such as an empty header, leaves lastRow below firstRow and so
                // no data rows.
                for (int j = firstRow; j <= lastRow; j++)
                {
                    object cell = data[j, firstColumn];
                    if (cell == null || string.IsNullOrEmpty(cell.ToString()))
                    {
                        lastRow = j - 1;
                        break;
                    }
                } //End Loop: row-count check
            } //End If: End-Of-Table Check

            for (int j = firstColumn; j <= lastColumn; j++)
            {
                //Initialize the column type
                int columnType = 0;

                //Step 1: Determine type
                int sampleStart = firstRow;
                int sampleEnd = lastRow;

                if (hasHeader) sampleStart++; //If first row used for header, skip it

                //Sample no more than 2000 rows
                if (sampleEnd > MaxSampleRows) sampleEnd = MaxSampleRows;

                for (int i = sampleStart; i <= sampleEnd; i++)
                {
                    object cell = data[i, j];

                    //Test against object
                    int cellType = 0;
                    if (cell != null && (!(string.IsNullOrEmpty(cell.ToString()))))
                    {
                        // Cells start out as numbers and are reclassified by their CLR type.
                        // Anything that is not a string, bool or DateTime, such as a boxed double,
                        // stays numeric.
                        cellType = 2;

                        if ((cell.GetType() == typeof(string))) cellType = 1;
                        else if ((cell.GetType() == typeof(bool))) cellType = 1;
                        else if ((cell.GetType() == typeof(System.DateTime))) cellType = 3;

                        if (cellType != 0)
                        {
                            //Determine type
                            switch (columnType)
                            {
                                // Once a column is a string it stays a string: any mix of numbers
                                // and dates turns the column into type 1, and sampling stops
                                // early.
                                case 0:
                                    //Assign type
                                    if (cellType == 2) columnType = 2;
                                    else if (cellType == 3) columnType = 3;
                                    else columnType = 1;

                                    break;
                                case 2:
                                    //Mismatch, convert to string
                                    if (cellType != 2) columnType = 1;
                                    break;
                                case 3:
                                    if (cellType != 3) columnType = 1;
                                    break;
                            } //End Select

                            //Break when we have determined we have a string field
                            if (columnType == 1) break;
                        } //End If: Type Test

                    }
                    else if (stopAtBlank && i == sampleStart) break;
                } //End Loop: Determine type

                //Bail if we're on a blank column
                if (stopAtBlank && columnType == 0) return;


                //Step 2: Create field
                columnTypes.Add(newKey, columnType);
                int dataStart = firstRow;
                if (hasHeader)
                {
                    dataStart = dataStart + 1;
                }

                // For example rows 1..11 with a header give dataStart 2 and dataCount 10.
                int dataCount = 1 + lastRow - dataStart;

                if (columnType == 1)
                {
                    //Initialize and populate column
                    System.Collections.Generic.List<string> col = new System.Collections.Generic.List<string>(new string[dataCount]);

                    for (int i = dataStart; i <= lastRow; i++)
                    {
                        //Cast string
                        object oj = data[i, j];
                        col[i - dataStart] = ToString(oj);
                    }

                    //Add column
                    stringColumns.Add(newKey, col);
                    if (col.Count > rowCount) rowCount = col.Count;

                } //End If
                else if (columnType == 2)
                {
                    System.Collections.Generic.List<double?> col = new System.Collections.Generic.List<double?>(new double?[dataCount]);

                    for (int i = dataStart; i <= lastRow; i++)
                    {
                        //Cast double
                        object oj = data[i, j];
                        // Rows past the sample window are converted anyway. Values that do not
                        // convert become null and do not change the column type.
                        col[i - dataStart] = ToDouble(oj);
                    }

                    doubleColumns.Add(newKey, col);
                    if (col.Count > rowCount) rowCount = col.Count;

                } //End If
                else if (columnType == 3)
                {
                    System.Collections.Generic.List<System.DateTime?> col = new System.Collections.Generic.List<System.DateTime?>(new System.DateTime?[dataCount]);

                    for (int i = dataStart; i <= lastRow; i++)
                    {
                        //Cast date
                        object oj = data[i, j];
                        col[i - dataStart] = ToDateTime(oj);
                    }

                    dateColumns.Add(newKey, col);
                    if (col.Count > rowCount) rowCount = col.Count;

                } //End If

                //Increment column count
                if (hasHeader)
                {
                    // The header is read from the first row of the array, not from dataStart - 1.
                    object header = data[data.GetLowerBound(0), j];
                    if (header != null && (!(string.IsNullOrEmpty(header.ToString())))) columnNames.Add(newKey, header.ToString().Trim()); else columnNames.Add(newKey, string.Empty);
                }
                else
                {
                    // The naming depends on the array's base, so a 1-based array names column 1
                    // with the letter "A" and a 0-based array names column 0 with "A", each after
                    // the aeCore.g[834] prefix.
                    if (firstColumn == 1) columnNames.Add(newKey, aeCore.g[834] + NumberToLetters(j));
                    else columnNames.Add(newKey, aeCore.g[834] + IndexToLetters(j));
                }



                newKey++;
            } //End Loop: Iterate through columns

            return;
        } //--- End Function


        //Combine with another
        internal void append(ColumnTable other)
        {
            int otherRows = other.rowCount;
            // A table with no rows adds nothing, not even its column names.
            if (otherRows == 0) return;
            //Combine
            int thisRows = rowCount;
            int thisColumns = columnNames.Count;

            int otherColumns = other.columnNames.Count;
            for (int j = 0; j < otherColumns; j++)
            {
                string val = other.columnNames[j];
                int type = other.columnTypes[j];
                int target = -1;

                //Find the corresponding placement
                for (int h0 = 0; h0 < thisColumns; h0++)
                {
                    // Columns are matched by name. A name that has no match here becomes a new
                    // column below.
                    if (val == columnNames[h0])
                    {
                        if (type == columnTypes[h0])
                        {
                            target = h0;
                            break;
                        }
                        else
                        {
                            //Bail
                            if (type == 0)
                            {
                                //Nothing to copy, the padding below fills this column
                                if (thisRows + otherRows > rowCount) rowCount = thisRows + otherRows;
                                target = h0;
                                break;
                            }
                            else if (columnTypes[h0] > 0)
                            {
                                // On a type conflict both sides are turned into text, in this
                                // table and in other. The string setColumn overload does this.
                                type = 1;
                                System.Collections.Generic.List<string> strings = getColumnAsStrings(h0);

                                setColumn(h0, strings, val);

                                System.Collections.Generic.List<string> values = other.getColumnAsStrings(j);

                                other.setColumn(j, values, val);
                                target = h0;
                                break;
                            }
                            else
                            {
                                //Null, we can use either type
                                if (type == 1)
                                {
                                    setColumn(h0, new System.Collections.Generic.List<string>(new string[thisRows]), val);
                                    target = h0;
                                    break;
                                }
                                else if (type == 2)
                                {
                                    replaceColumn(h0, new System.Collections.Generic.List<double?>(new double?[thisRows]));
                                    target = h0;
                                    break;
                                }
                                else if (type == 3)
                                {
                                    replaceColumn(h0, new System.Collections.Generic.List<System.DateTime?>(new System.DateTime?[thisRows]));
                                    target = h0;
                                    break;
                                } //End If
                            } //End If
                        } //End If
                    } //End If
                } //End Loop: Resolve

                //Insert a column for it
                if (target == -1)
                {
                    if (type == 1)
                    {
                        // The list starts with thisRows nulls, so the new column's existing rows
                        // stay empty and the other table's values line up below them.
                        System.Collections.Generic.List<string> values = new System.Collections.Generic.List<string>(new string[thisRows]);
                        for (int i = 0; i < otherRows; i++)
                        {
                            // The value is read from other's store at index j, so other must keep
                            // a contiguous, gap-free key order.
                            values.Add(other.stringColumns[j][i]);
                        } // 
                        if (values.Count > rowCount) rowCount = values.Count;
                        addColumn(values, val);
                    } //End If
                    else if (type == 2)
                    {
                        System.Collections.Generic.List<double?> values = new System.Collections.Generic.List<double?>(new double?[thisRows]);
                        for (int i = 0; i < otherRows; i++)
                        {
                            values.Add(other.doubleColumns[j][i]);
                        } // 
                        if (values.Count > rowCount) rowCount = values.Count;
                        addColumn(values, val);
                    } //End If
                    else if (type == 3)
                    {
                        System.Collections.Generic.List<System.DateTime?> values = new System.Collections.Generic.List<System.DateTime?>(new System.DateTime?[thisRows]);
                        for (int i = 0; i < otherRows; i++)
                        {
                            values.Add(other.dateColumns[j][i]);
                        } // 
                        if (values.Count > rowCount) rowCount = values.Count;
                        addColumn(values, val);
                    } //End If
                    else
                    {
                        addNullColumn(val);
                    } //End If

                } //End If
                else
                {
                    //Insert below
                    if (type == 1)
                    {
                        System.Collections.Generic.List<string> values = stringColumns[target];
                        for (int i = 0; i < otherRows; i++)
                        {
                            values.Add(other.stringColumns[j][i]);
                        } // 
                        // This raises rowCount so the padding below can fill columns that other
                        // did not supply.
                        if (values.Count > rowCount) rowCount = values.Count;
                    } //End If
                    else if (type == 2)
                    {
                        System.Collections.Generic.List<double?> values = doubleColumns[target];
                        for (int i = 0; i < otherRows; i++)
                        {
                            values.Add(other.doubleColumns[j][i]);
                        } // 
                        if (values.Count > rowCount) rowCount = values.Count;
                    } //End If
                    else if (type == 3)
                    {
                        System.Collections.Generic.List<System.DateTime?> values = dateColumns[target];
                        for (int i = 0; i < otherRows; i++)
                        {
                            values.Add(other.dateColumns[j][i]);
                        } // 
                        if (values.Count > rowCount) rowCount = values.Count;
                    } //End If
                } //End If
            } //End Loop: Resolve columns

            //If we made it here, all columns have been added
            foreach (int key in stringColumns.Keys)
            {
                while (stringColumns[key].Count < rowCount)
                {
                    stringColumns[key].Add(null);
                } //End Loop
            }
            //End Loop: Normalize string lists

            foreach (int key in doubleColumns.Keys)
            {
                while (doubleColumns[key].Count < rowCount)
                {
                    doubleColumns[key].Add(null);
                } //End Loop
            }
            //End Loop: Normalize double lists

            foreach (int key in dateColumns.Keys)
            {
                while (dateColumns[key].Count < rowCount)
                {
                    dateColumns[key].Add(null);
                } //End Loop
            }
            //End Loop: Normalize DateTime lists            

        } //--- End Function: Combine a set of tables (Table)
        
        //Summarize Table by Header (Table Express)
        internal void summarize(System.Collections.Generic.List<int> headerColumns, int pivotColumn, int valueColumn)
        {
            //Summarize a table (as a pivot table, data frames have a different approach)
            string keySuffix = aeCore.g[851];

            //The headers
            int headerCount = headerColumns.Count;

            //We need a duplicate list here
            System.Collections.Generic.List<int> keyColumns = new System.Collections.Generic.List<int>();

            //Split the types
            System.Collections.Generic.List<int> convertedColumns = new System.Collections.Generic.List<int>();

            foreach (int j in headerColumns)
            {
                // Non-string key columns get a string copy appended at the end of the table, so
                // key building can read strings for every key. These copies are never added to the
                // output.
                if (columnTypes[j] == 1 ) keyColumns.Add(j);
                else
                {
                    //Initialize the column
                    addColumn(getColumnAsStrings(j), "ᴁ" + keySuffix);

                    //Update the lists
                    keyColumns.Add(columnNames.Count - 1);
                    convertedColumns.Add(columnNames.Count - 1);
                } //End If
            } //End Loop: Initialize indices

            int pivotKeyColumn = pivotColumn;
            // Add the extra column key as-is when it's already a string column,
            // or convert double/datetime to strings transiently for the keys
            if (columnTypes[pivotColumn] == 2)
            {
                addColumn(getColumnAsStrings(pivotColumn), "ᴁ" + keySuffix);
                pivotKeyColumn = columnNames.Count - 1;
                convertedColumns.Add(columnNames.Count - 1);
            }
            else if (columnTypes[pivotColumn] == 3)
            {
                // Date pivot values are formatted as yyyy-MM-dd, so their column headers carry no
                // time of day. Two times on the same day fall into one column.
                addColumn(getColumnAsStrings(pivotColumn, "yyyy-MM-dd"), "ᴁ" + keySuffix);
                pivotKeyColumn = columnNames.Count - 1;
                convertedColumns.Add(columnNames.Count - 1);
            }

            //Stores the indices
            int?[] rowIndex = new int?[rowCount];
            int?[] columnIndex = new int?[rowCount];

            System.Collections.Generic.Dictionary<string, int> rowKeys = new System.Collections.Generic.Dictionary<string, int>();
            System.Collections.Generic.Dictionary<string, int> columnKeys = new System.Collections.Generic.Dictionary<string, int>();
            System.Collections.Generic.Dictionary<string, int> cellKeys = new System.Collections.Generic.Dictionary<string, int>();

            //Used for duplicated indices
            System.Collections.Generic.SortedList<int, System.Collections.Generic.List<int>> duplicates = new System.Collections.Generic.SortedList<int, System.Collections.Generic.List<int>>();
            //Create the unique indices
            int rowTotal = 0;
            int extraColumns = 0;

            System.Collections.Generic.SortedList<int, string> extraHeaders = new System.Collections.Generic.SortedList<int, string>();

            bool includeAll = true;

            //Handle one row at a time, starting with an index for the "inner" table
            string rowKey;
            for (int j = 0; j < rowCount; j++)
            {
                System.Text.StringBuilder sb = new System.Text.StringBuilder();
                for (int i = 0; i < headerCount; i++)
                {
                    // Each key part is trimmed and prefixed with the "ᴁ" marker, so ("a","bc") and
                    // ("ab","c") give distinct keys. Null becomes empty.
                    sb.Append("ᴁ" + (getColumnAsStrings(keyColumns[i])[j] ?? string.Empty).Trim());
                } //End Loop: Concatenating the strings

                rowKey = sb.ToString();
                //Create the distinct row headers
                string columnKey = null;
                // The whole pivot column is converted again for every row, so this step costs
                // rowCount squared. It is worth hoisting out of the loop if it is ever changed.
                System.Collections.Generic.List<string> pivotValues = getColumnAsStrings(pivotKeyColumn);
                string pivotValue = (pivotValues[j] ?? string.Empty).Trim();

                columnKey = pivotValue;

                string cellKey = rowKey + "ᴁ" + columnKey;
                bool isDuplicate = cellKeys.TryGetValue(cellKey, out int firstRow);
                // A repeated row-and-pivot pair is not indexed again. It is queued under its first
                // row so its value can be added into the first row's total later.
                if (isDuplicate)
                {
                    //Stack key values
                    //Get the existing or create new collection
                    duplicates.TryGetValue(firstRow, out System.Collections.Generic.List<int> duplicateRows);
                    if (duplicateRows == null)
                    {
                        duplicateRows = new System.Collections.Generic.List<int>();
                    }
                    duplicateRows.Add(j);
                    duplicates[firstRow] = duplicateRows;
                }
                else if (!string.IsNullOrEmpty(pivotValue))
                {
                    //Add all column values
                    cellKeys.Add(cellKey, j);

                    //Populate the indices
                    bool hasRow = rowKeys.TryGetValue(rowKey, out int existingRow);
                    if (hasRow)
                    {
                        rowIndex[j] = rowIndex[existingRow]; //Row Index
                    }
                    else
                    {
                        rowIndex[j] = rowTotal;
                        // The value is the first source row with this key. The header output reads
                        // that row's values.
                        rowKeys.Add(rowKey, j);

                        rowTotal = rowTotal + 1;
                    } //End If

                    bool hasColumn = columnKeys.TryGetValue(columnKey, out int existingColumn);
                    if (hasColumn)
                    {
                        columnIndex[j] = existingColumn; //Column Index
                    }
                    else
                    {
                        // includeAll is always true, so every new non-blank pivot value opens a
                        // column.
                        if (includeAll || string.IsNullOrEmpty(pivotValue))
                        {
                            // Pivot columns are numbered after the header columns, so the output
                            // index lines up with the result table's column keys.
                            int newColumn = extraColumns + headerCount;

                            columnIndex[j] = newColumn;
                            columnKeys.Add(columnKey, newColumn);
                            extraHeaders.Add(newColumn, pivotValue);

                            extraColumns = extraColumns + 1;
                        } //End If
                    } //End If
                } //End If 
            } //End Loop: Create the indices

            //Create the destination table
            ColumnTable result = new ColumnTable();

            foreach (int column in headerColumns)
            {
                if (columnTypes[column] == 1)
                {
                    System.Collections.Generic.List<string> values = new System.Collections.Generic.List<string>();
                    for (int i = 0; i < rowTotal; i++)
                    {
                        // No column 
                        values.Add(null);
                    }
                    //End Loop: Initialize empty column 

                    int outputRow = 0;
                    // This relies on the Dictionary enumerating rowKeys in the order they were
                    // inserted, which holds only when nothing is ever removed. Output row n then
                    // matches the n-th distinct key. The inner scan only checks that some row maps
                    // to outputRow.
                    foreach (System.Collections.Generic.KeyValuePair<string, int> entry in rowKeys)
                    {
                        for (int k = 0; k < rowIndex.Length; k++)
                        {
                            if (rowIndex[k] == outputRow)
                            {
                                // Each header value is copied from the first source row that
                                // produced this key.
                                values[outputRow] = stringColumns[column][entry.Value];
                                k++;
                                break;
                            } //End If
                        } //End Loop: Collect the variables
                        outputRow++;
                    } //End Loop: Fill

                    result.addColumn(values, columnNames[column]);
                } //End If

                else if (columnTypes[column] == 2)
                {
                    System.Collections.Generic.List<double?> values = new System.Collections.Generic.List<double?>();
                    for (int i = 0; i < rowTotal; i++)
                    {
                        // No column 
                        values.Add(null);
                    }
                    //End Loop: Initialize empty column 

                    int outputRow = 0;
                    foreach (System.Collections.Generic.KeyValuePair<string, int> entry in rowKeys)
                    {
                        for (int k = 0; k < rowIndex.Length; k++)
                        {
                            if (rowIndex[k] == outputRow)
                            {
                                values[outputRow] = doubleColumns[column][entry.Value];
                                k++;
                                break;
                            } //End If
                        } //End Loop: Collect the variables
                        outputRow++;
                    } //End Loop: Fill

                    result.addColumn(values, columnNames[column]);
                } //End If
                else if (columnTypes[column] == 3)
                {
                    System.Collections.Generic.List<System.DateTime?> values = new System.Collections.Generic.List<System.DateTime?>();
                    for (int i = 0; i < rowTotal; i++)
                    {
                        // No column 
                        values.Add(null);
                    }
                    //End Loop: Initialize empty column 

                    int outputRow = 0;
                    foreach (System.Collections.Generic.KeyValuePair<string, int> entry in rowKeys)
                    {
                        for (int k = 0; k < rowIndex.Length; k++)
                        {
                            if (rowIndex[k] == outputRow)
                            {
                                values[outputRow] = dateColumns[column][entry.Value];
                                k++;
                                break;
                            } //End If
                        } //End Loop: Collect the variables
                        outputRow++;
                    } //End Loop: Fill

                    result.addColumn(values, columnNames[column]);
                } //End If
                else
                {
                    result.addNullColumn(columnNames[column]);
                } //End If
            } //End Loop: Define the row headers

            //Create all other column headers
            foreach (System.Collections.Generic.KeyValuePair<int, string> entry in extraHeaders)
            {
                System.Collections.Generic.List<double?> values = new System.Collections.Generic.List<double?>();
                for (int i = 0; i < rowTotal; i++)
                {
                    // No column 
                    values.Add(null);
                }
                //End Loop: Initialize empty column

                result.addColumn(values, entry.Value);

            } //End Loop: Iterate through extra rows

            //Populate columns
            for (int i = 0; i < rowCount; i++)
            {
                if (rowIndex[i] != null && columnIndex[i] != null)
                {
                    // This is the first occurrence. Duplicates are handled below by recomputing
                    // the full total from the first row.
                    result.doubleColumns[(int)columnIndex[i]][(int)rowIndex[i]] = doubleColumns[valueColumn][i];
                } //End If
            } //End Loop: Column/row assign


            //Handle duplicated rows
            foreach (System.Collections.Generic.KeyValuePair<int, System.Collections.Generic.List<int>> entry in duplicates)
            {
                int firstRow = entry.Key;
                System.Collections.Generic.List<int> duplicateRows = entry.Value;
                // The total starts at the first row's value and adds each non-null duplicate.
                // Nulls are skipped, so a cell is null only when all of its values are null. For
                // example 2, null and 3 give 5.
                double? total = doubleColumns[valueColumn][firstRow];

                foreach (int row in duplicateRows)
                {
                    double? value = doubleColumns[valueColumn][row];

                    if (value != null)
                    {
                        if (total == null)
                            total = value;
                        else
                        {
                            total = total + value;
                        } // End If
                    } // End If
                } // End Loop

                //Set the value
                if (columnIndex[firstRow] != null && rowIndex[firstRow] != null)
                    result.doubleColumns[(int)columnIndex[firstRow]][(int)rowIndex[firstRow]] = total;

            } // End Loop: Handle the duplicated rows

            //Translate NULL to zeroes
            for (int j = headerCount; j < result.columnNames.Count; j++)
            {
                // Pivot cells that no row filled become 0, so a missing combination cannot be told
                // apart from a true zero sum.
                if (result.columnTypes[j] == 2)
                {
                    System.Collections.Generic.List<double?> values = result.doubleColumns[j];

                    for (int i = 0; i < result.rowCount; i++)
                    {
                        if (values[i] == null)
                            values[i] = 0;
                    } // End Loop
                }
            } // End Loop: Handle the NULL 

            //Copy column definitions from the result into this object
            stringColumns = result.stringColumns;
            doubleColumns = result.doubleColumns;
            dateColumns = result.dateColumns;
            columnNames = result.columnNames;
            columnTypes = result.columnTypes;
            rowCount = result.rowCount;
        }

        
        
        //Table Express Joins
        internal string join(ColumnTable right, System.Collections.Generic.List<string> keys, string prefix)
        {
            //Build the indices 
            System.Collections.Generic.Dictionary<string, System.Collections.Generic.List<int>> leftKeys = new System.Collections.Generic.Dictionary<string, System.Collections.Generic.List<int>>(); //Left Join Indexes (Value is the rows in source table)
            System.Collections.Generic.Dictionary<string, int> outputIndex = new System.Collections.Generic.Dictionary<string, int>(); //Right Unique Join Indexes (Value is index in source table)

            //Just remove null rows
            if (rowCount == 0 && columnNames.Count==1 && columnNames[0]==string.Empty) { removeColumn(0);  }

            //Synchronize headers
            for (int j = 0; j < keys.Count; j++)
            {
                //Check the left
                int leftIndex = -1;
                for (int i = 0; i < columnNames.Count; i++)
                {
                    if (keys[j].Equals(columnNames[i]))
                    {
                        leftIndex = i;
                        break;
                    }
                } //End Loop: Find index

                //Insert if missing
                if (leftIndex < 0)
                {
                    // A missing key column is added as type 0 on either side, so key building
                    // later skips it and gives it an empty key part.
                    addNullColumn(keys[j]);
                } //End If

                //Check the right
                int rightIndex = -1;
                for (int i = 0; i < right.columnNames.Count; i++)
                {
                    if (keys[j].Equals(right.columnNames[i]))
                    {
                        rightIndex = i;
                        break;
                    }
                } //End Loop: Find index

                //Insert if missing
                if (rightIndex < 0)
                {
                    right.addNullColumn(keys[j]);
                } //End If

            } //End Loop: Synchronize headers

            //Rename any non-matching headers in the right
            for (int i = 0; i < right.columnNames.Count; i++)
            {
                string headerName = right.columnNames[i];
                // Renaming happens before the merge, so outputIndex and rightSourceIndex below use
                // the prefixed names.
                if (!(keys.Contains(headerName)))
                {
                    right.columnNames[i] = prefix + headerName;
                } //End If
            } //End Loop: Rename

            //Handle full merge
            if (keys.Count == 0)
            {
                // With no keys the right columns are attached side by side by position, not by
                // matching rows. addColumn pads whichever side is shorter.
                foreach (int i in right.columnNames.Keys)
                {
                    string headerName = right.columnNames[i];
                    if (!(keys.Contains(headerName)))
                    {
                        if (right.columnTypes[i] == 1 && right.stringColumns.ContainsKey(i))
                        {
                            //String Column
                            addColumn(right.stringColumns[i], headerName);
                        } //End If
                        else if (right.columnTypes[i] == 2 && right.doubleColumns.ContainsKey(i))
                        {
                            //Double column
                            addColumn(right.doubleColumns[i], headerName);
                        } //End If
                        else if (right.columnTypes[i] == 3 && right.dateColumns.ContainsKey(i))
                        {
                            //Date Column
                            addColumn(right.dateColumns[i], headerName);
                        } //End If
                        else addNullColumn(headerName);
                    } //End If
                } //End Loop: Build index
            } //End If Condtion for Cartesian join
            else
            {
                //Initialize the indices
                int keyCount = keys.Count;
                System.Collections.Generic.List<int> varIndexLeft = new System.Collections.Generic.List<int>();
                System.Collections.Generic.List<int> varIndexRight = new System.Collections.Generic.List<int>();

                System.Collections.Generic.Dictionary<string, int> rightSourceIndex = new System.Collections.Generic.Dictionary<string, int>(); //Lookup index in the right

                //Populate join indices
                for (int j = 0; j < keyCount; j++)
                {
                    foreach (int i in columnNames.Keys)
                    {
                        if (keys[j].Equals(columnNames[i]))
                        {
                            varIndexLeft.Add(i);
                            break;
                        } //End If
                    } //End Loop: Left

                    foreach (int i in right.columnNames.Keys)
                    {
                        if (keys[j].Equals(right.columnNames[i]))
                        {
                            varIndexRight.Add(i);
                            break;
                        } //End If
                    } //End Loop: Right
                } //End Loop: Populate join index arguments

                //Build the left key lookup
                leftKeys = new System.Collections.Generic.Dictionary<string, System.Collections.Generic.List<int>>();

                System.Text.StringBuilder sb;
                int type;
                for (int j = 0; j < rowCount; j++)
                {
                    sb = new System.Text.StringBuilder();
                    foreach (int i in varIndexLeft)
                    {
                        type = columnTypes[i];
                        if (type == 1 && stringColumns.ContainsKey(i))
                        {
                            // Key parts use default ToString under the current culture, so the
                            // left and right key columns must hold the same type to match. A
                            // double 1 and the string "1.0" do not match.
                            sb.Append("ᴁ" + stringColumns[i][j]);
                        }
                        else if (type == 2 && doubleColumns.ContainsKey(i))
                        {
                            //Cast to a string for the key
                            sb.Append("ᴁ" + doubleColumns[i][j]);
                        }
                        else if (type == 3 && dateColumns.ContainsKey(i))
                        {
                            sb.Append("ᴁ" + dateColumns[i][j]);
                        } //End If
                    } //End Loop: Build key
                    // Left rows that share a key are all listed under it, and each is filled below.
                    string leftKey = sb.ToString();
                    if (!leftKeys.ContainsKey(leftKey)) leftKeys.Add(leftKey, new System.Collections.Generic.List<int>());
                    leftKeys[leftKey].Add(j);
                } //End Loop: Build the left key lookup

                //Create the lookup for the right columns
                rightSourceIndex = new System.Collections.Generic.Dictionary<string, int>();

                //Populate join indices
                int rightColumnCount = right.columnNames.Count;
                for (int j = 0; j < rightColumnCount; j++)
                {
                    string rightName = right.columnNames[j];
                    if (!keys.Contains(rightName))
                    {
                        int rightType = right.columnTypes[j];
                        if (rightType == 1 && right.stringColumns.ContainsKey(j))
                        {
                            // Each non-key right column becomes a new left column of nulls, filled
                            // in below for matched rows.
                            addColumn(new System.Collections.Generic.List<string>(new string[rowCount]), rightName);
                        }
                        else if (rightType == 2 && right.doubleColumns.ContainsKey(j))
                        {
                            addColumn(new System.Collections.Generic.List<double?>(new double?[rowCount]), rightName);
                        }
                        else if (rightType == 3 && right.dateColumns.ContainsKey(j))
                        {
                            addColumn(new System.Collections.Generic.List<System.DateTime?>(new System.DateTime?[rowCount]), rightName);
                        }
                        else
                        {
                            //Null column
                            addNullColumn(rightName);
                        } //End If
                        //Insert this column into the lookup index
                        outputIndex.Add(rightName, columnNames.Count - 1);
                        // The maps are keyed by name, so two right columns with the same prefixed
                        // name would throw on Add.
                        rightSourceIndex.Add(rightName, j);
                    } //End If
                } //End Loop: Right


                //Handle the lookups and insert
                for (int j = 0; j < right.rowCount; j++)
                {
                    //Make a unique index for the table
                    sb = new System.Text.StringBuilder();
                    foreach (int i in varIndexRight)
                    {
                        type = right.columnTypes[i];
                        if (type == 1 && right.stringColumns.ContainsKey(i))
                        {
                            sb.Append("ᴁ" + right.stringColumns[i][j]);
                        }
                        else if (type == 2 && right.doubleColumns.ContainsKey(i))
                        {
                            sb.Append("ᴁ" + right.doubleColumns[i][j]);
                        }
                        else if (type == 3 && right.dateColumns.ContainsKey(i))
                        {
                            sb.Append("ᴁ" + right.dateColumns[i][j]);
                        } //End If
                    } //End Loop: Build key

                    string key = sb.ToString();

                    if (leftKeys.ContainsKey(key))
                    {
                        //Insert to the left-source indices
                        foreach (int row in leftKeys[key])
                        {
                            //Length(Get the list of column indices)
                            int rightTotal = right.columnNames.Count;
                            for (int i = 0; i < rightTotal; i++)
                            {
                                string rightName = right.columnNames[i];
                                if (outputIndex.ContainsKey(rightName))
                                {
                                    //Mapped source index to output index, j is row
                                    int outputColumn = outputIndex[rightName];
                                    // This assumes the output column kept the right column's type.
                                    // A right type-0 column produces no write.
                                    if (right.columnTypes[i] == 1) stringColumns[outputColumn][row] = right.stringColumns[i][j];
                                    else if (right.columnTypes[i] == 2) doubleColumns[outputColumn][row] = right.doubleColumns[i][j];
                                    else if (right.columnTypes[i] == 3) dateColumns[outputColumn][row] = right.dateColumns[i][j];
                                } //End If
                            } //End Loop: Resolve numeral indices
                        } //End Loop: Each left row with the key
                    }
                    else
                    {
                        //Left is null, we'll have to handle the insert
                        //Left side
                        for (int i = 0; i < varIndexLeft.Count; i++)
                        {
                            int joinLeftType = columnTypes[varIndexLeft[i]];
                            int joinRightType = right.columnTypes[varIndexRight[i]];

                            if (joinLeftType == 1)
                            {
                                if (joinRightType == 1) stringColumns[varIndexLeft[i]].Add(right.stringColumns[varIndexRight[i]][j]);
                                else stringColumns[varIndexLeft[i]].Add(null);
                            } //End If with updating left
                            else if (joinLeftType == 2)
                            {
                                if (joinRightType == 2) doubleColumns[varIndexLeft[i]].Add(right.doubleColumns[varIndexRight[i]][j]);
                                else doubleColumns[varIndexLeft[i]].Add(null);
                            } //End If with udpating left
                            else if (joinLeftType == 3)
                            {
                                if (joinRightType == 3) dateColumns[varIndexLeft[i]].Add(right.dateColumns[varIndexRight[i]][j]);
                                else dateColumns[varIndexLeft[i]].Add(null);
                            } //End If with updating left
                            else if (joinLeftType == 0)
                            {
                                // The left key column had no data, so it takes the right column's
                                // type, backfilled with rowCount nulls.
                                if (joinRightType == 1)
                                {
                                    replaceColumn(varIndexLeft[i], new System.Collections.Generic.List<string>(new string[rowCount]));
                                    stringColumns[varIndexLeft[i]].Add(right.stringColumns[varIndexRight[i]][j]);
                                } //End If
                                else if (joinRightType == 2)
                                {
                                    replaceColumn(varIndexLeft[i], new System.Collections.Generic.List<double?>(new double?[rowCount]));
                                    doubleColumns[varIndexLeft[i]].Add(right.doubleColumns[varIndexRight[i]][j]);
                                } //End If
                                else if (joinRightType == 3)
                                {
                                    replaceColumn(varIndexLeft[i], new System.Collections.Generic.List<System.DateTime?>(new System.DateTime?[rowCount]));
                                    dateColumns[varIndexLeft[i]].Add(right.dateColumns[varIndexRight[i]][j]);
                                } //End If
                            } //End If with column trap to add thereof
                        } //End Loop: Process join

                        //Right side
                        int leftTotal = columnNames.Count;
                        for (int i = 0; i < leftTotal; i++)
                        {
                            string leftName = columnNames[i];
                            // A key column shares its name with the right side but is not in
                            // rightSourceIndex, so it was already filled in the loop above. The
                            // varIndexLeft check keeps it from being padded a second time.
                            if (rightSourceIndex.ContainsKey(leftName))
                            {
                                //Handle insert
                                int source = rightSourceIndex[leftName];
                                if (columnTypes[i] == 1) stringColumns[i].Add(right.stringColumns[source][j]);
                                else if (columnTypes[i] == 2) doubleColumns[i].Add(right.doubleColumns[source][j]);
                                else if (columnTypes[i] == 3) dateColumns[i].Add(right.dateColumns[source][j]);
                            }
                            else
                            {
                                if (!(varIndexLeft.Contains(i)))
                                {
                                    if (columnTypes[i] == 1) stringColumns[i].Add(null);
                                    else if (columnTypes[i] == 2) doubleColumns[i].Add(null);
                                    else if (columnTypes[i] == 3) dateColumns[i].Add(null);
                                } //if was not an anchor join (with aligned type above)
                            }
                        } //End Loop: Resolve non-joined column


                        //Update the lookup index
                        leftKeys.Add(sb.ToString(), new System.Collections.Generic.List<int> { rowCount });
                        // rowCount is raised only after every list has received its new entry, so
                        // the backfill sizes above use the old count.
                        rowCount = rowCount + 1;
                    } //End: If unique value of the right key is mapped to the left

                } //End: Lookup source unique keys (right) and update
            } //End: Else Condition for Cartesian join

            return null;
        } //--- End Function: Table Express Join
        
        
        //Get a column as local dates, parsing strings with the given format
        internal System.Collections.Generic.List<System.DateTime?> getColumnAsLocalDates(int column, string format)
        {
            //Get the date list
            System.Collections.Generic.List<System.DateTime?> returnValue;
            if (columnTypes[column] == 1)
            {
                System.Collections.Generic.List<string> source = stringColumns[column];
                int colLen = source.Count;

                returnValue = new System.Collections.Generic.List<System.DateTime?>();

                for (int j = 0; j < colLen; j++)
                {
                    //Try to parse the original value
                    System.DateTime parsed = System.DateTime.MinValue;
                    bool isValid = false;

                    //Make sure we don't try to pass a null value
                    string text = source[j];
                    // Unlike getColumnAsDates, blank text is also skipped, and each row is
                    // appended. The result always has the source column's length.
                    if (!string.IsNullOrEmpty(text)) isValid = System.DateTime.TryParseExact(text, format, CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.None, out parsed);

                    if (isValid)
                    {
                        // ToLocalTime runs on the Unspecified value, which it treats as UTC.
                        returnValue.Add(parsed.ToLocalTime());
                    }
                    else
                        returnValue.Add(null);

                } //End Loop: Convert Column
            } //End If
            else if (columnTypes[column] == 2)
            {
                //Get the original column and divide
                System.Collections.Generic.List<double?> source = doubleColumns[column];
                int colLen = source.Count;

                returnValue = new System.Collections.Generic.List<System.DateTime?>();

                for (int j = 0; j < colLen; j++)
                {
                    //Convert the original value
                    if (source[j] != null) returnValue.Add(System.DateTime.FromOADate((double)source[j]));
                    else returnValue.Add(null);

                } //End Loop: Convert Column
            }
            else if (columnTypes[column] == 3)
            {
                //Copy the dates
                System.Collections.Generic.List<System.DateTime?> source = dateColumns[column];
                int colLen = source.Count;

                returnValue = new System.Collections.Generic.List<System.DateTime?>();

                for (int j = 0; j < colLen; j++)
                {
                    //Copy the date
                    returnValue.Add(source[j]);
                } //End Loop: Copy Column
            }
            else
            {
                returnValue = new System.Collections.Generic.List<System.DateTime?>();
                for (int j = 0; j < rowCount; j++)
                {
                    returnValue.Add(null);
                }
            } //End If

            return returnValue;
        } //--- End Function: Get Column as local DateTime
    } //--- End Class: ColumnTable
} //--- End Namespace
