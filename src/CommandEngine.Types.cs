using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace PririTia
{
    /// <summary>
    /// A stored query (function): its name, the function lines and the extra steps run after them.
    /// Build errors are carried in Aevqy9z.
    /// </summary>
    public class StoredQuery
    {
        public string Name;
        public List<string> Function = new List<string>();
        public List<string> Ae8v9j0bk = new List<string>();
        public List<string> AeKvbX = new List<string>();
        public List<string> Filter = new List<string>();
        public List<string> Sort = new List<string>();
        public List<string> Top = new List<string>();
        public List<string> Ae1jBzz = new List<string>();
        public List<string> Ae6jK6zj = new List<string>();
        public string Aevqy9z;
    }

    /// <summary>
    /// The list-based result table the connectors and the workbook readers fill: ColumnTable under
    /// the names these callers use.
    /// </summary>
    internal class ResultTable : ColumnTable
    {
        internal ResultTable() : base() { }
        internal ResultTable(object[,] data, bool hasHeader) : base(data, hasHeader) { }
        internal Dictionary<int, string> Aejk8zw { get => columnNames; set => columnNames = value; }
        internal Dictionary<int, int> Ae3xzj4x { get => columnTypes; set => columnTypes = value; }
        internal Dictionary<int, List<string>> Ae2xv3gY { get => stringColumns; set => stringColumns = value; }
        internal Dictionary<int, List<double?>> Ae3j2wzj { get => doubleColumns; set => doubleColumns = value; }
        internal Dictionary<int, List<DateTime?>> AexV5wV { get => dateColumns; set => dateColumns = value; }
        internal int Ae2xw3gb { get => rowCount; set => rowCount = value; }
        internal string Ae3kv6kx { get => tableName; set => tableName = value; }
        internal void Aej1wqy(string name) => addNullColumn(name);
        internal void AeQ8yK1q(ResultTable other) => append(other);
        internal void Aex6qvy(int column, List<string> values, string name) => insertColumn(column, values, name);
        internal string AeX1zyg(ResultTable right, List<string> keys, string prefix) => join(right, keys, prefix);
        internal int Aej5wg1b(int column) => getColumnType(column);
        internal string Aexyjg(int column) => getColumnName(column);
        internal List<string> AeJ3g5zZ(int column) => getStringColumn(column);
        internal List<double?> AeJx7qJ(int column) => getDoubleColumn(column);
        internal List<DateTime?> AeJWGY(int column) => getDateColumn(column);
        internal List<double?> AeQG4bZ(int column) => getColumnAsDoubles(column);
        internal string[] AeQKvY(int column, List<int> rows) => getStringColumnRows(column, rows);
        internal double?[] Ae9q4z2k4q(int column, List<int> rows) => getDoubleColumnRows(column, rows);
        internal double?[] AeYgv(int column, List<int> rows) => getColumnAsDoubleRows(column, rows);
    }

    /// <summary>
    /// A scope over a CancellationTokenSource: Ae7vxX5x is cancelled with the outer source and
    /// released when the scope ends.
    /// </summary>
    public class CancellationScope : IDisposable
    {
        public CancellationTokenSource Ae7vxX5x { get; }
        public CancellationScope(CancellationTokenSource outer)
        {
            Ae7vxX5x = outer == null ? new CancellationTokenSource() : CancellationTokenSource.CreateLinkedTokenSource(outer.Token);
        }
        public void Dispose() => Ae7vxX5x.Dispose();
    }

    /// <summary>A key and its display text, as lists and drop-downs show them.</summary>
    public class Item
    {
        public string Key { get; set; }
        public string Value { get; set; }
        public Item() { }
        public Item(string key, string value) { Key = key; Value = value; }
    }

    /// <summary>
    /// The description of a command method, looked up by its annotation "Class.Method". The
    /// catalogue it is read from is not part of the source, so every field stays unset and
    /// Ae4qq3w3y answers with its own error line.
    /// </summary>
    internal class CommandMethodInfo
    {
        internal string Perftype;
        internal string Classification;
        internal string ReturnType;
        internal string Doa;
        internal List<string> Ae46KB;
        internal List<string> Args = new List<string>();
        internal CommandMethodInfo(string annotation) { }
    }

    /// <summary>Code-text helpers for the generated command lines.</summary>
    internal static class CodeText
    {
        internal static List<string> g => aeCore.g;
        internal static string AeF4WZ = string.Empty;
        internal static IEnumerable<string> Ae1beG(List<string> lines, string prefix, string suffix)
        {
            foreach (string line in lines) yield return prefix + line + suffix;
        }
        internal static string AejXbX(List<string> args, string separator, string caller, int indent) => string.Join(separator ?? ", ", args);
    }

    /// <summary>The JSON decoder: JsonFlattener under the name its callers use.</summary>
    internal class JsonDecoder : aeConnectorGoogleAnalytics.JsonFlattener
    {
        internal object[,] JsonDecode(string json) => Decode(json, null);
        internal object[,] JsonDecode(string json, string dataNode) => Decode(json, dataNode);
        internal object[,] JsonDecode(string json, string dataNode, string columns) => Decode(json, dataNode, columns);
    }

    /// <summary>The shared decoder entry: one fresh decoder per call (a decoder holds its state while it runs).</summary>
    internal static class SharedJsonDecoder
    {
        internal static object[,] JsonDecode(string json, string dataNode) => new JsonDecoder().JsonDecode(json, dataNode);
        internal static object[,] JsonDecode(string json, string dataNode, string columns) => new JsonDecoder().JsonDecode(json, dataNode, columns);
    }

    /// <summary>The answer of the page bridge to a batch of macro requests; error is set when it failed.</summary>
    internal class SelectedSheetInfoCall : List<List<string>>
    {
        internal string error;
    }
}
