/*
 * Turns JSON text into a table: a tokenizer (NextToken, LookAhead, ParseString, ParseNumber) feeds
 * a recursive walk that either searches the document for a key named by dataNode or flattens it
 * directly. The flatten methods copy each scalar into a Hashtable row, keyed by a column name
 * built from dotted prefixes and numeric suffixes. The table overloads of Decode reset the shared
 * fields, run the walk, then copy the rows into an object[,] whose row 0 holds the headers in
 * order of first appearance. Every step reports failure through one success flag, which each loop
 * checks after each call, so a failed step makes those overloads return null. The other types here
 * are plain string property bags with no behavior.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Runtime.Serialization.Json;
using System.Text;

namespace PririTia.aeConnectorGoogleAnalytics
{
    /// <summary>
    /// Property bag for an entity record: identifiers, name, description, a tag list and
    /// created/updated stamps, all kept as strings apart from Tags.
    /// </summary>
    internal class EntityInfo
    {
        internal string id{ get; set; }
        internal string AccountId{ get; set; }
        internal string PropertyId{ get; set; }
        internal string Name{ get; set; }
        internal string Description{ get; set; }
        internal List<string> Tags{ get; set; }
        internal string Created{ get; set; }
        internal string Updated{ get; set; }
        internal string Kind{ get; set; }
    }
    
    /// <summary>
    /// A labelled group whose Items list holds GroupItem value/label pairs; Items is not created
    /// here, so it stays null until assigned.
    /// </summary>
    internal class ItemGroup
    {
        internal string Group{ get; set; }
        internal string Label{ get; set; }
        internal List<GroupItem> Items{ get; set; }
    }
    
    /// <summary>
    /// One value with its display label, as listed in ItemGroup.Items.
    /// </summary>
    internal class GroupItem
    {
        internal string Value{ get; set; }
        internal string Label{ get; set; }
    }
    
    /// <summary>
    /// Metadata for one column; every field, the template index bounds and the segment flag
    /// included, is held as text rather than parsed into a number or bool.
    /// </summary>
    internal class ColumnInfo
    {
        internal string Name{ get; set; }
        internal string Description{ get; set; }
        internal string ColumnType{ get; set; }
        internal string DataType{ get; set; }
        internal string Category{ get; set; }
        internal string Status{ get; set; }
        internal string UiName{ get; set; }
        internal string AppUiName{ get; set; }
        internal string Calculation{ get; set; }
        internal string ReplacedBy{ get; set; }
        internal string MinTemplateIndex{ get; set; }
        internal string MaxTemplateIndex{ get; set; }
        internal string PremiumMinTemplateIndex{ get; set; }
        internal string PremiumMaxTemplateIndex{ get; set; }
        internal string AllowedInSegments{ get; set; }
        internal string AddedInApiVersion{ get; set; }
        internal string Scope{ get; set; }
        internal string Format{ get; set; }
        internal string Unit{ get; set; }
        internal string Source{ get; set; }
        internal string Section{ get; set; }
        internal string Level{ get; set; }
        internal string Alias{ get; set; }
        internal string DefaultValue{ get; set; }
        internal string Example{ get; set; }
        internal string Notes{ get; set; }
    }
    
    /// <summary>
    /// Parameters for one report query, each kept as a string, numeric ones such as MaxResults and
    /// StartIndex included, so none is checked or converted here.
    /// </summary>
    internal class QuerySettings
    {
        internal string ProfileId{ get; set; }
        internal string StartDate{ get; set; }
        internal string EndDate{ get; set; }
        internal string Metrics{ get; set; }
        internal string Dimensions{ get; set; }
        internal string Filters{ get; set; }
        internal string Segment{ get; set; }
        internal string Sort{ get; set; }
        internal string MaxResults{ get; set; }
        internal string StartIndex{ get; set; }
        internal string SamplingLevel{ get; set; }
    }
    
    /// <summary>
    /// Identifier, title, definition text and type of a segment, all as strings.
    /// </summary>
    internal class SegmentInfo
    {
        internal string Identifier{ get; set; }
        internal string Title{ get; set; }
        internal string Definition{ get; set; }
        internal string SegmentType{ get; set; }
    }
    
    /// <summary>
    /// A second column-metadata shape with its own field names; like ColumnInfo it holds every
    /// field as a string.
    /// </summary>
    internal class ColumnDetails
    {
        internal string Name{ get; set; }
        internal string Code{ get; set; }
        internal string Group{ get; set; }
        internal string TypeName{ get; set; }
        internal string ValueType{ get; set; }
        internal string State{ get; set; }
        internal string DisplayName{ get; set; }
        internal string AppDisplayName{ get; set; }
        internal string Summary{ get; set; }
        internal string Formula{ get; set; }
        internal string Replacement{ get; set; }
        internal string SegmentsAllowed{ get; set; }
        internal string MinIndex{ get; set; }
        internal string MaxIndex{ get; set; }
        internal string PremiumMinIndex{ get; set; }
        internal string PremiumMaxIndex{ get; set; }
        internal string ApiVersion{ get; set; }
        internal string Area{ get; set; }
        internal string Visibility{ get; set; }
        internal string Pattern{ get; set; }
        internal string Measure{ get; set; }
        internal string Origin{ get; set; }
        internal string Remarks{ get; set; }
        internal string Comment{ get; set; }
    }
    
    /// <summary>
    /// Stateful: Decode keeps its working rows and columns in instance fields and resets them on
    /// each call, so one instance can serve calls made one after another, but concurrent calls on
    /// the same instance would share and overwrite that state.
    /// </summary>
    internal class JsonFlattener {
        
        
        /// <summary>
        /// Finished rows in the order they were committed; each becomes one grid row after the
        /// header row.
        /// </summary>
        private System.Collections.Generic.List<Hashtable> rows;
        
        /// <summary>
        /// Row being filled by the flatten methods; it is added to rows when an object closes or
        /// when an array element ends at a comma or closing bracket, and is then replaced by a
        /// fresh Hashtable.
        /// </summary>
        private Hashtable currentRow;
        
        /// <summary>
        /// Maps output column position to name. A position is assigned as columnNames.Count when a
        /// name is first seen, so keys run 0..Count-1 without gaps and the headers keep the order
        /// in which names first appeared across all rows.
        /// </summary>
        private System.Collections.Generic.Dictionary<int, string> columnNames;
        
        /// <summary>
        /// Kind code per column position, set once when the column is created: 2 when its first
        /// value was a number, 1 for strings, booleans and null; later values of another kind do
        /// not change it.
        /// </summary>
        private System.Collections.Generic.Dictionary<int, int> columnTypes;
        
        private bool success;
        
        /// <summary>
        /// Token codes returned by NextToken and LookAhead; TokenNone covers both the end of input
        /// and a character that starts no known token.
        /// </summary>
        private const int TokenCurlyOpen = 0;
        
        private const int TokenCurlyClose = 1;
        
        private const int TokenSquaredOpen = 2;
        
        private const int TokenSquaredClose = 3;
        
        private const int TokenComma = 4;
        
        private const int TokenString = 5;
        
        private const int TokenNumber = 6;
        
        private const int TokenColon = 7;
        
        private const int TokenTrue = 8;
        
        private const int TokenFalse = 9;
        
        private const int TokenNull = 10;
        
        private const int TokenNone = 11;
        
        /// <summary>
        /// Starting capacity of the StringBuilder in ParseString; longer strings still work because
        /// the builder grows.
        /// </summary>
        private const int BuilderCapacity = 2000;
        
        /// <summary>
        /// Walks the text and returns a root scalar: a string, a boxed double, true or false, or
        /// null for JSON null. For an object or array root, ParseObject and ParseArray return null,
        /// so the result is null too. With an empty dataNode nothing is flattened into rows. Null
        /// json gives null.
        /// </summary>
        public object Decode(string json) {
            rows = new System.Collections.Generic.List<Hashtable>();
            currentRow = new Hashtable();
            columnNames = new System.Collections.Generic.Dictionary<int, string>();
            columnTypes = new System.Collections.Generic.Dictionary<int, int>();
            success = true;
            if ((json != null)) {
                char[] charArray = json.ToCharArray();
                int index = 0;
                // Both dataNode and the filter are empty, so ParseObject never switches to
                // flattening and no rows are built.
                return ParseValue(charArray, ref index, string.Empty, null);
            }
            return null;
        }
        
        /// <summary>
        /// Flattens the records under dataNode, or the root when dataNode is null or empty, into a
        /// grid with headers in row 0 and one record per later row; returns null for null json or
        /// when any step fails. Example: [{"a":1},{"a":2,"b":"x"}] gives rows [a,b], [1.0,null],
        /// [2.0,x], because a key missing from a record leaves its cell null.
        /// </summary>
        public object[,] Decode(string json, string dataNode) {
            rows = new System.Collections.Generic.List<Hashtable>();
            currentRow = new Hashtable();
            columnNames = new System.Collections.Generic.Dictionary<int, string>();
            columnTypes = new System.Collections.Generic.Dictionary<int, int>();
            success = true;
            if ((json != null)) {
                char[] charArray = json.ToCharArray();
                int index = 0;
                // With no data node, the root itself must be an object (one row) or an array (one
                // row per element). A root scalar, like malformed or cut-off text, sets success
                // to false and gives null.
                if (string.IsNullOrEmpty(dataNode))
                    FlattenValue(charArray, ref index, string.Empty, null);
                else
                    ParseValue(charArray, ref index, dataNode, null);
                // Checked once, after the whole walk; rows built before a failure are discarded
                // along with everything else.
                if (!success)
                    return null;
                // One extra row for the headers. An empty root array still contributes one data
                // row, because FlattenArray commits currentRow at the closing bracket even when it
                // is empty; "[]" gives an object[2,0].
                int rowCount = (rows.Count + 1);
                int cols = columnNames.Count;
                object[,] jsonFlattenData = new object[rowCount, cols];
                // Fill up the headers.
                for (int i = 0; (i < cols); i++)
                {
                    // Column positions are contiguous from 0, so this finds a header for every
                    // position.
                    if (columnNames.ContainsKey(i))
                        jsonFlattenData[0, i] = columnNames[i];
                }
                // Record i goes to grid row i+1. A cell stays null when that record never produced
                // the column, for example a suffixed name like a_1 that only some records reach.
                for (int i = 0; (i < (rowCount - 1)); i++)
                {
                    Hashtable hashData = rows[i];
                    for (int j = 0; (j < cols); j++)
                    {
                        // Read without a check; positions are contiguous, so the key exists.
                        string key = columnNames[j];
                        if (hashData.ContainsKey(key))
                            jsonFlattenData[(i + 1), j] = hashData[key];
                    }
                }
                return jsonFlattenData;
            }
            return null;
        }
        
        /// <summary>
        /// Same as the two-argument overload, but only values whose flattened name is in the
        /// comma-separated columns list are kept. Names are compared exactly as split, with no
        /// trimming, against the full flattened name, such as "a.b" or "tags_1". A blank or
        /// whitespace-only list keeps everything. columns must not be null, since Split is called
        /// on it first.
        /// </summary>
        public object[,] Decode(string json, string dataNode, string columns) {
            System.Collections.Generic.List<string> jsonMultiSplitColList = new System.Collections.Generic.List<string>(columns.Split(',',
                        StringSplitOptions.RemoveEmptyEntries));
            // Without this, whitespace-only input would leave a list of blank names: " " splits to
            // [" "], which matches no column and would drop every value.
            if (string.IsNullOrEmpty(columns.Trim()))
                jsonMultiSplitColList = null;
            rows = new System.Collections.Generic.List<Hashtable>();
            currentRow = new Hashtable();
            columnNames = new System.Collections.Generic.Dictionary<int, string>();
            columnTypes = new System.Collections.Generic.Dictionary<int, int>();
            success = true;
            if ((json != null))
            {
                char[] charArray = json.ToCharArray();
                int index = 0;
                if (string.IsNullOrEmpty(dataNode))
                    FlattenValue(charArray, ref index, string.Empty, jsonMultiSplitColList);
                else
                    ParseValue(charArray, ref index, dataNode, jsonMultiSplitColList);
                if (!success)
                    return null;
                int rowCount = (rows.Count + 1);
                int cols = columnNames.Count;
                object[,] jsonFlattenData = new object[rowCount, cols];
                for (int j = 0; (j < cols); j++)
                {
                    if (columnNames.ContainsKey(j))
                        jsonFlattenData[0, j] = columnNames[j];
                }
                for (int i = 0; (i < (rowCount - 1)); i++)
                {
                    Hashtable hashData = rows[i];
                    for (int j = 0; (j < cols); j++)
                    {
                        if (columnNames.ContainsKey(j))
                        {
                            string key = columnNames[j];
                            if (hashData.ContainsKey(key))
                                jsonFlattenData[(i + 1), j] = hashData[key];
                        }
                    }
                }
                return jsonFlattenData;
            }
            return null;
        }
        
        /// <summary>
        /// Search-mode reader: returns one scalar, while objects and arrays are walked for the
        /// dataNode key and give null. The literals true, false and null are consumed by NextToken,
        /// since nothing else reads them.
        /// </summary>
        protected object ParseValue(char[] json, ref int index, string dataNode, System.Collections.Generic.List<string> columnFilter) {
            switch (LookAhead(json, index))
            {
                case TokenString:
                    return ParseString(json, ref index);
                case TokenNumber:
                    return ParseNumber(json, ref index);
                case TokenCurlyOpen:
                    // ParseObject flattens the value of any key equal to dataNode, at any depth
                    // and as often as it occurs; each match appends rows to the same table.
                    return ParseObject(json, ref index, dataNode, columnFilter);
                case TokenSquaredOpen:
                    return ParseArray(json, ref index, dataNode, columnFilter);
                case TokenTrue:
                    NextToken(json, ref index);
                    return true;
                case TokenFalse:
                    NextToken(json, ref index);
                    return false;
                case TokenNull:
                    NextToken(json, ref index);
                    return null;
                // TokenNone falls through to the failure below, as does any token that cannot
                // start a value, such as ',', ':', '}' or ']'.
                case TokenNone:
                    break;
            }
            success = false;
            return null;
        }
        
        /// <summary>
        /// Skips '{' and reads key/value pairs until '}'. Commas are consumed wherever they appear,
        /// without checking their position. Every path returns null; the method's only effect is
        /// the rows added through FlattenValue.
        /// </summary>
        protected Hashtable ParseObject(char[] json, ref int index, string dataNode, 
                System.Collections.Generic.List<string> columnFilter) {
            NextToken(json, ref index);
            int nextToken;
            bool reading = false;
            while ((reading == false))
            {
                nextToken = LookAhead(json, index);
                if ((nextToken == TokenNone))
                {
                    success = false;
                    return null;
                }
                else if ((nextToken == TokenComma))
                {
                    NextToken(json, ref index);
                    continue;
                }
                else if ((nextToken == TokenCurlyClose))
                {
                    NextToken(json, ref index);
                    return null;
                }
                // Keys are read without first peeking for a quote: ParseString takes the first
                // non-whitespace character as the opening quote.
                string columnName = ParseString(json, ref index);
                if ((success == false))
                {
                    return null;
                }
                nextToken = NextToken(json, ref index);
                if ((nextToken != TokenColon))
                {
                    success = false;
                    return null;
                }
                // A matching key switches from searching to flattening, and its value must be an
                // object or array or FlattenValue fails. The walk does not look for further
                // matches inside a matched value.
                if (((string.IsNullOrEmpty(dataNode) == false) 
                            && (columnName == dataNode)))
                {
                    FlattenValue(json, ref index, string.Empty, columnFilter);
                }
                else
                {
                    ParseValue(json, ref index, dataNode, columnFilter);
                }
                if ((success == false))
                {
                    return null;
                }
            }
            return null;
        }
        
        /// <summary>
        /// Searches each element for dataNode in turn; like ParseObject it returns null on every
        /// path and works only through side effects.
        /// </summary>
        protected ArrayList ParseArray(char[] json, ref int index, string dataNode, System.Collections.Generic.List<string> columnFilter) {
            NextToken(json, ref index);
            bool reading = false;
            while ((reading == false))
            {
                int nextToken = LookAhead(json, index);
                if ((nextToken == TokenNone))
                {
                    success = false;
                    return null;
                }
                else if ((nextToken == TokenComma))
                {
                    NextToken(json, ref index);
                    continue;
                }
                else if ((nextToken == TokenSquaredClose))
                {
                    NextToken(json, ref index);
                    break;
                }
                // Elements pass dataNode down, so matches inside array elements are found as well.
                ParseValue(json, ref index, dataNode, columnFilter);
                if ((success == false))
                {
                    return null;
                }
            }
            return null;
        }
        
        /// <summary>
        /// Entry into flattening: an object becomes one row and an array one row per element; a
        /// scalar here fails the whole decode.
        /// </summary>
        protected void FlattenValue(char[] json, ref int index, string dataNode, System.Collections.Generic.List<string> columnFilter) {
            switch (LookAhead(json, index))
            {
                case TokenCurlyOpen:
                    FlattenObject(json, ref index, columnFilter);
                    break;
                case TokenSquaredOpen:
                    FlattenArray(json, ref index, dataNode, columnFilter);
                    break;
                default:
                    success = false;
                    break;
            }
        }
    
        /// <summary>
        /// Each element is added to currentRow under the name dataNode, which is empty in the shown
        /// calls, so object elements spread their members into the row without a prefix. A comma or
        /// the closing bracket commits the row. Example: [{"a":1},{"a":2}] gives two rows with
        /// column a, and [1,2] gives two rows under a column whose name is empty.
        /// </summary>
        protected void FlattenArray(char[] json, ref int index, string dataNode, System.Collections.Generic.List<string> columnFilter) {
            NextToken(json, ref index);
            bool reading = false;
            while ((reading == false))
            {
                int nextToken = LookAhead(json, index);
                if ((nextToken == TokenNone))
                {
                    success = false;
                    return;
                }
                else if ((nextToken == TokenComma))
                {
                    // Commit before moving on; a trailing comma followed by ']' therefore also
                    // commits an empty row.
                    rows.Add(currentRow);
                    currentRow = new Hashtable();
                    NextToken(json, ref index);
                    continue;
                }
                else if ((nextToken == TokenSquaredClose))
                {
                    rows.Add(currentRow);
                    currentRow = new Hashtable();
                    NextToken(json, ref index);
                    break;
                }
                AddColumnValue(json, ref index, dataNode, columnFilter);
                if ((success == false))
                {
                    return;
                }
            }
        }
        
        /// <summary>
        /// Builds one row from one object: starts a fresh currentRow, adds each member through
        /// AddColumnValue with the key as its column name, and commits the row at '}'. Nested
        /// objects and arrays stay in the same row under dotted or suffixed names.
        /// </summary>
        protected void FlattenObject(char[] json, ref int index, 
                System.Collections.Generic.List<string> columnFilter) {
            currentRow = new Hashtable();
            NextToken(json, ref index);
            int nextToken;
            bool reading = false;
            while ((reading == false))
            {
                nextToken = LookAhead(json, index);
                if ((nextToken == TokenNone))
                {
                    success = false;
                    return;
                }
                else if ((nextToken == TokenComma))
                {
                    NextToken(json, ref index);
                    continue;
                }
                else if ((nextToken == TokenCurlyClose))
                {
                    // Committed only at the closing brace; if a step fails inside the object, the
                    // partial row is never added.
                    rows.Add(currentRow);
                    currentRow = new Hashtable();
                    NextToken(json, ref index);
                    return;
                }
                // The key, with escapes applied, is used as the column name as it stands, an empty
                // key included.
                string name = ParseString(json, ref index);
                if ((success == false))
                {
                    return;
                }
                nextToken = NextToken(json, ref index);
                if ((nextToken != TokenColon))
                {
                    success = false;
                    return;
                }
                AddColumnValue(json, ref index, name, columnFilter);
                if ((success == false))
                {
                    return;
                }
            }
        }
        
        /// <summary>
        /// Stores one value in currentRow under name, or recurses for objects and arrays. Scalars
        /// are consumed from the input before the filter is checked, so a filtered-out value still
        /// advances index. The filter is matched against name, not against the suffixed name chosen
        /// below.
        /// </summary>
        protected void AddColumnValue(char[] json, ref int index, string name, System.Collections.Generic.List<string> columnFilter) {
            switch (LookAhead(json, index))
            {
                case TokenString:
                    string columnName = name;
                    string str = ParseString(json, ref index);
                    if (((columnFilter == null) 
                                || (columnFilter.Count == 0)) 
                                || (columnFilter.Contains(name)))
                    {
                        // If this row already holds name, try name_1, name_2, and so on until one
                        // is free. Example: {"a":1,"a":2} gives a=1 and a_1=2 in one row. The
                        // chosen name becomes a column only the first time any row uses it.
                        int count = 0;
                        while (currentRow.ContainsKey(columnName))
                        {
                            count = (count + 1);
                            columnName = (name + ("_" + count.ToString()));
                        }
                        // ContainsValue scans all columns, so each stored value costs time in
                        // proportion to the column count.
                        if ((columnNames.ContainsValue(columnName) == false))
                        {
                            int columnIndex = columnNames.Count;
                            columnNames.Add(columnIndex, columnName);
                            // 1 marks a column first seen with text.
                            columnTypes.Add(columnIndex, 1);
                        }
                        currentRow[columnName] = str;
                    }
                    return;
                case TokenNumber:
                    columnName = name;
                    // Stored as a double whatever the source spelling, so 42 and 4.2e1 both give
                    // 42.0 in the grid.
                    double? dblVal = ParseNumber(json, ref index);
                    if (((columnFilter == null) 
                                || (columnFilter.Count == 0)) 
                                || (columnFilter.Contains(name)))
                    {
                        int count = 0;
                        while (currentRow.ContainsKey(columnName))
                        {
                            count = (count + 1);
                            columnName = (name + ("_" + count.ToString()));
                        }
                        if ((columnNames.ContainsValue(columnName) == false))
                        {
                            int columnIndex = columnNames.Count;
                            columnNames.Add(columnIndex, columnName);
                            // 2 marks a column first seen with a number.
                            columnTypes.Add(columnIndex, 2);
                        }
                        currentRow[columnName] = dblVal;
                    }
                    return;
                // Objects and arrays add no value of their own; their members become columns named
                // from this name.
                case TokenCurlyOpen:
                    FlattenNestedObject(json, ref index, name, columnFilter);
                    return;
                case TokenSquaredOpen:
                    FlattenNestedArray(json, ref index, name, columnFilter);
                    return;
                case TokenTrue:
                    columnName = name;
                    if (((columnFilter == null) 
                                || (columnFilter.Count == 0)) 
                                || (columnFilter.Contains(name)))
                    {
                        int count = 0;
                        while (currentRow.ContainsKey(columnName))
                        {
                            count = (count + 1);
                            columnName = (name + ("_" + count.ToString()));
                        }
                        if ((columnNames.ContainsValue(columnName) == false))
                        {
                            int columnIndex = columnNames.Count;
                            columnNames.Add(columnIndex, columnName);
                            columnTypes.Add(columnIndex, 1);
                        }
                        // Stored as text matching bool.ToString, not as a bool; the same holds for
                        // "False" below.
                        currentRow[columnName] = "True";
                    }
                    // The literal is consumed here because no parse call reads it; this runs even
                    // when the filter skipped the value.
                    NextToken(json, ref index);
                    return;
                case TokenFalse:
                    columnName = name;
                    if (((columnFilter == null) 
                                || (columnFilter.Count == 0)) 
                                || (columnFilter.Contains(name)))
                    {
                        int count = 0;
                        while (currentRow.ContainsKey(columnName))
                        {
                            count = (count + 1);
                            columnName = (name + ("_" + count.ToString()));
                        }
                        if ((columnNames.ContainsValue(columnName) == false))
                        {
                            int columnIndex = columnNames.Count;
                            columnNames.Add(columnIndex, columnName);
                            columnTypes.Add(columnIndex, 1);
                        }
                        currentRow[columnName] = "False";
                    }
                    NextToken(json, ref index);
                    return;
                case TokenNull:
                    columnName = name;
                    if (((columnFilter == null) 
                                || (columnFilter.Count == 0)) 
                                || (columnFilter.Contains(name)))
                    {
                        int count = 0;
                        while (currentRow.ContainsKey(columnName))
                        {
                            count = (count + 1);
                            columnName = (name + ("_" + count.ToString()));
                        }
                        if ((columnNames.ContainsValue(columnName) == false))
                        {
                            int columnIndex = columnNames.Count;
                            columnNames.Add(columnIndex, columnName);
                            columnTypes.Add(columnIndex, 1);
                        }
                        // JSON null becomes an empty string, so in the grid it differs from an
                        // absent key, whose cell stays null.
                        currentRow[columnName] = string.Empty;
                    }
                    NextToken(json, ref index);
                    return;
                case TokenNone:
                    break;
            }
            // Reached at end of input or on any token that cannot start a value, such as ',', ':',
            // '}' or ']'.
            success = false;
        }
        
        /// <summary>
        /// Flattens a nested object into the current row, naming each member prefix.key. Example:
        /// {"a":{"b":{"c":1}}} yields one column a.b.c. An empty prefix, as for an object inside a
        /// root array, leaves keys unprefixed, and an empty key takes the prefix itself as its
        /// name.
        /// </summary>
        protected void FlattenNestedObject(char[] json, ref int index, string prefix, System.Collections.Generic.List<string> columnFilter) {
            NextToken(json, ref index);
            int nextToken;
            bool reading = false;
            while ((reading == false))
            {
                nextToken = LookAhead(json, index);
                if ((nextToken == TokenNone))
                {
                    success = false;
                    return;
                }
                else if ((nextToken == TokenComma))
                {
                    NextToken(json, ref index);
                    continue;
                }
                else if ((nextToken == TokenCurlyClose))
                {
                    NextToken(json, ref index);
                    break;
                }
                string name = ParseString(json, ref index);
                if ((success == false))
                {
                    return;
                }
                nextToken = NextToken(json, ref index);
                if ((nextToken != TokenColon))
                {
                    success = false;
                    return;
                }
                if (string.IsNullOrEmpty(prefix) ==  false)
                {
                    if (string.IsNullOrEmpty(name) == false)
                        name = prefix + "." + name;
                    else
                        name = prefix;
                }
                AddColumnValue(json, ref index, name, columnFilter);
                if ((success == false))
                {
                    return;
                }
            }
        }
        
        /// <summary>
        /// Spreads array elements across the current row: element 0 uses name and element k uses
        /// name_k, where k counts the commas passed. Example: "tags":["x","y","z"] gives tags,
        /// tags_1 and tags_2, and "m":[{"v":1},{"v":2}] gives m.v and m_1.v. An empty array adds no
        /// column.
        /// </summary>
        protected void FlattenNestedArray(char[] json, ref int index, string name, System.Collections.Generic.List<string> columnFilter) {
            NextToken(json, ref index);
            int nextToken;
            bool reading = false;
            int arrayNumber = 0;
            while ((reading == false))
            {
                nextToken = LookAhead(json, index);
                if ((nextToken == TokenNone))
                {
                    success = false;
                    return;
                }
                else if ((nextToken == TokenComma))
                {
                    arrayNumber = (arrayNumber + 1);
                    NextToken(json, ref index);
                    continue;
                }
                else if ((nextToken == TokenSquaredClose))
                {
                    NextToken(json, ref index);
                    break;
                }
                // With a filter, each suffixed name must be listed separately for its element to
                // be kept.
                if (arrayNumber > 0)
                    AddColumnValue(json, ref index, (name + ("_" + arrayNumber.ToString())), columnFilter);
                else
                    AddColumnValue(json, ref index, name, columnFilter);
                if ((success == false))
                {
                    return;
                }
            }
        }
        
        /// <summary>
        /// Reads a quoted string starting at index and leaves index just past the closing quote.
        /// The first non-whitespace character is skipped as the opening quote without being
        /// checked. Input that ends before the closing quote sets success to false and returns
        /// null.
        /// </summary>
        protected string ParseString(char[] json, ref int index) {
            System.Text.StringBuilder data = new System.Text.StringBuilder(BuilderCapacity);
            EatWhitespace(json, ref index);
            char ch = json[index++];
            bool hasEnded = false;
            while (hasEnded == false)
            {
                if ((index == json.Length))
                {
                    break;
                }
                ch = json[index++];
                if ((ch == '"'))
                {
                    hasEnded = true;
                    break;
                }
                else if ((ch == '\\'))
                {
                    // A backslash as the last character leaves hasEnded false, so the string
                    // fails.
                    if ((index == json.Length))
                    {
                        break;
                    }
                    ch = json[index++];
                    // JSON's escapes are recognized; any other character after a backslash matches
                    // none of the branches and is dropped together with the backslash.
                    if ((ch == '"'))
                    {
                        data.Append('"');
                    }
                    else if ((ch == '\\'))
                    {
                        data.Append('\\');
                    }
                    else if ((ch == '/'))
                    {
                        data.Append('/');
                    }
                    else if ((ch == 'b'))
                    {
                        data.Append('\b');
                    }
                    else if ((ch == 'f'))
                    {
                        data.Append('\f');
                    }
                    else if ((ch == 'n'))
                    {
                        data.Append('\n');
                    }
                    else if ((ch == 'r'))
                    {
                        data.Append('\r');
                    }
                    else if ((ch == 't'))
                    {
                        data.Append('\t');
                    }
                    else if ((ch == 'u'))
                    {
                        // With fewer than four characters left, the loop ends unterminated, which
                        // fails the string.
                        int remainLen = (json.Length - index);
                        if ((remainLen < 4))
                        {
                            break;
                        }
                        uint codePoint;
                        // A non-hex digit makes the method return an empty string rather than
                        // null, with success false so callers still unwind.
                        success = uint.TryParse(new string(json, index, 4), 
                                NumberStyles.HexNumber, CultureInfo.InvariantCulture, 
                                out codePoint);
                        if ((success == false))
                        {
                            return "";
                        }
                        // convert utf32 to chars
                        try {
                            // Four hex digits give at most 0xFFFF. Values in the surrogate range
                            // make ConvertFromUtf32 throw; the catch appends a literal backslash-u
                            // and leaves index before the digits, so they are then copied as plain
                            // text and the escape stays in the result as typed.
                            string convertedChar = char.ConvertFromUtf32((int)codePoint);
                            data.Append(convertedChar);
                            index = (index + 4);
                        }
                        catch {
                            data.Append("\\u");
                        }
                    }
                }
                else {
                    data.Append(ch);
                }
            }
            if ((hasEnded == false))
            {
                success = false;
                return null;
            }
            return data.ToString();
        }
        
        /// <summary>
        /// Takes the longest run of characters from 0-9 + - . e E and parses it with the invariant
        /// culture, so a dot is the decimal point. Example: in "-12.5e3," the run is -12.5e3,
        /// giving -12500, and index moves to the comma. A run that does not parse, such as 1.2.3,
        /// sets success to false and returns 0.
        /// </summary>
        protected double ParseNumber(char[] json, ref int index) {
            EatWhitespace(json, ref index);
            int lastIndex = GetLastIndexOfNumber(json, index);
            int charLength = ((lastIndex - index) 
                        + 1);
            double result;
            success = double.TryParse(new string(json, index, charLength), NumberStyles.Any, 
                    CultureInfo.InvariantCulture, out result);
            // index moves past the whole run even when parsing failed.
            index = (lastIndex + 1);
            return result;
        }
        
        /// <summary>
        /// Returns the index of the last character in the run, or startIndex - 1 when the first
        /// character is outside the set; when the run reaches the end of input it returns
        /// json.Length - 1.
        /// </summary>
        protected int GetLastIndexOfNumber(char[] json, int startIndex) {
            int index = startIndex;
            for (; (index < json.Length); index = (index + 1))
            {
                if ((("0123456789+-.eE".IndexOf(json[index]) == -1) 
                            == true))
                {
                    break;
                }
            }
            return (index - 1);
        }

        /// <summary>
        /// Skips only space, tab, line feed and carriage return; any other whitespace character
        /// counts as a token character and yields TokenNone.
        /// </summary>
        protected void EatWhitespace(char[] json, ref int index) {
            for (; (index < json.Length); index = (index + 1))
            {
                if ((" \t\n\r".IndexOf(json[index]) == -1))
                {
                    break;
                }
            }
        }
        
        /// <summary>
        /// Peeks at the next token without moving the caller's position, by handing NextToken a
        /// copy of the index to advance.
        /// </summary>
        protected int LookAhead(char[] json, int index) {
            int origIndex = index;
            return NextToken(json, ref origIndex);
        }
        
        /// <summary>
        /// Skips whitespace and classifies the next character. Punctuation tokens are consumed
        /// whole; for strings and numbers only the first character is consumed, so callers peek
        /// with LookAhead and then let ParseString or ParseNumber read from the original position.
        /// </summary>
        protected int NextToken(char[] json, ref int index) {
            EatWhitespace(json, ref index);
            if ((index == json.Length))
            {
                return TokenNone;
            }
            char ch = json[index];
            index = (index + 1);
            if ((ch == '{'))
            {
                return TokenCurlyOpen;
            }
            else if ((ch == '}'))
            {
                return TokenCurlyClose;
            }
            else if ((ch == '['))
            {
                return TokenSquaredOpen;
            }
            else if ((ch == ']'))
            {
                return TokenSquaredClose;
            }
            else if ((ch == ','))
            {
                return TokenComma;
            }
            else if ((ch == '\"'))
            {
                return TokenString;
            }
            else if ((ch == '-') 
                        || ((ch == '0') 
                        || ((ch == '1') 
                        || ((ch == '2') 
                        || ((ch == '3') 
                        || ((ch == '4') 
                        || ((ch == '5') 
                        || ((ch == '6') 
                        || ((ch == '7') 
                        || ((ch == '8') || (ch == '9')))))))))))
            {
                // Only '-' or a digit starts a number, so +1 or .5 in value position gives
                // TokenNone and fails.
                return TokenNumber;
            }
            else if ((ch == ':'))
            {
                return TokenColon;
            }
            // Step back so index points at the unmatched character; the literal checks below read
            // from there.
            index = (index - 1);
            int remainingLength = (json.Length - index);
            // Literals are matched by their letters only, not by what follows, so text like truex
            // yields TokenTrue and leaves x for the next read.
            if ((remainingLength >= 5))
            {
                if ((((json[index] == 'f') 
                            && ((json[(index + 1)] == 'a') 
                            && ((json[(index + 2)] == 'l') 
                            && ((json[(index + 3)] == 's') 
                            && (json[(index + 4)] == 'e'))))) == true))
                {
                    index = (index + 5);
                    return TokenFalse;
                }
            }
            if ((remainingLength >= 4))
            {
                if ((((json[index] == 't') 
                            && ((json[(index + 1)] == 'r') 
                            && ((json[(index + 2)] == 'u') 
                            && (json[(index + 3)] == 'e')))) == true))
                {
                    index = (index + 4);
                    return TokenTrue;
                }
            }
            if ((remainingLength >= 4))
            {
                if ((((json[index] == 'n') 
                            && ((json[(index + 1)] == 'u') 
                            && ((json[(index + 2)] == 'l') 
                            && (json[(index + 3)] == 'l')))) == true))
                {
                    index = (index + 4);
                    return TokenNull;
                }
            }
            // Anything else, a lone letter included, is TokenNone with index left on that
            // character.
            return TokenNone;
        }
    }
}
