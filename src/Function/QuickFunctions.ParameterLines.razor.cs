/*
 * Keeps a quick-function popup's parameter editors in step with line-based payload text. Each
 * payload kind (column list, Top N, sort, write back) has a parse method that reads "prefix=value"
 * lines into fields and a build method that writes those fields back out as lines. Separate submit
 * methods hand a non-empty line list to AeK3wxJ.AeXzxJ.AeqZJg and prefix any error it returns. The
 * column-type options and the bound properties at the end hold the values that the parse and build
 * steps read and write, and most setters raise OnPropertyChanged. AeK3wxJ and its AeXzxJ must be
 * set before any of these methods run, because they are dereferenced with the null-forgiving
 * operator.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Components;

namespace PririTia.Function
{
    public partial class QuickFunctions : ComponentBase
    {
        #region "Standard Parameters"
        /// <summary>
        /// Popup that holds the table dictionary and the AeqZJg submit call; it is reached through
        /// AeXzxJ, which must also be non-null.
        /// </summary>
        private PopupWindow? AeK3wxJ;
        /// <summary>
        /// Table read by Aey9jk for its column names and column type codes.
        /// </summary>
        private aeTable? AeX0zXX;
        /// <summary>
        /// Cell reference in "sheet!cell" form. The write-back methods do nothing, or return false,
        /// when it is empty or has no '!'.
        /// </summary>
        private string? AeX1vWW;
        /// <summary>
        /// Backing field for Ae5qwqY, which Aey9jk sets.
        /// </summary>
        protected bool AeQ3vK3b = false;
        #endregion

        #region "Column Type Options"
        /// <summary>
        /// Picks the option list from the type code of the column in the "ᴁ Current Table" entry.
        /// Code 1 gives 14 options, codes 2 and 3 give 6 each, and any other code gives all 22.
        /// currentOption is kept if it is in the list; otherwise the first option is used. If the
        /// column index has no type entry, the list stays empty and Aexzw becomes null.
        /// </summary>
        private void Aey9j2j(int columnIndex, string currentOption)
        {
            Dictionary<int, int> columnTypes = AeK3wxJ!.AeXzxJ!.Ae7xW7w0w!["ᴁ Current Table"].Ae3xzj4x;
            ObservableCollection<string> options = new();
            string? selected = null;

            if (columnTypes.ContainsKey(columnIndex))
            {
                if (columnTypes[columnIndex] == 1)
                {
                    foreach ( string option in new string[] {
                    aeCore.g[300],
                    aeCore.g[321],
                    aeCore.g[297],
                    aeCore.g[309],
                    aeCore.g[298],
                    aeCore.g[299],
                    aeCore.g[301],
                    aeCore.g[302],
                    aeCore.g[312],
                    aeCore.g[322],
                    aeCore.g[310],
                    aeCore.g[311],
                    aeCore.g[313],
                    aeCore.g[319]})
                    {
                        options.Add(option);
                        if (currentOption == option)
                        {
                            selected = option;
                        }
                    }
                }
                else if (columnTypes[columnIndex] == 2)
                {
                    foreach ( string option in new string[] {
                    aeCore.g[297],
                    aeCore.g[309],
                    aeCore.g[325],
                    aeCore.g[326],
                    aeCore.g[327],
                    aeCore.g[328]})
                    {
                        options.Add(option);
                        if (currentOption == option)
                        {
                            selected = option;
                        }
                    }
                }
                else if (columnTypes[columnIndex] == 3)
                {
                    foreach ( string option in new string[] {
                    aeCore.g[297],
                    aeCore.g[309],
                    aeCore.g[329],
                    aeCore.g[330],
                    aeCore.g[331],
                    aeCore.g[332]})
                    {
                        options.Add(option);
                        if (currentOption == option)
                        {
                            selected = option;
                        }
                    }
                }
                else
                {
                    foreach (string option in new string[] {
                    aeCore.g[300],
                    aeCore.g[321],
                    aeCore.g[297],
                    aeCore.g[309],
                    aeCore.g[298],
                    aeCore.g[299],
                    aeCore.g[301],
                    aeCore.g[302],
                    aeCore.g[312],
                    aeCore.g[322],
                    aeCore.g[310],
                    aeCore.g[311],
                    aeCore.g[313],
                    aeCore.g[319],
                    aeCore.g[325],
                    aeCore.g[326],
                    aeCore.g[327],
                    aeCore.g[328],
                    aeCore.g[329],
                    aeCore.g[330],
                    aeCore.g[331],
                    aeCore.g[332]})
                    {
                        options.Add(option);
                        if (currentOption == option)
                        {
                            selected = option;
                        }
                    }
                }

                // Falls back to the first option when currentOption matched nothing. For example,
                // with type code 2 and an unknown currentOption, selected becomes aeCore.g[297].
                if (options.Count > 0 && selected is null) selected = options[0];
            }

            // Clears and refills Aew8g0k in place, so the same collection instance stays bound,
            // then publishes the selection through the Aexzw setter.
            if (options != Aew8g0k)
            {
                Aew8g0k.Clear();
                foreach (string option in options) Aew8g0k.Add(option);
                Aexzw = selected;
            }
        }
        #endregion

        #region "Payload Functions - Columns For Params"
        /// <summary>
        /// Rebuilds the column choices in AeqJ4gg and the selected column parameters in AeJyj8b.
        /// Any exception makes it return false.
        /// </summary>
        private bool Aej4xXQ()
        {
            try
            {
                Ae0qy2zX = AeK3wxJ!.AeXzxJ!.Ae7xW7w0w!["ᴁ Current Table"].Aejk8zw;
                // Keeps the earlier selection so it can be found again. It is matched against both
                // the plain name and the lettered form, so a selection survives a switch of
                // Ae7www.
                string previous = AeVjy!;
                AeVjy = null;
                AeqJ4gg.Clear(); if(Ae7www)
                {
                    for (int x = 0; x < Ae0qy2zX.Count; x++)
                    {
                        AeqJ4gg.Add(Ae0qy2zX[x]);
                        // The lettered form is aeCore.IndexToLetters(x) followed by the name in
                        // parentheses.
                        string lettered = aeCore.IndexToLetters(x) + @" (" + Ae0qy2zX[x] + @")";
                        if (Ae0qy2zX[x] == previous || lettered == previous) AeVjy = Ae0qy2zX[x];
                    }
                }
                else
                {
                    for (int x = 0; x < Ae0qy2zX.Count; x++)
                    {
                        string lettered = aeCore.IndexToLetters(x) + @" (" + Ae0qy2zX[x] + @")";
                        AeqJ4gg.Add(lettered);
                        if (Ae0qy2zX[x] == previous || lettered == previous) AeVjy = lettered;
                    }
                }

                // When the previous selection no longer exists, the first choice is selected; with
                // no columns, AeVjy stays null.
                if (AeVjy is null && AeqJ4gg.Count > 0) AeVjy = AeqJ4gg[0];

                AeJyj8b.Clear();

                foreach (string line in Ae6v7vQ7v)
                {
                    if (line.StartsWith(aeCore.g[6466], StringComparison.OrdinalIgnoreCase))
                    {
                        // Takes the text after the first '='. If a line has no '=', IndexOf
                        // returns -1 and the whole line is kept.
                        string value = line[(line.IndexOf('=') + 1)..];
                        // A value ending in " ♦" gets one more trailing space, so "Total ♦" is
                        // stored as "Total ♦ ".
                        if (value != null && value.EndsWith(' ' + @"♦")) value += ' ';
                        AeJyj8b.Add(value!);
                    }
                }
            }
            catch
            {
                return false;
            }

            return true;
        }
        #endregion

        #region "Merged And Sorted Columns For Dropdown Func"
        /// <summary>
        /// Rewrites Ae6v7vQ7v as a header line, one prefixed line per column from Ae8qXq6b, and a
        /// closing line. It leaves the list empty when there are no columns. Aej4xXQ reads the
        /// prefixed lines back.
        /// </summary>
        private async Task AeQ4jYB()
        {
            Ae6v7vQ7v.Clear(); List<string> columns = await Ae8qXq6b();

            if (columns.Count > 0)
            {
                Ae6v7vQ7v.Add("FUNCTION " + aeCore.g[458]);
                foreach (string column in columns)
                {
                    Ae6v7vQ7v.Add($"{aeCore.g[6466]}{column}");
                }
                Ae6v7vQ7v.Add(aeCore.g[1072]);
            }
        }
        #endregion

        #region "Payload Functions"
        /// <summary>
        /// Submits Ae6v7vQ7v only when Ae8qXq6b yields columns. It returns AeqZJg's error with the
        /// aeCore.g[6741] prefix, and returns null or empty when there was nothing to submit or no
        /// error.
        /// </summary>
        private async Task<string> AeQby0w()
        {
            string? error = null;
            List<string> columns = await Ae8qXq6b();

            if (columns.Count > 0)
            {
                error = AeK3wxJ!.AeXzxJ!.AeqZJg(Ae6v7vQ7v);
                if (!string.IsNullOrEmpty(error))
                {
                    return aeCore.g[6741] + error;
                }
            }

            return error!;
        }
        #endregion

        #region "Quick Function Params"
        /// <summary>
        /// Clears both lists, rebuilds Ae6v7vQ7v before Ae2gq7w runs, and only then calls Ae8qG0z2y
        /// on the popup.
        /// </summary>
        private async Task Ae7w6yw()
        {
            Ae6v7vQ7v.Clear(); AeJyj8b.Clear(); await AeQ4jYB(); await Ae2gq7w();
            AeK3wxJ!.AeXzxJ!.Ae8qG0z2y();
        }
        #endregion

        #region "Payload Functions - Top N"
        /// <summary>
        /// Reads the Top N value from the top lines into Ae6qw7bJ. If several lines match, the last
        /// one wins; if none match, it stays null.
        /// </summary>
        private bool Ae9jVk6j()
        {
            try
            {
                Ae6qw7bJ = null;
                foreach (string line in top)
                {
                    if (line.StartsWith(aeCore.g[6499], StringComparison.OrdinalIgnoreCase))
                    {
                        Ae6qw7bJ = line[(line.IndexOf('=') + 1)..];
                    }
                }
            }
            catch
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Writes five Top N lines only when Ae6qw7bJ is set and differs from aeCore.g[518];
        /// otherwise top is left empty, and AejyBW then submits nothing.
        /// </summary>
        private void AejJ5vG()
        {
            top.Clear(); if(!string.IsNullOrEmpty(Ae6qw7bJ) && Ae6qw7bJ != aeCore.g[518])
            {
                top.Add($"{aeCore.g[6742]}{Ae6qw7bJ}");
                top.Add(aeCore.g[6500]);
                top.Add(aeCore.g[6501]);
                top.Add($"{aeCore.g[6499]}{Ae6qw7bJ}");
                top.Add(aeCore.g[1073]);
            }
        }

        /// <summary>
        /// Submits the top lines when there are any. An error comes back prefixed with
        /// aeCore.g[6743]; otherwise the result is null or empty.
        /// </summary>
        private string AejyBW()
        {
            string? error = null;

            if (top.Count > 0)
            {
                error = AeK3wxJ!.AeXzxJ!.AeqZJg(top);
                if (!string.IsNullOrEmpty(error))
                {
                    return aeCore.g[6743] + error;
                }
            }

            return error!;
        }
        #endregion

        #region "Payload Functions - Sort"
        /// <summary>
        /// Reads the sort lines into four fields. A line containing aeCore.g[445] switches the
        /// write-back mode Ae0q5kg7k to 2. Fields not present in the lines keep their earlier
        /// values, because nothing is reset first.
        /// </summary>
        private bool AeYQ8y()
        {
            try
            {
                if (Aejv4g5w.Count > 0)
                {
                    foreach (string line in Aejv4g5w)
                    {
                        if (line.Contains(aeCore.g[445]))
                        {
                            AeqZzQ = false;
                            Ae0q5kg7k = 2;
                        }
                        else if (line.StartsWith(aeCore.g[6427], StringComparison.OrdinalIgnoreCase))
                        {
                            Aeq3w7b5k = line[(line.IndexOf('=') + 1)..];
                        }
                        else if (line.StartsWith(aeCore.g[6354], StringComparison.OrdinalIgnoreCase))
                        {
                            AeJJZV = line[(line.IndexOf('=') + 1)..];
                        }
                        else if (line.StartsWith(aeCore.g[6268], StringComparison.OrdinalIgnoreCase))
                        {
                            AeBwG = line[(line.IndexOf('=') + 1)..];
                        }
                        else if (line.StartsWith(aeCore.g[6363], StringComparison.OrdinalIgnoreCase))
                        {
                            Aeqw4b5x = line[(line.IndexOf('=') + 1)..];
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // The exception text is stored only when AeJX7g1z already holds a value.
                if (AeJX7g1z is not null) AeJX7g1z = aeCore.g[1181] + ex.Message;
                return false;
            }

            return true;
        }

        /// <summary>
        /// Submits Aejv4g5w when it is non-empty and prefixes any error with aeCore.g[6744].
        /// </summary>
        private string Ae9wXJ()
        {
            string? error = null;

            if (Aejv4g5w.Count > 0)
            {
                error = AeK3wxJ!.AeXzxJ!.AeqZJg(Aejv4g5w);
                if (!string.IsNullOrEmpty(error))
                {
                    return aeCore.g[6744] + error;
                }
            }

            return error!;
        }
        #endregion

        #region "Payload Functions - Write Back"
        /// <summary>
        /// Resets the write-back defaults (mode 0, AeqZzQ false, Ae2j9qyg and AexVz5b to fixed
        /// values), then parses either the sort lines or, only if those are empty, the write-back
        /// lines. Ae8jj9b8z later rebuilds the lines from these fields.
        /// </summary>
        private bool Ae1jVKx()
        {
            try
            {
                AexVz5b = aeCore.g[6745];
                Ae0q5kg7k = 0; AeqZzQ = false; Ae2j9qyg = aeCore.g[6572];

                // The defaults above stay in place even when it returns false here for a missing
                // or '!'-less reference.
                if (string.IsNullOrEmpty(AeX1vWW) || AeX1vWW.IndexOf('!') == -1) return false;

                if (Aejv4g5w.Count > 0)
                {
                    foreach (string line in Aejv4g5w)
                    {
                        // The sort lines take priority. Their terminator line marks mode 2, and
                        // the other prefixes fill the same fields that AeYQ8y fills.
                        if (line.Contains(aeCore.g[445]))
                        {
                            AeqZzQ = false;
                            Ae0q5kg7k = 2;
                        }
                        else if (line.StartsWith(aeCore.g[6427], StringComparison.OrdinalIgnoreCase))
                        {
                            Aeq3w7b5k = line[(line.IndexOf('=') + 1)..];
                        }
                        else if (line.StartsWith(aeCore.g[6354], StringComparison.OrdinalIgnoreCase))
                        {
                            AeJJZV = line[(line.IndexOf('=') + 1)..];
                        }
                        else if (line.StartsWith(aeCore.g[6268], StringComparison.OrdinalIgnoreCase))
                        {
                            AeBwG = line[(line.IndexOf('=') + 1)..];
                        }
                        else if (line.StartsWith(aeCore.g[6363], StringComparison.OrdinalIgnoreCase))
                        {
                            Aeqw4b5x = line[(line.IndexOf('=') + 1)..];
                        }
                    }
                }
                else if (AejKZQ.Count > 0)
                {
                    // For each line, only the first matching branch applies. A line containing
                    // aeCore.g[436] selects mode 1, and the prefixes set AeqZzQ, Ae2j9qyg or
                    // AexVz5b.
                    foreach (string line in AejKZQ)
                    {
                        if (line.StartsWith(aeCore.g[6364], StringComparison.OrdinalIgnoreCase))
                        {
                            AeqZzQ = true;
                        }
                        else if (line.StartsWith(aeCore.g[6582], StringComparison.OrdinalIgnoreCase))
                        {
                            Ae2j9qyg = aeCore.g[6574];
                        }
                        else if (line.StartsWith(aeCore.g[264], StringComparison.OrdinalIgnoreCase))
                        {
                            Ae2j9qyg = aeCore.g[6572];
                        }
                        else if (line.StartsWith(aeCore.g[6575], StringComparison.OrdinalIgnoreCase))
                        {
                            Ae2j9qyg = aeCore.g[6576];
                        }
                        else if (line.Contains(aeCore.g[436]))
                        {
                            AeqZzQ = false;
                            Ae0q5kg7k = 1;
                        }
                        else if (line.StartsWith(aeCore.g[5956], StringComparison.OrdinalIgnoreCase))
                        {
                            AexVz5b = aeCore.g[5951];
                        }
                        else if (line.StartsWith(aeCore.g[5957], StringComparison.OrdinalIgnoreCase))
                        {
                            AexVz5b = aeCore.g[5953];
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                if (AeJX7g1z is not null) AeJX7g1z = aeCore.g[1181] + ex.Message;
                return false;
            }

            return true;
        }

        /// <summary>
        /// Rebuilds AejKZQ, and for mode 2 also Aejv4g5w, from the fields that Ae1jVKx fills. A
        /// mode outside 0 to 2, or a missing '!' in AeX1vWW, leaves both lists empty.
        /// </summary>
        private void Ae8jj9b8z()
        {
            Aejv4g5w.Clear(); AejKZQ.Clear();
            if (string.IsNullOrEmpty(AeX1vWW) || AeX1vWW.IndexOf('!') == -1) return;
            // Splits at the first '!'. For example, "Data!B2" gives sheet "Data" and cell "B2",
            // provided aeCore.g[100] and aeCore.g[101] do not occur in it.
            string sheet = AeX1vWW[..(AeX1vWW.IndexOf('!'))].Replace(aeCore.g[100], string.Empty);
            string cell = AeX1vWW[(AeX1vWW.IndexOf('!') + 1)..].Replace(aeCore.g[101], string.Empty);

            // Mode 1 writes the header, sheet and cell lines, adds an optional line chosen by
            // AexVz5b, and ends with aeCore.g[436], which Ae1jVKx detects as mode 1.
            if (Ae0q5kg7k == 1)
            {
                AejKZQ.Add("FUNCTION " + aeCore.g[5955] + AeX1vWW);
                AejKZQ.Add($"set worksheet={sheet}");
                AejKZQ.Add($"set topleftcell={cell}");
                if (AexVz5b == aeCore.g[5951]) AejKZQ.Add(aeCore.g[5956]); else if (AexVz5b == aeCore.g[5953]) AejKZQ.Add(aeCore.g[5957]);
                AejKZQ.Add(aeCore.g[436]);
            }
            else if (Ae0q5kg7k == 0)
            {
                // Mode 0 adds the AeqZzQ line when it is set, then one of three lines chosen by
                // Ae2j9qyg, where any unmatched value falls to aeCore.g[6575].
                AejKZQ.Add("FUNCTION " + aeCore.g[281] + AeX1vWW);
                AejKZQ.Add($"set worksheet={sheet}");
                AejKZQ.Add($"set topleftcell={cell}");
                if (AeqZzQ)
                {
                    AejKZQ.Add(aeCore.g[6364]);
                }
                if (Ae2j9qyg == aeCore.g[6572]) AejKZQ.Add(aeCore.g[264]); else
                {
                    if (Ae2j9qyg == aeCore.g[6574])
                    {
                        AejKZQ.Add(aeCore.g[6582]);
                    }
                    else
                    {
                        AejKZQ.Add(aeCore.g[6575]);
                    }
                }
                AejKZQ.Add(aeCore.g[265]);
            }
            else if (Ae0q5kg7k == 2)
            {
                // Mode 2 writes the sort lines named after AeJJZV plus a minimal write-back block
                // that has no options line.
                Aejv4g5w.Add("FUNCTION " + aeCore.g[6746] + AeJJZV);
                Aejv4g5w.Add($"{aeCore.g[6427]}{Aeq3w7b5k}");
                Aejv4g5w.Add($"{aeCore.g[6354]}{AeJJZV}");
                Aejv4g5w.Add($"{aeCore.g[6268]}{AeBwG}");
                Aejv4g5w.Add($"{aeCore.g[6363]}{Aeqw4b5x}");
                Aejv4g5w.Add(aeCore.g[445]);

                AejKZQ.Add("FUNCTION " + aeCore.g[281] + AeX1vWW);
                AejKZQ.Add($"set worksheet={sheet}");
                AejKZQ.Add($"set topleftcell={cell}");
                AejKZQ.Add(aeCore.g[265]);
            }
        }
        #endregion

        #region "Blazor/Syncfusion Properties"
        public string AeJX7g1z { get => AeJzb5x!; set => AeJzb5x = value; }
        /// <summary>
        /// Status text: aeCore.g[4600] when the message equals AexxYQ, aeCore.g[4601] when it is
        /// the waiting literal, and aeCore.g[4602] otherwise.
        /// </summary>
        public string AeXwYz => AeJzb5x! == AexxYQ ? aeCore.g[4600] : AeJX7g1z == "...WAITING FOR MAIN WINDOW ACTION..." ? aeCore.g[4601] : aeCore.g[4602];

        public bool AeX7jv8x { get => AeJ3w3qq; set { AeJ3w3qq = value; OnPropertyChanged("AeX7jv8x"); } }
        public bool Ae0kVzx { get => AeXw9gG; set { AeXw9gG = value; OnPropertyChanged("Ae0kVzx"); } }
        public bool Ae1xw8bq { get => AeX4xZJ; set { AeX4xZJ = value; OnPropertyChanged("Ae1xw8bq"); } }
        public bool Ae3kyG5j { get => AeKJ7j9w; set { AeKJ7j9w = value; OnPropertyChanged("Ae3kyG5j"); } }
        public bool AeKqyZ { get => AexV8gv; set { AexV8gv = value; OnPropertyChanged("AeKqyZ"); } }
        public bool AeqW5v4w { get => AeQvV0k; set { AeQvV0k = value; OnPropertyChanged("AeqW5v4w"); } }
        public bool Ae5qwqY { get => AeQ3vK3b; set { AeQ3vK3b = value; OnPropertyChanged("Ae5qwqY"); } }

        /// <summary>
        /// Setters with an equality check raise OnPropertyChanged only on a real change; the others
        /// raise it on every assignment.
        /// </summary>
        public bool AeY5b3x { get => AeBVz; set { if (AeBVz != value) { AeBVz = value; OnPropertyChanged("AeY5b3x"); } } }

        public string? Aexzg { get => Aejj5v; set { if (Aejj5v != value) { Aejj5v = value; OnPropertyChanged("Aexzg"); } } }

        /// <summary>
        /// Fills Ae8wZB with the column labels that are not of type 2 and are not already chosen as
        /// Aejj5v or Ae1kQ9k. If that leaves nothing, it uses every column with the same
        /// exclusions. Each key in Aejk8zw needs an entry in Ae3xzj4x, or the lookup throws.
        /// </summary>
        private async Task Aey9jk(CancellationTokenSource cts)
        {
            List<string> columns = new();
            Dictionary<int, string> columnNames = AeX0zXX!.Aejk8zw;
            Dictionary<int, int> columnTypes = AeX0zXX!.Ae3xzj4x;

            foreach (int index in columnNames.Keys)
            {
                if (columnTypes[index] != 2)
                {
                    string? value = columnNames[index];
                    // With AeY5b3x false, labels take the lettered "letters (name)" form, and the
                    // exclusion check compares against that form.
                    if (!AeY5b3x) value = $@"{aeCore.IndexToLetters(index)}" + @" (" + columnNames[index] + @")";
                    if (value != Aejj5v && value != Ae1kQ9k)
                    {
                        columns.Add(value);
                    }
                }
            }

            if (columns.Count == 0)
            {
                foreach (int index in columnNames.Keys)
                {
                    string? value = columnNames[index];
                    if (!AeY5b3x) value = $@"{aeCore.IndexToLetters(index)}" + @" (" + columnNames[index] + @")";
                    if (value != Aejj5v && value != Ae1kQ9k)
                    {
                        columns.Add(value);
                    }
                }
            }

            // Compares the new list with Ae8qGw position by position, so Ae8wZB is cleared and
            // refilled only when the count or order differs.
            bool unchanged = true;
            List<string> current = await Ae8qGw();

            if (!(current.Count == columns.Count))
            {
                unchanged = false;
            }
            else
            {
                for (int index = 0; index < columns.Count; index++)
                {
                    if (columns[index] != current[index])
                    {
                        unchanged = false;
                        break;
                    }
                }
            }

            if (!unchanged)
            {
                Ae8wZB.Clear();
                foreach (string column in columns) Ae8wZB.Add(column);
            }

            // Ae5qwqY is false exactly when Aejj5v equals AexV2bq.
            if (Aejj5v == AexV2bq)
            {
                Ae5qwqY = false;
            }
            else
            {
                Ae5qwqY = true;
            }
        }

        public string[] Ae7jZq { get => AeqkQ!; set { AeqkQ = value; OnPropertyChanged("Ae7jZq"); } }

        public string? AeqwG { get => AeQX9y; set { if (AeQX9y != value) { AeQX9y = value; OnPropertyChanged("AeqwG"); } } }

        public string[] AeGQY { get => Ae4yky!; set { if (Ae4yky != value) { Ae4yky = value; OnPropertyChanged("AeGQY"); } } }

        public string? Ae5xJqV { get => Ae7jW8z9y; set { Ae7jW8z9y = value; OnPropertyChanged("Ae5xJqV"); } }

        public string? Ae1v8j8v { get => Ae1kQ9k; set { if (Ae1kQ9k != value) { Ae1kQ9k = value; OnPropertyChanged("Ae1v8j8v"); } } }

        public string? AeQWX { get => Ae0qxj; set { Ae0qxj = value; OnPropertyChanged("AeQWX"); } }

        public string? AexYZ { get => Ae8jyY; set { Ae8jyY = value; OnPropertyChanged("AexYZ"); } }

        public string? Ae5x0y8v { get => AejW7q; set { AejW7q = value; OnPropertyChanged("Ae5x0y8v"); } }

        public string[] Aeq9zkw { get => AeWv7w!; set { AeWv7w = value; OnPropertyChanged("Aeq9zkw"); } }

        public string? Aexzw { get => Ae6j8j8k; set { Ae6j8j8k = value; OnPropertyChanged("Aexzw"); } }

        public string? Ae9qBwY { get => AeQxWW; set { AeQxWW = value; OnPropertyChanged("Ae9qBwY"); } }

        public bool AeBWj { get => AeVvw; set { AeVvw = value; OnPropertyChanged("AeBWj"); } }

        public string? Aexv2zG { get => Aex1zx5v; set { Aex1zx5v = value; OnPropertyChanged("Aexv2zG"); } }

        public bool Ae7www { get => Ae1y4kv; set { Ae1y4kv = value; OnPropertyChanged("Ae7www"); } }

        public string[] Ae4qX6jW { get => Ae0q7zG2w!; set { Ae0q7zG2w = value; OnPropertyChanged("Ae4qX6jW"); } }
        #endregion
    }
}
