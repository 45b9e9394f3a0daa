using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace PririTia
{
    public partial class CommandEngine
    {
        /// <summary>Set once a batch of page requests has been answered (Ae7qkx, AejX).</summary>
        internal bool AeRyvr = false;
        /// <summary>Set when sending the page requests failed (Ae7qkx).</summary>
        internal bool Aekz5ExecErrorFlag = false;

        /// <summary>Runs the macro blocks up to the index (the interface steps through them by this name).</summary>
        internal Task<string> Aej1zj(int lastRequested, CancellationTokenSource cts) => AejvV3h(lastRequested, cts);

        /// <summary>Runs the queued commands of the loaded macro.</summary>
        internal Task<string> AeYQG(CancellationTokenSource cts) => AeJYXe(cts);

        /// <summary>Expands a command into its lines through the command's own dialog.</summary>
        internal Task<List<string>> Ae2x6gb(string name, List<string> inputs, CancellationTokenSource cts) => Ae4x2bXa(name, inputs, cts);

        /// <summary>
        /// The command dialogs of Ae0g9xW: opens the popup with the command word as its input and
        /// gives back the first answer line that is an error ("!..."), or null.
        /// </summary>
        private async Task<string> Ae5qVyx(string url, string command, double width, double height, CancellationTokenSource cts)
        {
            List<string> answer = await Ae5qVyv(url, command == null ? null : new List<string> { command }, width, height, cts);
            if (answer == null) return null;
            foreach (string line in answer) if (line != null && line.StartsWith('!')) return line;
            return null;
        }

        /// <summary>
        /// The page bridge the macro requests go through. The page side is not part of the source:
        /// a batch comes back with no answers and no error.
        /// </summary>
        private static class PageBridge
        {
            internal static Task<SelectedSheetInfoCall> AeZ4xKt(List<List<string>> requests, CommandEngine engine, bool wait) => Task.FromResult(new SelectedSheetInfoCall());
        }

        /// <summary>
        /// The other table of a two-table command, read as Ae3jbY6k reads it: a sheet (g[501])
        /// before a named table (g[499]), each resolved first when asked. Gives the table, or null
        /// and the error text. Makes sure the working table exists.
        /// </summary>
        private async Task<(aeTable, string)> AeJ0zb6q(CancellationTokenSource cts)
        {
            if (!Ae7xW7w0w.ContainsKey("ᴁ Current Table")) Ae7xW7w0w.Add("ᴁ Current Table", new aeTable(this));    // Ensure table exists
            string tableName = Ae2x1kQv(aeCore.g[499]);
            if (Ae1qZK0x(aeCore.g[500])) tableName = await Ae5vx0b(tableName, cts);

            string source = Ae2x1kQv(aeCore.g[501]);
            if (Ae1qZK0x(aeCore.g[502])) source = await Ae5vx0b(source, cts);

            if (!string.IsNullOrEmpty(source)) return (await AeJkqJ.AeG3xj(source, cts), aeCore.g[569]);
            if (string.IsNullOrEmpty(tableName)) return (null, aeCore.g[569]);
            if (!Ae7xW7w0w.ContainsKey(tableName)) return (null, aeCore.g[568]);
            return (Ae7xW7w0w[tableName], null);
        }

        // Command handlers named by the dispatchers (Aeq0b1jQ, Ae0g9xW, Ae4qbjj).

        /// <summary>The same command slot as Ae8kBJ6z in Ae0g9xW.</summary>
        private string AeVZ7y(string p, bool withOptions) => Ae8kBJ6z(p, withOptions);

        /// <summary>The synchronous form of AeJbY7j (pick, sort, insert or rename columns), as a preview pass.</summary>
        private string AexgyB(string p) => AeJbY7j(p, false, new CancellationTokenSource()).GetAwaiter().GetResult();

        /// <summary>
        /// Loads a file into the working table: the reading side of AeJq5zW, with the same keys for
        /// the folder, file, delimiter, date format and the two flags; the format g[778] reads JSON.
        /// </summary>
        private async Task<string> Aej2w6b7k(string p, CancellationTokenSource cts)
        {
            if (cts.IsCancellationRequested) return null;
            string workingFolder = Ae2x1kQv(aeCore.g[712]);
            string filePath = Ae2x1kQv(aeCore.g[670]);
            if (!string.IsNullOrEmpty(workingFolder)) filePath = System.IO.Path.Combine(workingFolder, filePath);
            string delimiter = Ae2x1kQv(aeCore.g[609]);
            if (delimiter.Equals(aeCore.g[610], StringComparison.OrdinalIgnoreCase)) delimiter = Ae2x1kQv(aeCore.g[679]);
            if (delimiter.Equals(aeCore.g[613], StringComparison.OrdinalIgnoreCase)) delimiter = char.ToString(' ');
            else if (delimiter.Equals(aeCore.g[614], StringComparison.OrdinalIgnoreCase)) delimiter = char.ToString(',');
            else if (delimiter.Equals(aeCore.g[615], StringComparison.OrdinalIgnoreCase)) delimiter = "\t";
            else if (delimiter.Equals(aeCore.g[616], StringComparison.OrdinalIgnoreCase)) delimiter = aeCore.g[617];
            else if (delimiter.Equals(aeCore.g[618], StringComparison.OrdinalIgnoreCase)) delimiter = Environment.NewLine;
            string dateFormat = Ae2x1kQv(aeCore.g[671]);
            if (string.IsNullOrEmpty(dateFormat)) dateFormat = "yyyy-MM-dd";
            aeTable table = new aeTable(this);
            string err;
            if (Ae2x1kQv(aeCore.g[676]) == aeCore.g[778]) err = await table.loadAEJsonFile(filePath, dateFormat, cts);
            else err = await table.loadUserFile(filePath, delimiter, dateFormat, Ae1qZK0x(aeCore.g[672]), Ae1qZK0x(aeCore.g[673]), false, new Dictionary<int, string>(), '.'.ToString(), ','.ToString(), cts);
            Ae7xW7w0w["ᴁ Current Table"] = table;
            return err;
        }

        /// <summary>
        /// Keeps the rows of the working table whose keys are found (or, in the other mode, not
        /// found) in another table: a named table or a sheet, read as Ae3jbY6k reads it.
        /// </summary>
        private async Task<string> Aeqx1zV(string p, CancellationTokenSource cts)
        {
            if (cts.IsCancellationRequested) return null;

            (aeTable other, string otherErr) = await AeJ0zb6q(cts);
            if (other == null) return otherErr;

            aeTable current = Ae7xW7w0w["ᴁ Current Table"];
            aeTable result = new aeTable(this);
            List<string> keys = Aeq7k3bZ(aeCore.g[539]);
            bool keepMatches = Ae2x1kQv(aeCore.g[592]).Equals(aeCore.g[593], StringComparison.OrdinalIgnoreCase);

            string err = current.AeJx6qz(other, result, keys, Ae1qZK0x("ignorecase"), Ae1qZK0x(aeCore.g[572]), keepMatches);
            Ae7xW7w0w["ᴁ Current Table"] = result;
            return err;
        }

        /// <summary>
        /// Turns the working table around: the first (text) column gives the new column names and
        /// the number columns become rows.
        /// </summary>
        private string Ae7kWG3w(string p)
        {
            if (!Ae7xW7w0w.ContainsKey("ᴁ Current Table")) Ae7xW7w0w.Add("ᴁ Current Table", new aeTable(this));    // Ensure table exists
            Ae7xW7w0w["ᴁ Current Table"] = Ae7xW7w0w["ᴁ Current Table"].ae_table_with_col_one_as_strings();
            return null;
        }

        /// <summary>
        /// Brings columns of another table (named, or read from a sheet as Ae3jbY6k reads it) into
        /// the working table by the first key column, with the three aggregation choices the merge
        /// reads (text, number, date). The column list is the one AeJB7yV reads under g[577].
        /// </summary>
        private async Task<string> Ae1xQZq(string p, CancellationTokenSource cts)
        {
            if (cts.IsCancellationRequested) return null;

            (aeTable other, string otherErr) = await AeJ0zb6q(cts);
            if (other == null) return otherErr;

            aeTable current = Ae7xW7w0w["ᴁ Current Table"];
            List<string> keys = Aeq7k3bZ(aeCore.g[539]);
            int currentKey = -1, otherKey = -1;
            if (keys.Count > 0)
            {
                foreach (int i in current.Aejk8zw.Keys) if (current.Aejk8zw[i] == keys[0]) { currentKey = i; break; }
                foreach (int i in other.Aejk8zw.Keys) if (other.Aejk8zw[i] == keys[0]) { otherKey = i; break; }
            }
            if (currentKey < 0 || otherKey < 0) return aeCore.g[540];

            return current.CreateColFromLinkedTables(other, currentKey, otherKey, Aeq7k3bZ(aeCore.g[577]), Ae1qZK0x("ignorecase"), Ae1qZK0x(aeCore.g[572]),
                Aeq4gVW(Ae2x1kQv(aeCore.g[573])), Aeq4gVW(Ae2x1kQv(aeCore.g[574])), Aeq4gVW(Ae2x1kQv(aeCore.g[575])));
        }

        /// <summary>
        /// Finds and replaces text in the listed text columns of the working table. Its parameters
        /// are read in the order the table operation takes them, from the keys that follow the
        /// filter's (g[600] to g[606]).
        /// </summary>
        private string Aexgyw(string p)
        {
            if (!Ae7xW7w0w.ContainsKey("ᴁ Current Table")) Ae7xW7w0w.Add("ᴁ Current Table", new aeTable(this));    // Ensure table exists
            aeTable table = Ae7xW7w0w["ᴁ Current Table"];
            Ae7xW7w0w["ᴁ Current Table"] = table.Ae8jX7qX(AeQGb6g(aeCore.g[600]), Ae1qZK0x(aeCore.g[601]), Ae1qZK0x(aeCore.g[602]), Ae1qZK0x(aeCore.g[603]), Ae1qZK0x(aeCore.g[604]),
                Ae2x1kQv(aeCore.g[605]), Ae2x1kQv(aeCore.g[606]));
            return null;
        }

        // The commands below are named by the dispatchers only; what they do is not in the source
        // (their command words and parameter names are in the hidden string table), so each answers
        // as the dispatcher does for a command it does not carry out.
        private string Ae8kBJ6z(string p, bool withOptions) => aeCore.g[491];
        private string Aekb7qg(string p) => aeCore.g[491];
        private string AeKgZ2z(string p) => aeCore.g[491];
        private string AexgyG(string p) => aeCore.g[491];
        private string Ae1xG1wZ(string p) => aeCore.g[491];
        private string AeQ4jV(string p, string text) => aeCore.g[491];
        private Task<string> AeGV9xZ(string p, CancellationTokenSource cts) => Task.FromResult(aeCore.g[491]);
        private Task<string> Ae7qY9wX(string p, CancellationTokenSource cts) => Task.FromResult(aeCore.g[491]);
        private Task<string> AeQBq3x(string p, CancellationTokenSource cts) => Task.FromResult(aeCore.g[491]);
        private Task<string> AeQ4qVQ(string p, CancellationTokenSource cts) => Task.FromResult(aeCore.g[491]);
        private Task<string> AeJbBN(string p, CancellationTokenSource cts) => Task.FromResult(aeCore.g[491]);
    }
}
