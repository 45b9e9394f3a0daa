/*
 * Turns encoded filter strings into the JSON text of a dimension and metric filter, flattens a
 * parsed nested response into string and numeric column lists, and keeps an index of which known
 * value lists contain each value so callers can narrow a set of candidate lists. AeYZg parses each
 * filter, joins consecutive filters into AND groups, and wraps the groups in an OR group when
 * there is more than one. AeJ6xvQ walks maps, arrays and scalars recursively. It registers column
 * names in Aejk8zw and commits each finished row into Ae2xv3gY or Ae3j2wzj, padding with nulls so
 * the columns stay aligned. AeQG6y2k must run before AeJXq6q and Ae3xQbj, because it rebuilds the
 * value lists, rebuilds the index AeXWG5q through AeJq9b1k, and resets the candidate set Aej8bZ5w
 * that the other two narrow and query.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.Json;
using Microsoft.JSInterop;

namespace PririTia.aeConnectorGoogleAnalytics
{
    /// <summary>
    /// Wraps the Google Analytics connector.
    /// </summary>
    partial class Connector
    {
        /// <summary>
        /// Both lists use one format: an optional or-prefix or plain prefix, then field name,
        /// operation and value separated by g[1369]. Only the first two separators split the text,
        /// so the value may contain more of them. The result is null when both lists are empty;
        /// otherwise it is the dimension fragment, the metric fragment, or both joined by g[150]. A
        /// parse failure in either list returns that list's error text instead.
        /// </summary>
        public static string AeYZg(List<string> Ae2j8jgk, List<string> Ae5jw2wz)
        {
            string result = null;

            // The four markers are read once from the shared table and used by both the dimension
            // and the metric parsing below.
            string plainPrefix = aeCore.g[958];
            string orPrefix = aeCore.g[2845];
            string notPrefix = aeCore.g[2846];
            string caseSensitiveSuffix = aeCore.g[2847];

            if (Ae2j8jgk.Count > 0)
            {
                StringBuilder dimensionJson = new StringBuilder();

                try
                {
                    List<string> andGroups = new List<string>();
                    List<string> singleExpressions = new List<string>();
                    // currentGroup holds the joined expressions of the group being built, and
                    // groupHasSeveral decides whether that group is later wrapped as an andGroup
                    // or kept as a single expression.
                    string currentGroup = null;
                    bool groupHasSeveral = false;
                    bool startsOrGroup = false;

                    foreach (string filter in Ae2j8jgk)
                    {
                        startsOrGroup = false;
                        bool caseSensitive = false;
                        bool? negate = false;
                        string text = filter;
                        // A filter with the or-prefix closes the current group and opens a new
                        // one. The plain prefix is only stripped. A filter with neither prefix is
                        // parsed as it stands and joins the current group.
                        if (text.StartsWith(orPrefix))
                        {
                            startsOrGroup = true;
                            text = text.Substring(orPrefix.Length);
                        }
                        else if (text.StartsWith(plainPrefix))
                            text = text.Substring(plainPrefix.Length);

                        // When the separator is missing, IndexOf returns -1 and Substring throws.
                        // The catch below turns that into the dimension error result.
                        string fieldName = text.Substring(0, text.IndexOf(aeCore.g[1369]));
                        string rest = text.Substring(text.IndexOf(aeCore.g[1369]) + 1);

                        string matchType = rest.Substring(0, rest.IndexOf(aeCore.g[1369]));
                        // The case-sensitive suffix is tested before the not-prefix, so a match
                        // type carrying both is fully decoded. Replace removes every occurrence of
                        // the marker text, not only the one at the end.
                        if (matchType.EndsWith(caseSensitiveSuffix))
                        {
                            caseSensitive = true;
                            matchType = matchType.Replace(caseSensitiveSuffix, string.Empty);
                        }

                        if (matchType.StartsWith(notPrefix))
                        {
                            negate = true;
                            matchType = matchType.Replace(notPrefix, string.Empty);
                        }

                        string value = rest.Substring(rest.IndexOf(aeCore.g[1369]) + 1);

                        StringBuilder expression = new StringBuilder();
                        expression.Append("{\"filter\":{\"fieldName\":\"");
                        expression.Append(fieldName);
                        expression.Append("\",\"stringFilter\":{\"matchType\":\"");
                        expression.Append(matchType);
                        expression.Append("\",\"value\":\"");
                        // The field name is copied into the JSON without escaping; the value is
                        // escaped as JSON string text.
                        expression.Append(JsonEncodedText.Encode(value).ToString());
                        expression.Append("\",\"caseSensitive\":");
                        // bool.ToString gives True or False, which is lowered here to the JSON
                        // literals true and false.
                        expression.Append(caseSensitive.ToString().ToLower());
                        expression.Append(aeCore.g[1120]);

                        // Negation wraps the finished expression whole: g[151] is appended after
                        // it and the notExpression opening is inserted at position 0.
                        if ((bool)negate)
                        {
                            expression.Append(aeCore.g[151]);
                            expression.Insert(0, "{\"notExpression\":");
                        }

                        // The first filter always opens the first group, even when it carries the
                        // or-prefix. Example: A, B, orC, D builds A+B; orC closes it as an AND
                        // group and starts C, and D joins it, giving a second AND group. A, orB
                        // gives two single expressions.
                        if (string.IsNullOrEmpty(currentGroup))
                            currentGroup = expression.ToString();
                        else if (startsOrGroup)
                        {
                            if (groupHasSeveral)
                                andGroups.Add(currentGroup);
                            else
                                singleExpressions.Add(currentGroup);
                            currentGroup = expression.ToString();
                            groupHasSeveral = false;
                        }
                        else
                        {
                            groupHasSeveral = true;
                            // Expressions in one AND group are joined with g[150], which is also
                            // the separator between groups and between the two fragments.
                            currentGroup = currentGroup + aeCore.g[150] + expression.ToString();
                        }
                    }

                    // The last open group is flushed here because a group is otherwise only stored
                    // when an or-prefixed filter closes it.
                    if (!string.IsNullOrEmpty(currentGroup))
                    {
                        if (groupHasSeveral)
                            andGroups.Add(currentGroup);
                        else
                            singleExpressions.Add(currentGroup);
                    }
                    // With two or more groups the result is an orGroup in which all AND groups
                    // come first and the single expressions follow, so input order between the two
                    // kinds is not kept. Example: A, orB, orC, D yields andGroup(C,D), then A,
                    // then B.
                    if ((andGroups.Count + singleExpressions.Count) > 1)
                    {
                        dimensionJson.Append("\"dimensionFilter\":");
                        dimensionJson.Append("{\"orGroup\":{\"expressions\":[");

                        bool needsSeparator = false;
                        foreach (string group in andGroups)
                        {
                            if (needsSeparator)
                                dimensionJson.Append(aeCore.g[150]);
                            needsSeparator = true;
                            dimensionJson.Append("{\"andGroup\":{\"expressions\":[");
                            dimensionJson.Append(group);
                            dimensionJson.Append(aeCore.g[2848]);
                        }
                        foreach (string single in singleExpressions)
                        {
                            if (needsSeparator)
                                dimensionJson.Append(aeCore.g[150]);
                            needsSeparator = true;
                            dimensionJson.Append(single);
                        }
                        dimensionJson.Append(aeCore.g[2848]);
                    }
                    else if (andGroups.Count == 1)
                    {
                        dimensionJson.Append("\"dimensionFilter\":");
                        dimensionJson.Append("{\"andGroup\":{\"expressions\":[");
                        dimensionJson.Append(andGroups[0]);
                        dimensionJson.Append(aeCore.g[2848]);
                    }
                    else if (singleExpressions.Count == 1)
                    {
                        dimensionJson.Append("\"dimensionFilter\":");
                        dimensionJson.Append(singleExpressions[0]);
                    }
                }
                catch
                {
                    // Any exception while parsing returns the dimension error text at once, and
                    // the metric list is then not processed.
                    return aeCore.g[2849];
                }
                result = dimensionJson.ToString();
            }

            // Metric filters follow the same prefix, grouping and wrapping rules as the dimension
            // filters, but they build numericFilter expressions and have no case-sensitivity
            // marker.
            if (Ae5jw2wz.Count > 0)
            {
                StringBuilder metricJson = new StringBuilder();

                try
                {
                    List<string> metricAndGroups = new List<string>();
                    List<string> metricSingles = new List<string>();
                    string currentMetricGroup = null;
                    bool metricGroupHasSeveral = false;
                    bool startsMetricOrGroup = false;

                    foreach (string metricFilter in Ae5jw2wz)
                    {
                        startsMetricOrGroup = false;
                        bool negateMetric = false;
                        string metricText = metricFilter;
                        if (metricText.StartsWith(orPrefix))
                        {
                            startsMetricOrGroup = true;
                            metricText = metricText.Substring(orPrefix.Length);
                        }
                        else if (metricText.StartsWith(plainPrefix))
                            metricText = metricText.Substring(plainPrefix.Length);

                        string metricField = metricText.Substring(0, metricText.IndexOf(aeCore.g[1369]));
                        string metricRest = metricText.Substring(metricText.IndexOf(aeCore.g[1369]) + 1);

                        string operation = metricRest.Substring(0, metricRest.IndexOf(aeCore.g[1369]));
                        // Only the not-prefix is decoded here; any other text before the second
                        // separator is passed through as the operation name.
                        if (operation.StartsWith(notPrefix))
                        {
                            negateMetric = true;
                            operation = operation.Replace(notPrefix, string.Empty);
                        }

                        string metricValue = metricRest.Substring(metricRest.IndexOf(aeCore.g[1369]) + 1);

                        StringBuilder metricExpression = new StringBuilder();
                        metricExpression.Append("{\"filter\":{\"fieldName\":\"");
                        metricExpression.Append(metricField);
                        metricExpression.Append("\",\"numericFilter\":{\"operation\":\"");
                        metricExpression.Append(operation);
                        metricExpression.Append("\",\"value\":{\"doubleValue\":");
                        // The value is copied unquoted as a doubleValue, so it must already be
                        // numeric JSON text. Any other text produces invalid JSON rather than an
                        // exception here.
                        metricExpression.Append(metricValue);
                        metricExpression.Append(aeCore.g[151]);
                        metricExpression.Append(aeCore.g[1120]);

                        if (negateMetric)
                        {
                            metricExpression.Append(aeCore.g[151]);
                            metricExpression.Insert(0, "{\"notExpression\":");
                        }

                        if (string.IsNullOrEmpty(currentMetricGroup))
                            currentMetricGroup = metricExpression.ToString();
                        else if (startsMetricOrGroup)
                        {
                            if (metricGroupHasSeveral)
                                metricAndGroups.Add(currentMetricGroup);
                            else
                                metricSingles.Add(currentMetricGroup);
                            currentMetricGroup = metricExpression.ToString();
                            metricGroupHasSeveral = false;
                        }
                        else
                        {
                            metricGroupHasSeveral = true;
                            currentMetricGroup = currentMetricGroup + aeCore.g[150] + metricExpression.ToString();
                        }
                    }

                    if (!string.IsNullOrEmpty(currentMetricGroup))
                    {
                        if (metricGroupHasSeveral)
                            metricAndGroups.Add(currentMetricGroup);
                        else
                            metricSingles.Add(currentMetricGroup);
                    }

                    if ((metricAndGroups.Count + metricSingles.Count) > 1)
                    {
                        metricJson.Append("\"metricFilter\":");
                        metricJson.Append("{\"orGroup\":{\"expressions\":[");
                        bool metricNeedsSeparator = false;
                        foreach (string metricGroup in metricAndGroups)
                        {
                            if (metricNeedsSeparator)
                                metricJson.Append(aeCore.g[150]);
                            metricNeedsSeparator = true;
                            metricJson.Append("{\"andGroup\":{\"expressions\":[");
                            metricJson.Append(metricGroup);
                            metricJson.Append(aeCore.g[2848]);
                        }

                        foreach (string metricSingle in metricSingles)
                        {
                            if (metricNeedsSeparator)
                                metricJson.Append(aeCore.g[150]);
                            metricNeedsSeparator = true;
                            metricJson.Append(metricSingle);
                        }
                        metricJson.Append(aeCore.g[2848]);
                    }
                    else if (metricAndGroups.Count == 1)
                    {
                        metricJson.Append("\"metricFilter\":");
                        metricJson.Append("{\"andGroup\":{\"expressions\":[");
                        metricJson.Append(metricAndGroups[0]);
                        metricJson.Append(aeCore.g[2848]);
                    }
                    else if (metricSingles.Count == 1)
                    {
                        metricJson.Append("\"metricFilter\":");
                        metricJson.Append(metricSingles[0]);
                    }
                }
                catch
                {
                    // Returning here drops any dimension fragment already held in result, so the
                    // caller receives only the metric error text.
                    return aeCore.g[2850];
                }

                // When both lists produced output, the dimension fragment comes first and is
                // followed by g[150] and the metric fragment.
                if (string.IsNullOrEmpty(result))
                    result = metricJson.ToString();
                else
                    result = result + aeCore.g[150] + metricJson.ToString();
            }

            return result;
        }

        /// <summary>
        /// Proccess the output of the Google Analytics connector to extract the numeric and string columns that will be converted to the final
        /// columns.
        /// </summary>
        private void AeJ6xvQ(object value, ref Dictionary<int, object> row, string path, bool isNested)
        {
            // For a map, prefix gains g[58] below, so a child key becomes the column name
            // path+g[58]+key. A null or scalar reached directly, such as an array item that is not
            // a map, is stored under the path itself.
            string prefix = path;
            if (value == null)
            {
                string columnName = prefix;
                // Column lookup is a linear scan by name. An unknown name gets the next index,
                // Count, so column indices stay dense from 0 and each name keeps the same index
                // across rows.
                int columnIndex = Aejk8zw.Count;
                for (int i = 0; i < Aejk8zw.Count; i++)
                {
                    if (columnName == Aejk8zw[i])
                    {
                        columnIndex = i;
                        break;
                    }
                }

                if (columnIndex == Aejk8zw.Count)
                    Aejk8zw.Add(columnIndex, columnName);

                // row.Add throws if this column index is already in the row, so each column name
                // can be filled at most once per row.
                row.Add(columnIndex, null);
                // Aexz0xg records that the row holds a value that has not been committed yet; it
                // is shared by every recursive call.
                Aexz0xg = true;
            }
            else if (value.GetType() == typeof(string) || value.GetType() == typeof(double) || value.GetType() == typeof(bool))
            {
                string columnName = prefix;
                int columnIndex = Aejk8zw.Count;
                for (int i = 0; i < Aejk8zw.Count; i++)
                {
                    if (columnName == Aejk8zw[i])
                    {
                        columnIndex = i;
                        break;
                    }
                }

                if (columnIndex == Aejk8zw.Count)
                    Aejk8zw.Add(columnIndex, columnName);

                row.Add(columnIndex, value);
                Aexz0xg = true;
            }
            else if (value.GetType() == typeof(OrderedDictionary<string, object>))
            {
                if (!string.IsNullOrEmpty(path))
                    prefix = path + aeCore.g[58];
                OrderedDictionary<string, object> map = value as OrderedDictionary<string, object>;

                // The first pass stores the null and scalar keys of this map, so they are already
                // in the row before nested maps and arrays are walked.
                foreach (string key in map.Keys)
                {
                    // Keys listed in Ae1xJ4w3y are skipped in all three passes and never become
                    // columns.
                    if (!Ae1xJ4w3y.Contains(key))
                    {
                        if (map[key] == null)
                        {
                            string columnName = prefix + key;
                            int columnIndex = Aejk8zw.Count;
                            for (int i = 0; i < Aejk8zw.Count; i++)
                            {
                                if (columnName == Aejk8zw[i])
                                {
                                    columnIndex = i;
                                    break;
                                }
                            }

                            if (columnIndex == Aejk8zw.Count)
                                Aejk8zw.Add(columnIndex, columnName);

                            row.Add(columnIndex, null);
                            Aexz0xg = true;
                        }
                        else if (map[key].GetType() == typeof(string) || map[key].GetType() == typeof(double) || map[key].GetType() == typeof(bool))
                        {
                            string columnName = prefix + key;
                            int columnIndex = Aejk8zw.Count;
                            for (int i = 0; i < Aejk8zw.Count; i++)
                            {
                                if (columnName == Aejk8zw[i])
                                {
                                    columnIndex = i;
                                    break;
                                }
                            }

                            if (columnIndex == Aejk8zw.Count)
                                Aejk8zw.Add(columnIndex, columnName);

                            row.Add(columnIndex, map[key]);
                            Aexz0xg = true;
                        }
                    }
                }
                
                // Nested maps are walked second with isNested true, so their columns land in this
                // same row and the child call does not commit it.
                foreach (string key in map.Keys)
                {
                    if (!Ae1xJ4w3y.Contains(key))
                    {
                        if (map[key] != null && map[key].GetType() == typeof(OrderedDictionary<string, object>))
                        {
                            AeJ6xvQ(map[key], ref row, prefix + key, true);
                        }
                    }
                }

                // Arrays are walked last, once the row holds every scalar and nested-map value of
                // this level. Each item gets its own copy of the row and isNested false, so each
                // item commits a separate row that repeats the parent columns. With two items, the
                // parent values appear in two rows.
                foreach (string key in map.Keys)
                {
                    if (!Ae1xJ4w3y.Contains(key))
                    {
                        if (map[key] != null && map[key].GetType() == typeof(ArrayList))
                        {
                            ArrayList items = (ArrayList)map[key];
                            foreach (object item in items)
                            {
                                Dictionary<int, object> childRow = new Dictionary<int, object>();
                                // The copy keeps sibling array items from writing into one
                                // another's rows or into the parent row.
                                foreach (int index in row.Keys)
                                {
                                    childRow.Add(index, row[index]);
                                }
                                AeJ6xvQ(item, ref childRow, prefix + key, false);
                            }
                        }
                    }
                }
            }
            // Only top-level and array-item calls commit a row. A commit inside an array item
            // clears the shared flag, so the parent row is committed here only if a value was
            // added after the last child commit.
            if (Aexz0xg && !isNested)
            {
                int rowCount = 0;

                // The committed row count is taken from column 0's list in whichever store holds
                // it. When neither store has column 0 the count is 0 and no padding happens.
                if (Ae2xv3gY.ContainsKey(0))
                    rowCount = Ae2xv3gY[0].Count;
                else if (Ae3j2wzj.ContainsKey(0))
                    rowCount = Ae3j2wzj[0].Count;

                for (int column = 0; column < Aejk8zw.Count; column++)
                {
                    // A null or missing value is appended only to a store that already has this
                    // column. A column not yet seen with a value has no list, and the padding
                    // below fills its earlier rows once its first value arrives.
                    if (!row.ContainsKey(column) || row[column] == null)
                    {
                        if (Ae2xv3gY.ContainsKey(column))
                        {
                            // Padding brings a lagging column up to rowCount before the new value
                            // is added. Example: rowCount 3 and a list of 1 gives two null
                            // entries, then the new entry, for 4 in all.
                            if (rowCount > Ae2xv3gY[column].Count())
                            {
                                for (int i = Ae2xv3gY[column].Count; i < rowCount; i++)
                                {
                                    string empty = null;
                                    Ae2xv3gY[column].Add(empty);
                                }
                            }

                            string missing = null;
                            Ae2xv3gY[column].Add(missing);
                        }
                        else if (Ae3j2wzj.ContainsKey(column))
                        {
                            if (rowCount > Ae3j2wzj[column].Count())
                            {
                                for (int i = Ae3j2wzj[column].Count; i < rowCount; i++)
                                {
                                    double? empty = null;
                                    Ae3j2wzj[column].Add(empty);
                                }
                            }

                            double? missing = null;
                            Ae3j2wzj[column].Add(missing);
                        }
                    }
                    else if (row[column].GetType() == typeof(string))
                    {
                        if (!Ae2xv3gY.ContainsKey(column))
                        {
                            Ae2xv3gY.Add(column, new List<string>());
                        }

                        if (rowCount > Ae2xv3gY[column].Count())
                        {
                            for (int i = Ae2xv3gY[column].Count; i < rowCount; i++)
                            {
                                string empty = null;
                                Ae2xv3gY[column].Add(empty);
                            }
                        }

                        Ae2xv3gY[column].Add(row[column] as string);
                    }
                    else if (row[column].GetType() == typeof(bool))
                    {
                        if (!Ae2xv3gY.ContainsKey(column))
                        {
                            Ae2xv3gY.Add(column, new List<string>());
                        }

                        if (rowCount > Ae2xv3gY[column].Count())
                        {
                            for (int i = Ae2xv3gY[column].Count; i < rowCount; i++)
                            {
                                string empty = null;
                                Ae2xv3gY[column].Add(empty);
                            }
                        }

                        // Booleans are stored in the string columns as the lowered text true or
                        // false.
                        Ae2xv3gY[column].Add(((bool)row[column]).ToString().ToLower());
                    }
                    else if (row[column].GetType() == typeof(double))
                    {
                        if (!Ae3j2wzj.ContainsKey(column))
                        {
                            Ae3j2wzj.Add(column, new List<double?>());
                        }

                        if (rowCount > Ae3j2wzj[column].Count())
                        {
                            for (int i = Ae3j2wzj[column].Count; i < rowCount; i++)
                            {
                                double? empty = null;
                                Ae3j2wzj[column].Add(empty);
                            }
                        }

                        // Doubles go to the numeric store. A column that later receives a string
                        // as well would gain a second list in Ae2xv3gY, since each store is
                        // checked separately.
                        double? number = (double)row[column];
                        Ae3j2wzj[column].Add(number);
                    }
                }
                // Clearing the flag marks the row as committed, so an enclosing call does not
                // commit the same values again.
                Aexz0xg = false;
            }
        }

        /// <summary>
        /// When there are fewer than five known value lists, reloads them, expands the placeholder field names into numbered names and rebuilds
        /// AeXWG5q. Afterwards every list is marked as valid.
        /// </summary>
        internal void AeQG6y2k()
        {
            // The reload, expansion and index rebuild run only while fewer than five lists are
            // known. The candidate reset at the end runs on every call.
            if (AeKjJz.Count() < 5)
            {
                Ae3jYK9y();
                foreach (List<string> values in AeKjJz)
                {
                    // Each template present in a list is replaced by numbered copies, with g[2815]
                    // inside it replaced by 1 to 200. One entry thus becomes 200 appended entries,
                    // and the template is then removed. Remove drops only its first occurrence.
                    int wideCount = 200;
                    string[] wideFields = new string[] { aeCore.g[3154], aeCore.g[3155] };
                    foreach (string field in wideFields)
                    {
                        if (values.Contains(field))
                        {
                            for (int i = 1; i <= wideCount; i++)
                            {
                                values.Add(field.Replace(aeCore.g[2815], i.ToString()));
                            }
                            values.Remove(field);
                        }
                    }

                    // These templates expand the same way into 20 numbered copies each.
                    string[] twentyFields = new string[] { aeCore.g[3156], aeCore.g[3157], aeCore.g[3158], aeCore.g[3159], aeCore.g[3160], aeCore.g[3161], aeCore.g[3162] };
                    foreach (string field in twentyFields)
                    {
                        if (values.Contains(field))
                        {
                            for (int i = 1; i <= 20; i++)
                            {
                                values.Add(field.Replace(aeCore.g[2815], i.ToString()));
                            }
                            values.Remove(field);
                        }
                    }

                    // These templates expand into 50 numbered copies each.
                    int mediumCount = 50;
                    string[] mediumFields = new string[] { aeCore.g[3163], aeCore.g[3164] };
                    foreach (string field in mediumFields)
                    {
                        if (values.Contains(field))
                        {
                            for (int i = 1; i <= mediumCount; i++)
                            {
                                values.Add(field.Replace(aeCore.g[2815], i.ToString()));
                            }
                            values.Remove(field);
                        }
                    }

                    // These templates expand into 5 numbered copies each.
                    string[] fiveFields = new string[] { aeCore.g[3165], aeCore.g[3166], aeCore.g[3167], aeCore.g[3168], aeCore.g[3169], aeCore.g[3170] };
                    foreach (string field in fiveFields)
                    {
                        if (values.Contains(field))
                        {
                            for (int i = 1; i <= 5; i++)
                            {
                                values.Add(field.Replace(aeCore.g[2815], i.ToString()));
                            }
                            values.Remove(field);
                        }
                    }
                }
                // The index is cleared before the rebuild because AeJq9b1k appends to existing
                // entries and would otherwise record list indices twice.
                AeXWG5q.Clear();
                AeJq9b1k();
            }

            // Every list becomes a candidate again. With 6 lists, Aej8bZ5w becomes 0 through 5,
            // undoing any narrowing done by AeJXq6q.
            Aej8bZ5w.Clear();
            for (int i = 0; i < AeKjJz.Count; i++)
            {
                Aej8bZ5w.Add(i);
            }
        }

        /// <summary>
        /// Populates AeXWG5q indicating to which list in AeKjJz a given value belongs to.
        /// </summary>
        private void AeJq9b1k()
        {
            // Builds an inverted index from each value to the indices of the lists that contain
            // it. A value in lists 0 and 3 maps to [0, 3], and a value repeated inside one list
            // records that index twice. Null and empty values are skipped.
            for (int listIndex = 0; listIndex < AeKjJz.Count; listIndex++)
            {
                foreach (string value in AeKjJz[listIndex])
                {
                    if (string.IsNullOrEmpty(value))
                        continue;
                    else if (AeXWG5q.ContainsKey(value))
                    {
                        List<int> indexes = AeXWG5q[value];
                        indexes.Add(listIndex);
                        AeXWG5q[value] = indexes;
                    }
                    else
                        AeXWG5q.Add(value, new List<int>() { listIndex });
                }
            }
        }

        /// <summary>
        /// Keeps in Aej8bZ5w only the lists that contain each known value of both given lists and returns how many remain.
        /// </summary>
        internal int AeJXq6q(List<string> firstValues, List<string> secondValues)
        {
            // Each known value removes every candidate list that does not contain it, so the
            // candidates become the intersection. A value absent from AeXWG5q leaves the
            // candidates unchanged. The narrowing accumulates across calls until AeQG6y2k resets
            // Aej8bZ5w.
            foreach (string value in firstValues)
            {
                if (AeXWG5q.ContainsKey(value))
                {
                    // Iterating backwards keeps RemoveAt from shifting the candidates that are
                    // still to be checked.
                    for (int i = Aej8bZ5w.Count - 1; i >= 0; i--)
                    {
                        if (!AeXWG5q[value].Contains(Aej8bZ5w[i]))
                            Aej8bZ5w.RemoveAt(i);
                    }
                }
            }

            foreach (string value in secondValues)
            {
                if (AeXWG5q.ContainsKey(value))
                {
                    for (int i = Aej8bZ5w.Count - 1; i >= 0; i--)
                    {
                        if (!AeXWG5q[value].Contains(Aej8bZ5w[i]))
                            Aej8bZ5w.RemoveAt(i);
                    }
                }
            }

            // Example: candidates 0, 1 and 2, a value found in lists 0 and 2, and an unknown value
            // leave 0 and 2, so the method returns 2.
            return Aej8bZ5w.Count();
        }

        /// <summary>
        /// Returns 0 when the value is unknown, 1 when it belongs to one of the lists in Aej8bZ5w and -1 otherwise.
        /// </summary>
        internal int Ae3xQbj(string value)
        {
            // An unknown value gives 0, so the caller can tell it apart from a known value that
            // fits none of the remaining candidates.
            if(!AeXWG5q.ContainsKey(value))
                return 0;

            // The method returns 1 on the first candidate list containing the value. When Aej8bZ5w
            // is empty, every known value gives -1.
            foreach(int index in Aej8bZ5w)
            {
                if(AeXWG5q[value].Contains(index))
                    return 1;
            }
            return -1;
        }
    }
}
