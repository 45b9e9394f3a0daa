/*
 * Adds columns to this table by joining it to a second table on one key column from each side,
 * then reducing the values of the matched rows in the second table to one value per row here.
 * First, each requested name that exists in the second table gets a new column here, typed string,
 * number or date. Next, the second table's key column is indexed once into one of three maps from
 * key value to a list of row numbers. Finally, for every added column and every row here, the
 * row's own key is looked up in that index and the matched values are aggregated into the cell.
 * The type pair decides which aggregate parameter applies: func for a string source, aggLogic for
 * a numeric source, horCombine for a date source.
 */
using System.Dynamic;
using System.Text;
using static System.Net.WebRequestMethods;
using System.Text.Json;
using MimeKit;
using System.Net;
using System.Net.Mail;
using System.Text.Json.Serialization;
using System;
using System.Security.AccessControl;
using Color = Microsoft.Maui.Graphics.Color;
using Point = Microsoft.Maui.Graphics.Point;

namespace PririTia;

public partial class aeTable
{
    /// <summary>
    /// Returns null in every case; the results are written into new columns of this table. col1ind
    /// is this table's key column and col2ind is table2's key column. fields2 names the table2
    /// columns to bring across. ignoreCase and ignoreSpaces change only how string keys are
    /// compared, never how values are compared. func is read for string sources, aggLogic for
    /// numeric sources and horCombine for date sources. The counting kinds of func and horCombine
    /// also affect the type of each created column.
    /// </summary>
    public string CreateColFromLinkedTables(aeTable table2, int col1ind, int col2ind, List<string> fields2, bool ignoreCase, bool ignoreSpaces,
        CommandEngine.AggregateFunction func, CommandEngine.AggregateFunction aggLogic, CommandEngine.AggregateFunction horCombine)
    {
        // Entries are read by position 0 to Count-1 and compared with the requested names. If the
        // keys do not run without gaps from 0, the indexer throws KeyNotFoundException before any
        // column is added for that name.
        Dictionary<int,string> pKeyArr = table2.Aejk8zw;
        // Holds a type code for each table2 column. The reads below pair 1 with string arrays, 2
        // with Double? arrays and 3 with DateTime? arrays. The same codes are used for this
        // table's Ae3xzj4x.
        Dictionary<int,int> col2type = table2.Ae3xzj4x;
        int r2 = pKeyArr.Count;
        // Maps the index of each created column in this table to the index of its source column in
        // table2. The fill loop further down walks only this map, so a name that was never found
        // never receives any values.
        Dictionary<int,int> addedCols = new Dictionary<int,int>();

        // Names are handled in the order given. A name missing from table2 is skipped with no
        // error. A name listed twice is matched twice and so creates two columns.
        foreach (string field in fields2)
        {
            for (int r = 0; r < r2; r++)
            {
                // This is a plain string equality test, so it is ordinal and case-sensitive. A
                // request for "Price" does not match a table2 column named "price".
                if (pKeyArr[r] == field)
                {
                    // The key is this table's Aejk8zw.Count, read before the column is created.
                    // The fill loop later indexes Ae3xzj4x, AeJ6bzg, Aex1xZK and Ae6xj8wV with
                    // this key, so it has to equal the slot the new column ends up in.
                    addedCols.Add(Aejk8zw.Count, r);
                    // Any of the three counting kinds in func or horCombine forces a numeric
                    // column, whatever the source type, because a count is always a number. A
                    // numeric source also gets a numeric column. For example, a date source with
                    // horCombine set to AekGzb produces a Double? column holding counts.
                    if (func == CommandEngine.AggregateFunction.AekGzb || func == CommandEngine.AggregateFunction.Aejbwx || func == CommandEngine.AggregateFunction.Ae0x5q2zk ||
                        horCombine == CommandEngine.AggregateFunction.AekGzb || horCombine == CommandEngine.AggregateFunction.Aejbwx || horCombine == CommandEngine.AggregateFunction.Ae0x5q2zk ||
                        col2type[r] == 2)
                    {
                        // The array is sized to this table's row count Ae2xw3gb, giving one cell
                        // per row here, not per row of table2.
                        Double?[] ee = new Double?[Ae2xw3gb];
                        addColumn(ee, field);
                    }
                    else if (col2type[r] == 1)
                    {
                        // This case is reached only for a string source when no counting kind was
                        // asked for, so the string-to-string aggregates below fill it.
                        string[] fe = new string[Ae2xw3gb];
                        addColumn(fe, field);
                    }
                    else if (col2type[r] == 3)
                    {
                        // This case is reached only for a date source when no counting kind was
                        // asked for. It pairs with the date-to-date branch near the end.
                        DateTime?[] he = new DateTime?[Ae2xw3gb];
                        addColumn(he, field);
                    }
                    else Aej1wqy(field);
                    // Stops at the first table2 column with a matching name. If table2 has
                    // duplicate names, only the lowest-positioned one is used.
                    break;
                }
            }
        }

        // Only one of these three indexes gets filled, chosen by the type of table2's key column.
        // The other two stay empty, so a lookup with a key of a different type simply finds
        // nothing.
        Dictionary<string, List<int>> key1strs = new Dictionary<string, List<int>>();
        Dictionary<double, List<int>> key1dbls = new Dictionary<double, List<int>>();
        Dictionary<DateTime, List<int>> key1dats = new Dictionary<DateTime, List<int>>();
        // If table2's key column has a code other than 1, 2 or 3, all three indexes stay empty.
        // Every row then takes the no-match result of its aggregate: 0 for counts and sums, the
        // empty string for shortest and longest, and an unwritten cell for the rest.
        if (col2type[col2ind] == 1)
        {
            // The key column is read straight from table2's Aex1xZK store. The value columns
            // further down are read through AeJ3g5zZ and the other accessor methods instead.
            string[] str1 = table2.Aex1xZK[col2ind];
            for (int r = 0; r < table2.Ae2xw3gb; r++)
            {
                // Null and empty keys are left out of the index, so a table2 row with a blank key
                // can never be matched. Blank keys on this table's side are also skipped further
                // down, so a blank never joins to a blank.
                if(!string.IsNullOrEmpty(str1[r]))
                {
                    string key1 = str1[r];
                    // ToUpper follows the current culture's casing rules. The same normalisation
                    // is applied to this table's keys before lookup, and the two sides must stay
                    // identical. For example, "ab c" on one side and "AB C" on the other both
                    // become "ABC" when both flags are set.
                    if (ignoreCase) key1 = key1.ToUpper();
                    // Only the ordinary space character is removed. Tabs, non-breaking spaces and
                    // line breaks stay in the key and still affect matching.
                    if (ignoreSpaces) key1 = key1.Replace(Char.ToString(' '), string.Empty);
                    // Rows are added to each list in ascending order because r counts upward. That
                    // is why "first" and "last" in the aggregates below mean the lowest-numbered
                    // and highest-numbered matched table2 row.
                    if (key1strs.ContainsKey(key1))
                    {
                        List<Int32> rInds = key1strs[key1];
                        rInds.Add(r);
                        key1strs[key1] = rInds;
                    }
                    else
                    {
                        List<Int32> rInds = new List<Int32>();
                        rInds.Add(r);
                        key1strs.Add(key1, rInds);
                    }
                }
            }
        }
        else if (col2type[col2ind] == 2)
        {
            // Numeric keys are matched by exact double equality with no tolerance. A key computed
            // as 0.1 + 0.2 does not match a stored 0.3.
            Double?[] dbl1 = table2.AeJ6bzg[col2ind];
            for (int r = 0; r < table2.Ae2xw3gb; r++)
            {
                // Null numeric keys are left out, in the same way as blank string keys.
                if (dbl1[r].HasValue)
                {
                    Double key1 = dbl1[r].Value;
                    if (key1dbls.ContainsKey(key1)) 
                    {
                        List<Int32> rInds = key1dbls[key1];
                        rInds.Add(r);
                        key1dbls[key1] = rInds;
                    } 
                    else
                    {
                        List<Int32> rInds = new List<Int32>();
                        rInds.Add(r);
                        key1dbls.Add(key1, rInds);
                    }     
                }
            }
        }
        else if (col2type[col2ind] == 3)
        {
            // DateTime keys match only when their tick values are equal. A value of midnight on a
            // day does not match the same day with a time part.
            DateTime?[] dat1 = table2.Ae6xj8wV[col2ind];
            for (int r = 0; r < table2.Ae2xw3gb; r++)
            {
                if (dat1[r].HasValue)
                {
                    // Null dates are skipped here, so only rows with an actual date can be joined.
                    DateTime key1 = dat1[r].Value;
                    if (key1dats.ContainsKey(key1))
                    {
                        List<Int32> rInds = key1dats[key1];
                        rInds.Add(r);
                        key1dats[key1] = rInds;
                    }
                    else
                    {
                        List<Int32> rInds = new List<Int32>();
                        rInds.Add(r);
                        key1dats.Add(key1, rInds);
                    }
                }
            }
        }

        // Despite its name, this holds the type of this table's key column. Only the index of that
        // same type is consulted per row. If this table's key is a string and table2's key is
        // numeric, key1strs is empty and every row gets an empty match list.
        int col2type1 = Ae3xzj4x[col1ind];
        // Each created column makes its own full pass over this table's rows and repeats the key
        // lookup for every row. The cost therefore grows with rows times added columns, while the
        // three indexes are built only once and shared.
        foreach(int fieldInd in addedCols.Keys)
        {
            // Recovers the table2 column that feeds this created column, so that values are read
            // from the same position whose name matched.
            int fieldInd2 = addedCols[fieldInd];
            // A numeric target paired with a string source happens only when a counting kind was
            // asked for. This branch picks its aggregate by func, so a counting kind given only in
            // horCombine writes nothing here.
            if (Ae3xzj4x[fieldInd] == 2 && col2type[fieldInd2] == 1)
            {
                // The values are indexed by the table2 row numbers stored in the key index. The
                // array must therefore hold at least table2's row count of entries.
                string[] str2 = table2.AeJ3g5zZ(fieldInd2);
                // The target array is fetched from this table's store after the column was
                // created. Every write to dbl1 below goes into that stored array.
                Double?[] dbl1 = AeJ6bzg[fieldInd];

                if (func == CommandEngine.AggregateFunction.AekGzb)
                {
                    // Visits every row of this table. Each iteration is independent, so one row's
                    // result never depends on another's.
                    for (int x1 = 0; x1 < Ae2xw3gb; ++x1)
                    {
                        double tot = 0.0;
                        // Starting with an empty list means that a row with a blank key, a null
                        // key, or a key absent from the index falls through to the no-match
                        // result.
                        List <int> col1 = new List <int>();
                        
                        if (col2type1 == 1)
                        {
                            string val2 = Aex1xZK[col1ind][x1];
                            // A blank key on this side is not looked up at all, which matches the
                            // way blank keys were left out of the index.
                            if (!string.IsNullOrEmpty(Aex1xZK[col1ind][x1]))
                            {
                                // This mirrors the normalisation used when the index was built.
                                // Without it, an upper-cased index would never match a raw
                                // mixed-case key.
                                if (ignoreCase) val2 = val2.ToUpper();
                                if (ignoreSpaces) val2 = val2.Replace(Char.ToString(' '), string.Empty);

                                if (key1strs.ContainsKey(val2))
                                {
                                    col1 = key1strs[val2];
                                }
                            }
                        }
                        else if (col2type1 == 2)
                        {
                            // A numeric key on this side can only find rows when table2's key
                            // column was also numeric, because only then is key1dbls filled.
                            Double? val2 = AeJ6bzg[col1ind][x1];
                            if (AeJ6bzg[col1ind][x1].HasValue)
                            {
                                if (key1dbls.ContainsKey(val2.Value))
                                {
                                    col1 = key1dbls[val2.Value];
                                }
                            }
                        }
                        else if (col2type1 == 3)
                        {
                            DateTime? val2 = Ae6xj8wV[col1ind][x1];
                            if (Ae6xj8wV[col1ind][x1].HasValue)
                            {
                                if (key1dats.ContainsKey(val2.Value))
                                {
                                    col1 = key1dats[val2.Value];
                                }
                            }
                        }
                 
                        // Counts the matched rows whose string is not null. An empty string is
                        // counted here, unlike the IsNullOrEmpty tests used by the string
                        // aggregates. Matched values "a", "" and null give 2.
                        foreach (int ind in col1)
                        {
                            if (str2[ind] != null)
                            {
                                tot += 1.0;
                            }
                        }

                        // The result is always written. A row with no match gets 0 rather than
                        // null.
                        dbl1[x1] = tot;
                    }
                }
                else if (func == CommandEngine.AggregateFunction.Aejbwx)
                {
                    for (int x1 = 0; x1 < Ae2xw3gb; ++x1)
                    {
                        double tot = 0.0;
                        List<int> col1 = new List<int>();

                        if (col2type1 == 1)
                        {
                            string val2 = Aex1xZK[col1ind][x1];
                            if (!string.IsNullOrEmpty(Aex1xZK[col1ind][x1]))
                            {
                                if (ignoreCase) val2 = val2.ToUpper();
                                if (ignoreSpaces) val2 = val2.Replace(Char.ToString(' '), string.Empty);

                                if (key1strs.ContainsKey(val2))
                                {
                                    col1 = key1strs[val2];
                                }
                            }
                        }
                        else if (col2type1 == 2)
                        {
                            Double? val2 = AeJ6bzg[col1ind][x1];
                            // This tests the copied val2 instead of re-reading the array, which
                            // gives the same result because nothing changes between the two reads.
                            if (val2.HasValue)
                            {
                                if (key1dbls.ContainsKey(val2.Value))
                                {
                                    col1 = key1dbls[val2.Value];
                                }
                            }
                        }
                        else if (col2type1 == 3)
                        {
                            DateTime? val2 = Ae6xj8wV[col1ind][x1];
                            if (val2.HasValue)
                            {
                                if (key1dats.ContainsKey(val2.Value))
                                {
                                    col1 = key1dats[val2.Value];
                                }
                            }
                        }

                        foreach (int ind in col1)
                        {
                            if (str2[ind] != null)
                            {
                                tot += 1.0;
                            }
                        }

                        // Written for every row, with 0 when nothing matched.
                        dbl1[x1] = tot;
                    }
                }
                else if (func == CommandEngine.AggregateFunction.Ae0x5q2zk)
                {
                    // Counts distinct values among the matched rows instead of counting the rows
                    // themselves.
                    for (int x1 = 0; x1 < Ae2xw3gb; ++x1)
                    {
                        List<string> vals2 = new List<string>();
                        List<int> rowInds = new List<int>();
                        
                        if (col2type1 == 1)
                        {
                            string val1 = Aex1xZK[col1ind][x1];
                            if (!string.IsNullOrEmpty(Aex1xZK[col1ind][x1]))
                            {
                                if (ignoreCase) val1 = val1.ToUpper();
                                if (ignoreSpaces) val1 = val1.Replace(Char.ToString(' '), string.Empty);

                                if (key1strs.ContainsKey(val1))
                                {
                                    rowInds = key1strs[val1];
                                }
                            }
                        }
                        else if (col2type1 == 2)
                        {
                            Double? val1 = AeJ6bzg[col1ind][x1];
                            if (AeJ6bzg[col1ind][x1].HasValue)
                            {
                                if (key1dbls.ContainsKey(val1.Value)) 
                                {
                                    rowInds = key1dbls[val1.Value];
                                }
                            }
                        }
                        else if (col2type1 == 3)
                        {
                            DateTime? val1 = Ae6xj8wV[col1ind][x1];
                            if (Ae6xj8wV[col1ind][x1].HasValue)
                            {
                                if (key1dats.ContainsKey(val1.Value)) 
                                {
                                    rowInds = key1dats[val1.Value];
                                }
                            }
                        }

                        foreach (int ind in rowInds)
                        {
                            if (str2[ind] != null)
                            {
                                string val2 = str2[ind];
                                // List.Contains uses ordinal, case-sensitive string equality. "a"
                                // and "A" count as two values even when ignoreCase is set, because
                                // that flag only applies to keys. Matched values "x", "x", "" and
                                // null give 2.
                                if (!vals2.Contains(val2)) vals2.Add(val2);
                            }
                        }
                        // The count is cast to double so it can be stored in the numeric column. A
                        // row with no match stores 0.
                        dbl1[x1] = (Double)vals2.Count();
                    }
                }
            }
            else if (Ae3xzj4x[fieldInd] == 2 && col2type[fieldInd2] == 3)
            {
                // Date values are read through AeJWGY and indexed by table2 row numbers from the
                // key index.
                DateTime?[] dat2 = table2.AeJWGY(fieldInd2);
                Double?[] dbl1 = AeJ6bzg[fieldInd];

                if (horCombine == CommandEngine.AggregateFunction.AekGzb)
                {
                    for (int x1 = 0; x1 < Ae2xw3gb; ++x1)
                    {
                        double tot = 0.0;
                        List<int> col1 = new List<int>();
                        
                        if (col2type1 == 1)
                        {
                            string val2 = Aex1xZK[col1ind][x1];
                            if (!string.IsNullOrEmpty(Aex1xZK[col1ind][x1]))
                            {
                                if (ignoreCase) val2 = val2.ToUpper();
                                if (ignoreSpaces) val2 = val2.Replace(Char.ToString(' '), string.Empty);

                                if (key1strs.ContainsKey(val2))
                                {
                                    col1 = key1strs[val2];
                                }
                            }
                        }
                        else if (col2type1 == 2)
                        {
                            Double? val2 = AeJ6bzg[col1ind][x1];
                            if (AeJ6bzg[col1ind][x1].HasValue)
                            {
                                if (key1dbls.ContainsKey(val2.Value))
                                {
                                    col1 = key1dbls[val2.Value];
                                }
                            }
                        }
                        else if (col2type1 == 3)
                        {
                            DateTime? val2 = Ae6xj8wV[col1ind][x1];
                            if (Ae6xj8wV[col1ind][x1].HasValue)
                            {
                                if (key1dats.ContainsKey(val2.Value))
                                {
                                    col1 = key1dats[val2.Value];
                                }
                            }
                        }

                        // Counts the matched rows that hold a date, with null dates left out.
                        // Three matched rows holding date, null, date give 2.
                        foreach (int ind in col1)
                        {
                            if (dat2[ind].HasValue)
                            {
                                tot += 1.0;
                            }
                        }

                        // Always written, with 0 for a row whose key is blank or unmatched.
                        dbl1[x1] = tot;
                    }
                }
                else if (horCombine == CommandEngine.AggregateFunction.Aejbwx)
                {
                    for (int x1 = 0; x1 < Ae2xw3gb; ++x1)
                    {
                        double tot = 0.0;
                        List<int> col1 = new List<int>();
                        
                        if (col2type1 == 1)
                        {
                            string val2 = Aex1xZK[col1ind][x1];
                            if (!string.IsNullOrEmpty(Aex1xZK[col1ind][x1]))
                            {
                                if (ignoreCase) val2 = val2.ToUpper();
                                if (ignoreSpaces) val2 = val2.Replace(Char.ToString(' '), string.Empty);

                                if (key1strs.ContainsKey(val2))
                                {
                                    col1 = key1strs[val2];
                                }
                            }
                        }
                        else if (col2type1 == 2)
                        {
                            Double? val2 = AeJ6bzg[col1ind][x1];
                            if (AeJ6bzg[col1ind][x1].HasValue)
                            {
                                if (key1dbls.ContainsKey(val2.Value))
                                {
                                    col1 = key1dbls[val2.Value];
                                }
                            }
                        }
                        else if (col2type1 == 3)
                        {
                            DateTime? val2 = Ae6xj8wV[col1ind][x1];
                            if (Ae6xj8wV[col1ind][x1].HasValue)
                            {
                                if (key1dats.ContainsKey(val2.Value))
                                {
                                    col1 = key1dats[val2.Value];
                                }
                            }
                        }

                        foreach (int ind in col1)
                        {
                            if (dat2[ind].HasValue)
                            {
                                tot += 1.0;
                            }
                        }

                        dbl1[x1] = tot;
                    }
                }
                else if (horCombine == CommandEngine.AggregateFunction.Ae0x5q2zk)
                {
                    // Counts distinct dates among the matched rows.
                    for (int x1 = 0; x1 < Ae2xw3gb; ++x1)
                    {
                        List<DateTime> vals2 = new List<DateTime>();
                        List<int> rowInds = new List<int>();
                        
                        if (col2type1 == 1)
                        {
                            string val1 = Aex1xZK[col1ind][x1];
                            if (!string.IsNullOrEmpty(Aex1xZK[col1ind][x1]))
                            {
                                if (ignoreCase) val1 = val1.ToUpper();
                                if (ignoreSpaces) val1 = val1.Replace(Char.ToString(' '), string.Empty);

                                if (key1strs.ContainsKey(val1))
                                {
                                    rowInds = key1strs[val1];
                                }
                            }
                        }
                        else if (col2type1 == 2)
                        {
                            Double? val1 = AeJ6bzg[col1ind][x1];
                            if (AeJ6bzg[col1ind][x1].HasValue)
                            {
                                if (key1dbls.ContainsKey(val1.Value))
                                {
                                    rowInds = key1dbls[val1.Value];
                                }
                            }
                        }
                        else if (col2type1 == 3)
                        {
                            DateTime? val1 = Ae6xj8wV[col1ind][x1];
                            if (Ae6xj8wV[col1ind][x1].HasValue)
                            {
                                if (key1dats.ContainsKey(val1.Value))
                                {
                                    rowInds = key1dats[val1.Value];
                                }
                            }
                        }

                        foreach (int ind in rowInds)
                        {
                            if (dat2[ind].HasValue)
                            {
                                DateTime val2 = dat2[ind].Value;
                                // Dates count as equal only when their ticks are equal, so two
                                // dates on the same day at different times count as 2.
                                if (!vals2.Contains(val2)) vals2.Add(val2);
                            }
                        }
                        // Written for every row, with 0 when no dated row matched.
                        dbl1[x1] = (Double)vals2.Count();
                    }
                }
            }
            else if (Ae3xzj4x[fieldInd] == 1 && col2type[fieldInd2] == 1)
            {
                // Source strings are read through AeJ3g5zZ and target strings come from this
                // table's Aex1xZK store at the new column's index.
                string[] str2 = table2.AeJ3g5zZ(fieldInd2);
                string[] str1 = Aex1xZK[fieldInd];

                // Joins the matched values into a single comma-separated cell.
                if (func == CommandEngine.AggregateFunction.Ae9v7x9gZ)
                {
                    for (int x1 = 0; x1 < Ae2xw3gb; ++x1)
                    {
                        List <int> col1 = new List<int>();
                        
                        if (col2type1 == 1)
                        {
                            string val2 = Aex1xZK[col1ind][x1];
                            if (!string.IsNullOrEmpty(Aex1xZK[col1ind][x1]))
                            {
                                if (ignoreCase) val2 = val2.ToUpper();
                                if (ignoreSpaces) val2 = val2.Replace(Char.ToString(' '), string.Empty);

                                if (key1strs.ContainsKey(val2))
                                {
                                    col1 = key1strs[val2];
                                }
                            }
                        }
                        else if (col2type1 == 2)
                        {
                            Double? val2 = AeJ6bzg[col1ind][x1];
                            if (AeJ6bzg[col1ind][x1].HasValue)
                            {
                                if (key1dbls.ContainsKey(val2.Value))
                                {
                                    col1 = key1dbls[val2.Value];
                                }
                            }
                        }
                        else if (col2type1 == 3)
                        {
                            DateTime? val2 = Ae6xj8wV[col1ind][x1];
                            if (Ae6xj8wV[col1ind][x1].HasValue)
                            {
                                if (key1dats.ContainsKey(val2.Value))
                                {
                                    col1 = key1dats[val2.Value];
                                }
                            }
                        }
                        // Keeps distinct, non-empty values in ascending table2 row order. Equality
                        // here is case-sensitive, so "A" and "a" both appear.
                        List<string> vals2 = new List<string>();
                        foreach (int ind in col1)
                        {
                            string val2 = str2[ind];
                            if (!string.IsNullOrEmpty(val2) && !vals2.Contains(val2))
                            {
                                vals2.Add(val2);
                            }
                        }
                        // Values are joined with a bare comma and no space. A value that already
                        // contains a comma is appended unchanged, so the cell cannot be split back
                        // into its values reliably. Matched "x", "y", "x" give "x,y".
                        StringBuilder val1 = new StringBuilder();
                        foreach (string val2 in vals2)
                        {
                            if (val1.Length > 0) val1.Append(',');
                            val1.Append(val2);
                        }
                        // The cell is written only when at least one value was collected. A row
                        // with no usable match keeps whatever the column already held.
                        if (val1.Length > 0) str1[x1] = val1.ToString();
                    }
                }
                else if (func == CommandEngine.AggregateFunction.Ae5j3bW7k)
                {
                    for (int x1 = 0; x1 < Ae2xw3gb; ++x1)
                    {
                        List<int> col1 = new List<int>();
                        
                        if (col2type1 == 1)
                        {
                            string val2 = Aex1xZK[col1ind][x1];
                            if(!string.IsNullOrEmpty(Aex1xZK[col1ind][x1]))
                            {
                                if (ignoreCase) val2 = val2.ToUpper();
                                if (ignoreSpaces) val2 = val2.Replace(Char.ToString(' '), string.Empty);

                                if (key1strs.ContainsKey(val2)) 
                                {
                                    col1 = key1strs[val2];
                                }
                            }
                        }
                        else if (col2type1 == 2)
                        {
                            Double? val2 = AeJ6bzg[col1ind][x1];
                            if (AeJ6bzg[col1ind][x1].HasValue)
                            {
                                if (key1dbls.ContainsKey(val2.Value)) 
                                {
                                    col1 = key1dbls[val2.Value];
                                }
                            }
                        }
                        else if (col2type1 == 3)
                        {
                            DateTime? val2 = Ae6xj8wV[col1ind][x1];
                            if (Ae6xj8wV[col1ind][x1].HasValue)
                            {
                                if (key1dats.ContainsKey(val2.Value)) 
                                {
                                    col1 = key1dats[val2.Value];
                                }
                            }
                        }
                        // Because the matched rows are in ascending order, this picks the
                        // lowest-numbered table2 row with a non-empty value. Matched "", "b", "c"
                        // give "b".
                        foreach (int ind in col1)
                        {
                            string val2 = str2[ind];
                            if (!string.IsNullOrEmpty(val2))
                            {
                                str1[x1] = val2;
                                // Stops at the first usable value, so later rows cannot overwrite
                                // it.
                                break;
                            }
                        }
                    }
                }
                else if (func == CommandEngine.AggregateFunction.Ae9jwbG)
                {
                    for (int x1 = 0; x1 < Ae2xw3gb; ++x1)
                    {
                        List <int> col1 = new List<int>();
                        
                        if (col2type1 == 1)
                        {
                            string val2 = Aex1xZK[col1ind][x1];
                            if (!string.IsNullOrEmpty(Aex1xZK[col1ind][x1]))
                            {
                                if (ignoreCase) val2 = val2.ToUpper();
                                if (ignoreSpaces) val2 = val2.Replace(Char.ToString(' '), string.Empty);

                                if (key1strs.ContainsKey(val2))
                                {
                                    col1 = key1strs[val2];
                                }
                            }
                        }
                        else if (col2type1 == 2)
                        {
                            Double? val2 = AeJ6bzg[col1ind][x1];
                            if (AeJ6bzg[col1ind][x1].HasValue)
                            {
                                if (key1dbls.ContainsKey(val2.Value))
                                {
                                    col1 = key1dbls[val2.Value];
                                }
                            }
                        }
                        else if (col2type1 == 3)
                        {
                            DateTime? val2 = Ae6xj8wV[col1ind][x1];
                            if (Ae6xj8wV[col1ind][x1].HasValue)
                            {
                                if (key1dats.ContainsKey(val2.Value))
                                {
                                    col1 = key1dats[val2.Value];
                                }
                            }
                        }

                        // There is no break, so each non-empty value overwrites the one before and
                        // the highest-numbered row wins. Matched "a", "", "c" give "c", and no
                        // usable value leaves the cell unwritten.
                        foreach (int ind in col1)
                        {
                            string val2 = str2[ind];
                            if (!string.IsNullOrEmpty(val2))
                            {
                                str1[x1] = val2;
                            }
                        }
                    }
                }
                else if (func == CommandEngine.AggregateFunction.Ae4xggY)
                {
                    for (int x1 = 0; x1 < Ae2xw3gb; ++x1)
                    {
                        List <int> col1 = new List<int>();
                        
                        if (col2type1 == 1)
                        {
                            string val2 = Aex1xZK[col1ind][x1];
                            if (!string.IsNullOrEmpty(Aex1xZK[col1ind][x1]))
                            {
                                if (ignoreCase) val2 = val2.ToUpper();
                                if (ignoreSpaces) val2 = val2.Replace(Char.ToString(' '), string.Empty);

                                if (key1strs.ContainsKey(val2))
                                {
                                    col1 = key1strs[val2];
                                }
                            }
                        }
                        else if (col2type1 == 2)
                        {
                            Double? val2 = AeJ6bzg[col1ind][x1];
                            if (AeJ6bzg[col1ind][x1].HasValue)
                            {
                                if (key1dbls.ContainsKey(val2.Value))
                                {
                                    col1 = key1dbls[val2.Value];
                                }
                            }
                        }
                        else if (col2type1 == 3)
                        {
                            DateTime? val2 = Ae6xj8wV[col1ind][x1];
                            if (Ae6xj8wV[col1ind][x1].HasValue)
                            {
                                if (key1dats.ContainsKey(val2.Value))
                                {
                                    col1 = key1dats[val2.Value];
                                }
                            }
                        }

                        // The empty string means no value has been taken yet. That works because
                        // only non-empty values are considered in the loop.
                        string minStr = string.Empty;
                        foreach (int ind in col1)
                        {
                            string val2 = str2[ind];
                            if(!string.IsNullOrEmpty(val2))
                            {
                                // The strict less-than keeps the earliest of several equally short
                                // values. Matched "bb", "a", "c" give "a".
                                if (string.IsNullOrEmpty(minStr) || val2.Length < minStr.Length) minStr = val2;
                            }
                        }
                        // Written for every row. When nothing usable matched, the cell gets the
                        // empty string, whereas the first and last branches leave the cell
                        // untouched.
                        str1[x1] = minStr;
                    }
                }
                else if (func == CommandEngine.AggregateFunction.AeKX9q0j)
                {
                    for (int x1 = 0; x1 < Ae2xw3gb; ++x1)
                    {
                        List <int> col1 = new List<int>();
                        
                        if (col2type1 == 1)
                        {
                            string val2 = Aex1xZK[col1ind][x1];
                            if (!string.IsNullOrEmpty(Aex1xZK[col1ind][x1]))
                            {
                                if (ignoreCase) val2 = val2.ToUpper();
                                if (ignoreSpaces) val2 = val2.Replace(Char.ToString(' '), string.Empty);

                                if (key1strs.ContainsKey(val2))
                                {
                                    col1 = key1strs[val2];
                                }
                            }
                        }
                        else if (col2type1 == 2)
                        {
                            Double? val2 = AeJ6bzg[col1ind][x1];
                            if (AeJ6bzg[col1ind][x1].HasValue)
                            {
                                if (key1dbls.ContainsKey(val2.Value))
                                {
                                    col1 = key1dbls[val2.Value];
                                }
                            }
                        }
                        else if (col2type1 == 3)
                        {
                            DateTime? val2 = Ae6xj8wV[col1ind][x1];
                            if (Ae6xj8wV[col1ind][x1].HasValue)
                            {
                                if (key1dats.ContainsKey(val2.Value))
                                {
                                    col1 = key1dats[val2.Value];
                                }
                            }
                        }

                        string maxStr = string.Empty;
                        foreach (int ind in col1)
                        {
                            string val2 = str2[ind];
                            if (!string.IsNullOrEmpty(val2))
                            {
                                // The strict greater-than keeps the earliest of several equally
                                // long values. Matched "ab", "cd", "e" give "ab".
                                if (string.IsNullOrEmpty(maxStr) || val2.Length > maxStr.Length) maxStr = val2;
                            }
                        }
                        // Always written, with the empty string when there is no usable value,
                        // just as in the shortest case.
                        str1[x1] = maxStr;
                    }
                }
            }
            else if (Ae3xzj4x[fieldInd] == 2 && col2type[fieldInd2] == 2)
            {
                // Numeric source values come through AeJx7qJ and are indexed by the matched table2
                // row numbers.
                Double?[] dbl2 = table2.AeJx7qJ(fieldInd2);
                Double?[] dbl1 = AeJ6bzg[fieldInd];

                // Takes the first matched value that is neither null nor zero.
                if (aggLogic == CommandEngine.AggregateFunction.AeJWB9y)
                {
                    for (int x1 = 0; x1 < Ae2xw3gb; ++x1)
                    {
                        List <int> col1 = new List<int>();
                        if (col2type1 == 1)
                        {
                            string val2 = Aex1xZK[col1ind][x1];
                            if(!string.IsNullOrEmpty(Aex1xZK[col1ind][x1]))
                            {
                                if (ignoreCase) val2 = val2.ToUpper();
                                if (ignoreSpaces) val2 = val2.Replace(Char.ToString(' '), string.Empty);

                                if (key1strs.ContainsKey(val2)) 
                                {
                                    col1 = key1strs[val2];
                                }
                            }
                        }
                        else if (col2type1 == 2)
                        {
                            Double? val2 = AeJ6bzg[col1ind][x1];
                            if (AeJ6bzg[col1ind][x1].HasValue)
                            {
                                if (key1dbls.ContainsKey(val2.Value)) 
                                {
                                    col1 = key1dbls[val2.Value];
                                }
                            }
                        }
                        else if (col2type1 == 3)
                        {
                            DateTime? val2 = Ae6xj8wV[col1ind][x1];
                            if (Ae6xj8wV[col1ind][x1].HasValue)
                            {
                                if (key1dats.ContainsKey(val2.Value)) 
                                {
                                    col1 = key1dats[val2.Value];
                                }
                            }
                        }
                        // Scans in ascending table2 row order and skips both nulls and exact
                        // zeros. Matched null, 0, 5, 7 give 5. If every match is null or zero, the
                        // cell is not written.
                        foreach (int ind in col1)
                        {
                            if (dbl2[ind].HasValue)
                            {
                                Double val2 = dbl2[ind].Value;
                                if (val2 != 0.0)
                                {
                                    dbl1[x1] = val2;
                                    break;
                                }
                            }
                        }
                    }
                }
                else if (aggLogic == CommandEngine.AggregateFunction.Aex1qZw)
                {
                    for (int x1 = 0; x1 < Ae2xw3gb; ++x1)
                    {
                        List<int> col1 = new List<int>();
                        
                        if (col2type1 == 1)
                        {
                            string val2 = Aex1xZK[col1ind][x1];
                            if (!string.IsNullOrEmpty(Aex1xZK[col1ind][x1]))
                            {
                                if (ignoreCase) val2 = val2.ToUpper();
                                if (ignoreSpaces) val2 = val2.Replace(Char.ToString(' '), string.Empty);

                                if (key1strs.ContainsKey(val2))
                                {
                                    col1 = key1strs[val2];
                                }
                            }
                        }
                        else if (col2type1 == 2)
                        {
                            Double? val2 = AeJ6bzg[col1ind][x1];
                            if (AeJ6bzg[col1ind][x1].HasValue)
                            {
                                if (key1dbls.ContainsKey(val2.Value)) 
                                {
                                    col1 = key1dbls[val2.Value];
                                }
                            }
                        }
                        else if (col2type1 == 3)
                        {
                            DateTime? val2 = Ae6xj8wV[col1ind][x1];
                            if (Ae6xj8wV[col1ind][x1].HasValue)
                            {
                                if (key1dats.ContainsKey(val2.Value)) 
                                {
                                    col1 = key1dats[val2.Value];
                                }
                            }
                        }
                        foreach (int ind in col1)
                        {
                            if (dbl2[ind].HasValue)
                            {
                                Double val2 = dbl2[ind].Value;
                                // Each qualifying value overwrites the one before, so the
                                // highest-numbered row wins. Matched null, 0, 5, 7 give 7.
                                if (val2 != 0.0) dbl1[x1] = val2;
                            }
                        }
                    }
                }
                else if (aggLogic == CommandEngine.AggregateFunction.Aek7g1z2w)
                {
                    for (int x1 = 0; x1 < Ae2xw3gb; ++x1)
                    {
                        List<int> col1 = new List<int>();

                        if (col2type1 == 1)
                        {
                            string val2 = Aex1xZK[col1ind][x1];
                            if (!string.IsNullOrEmpty(Aex1xZK[col1ind][x1]))
                            {
                                if (ignoreCase) val2 = val2.ToUpper();
                                if (ignoreSpaces) val2 = val2.Replace(Char.ToString(' '), string.Empty);

                                if (key1strs.ContainsKey(val2))
                                {
                                    col1 = key1strs[val2];
                                }
                            }
                        }
                        else if (col2type1 == 2)
                        {
                            Double? val2 = AeJ6bzg[col1ind][x1];
                            if (AeJ6bzg[col1ind][x1].HasValue)
                            {
                                if (key1dbls.ContainsKey(val2.Value))
                                {
                                    col1 = key1dbls[val2.Value];
                                }
                            }
                        }
                        else if (col2type1 == 3)
                        {
                            DateTime? val2 = Ae6xj8wV[col1ind][x1];
                            if (Ae6xj8wV[col1ind][x1].HasValue)
                            {
                                if (key1dats.ContainsKey(val2.Value))
                                {
                                    col1 = key1dats[val2.Value];
                                }
                            }
                        }
                        // With Double?, comparing null to 0.0 with != yields true, so a null
                        // counts as non-zero here. Matched null, 5 write null and stop. Matched 0,
                        // 5 give 5. Matched 0, 0 leave the cell unwritten.
                        foreach (int ind in col1)
                        {
                            Double? val2 = dbl2[ind];
                            if (val2 != 0.0)
                            {
                                dbl1[x1] = val2;
                                break;
                            }
                        }
                    }
                }
                else if (aggLogic == CommandEngine.AggregateFunction.AevQV2w)
                {
                    for (int x1 = 0; x1 < Ae2xw3gb; ++x1)
                    {
                        List<int> col1 = new List<int>();
                        
                        if (col2type1 == 1)
                        {
                            string val2 = Aex1xZK[col1ind][x1];
                            if(!string.IsNullOrEmpty(Aex1xZK[col1ind][x1]))
                            {
                                if (ignoreCase) val2 = val2.ToUpper();
                                if (ignoreSpaces) val2 = val2.Replace(Char.ToString(' '), string.Empty);

                                if (key1strs.ContainsKey(val2))
                                {
                                    col1 = key1strs[val2];
                                }
                            }
                        }
                        else if (col2type1 == 2)
                        {
                            Double? val2 = AeJ6bzg[col1ind][x1];
                            if (AeJ6bzg[col1ind][x1].HasValue)
                            {
                                if (key1dbls.ContainsKey(val2.Value)) 
                                {
                                    col1 = key1dbls[val2.Value];
                                }
                            }
                        }
                        else if (col2type1 == 3)
                        {
                            DateTime? val2 = Ae6xj8wV[col1ind][x1];
                            if (Ae6xj8wV[col1ind][x1].HasValue)
                            {
                                if (key1dats.ContainsKey(val2.Value)) 
                                {
                                    col1 = key1dats[val2.Value];
                                }
                            }
                        }
                        // Every matched value is written, nulls included, so the result is the
                        // highest-numbered matched row's value even when that value is null. A row
                        // with no match is left unwritten.
                        foreach (int ind in col1)
                        {
                            Double? val2 = dbl2[ind];
                            dbl1[x1] = val2;
                        }
                    }
                }
                else if (aggLogic == CommandEngine.AggregateFunction.Aevxg2g)
                {
                    for (int x1 = 0; x1 < Ae2xw3gb; ++x1)
                    {
                        Double tot = 0.0;
                        List <int> col1 = new List<int>();
                        
                        if (col2type1 == 1)
                        {
                            string val2 = Aex1xZK[col1ind][x1];
                            if(!string.IsNullOrEmpty(Aex1xZK[col1ind][x1]))
                            {
                                if (ignoreCase) val2 = val2.ToUpper();
                                if (ignoreSpaces) val2 = val2.Replace(Char.ToString(' '), string.Empty);

                                if (key1strs.ContainsKey(val2))
                                {
                                    col1 = key1strs[val2];
                                }
                            }
                        }
                        else if (col2type1 == 2)
                        {
                            Double? val2 = AeJ6bzg[col1ind][x1];
                            if (AeJ6bzg[col1ind][x1].HasValue)
                            {
                                if (key1dbls.ContainsKey(val2.Value)) 
                                {
                                    col1 = key1dbls[val2.Value];
                                }
                            }
                        }
                        else if (col2type1 == 3)
                        {
                            DateTime? val2 = Ae6xj8wV[col1ind][x1];
                            if (Ae6xj8wV[col1ind][x1].HasValue)
                            {
                                if (key1dats.ContainsKey(val2.Value)) 
                                {
                                    col1 = key1dats[val2.Value];
                                }
                            }
                        }
                        // Null values are skipped rather than treated as zero. Matched 2, null, 4
                        // give 6.
                        foreach (int ind in col1)
                        {
                            if (dbl2[ind].HasValue)
                            {
                                Double val2 = dbl2[ind].Value;
                                tot += val2;
                            }
                        }
                        // Always written, so an unmatched row gets 0 instead of staying empty.
                        dbl1[x1] = tot;
                    }
                }
                else if (aggLogic == CommandEngine.AggregateFunction.Aek2xzg)
                {
                    for (int x1 = 0; x1 < Ae2xw3gb; ++x1)
                    {
                        Double tot = 0.0;
                        Double n = 0.0;
                        List <int> col1 = new List<int>();
                        
                        if (col2type1 == 1)
                        {
                            string val2 = Aex1xZK[col1ind][x1];
                            if(!string.IsNullOrEmpty(Aex1xZK[col1ind][x1]))
                            {
                                if (ignoreCase) val2 = val2.ToUpper();
                                if (ignoreSpaces) val2 = val2.Replace(Char.ToString(' '), string.Empty);

                                if (key1strs.ContainsKey(val2))
                                {
                                    col1 = key1strs[val2];
                                }
                            }
                        }
                        else if (col2type1 == 2)
                        {
                            Double? val2 = AeJ6bzg[col1ind][x1];
                            if (AeJ6bzg[col1ind][x1].HasValue)
                            {
                                if (key1dbls.ContainsKey(val2.Value)) 
                                {
                                    col1 = key1dbls[val2.Value];
                                }
                            }
                        }
                        else if (col2type1 == 3)
                        {
                            DateTime? val2 = Ae6xj8wV[col1ind][x1];
                            if (Ae6xj8wV[col1ind][x1].HasValue)
                            {
                                if (key1dats.ContainsKey(val2.Value)) 
                                {
                                    col1 = key1dats[val2.Value];
                                }
                            }
                        }
                        foreach (int ind in col1)
                        {
                            if (dbl2[ind].HasValue)
                            {
                                Double val2 = dbl2[ind].Value;
                                tot += val2;
                                n += 1.0;
                            }
                        }
                        // n counts only non-null values, so nulls neither add to the total nor
                        // lower the mean. Matched 2, 4, 9 give 5. When there are no values the
                        // cell is left unwritten, which also avoids dividing by zero.
                        if (n > 0.0) dbl1[x1] = tot / n;
                    }
                }
                else if (aggLogic == CommandEngine.AggregateFunction.Aekb1x9j)
                {
                    for (int x1 = 0; x1 < Ae2xw3gb; ++x1)
                    {
                        List<int> col1 = new List<int>();
                        
                        if (col2type1 == 1)
                        {
                            string val2 = Aex1xZK[col1ind][x1];
                            if(!string.IsNullOrEmpty(Aex1xZK[col1ind][x1]))
                            {
                                if (ignoreCase) val2 = val2.ToUpper();
                                if (ignoreSpaces) val2 = val2.Replace(Char.ToString(' '), string.Empty);

                                if (key1strs.ContainsKey(val2))
                                {
                                    col1 = key1strs[val2];
                                }
                            }
                        }
                        else if (col2type1 == 2)
                        {
                            Double? val2 = AeJ6bzg[col1ind][x1];
                            if (AeJ6bzg[col1ind][x1].HasValue)
                            {
                                if (key1dbls.ContainsKey(val2.Value)) 
                                {
                                    col1 = key1dbls[val2.Value];
                                }
                            }
                        }
                        else if (col2type1 == 3)
                        {
                            DateTime? val2 = Ae6xj8wV[col1ind][x1];
                            if (Ae6xj8wV[col1ind][x1].HasValue)
                            {
                                if (key1dats.ContainsKey(val2.Value)) 
                                {
                                    col1 = key1dats[val2.Value];
                                }
                            }
                        }
                        // Only non-null values are added, even though the list type allows null.
                        // Sort therefore orders plain numbers in ascending order.
                        List <Double?> vals2 = new List<Double?>();
                        foreach (int ind in col1)
                        {
                            if (dbl2[ind].HasValue)
                            {
                                Double val2 = dbl2[ind].Value;
                                vals2.Add((Double?)val2);
                            }
                        }
                        vals2.Sort();
                        // With an even count, the two middle values are averaged. For {1, 3, 5,
                        // 9}, ind is 1, giving (3 + 5) / 2 = 4.
                        if(vals2.Count() > 1)
                        {
                            if (vals2.Count() % 2 == 0)
                            {
                                int ind = ( vals2.Count() / 2 ) - 1;
                                dbl1[x1] = ( vals2[ind] + vals2[ind + 1] ) / 2.0;
                            } 
                            else
                            {
                                // With an odd count, integer division lands on the middle
                                // position. For five values, ind is 2, the third smallest.
                                int ind = vals2.Count() / 2;
                                dbl1[x1] = vals2[ind];
                            }
                        }
                        else if (vals2.Count() == 1)
                        {
                            // A single value is its own median. With no values the cell is left
                            // unwritten.
                            dbl1[x1] = vals2[0];
                        }
                    }
                }
                else if (aggLogic == CommandEngine.AggregateFunction.Ae9vX3gB)
                {
                    for (int x1 = 0; x1 < Ae2xw3gb; ++x1)
                    {
                        List <int> col1 = new List<int>();
                        
                        if (col2type1 == 1)
                        {
                            string val2 = Aex1xZK[col1ind][x1];
                            if(!string.IsNullOrEmpty(Aex1xZK[col1ind][x1]))
                            {
                                if (ignoreCase) val2 = val2.ToUpper();
                                if (ignoreSpaces) val2 = val2.Replace(Char.ToString(' '), string.Empty);

                                if (key1strs.ContainsKey(val2))
                                {
                                    col1 = key1strs[val2];
                                }
                            }
                        }
                        else if (col2type1 == 2)
                        {
                            Double? val2 = AeJ6bzg[col1ind][x1];
                            if (AeJ6bzg[col1ind][x1].HasValue)
                            {
                                if (key1dbls.ContainsKey(val2.Value)) 
                                {
                                    col1 = key1dbls[val2.Value];
                                }
                            }
                        }
                        else if (col2type1 == 3)
                        {
                            DateTime? val2 = Ae6xj8wV[col1ind][x1];
                            if (Ae6xj8wV[col1ind][x1].HasValue)
                            {
                                if (key1dats.ContainsKey(val2.Value)) 
                                {
                                    col1 = key1dats[val2.Value];
                                }
                            }
                        }
                        List <Double> vals2 = new List<Double>();
                        foreach (int ind in col1)
                        {
                            if (dbl2[ind].HasValue)
                            {
                                Double val2 = dbl2[ind].Value;
                                vals2.Add(val2);
                            }
                        }
                        vals2.Sort();
                        if(vals2.Count() > 2)
                        {
                            // ind is (n + 2) / 4 - 1 in integer division, and per is ((n + 2) % 4)
                            // / 4. For {10, 20, 30, 40, 50}, ind is 0 and per is 0.75, giving
                            // 17.5. For {10, 20, 30}, per is 0.25, giving 12.5. For six values,
                            // per is 0 and the result is the second value. For any count of three
                            // or more, ind + 1 stays inside the list.
                            int ind = ( ( vals2.Count() + 2) / 4) - 1;
                            Double diff = vals2[ind + 1] - vals2[ind];
                            Double per = Convert.ToDouble( ( vals2.Count() + 2 ) % 4 ) / 4.0;
                            dbl1[x1] = vals2[ind] + (per * diff);
                        }
                        else if (vals2.Count() > 0)
                        {
                            // With one or two values the smallest one is used. With none the cell
                            // is left unwritten.
                            dbl1[x1] = vals2[0];
                        }
                    }
                }
                else if (aggLogic == CommandEngine.AggregateFunction.AevxgY)
                {
                    for (int x1 = 0; x1 < Ae2xw3gb; ++x1)
                    {
                        List <int> col1 = new List<int>();
                        
                        if (col2type1 == 1)
                        {
                            string val2 = Aex1xZK[col1ind][x1];
                            if(!string.IsNullOrEmpty(Aex1xZK[col1ind][x1]))
                            {
                                if (ignoreCase) val2 = val2.ToUpper();
                                if (ignoreSpaces) val2 = val2.Replace(Char.ToString(' '), string.Empty);

                                if (key1strs.ContainsKey(val2))
                                {
                                    col1 = key1strs[val2];
                                }
                            }
                        }
                        else if (col2type1 == 2)
                        {
                            Double? val2 = AeJ6bzg[col1ind][x1];
                            if (AeJ6bzg[col1ind][x1].HasValue)
                            {
                                if (key1dbls.ContainsKey(val2.Value)) 
                                {
                                    col1 = key1dbls[val2.Value];
                                }
                            }
                        }
                        else if (col2type1 == 3)
                        {
                            DateTime? val2 = Ae6xj8wV[col1ind][x1];
                            if (Ae6xj8wV[col1ind][x1].HasValue)
                            {
                                if (key1dats.ContainsKey(val2.Value)) 
                                {
                                    col1 = key1dats[val2.Value];
                                }
                            }
                        }
                        List <Double> vals2 = new List<Double>();
                        foreach (int ind in col1)
                        {
                            if (dbl2[ind].HasValue)
                            {
                                Double val2 = dbl2[ind].Value;
                                vals2.Add(val2);
                            }
                        }
                        // The positions used below assume ascending order, so sorting has to
                        // happen before any index is taken.
                        vals2.Sort();
                        // ind is (3n + 2) / 4 - 1 in integer division, and per is ((3n + 2) % 4) / 4.
                        // For {10, 20, 30, 40, 50}, ind = 3 and per = 0.25, giving 40 + 0.25 * 10 =
                        // 42.5. For {10, 20, 30}, ind = 1 and per = 0.75, giving 27.5. For four
                        // values, ind = 2 and per = 0.5.
                        if(vals2.Count() > 2)
                        {
                            int ind = ( ( (3 * vals2.Count()) + 2) / 4) - 1;
                            Double diff = vals2[ind + 1] - vals2[ind];
                            Double per = Convert.ToDouble( ( (3 * vals2.Count()) + 2 ) % 4 ) / 4.0;
                            dbl1[x1] = vals2[ind] + (per * diff);
                        }
                        else if (vals2.Count() > 1)
                        {
                            // With exactly two values the larger one is used, the mirror of the
                            // lower quartile taking the smaller.
                            dbl1[x1] = vals2[1];
                        }
                        else if (vals2.Count() > 0)
                        {
                            // A single value is used as it is. With no values the cell stays
                            // unwritten.
                            dbl1[x1] = vals2[0];
                        }
                    }
                }
                else if (aggLogic == CommandEngine.AggregateFunction.AekX6qb)
                {
                    for (int x1 = 0; x1 < Ae2xw3gb; ++x1)
                    {
                        // Double.MaxValue marks that no value has been seen yet, since every real
                        // value is compared against it.
                        double minvar = Double.MaxValue;
                        List <int> col1 = new List<int>();
                        
                        if (col2type1 == 1)
                        {
                            string val2 = Aex1xZK[col1ind][x1];
                            if(!string.IsNullOrEmpty(Aex1xZK[col1ind][x1]))
                            {
                                if (ignoreCase) val2 = val2.ToUpper();
                                if (ignoreSpaces) val2 = val2.Replace(Char.ToString(' '), string.Empty);

                                if (key1strs.ContainsKey(val2))
                                {
                                    col1 = key1strs[val2];
                                }
                            }
                        }
                        else if (col2type1 == 2)
                        {
                            Double? val2 = AeJ6bzg[col1ind][x1];
                            if (AeJ6bzg[col1ind][x1].HasValue)
                            {
                                if (key1dbls.ContainsKey(val2.Value)) 
                                {
                                    col1 = key1dbls[val2.Value];
                                }
                            }
                        }
                        else if (col2type1 == 3)
                        {
                            DateTime? val2 = Ae6xj8wV[col1ind][x1];
                            if (Ae6xj8wV[col1ind][x1].HasValue)
                            {
                                if (key1dats.ContainsKey(val2.Value)) 
                                {
                                    col1 = key1dats[val2.Value];
                                }
                            }
                        }
                        foreach (int ind in col1)
                        {
                            if (dbl2[ind].HasValue)
                            {
                                Double val2 = dbl2[ind].Value;
                                if(val2 < minvar) minvar = val2;
                            }
                        }
                        // The cell is written only if some value fell below the marker. Matched 4,
                        // -1, 7 give -1. A row whose matches are all null, or all exactly
                        // Double.MaxValue, is left unwritten.
                        if(minvar < Double.MaxValue)dbl1[x1] = minvar;
                    }
                }
                else if (aggLogic == CommandEngine.AggregateFunction.Aek0xQv)
                {
                    for (int x1 = 0; x1 < Ae2xw3gb; ++x1)
                    {
                        // Double.MinValue is the most negative finite double, so any ordinary
                        // value replaces it.
                        double maxvar = Double.MinValue;
                        List <int> col1 = new List<int>();
                        
                        if (col2type1 == 1)
                        {
                            string val2 = Aex1xZK[col1ind][x1];
                            if(!string.IsNullOrEmpty(Aex1xZK[col1ind][x1]))
                            {
                                if (ignoreCase) val2 = val2.ToUpper();
                                if (ignoreSpaces) val2 = val2.Replace(Char.ToString(' '), string.Empty);

                                if (key1strs.ContainsKey(val2))
                                {
                                    col1 = key1strs[val2];
                                }
                            }
                        }
                        else if (col2type1 == 2)
                        {
                            Double? val2 = AeJ6bzg[col1ind][x1];
                            if (AeJ6bzg[col1ind][x1].HasValue)
                            {
                                if (key1dbls.ContainsKey(val2.Value)) 
                                {
                                    col1 = key1dbls[val2.Value];
                                }
                            }
                        }
                        else if (col2type1 == 3)
                        {
                            DateTime? val2 = Ae6xj8wV[col1ind][x1];
                            if (Ae6xj8wV[col1ind][x1].HasValue)
                            {
                                if (key1dats.ContainsKey(val2.Value)) 
                                {
                                    col1 = key1dats[val2.Value];
                                }
                            }
                        }
                        foreach (int ind in col1)
                        {
                            if (dbl2[ind].HasValue)
                            {
                                Double val2 = dbl2[ind].Value;
                                if(val2 > maxvar) maxvar = val2;
                            }
                        }
                        // Written only if some value rose above the marker. Matched 4, -1, 7 give
                        // 7, and all-null matches leave the cell unwritten.
                        if(maxvar > Double.MinValue)dbl1[x1] = maxvar;
                    }
                }
                else if (aggLogic == CommandEngine.AggregateFunction.AekGzb)
                {
                    for (int x1 = 0; x1 < Ae2xw3gb; ++x1)
                    {
                        double tot = 0.0;
                        List <int> col1 = new List<int>();
                        
                        if (col2type1 == 1)
                        {
                            string val2 = Aex1xZK[col1ind][x1];
                            if(!string.IsNullOrEmpty(Aex1xZK[col1ind][x1]))
                            {
                                if (ignoreCase) val2 = val2.ToUpper();
                                if (ignoreSpaces) val2 = val2.Replace(Char.ToString(' '), string.Empty);

                                if (key1strs.ContainsKey(val2))
                                {
                                    col1 = key1strs[val2];
                                }
                            }
                        }
                        else if (col2type1 == 2)
                        {
                            Double? val2 = AeJ6bzg[col1ind][x1];
                            if (AeJ6bzg[col1ind][x1].HasValue)
                            {
                                if (key1dbls.ContainsKey(val2.Value)) 
                                {
                                    col1 = key1dbls[val2.Value];
                                }
                            }
                        }
                        else if (col2type1 == 3)
                        {
                            DateTime? val2 = Ae6xj8wV[col1ind][x1];
                            if (Ae6xj8wV[col1ind][x1].HasValue)
                            {
                                if (key1dats.ContainsKey(val2.Value)) 
                                {
                                    col1 = key1dats[val2.Value];
                                }
                            }
                        }
                        foreach (int ind in col1)
                        {
                            if (dbl2[ind].HasValue)
                            {
                                tot += 1.0;
                            }
                        }
                        // Always written, so an unmatched row gets 0.
                        dbl1[x1] = tot;
                    }
                }
                else if (aggLogic == CommandEngine.AggregateFunction.Aejbwx)
                {
                    for (int x1 = 0; x1 < Ae2xw3gb; ++x1)
                    {
                        double tot = 0.0;
                        List <int> col1 = new List<int>();
                        
                        if (col2type1 == 1)
                        {
                            string val2 = Aex1xZK[col1ind][x1];
                            if(!string.IsNullOrEmpty(Aex1xZK[col1ind][x1]))
                            {
                                if (ignoreCase) val2 = val2.ToUpper();
                                if (ignoreSpaces) val2 = val2.Replace(Char.ToString(' '), string.Empty);

                                if (key1strs.ContainsKey(val2))
                                {
                                    col1 = key1strs[val2];
                                }
                            }
                        }
                        else if (col2type1 == 2)
                        {
                            Double? val2 = AeJ6bzg[col1ind][x1];
                            if (AeJ6bzg[col1ind][x1].HasValue)
                            {
                                if (key1dbls.ContainsKey(val2.Value)) 
                                {
                                    col1 = key1dbls[val2.Value];
                                }
                            }
                        }
                        else if (col2type1 == 3)
                        {
                            DateTime? val2 = Ae6xj8wV[col1ind][x1];
                            if (Ae6xj8wV[col1ind][x1].HasValue)
                            {
                                if (key1dats.ContainsKey(val2.Value)) 
                                {
                                    col1 = key1dats[val2.Value];
                                }
                            }
                        }
                        foreach (int ind in col1)
                        {
                            if (dbl2[ind].HasValue)
                            {
                                tot += 1.0;
                            }
                        }
                        dbl1[x1] = tot;
                    }
                }
                else if (aggLogic == CommandEngine.AggregateFunction.Ae0x5q2zk)
                {
                    for (int x1 = 0; x1 < Ae2xw3gb; ++x1)
                    {
                        List <double> vals2 = new List<double>();
                        List <int> col1 = new List<int>();
                        
                        if (col2type1 == 1)
                        {
                            string val2 = Aex1xZK[col1ind][x1];
                            if(!string.IsNullOrEmpty(Aex1xZK[col1ind][x1]))
                            {
                                if (ignoreCase) val2 = val2.ToUpper();
                                if (ignoreSpaces) val2 = val2.Replace(Char.ToString(' '), string.Empty);

                                if (key1strs.ContainsKey(val2))
                                {
                                    col1 = key1strs[val2];
                                }
                            }
                        }
                        else if (col2type1 == 2)
                        {
                            Double? val2 = AeJ6bzg[col1ind][x1];
                            if (AeJ6bzg[col1ind][x1].HasValue)
                            {
                                if (key1dbls.ContainsKey(val2.Value)) 
                                {
                                    col1 = key1dbls[val2.Value];
                                }
                            }
                        }
                        else if (col2type1 == 3)
                        {
                            DateTime? val2 = Ae6xj8wV[col1ind][x1];
                            if (Ae6xj8wV[col1ind][x1].HasValue)
                            {
                                if (key1dats.ContainsKey(val2.Value)) 
                                {
                                    col1 = key1dats[val2.Value];
                                }
                            }
                        }
                        foreach (int ind in col1)
                        {
                            if (dbl2[ind].HasValue)
                            {
                                Double val2 = dbl2[ind].Value;
                                // Equality here is exact. Matched 2, 2.0, 3, null give 2, because
                                // 2 and 2.0 are the same double and null is skipped.
                                if(!vals2.Contains(val2)) vals2.Add(val2);
                            }
                        }
                        // Written for every row, with 0 when nothing matched.
                        dbl1[x1] = (Double)vals2.Count();
                    }
                }
            }
            else if (Ae3xzj4x[fieldInd] == 3 && col2type[fieldInd2] == 3)
            {
                // Date source values come through AeJWGY, and the target dates come from this
                // table's Ae6xj8wV store.
                DateTime?[] dat2 = table2.AeJWGY(fieldInd2);
                DateTime?[] dat1 = Ae6xj8wV[fieldInd];

                // Takes the first non-null date in ascending table2 row order.
                if (horCombine == CommandEngine.AggregateFunction.Ae5j3bW7k)
                {
                    for (int x1 = 0; x1 < Ae2xw3gb; ++x1)
                    {
                        List <int> col1 = new List<int>();
                        
                        if (col2type1 == 1)
                        {
                            string val2 = Aex1xZK[col1ind][x1];
                            if(!string.IsNullOrEmpty(Aex1xZK[col1ind][x1]))
                            {
                                if (ignoreCase) val2 = val2.ToUpper();
                                if (ignoreSpaces) val2 = val2.Replace(Char.ToString(' '), string.Empty);

                                if (key1strs.ContainsKey(val2))
                                {
                                    col1 = key1strs[val2];
                                }
                            }
                        }
                        else if (col2type1 == 2)
                        {
                            Double? val2 = AeJ6bzg[col1ind][x1];
                            if (AeJ6bzg[col1ind][x1].HasValue)
                            {
                                if (key1dbls.ContainsKey(val2.Value)) 
                                {
                                    col1 = key1dbls[val2.Value];
                                }
                            }
                        }
                        else if (col2type1 == 3)
                        {
                            DateTime? val2 = Ae6xj8wV[col1ind][x1];
                            if (Ae6xj8wV[col1ind][x1].HasValue)
                            {
                                if (key1dats.ContainsKey(val2.Value)) 
                                {
                                    col1 = key1dats[val2.Value];
                                }
                            }
                        }
                        // Null dates are passed over, and the first real date ends the scan. If no
                        // date exists, the cell is not written.
                        foreach (int ind in col1)
                        {
                            if (dat2[ind].HasValue)
                            {
                                DateTime val2 = dat2[ind].Value;
                                dat1[x1] = val2;
                                break;
                            }
                        }
                    }
                }
                else if (horCombine == CommandEngine.AggregateFunction.Ae9jwbG)
                {
                    for (int x1 = 0; x1 < Ae2xw3gb; ++x1)
                    {
                        List <int> col1 = new List<int>();
                        
                        if (col2type1 == 1)
                        {
                            string val2 = Aex1xZK[col1ind][x1];
                            if(!string.IsNullOrEmpty(Aex1xZK[col1ind][x1]))
                            {
                                if (ignoreCase) val2 = val2.ToUpper();
                                if (ignoreSpaces) val2 = val2.Replace(Char.ToString(' '), string.Empty);

                                if (key1strs.ContainsKey(val2))
                                {
                                    col1 = key1strs[val2];
                                }
                            }
                        }
                        else if (col2type1 == 2)
                        {
                            Double? val2 = AeJ6bzg[col1ind][x1];
                            if (AeJ6bzg[col1ind][x1].HasValue)
                            {
                                if (key1dbls.ContainsKey(val2.Value)) 
                                {
                                    col1 = key1dbls[val2.Value];
                                }
                            }
                        }
                        else if (col2type1 == 3)
                        {
                            DateTime? val2 = Ae6xj8wV[col1ind][x1];
                            if (Ae6xj8wV[col1ind][x1].HasValue)
                            {
                                if (key1dats.ContainsKey(val2.Value)) 
                                {
                                    col1 = key1dats[val2.Value];
                                }
                            }
                        }
                        // Each non-null date overwrites the one before, so the highest-numbered
                        // matched row wins.
                        foreach (int ind in col1)
                        {
                            if (dat2[ind].HasValue)
                            {
                                DateTime val2 = dat2[ind].Value;
                                dat1[x1] = val2;
                            }
                        }
                    }
                }
                else if (horCombine == CommandEngine.AggregateFunction.Ae5xgWK)
                {
                    for (int x1 = 0; x1 < Ae2xw3gb; ++x1)
                    {
                        List <int> col1 = new List<int>();
                        
                        if (col2type1 == 1)
                        {
                            string val2 = Aex1xZK[col1ind][x1];
                            if(!string.IsNullOrEmpty(Aex1xZK[col1ind][x1]))
                            {
                                if (ignoreCase) val2 = val2.ToUpper();
                                if (ignoreSpaces) val2 = val2.Replace(Char.ToString(' '), string.Empty);

                                if (key1strs.ContainsKey(val2))
                                {
                                    col1 = key1strs[val2];
                                }
                            }
                        }
                        else if (col2type1 == 2)
                        {
                            Double? val2 = AeJ6bzg[col1ind][x1];
                            if (AeJ6bzg[col1ind][x1].HasValue)
                            {
                                if (key1dbls.ContainsKey(val2.Value)) 
                                {
                                    col1 = key1dbls[val2.Value];
                                }
                            }
                        }
                        else if (col2type1 == 3)
                        {
                            DateTime? val2 = Ae6xj8wV[col1ind][x1];
                            if (Ae6xj8wV[col1ind][x1].HasValue)
                            {
                                if (key1dats.ContainsKey(val2.Value)) 
                                {
                                    col1 = key1dats[val2.Value];
                                }
                            }
                        }
                        // DateTime.MaxValue marks that no date has been seen yet.
                        DateTime minDT = DateTime.MaxValue;
                        foreach (int ind in col1)
                        {
                            if (dat2[ind].HasValue)
                            {
                                DateTime val2 = dat2[ind].Value;
                                if(val2 < minDT) minDT = val2;
                            }
                        }
                        // Written only if some matched date is earlier than the marker. Matches
                        // that are all null leave the cell unwritten.
                        if(minDT < DateTime.MaxValue)dat1[x1] = minDT;
                    }
                }
                else if (horCombine == CommandEngine.AggregateFunction.AeKbj2g)
                {
                    for (int x1 = 0; x1 < Ae2xw3gb; ++x1)
                    {
                        List <int> col1 = new List<int>();
                        
                        if (col2type1 == 1)
                        {
                            string val2 = Aex1xZK[col1ind][x1];
                            if(!string.IsNullOrEmpty(Aex1xZK[col1ind][x1]))
                            {
                                if (ignoreCase) val2 = val2.ToUpper();
                                if (ignoreSpaces) val2 = val2.Replace(Char.ToString(' '), string.Empty);

                                if (key1strs.ContainsKey(val2))
                                {
                                    col1 = key1strs[val2];
                                }
                            }
                        }
                        else if (col2type1 == 2)
                        {
                            Double? val2 = AeJ6bzg[col1ind][x1];
                            if (AeJ6bzg[col1ind][x1].HasValue)
                            {
                                if (key1dbls.ContainsKey(val2.Value)) 
                                {
                                    col1 = key1dbls[val2.Value];
                                }
                            }
                        }
                        else if (col2type1 == 3)
                        {
                            DateTime? val2 = Ae6xj8wV[col1ind][x1];
                            if (Ae6xj8wV[col1ind][x1].HasValue)
                            {
                                if (key1dats.ContainsKey(val2.Value)) 
                                {
                                    col1 = key1dats[val2.Value];
                                }
                            }
                        }
                        // DateTime.MinValue marks that no date has been seen yet.
                        DateTime maxDT = DateTime.MinValue;
                        foreach (int ind in col1)
                        {
                            if (dat2[ind].HasValue)
                            {
                                DateTime val2 = dat2[ind].Value;
                                if(val2 > maxDT) maxDT = val2;
                            }
                        }
                        // Written only if some matched date is later than DateTime.MinValue, so
                        // matches that are all null, or that sit exactly at that value, leave the
                        // cell unwritten.
                        if(maxDT > DateTime.MinValue) dat1[x1] = maxDT;
                    }
                }
            }
        }

        // Nothing is returned to the caller. All output lives in the columns created at the start
        // and filled above.
        return null;
    }
}
