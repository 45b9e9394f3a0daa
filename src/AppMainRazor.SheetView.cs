/*
 * Partial Blazor page component (route /mainpage) that drives a local folder browser, a Google
 * Drive browser, a list of add-ins, the worksheet grid with its cell selection, the run-mode
 * picker and a cell-pick wait. Folder browsing rebuilds AeQKk7v from AeQbqG, and drive browsing
 * rebuilds Ae2b3q4j from AexzJb under the folder AeKKy, each whenever a selection moves into a
 * folder or up. The grid is built in two steps: Ae8xj fills SelectedSheetValues and
 * SelectedSheetClasses from the "ᴁ Current Table" table, and WorksheetHtml then renders those
 * arrays, so Ae8xj must run first. AeQXwQ and the index Ae3k5gk hold the sheet list and the
 * current sheet; Aej9xV9y and Ae8qG0z2y add and remove the "ᴁ Step Results" entry in that list.
 * Aeg1kJ switches HeaderMode to SelectACell and waits on AeQ8v0vQ, and AeQ9k9gv stores the picked
 * reference that Aeg1kJ reads once the wait ends.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;
using Syncfusion.Blazor.Inputs;
using Syncfusion.Blazor.Navigations;
using Syncfusion.Blazor.Popups;
using Syncfusion.Blazor.Spinner;
using Syncfusion.Blazor.Notifications;
using Syncfusion.Blazor.InPlaceEditor;
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http.Headers;
using Microsoft.Maui.Storage;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Syncfusion.Blazor.DropDowns;
using System.Web;
using PririTia;
using Microsoft.Maui.Controls;
using Syncfusion.Blazor.Grids;
using Syncfusion.Blazor.TreeGrid;
using System.Linq;
using System.ComponentModel;

namespace PririTia
{
    [Route("/mainpage")]
    public partial class AppMainRazor : ComponentBase, INotifyPropertyChanged
    {
        internal const string CaptionSelect = "Select...";
        public const string CaptionLocalFile = "Local File";
        public const string CaptionGoogleDrive = "Google Drive";
        public const string CaptionOneDrive = "Microsoft OneDrive";
        /// <summary>
        /// Aeg1kJ replaces this with a fresh source and awaits its task; completing it ends the
        /// pick, after which Aeg1kJ reads the chosen reference from AeJkqJ.AeQGz8x.
        /// </summary>
        internal TaskCompletionSource<bool> AeQ8v0vQ;

        /// <summary>
        /// Raises OnPropertyChanged on every set, even when the value is unchanged.
        /// </summary>
        private int AeqBwq
        {
            get => AeqxWv;
            set
            {
                AeqxWv = value;
                OnPropertyChanged("AeqBwq");
            }
        }

        /// <summary>
        /// Rebuilds AeQKk7v from the directory in AeQbqG. It adds the parent entry aeCore.g[1174]
        /// first unless AeQbqG equals aeCore.AeqJ5jx exactly, then adds subfolders wrapped in
        /// brackets, then adds matching files.
        /// </summary>
        private void Aeq7q7vV()
        {
            AeQKk7v.Clear();
            if (AeQbqG != aeCore.AeqJ5jx) AeQKk7v.Add(aeCore.g[1174]);
            string[] directories = Directory.GetDirectories(AeQbqG);
            foreach (string directory in directories)
            {
                // The brackets mark folders so the AeBZg setter can tell a folder entry from a
                // file name.
                AeQKk7v.Add("[" + Path.GetFileName(directory) + "]");
            }
            string[] files = Directory.GetFiles(AeQbqG);
            foreach (string file in files)
            {
                // The test is made on the whole path, lowercased, so the case of the file name
                // does not matter.
                if (file.ToLower().Contains(aeCore.g[1175])) AeQKk7v.Add(Path.GetFileName(file));
            }
        }

        /// <summary>
        /// Starts Aeb1zj and discards its task, so this handler returns at once and nothing here
        /// waits for completion or sees its exceptions.
        /// </summary>
        public void AeqZ9j(Syncfusion.Blazor.Navigations.SelectEventArgs args)
        {
            _ = Aeb1zj(args);
        }

        /// <summary>
        /// Selecting the parent entry moves AeQbqG to its parent directory, and selecting a
        /// bracketed name descends into that folder. Either way the list is rebuilt. Any other
        /// value, such as a file name or a label from Aejq3g8k, is only stored. For example, AeQbqG
        /// "C:\data" and value "[reports]" give "C:\data" + separator + "reports".
        /// </summary>
        public string AeBZg
        {
            get => Ae5k5ww;
            set
            {
                Ae5k5ww = value;
                if(!string.IsNullOrEmpty(value))
                {
                    if (value == aeCore.g[1174])
                    {
                        AeQbqG = Path.GetDirectoryName(AeQbqG);
                        Aeq7q7vV();
                    }
                    else if (value.StartsWith('[') && value.EndsWith(']'))
                    {
                        AeQbqG = AeQbqG + Path.DirectorySeparatorChar + value.Substring(1, value.Length - 2);
                        Aeq7q7vV();
                    }
                }
                // The notification is raised for every assignment, including null or empty values
                // that skip navigation.
                OnPropertyChanged("AeBZg");
            }
        }

        /// <summary>
        /// Refills Aexwj from GoogleSheetsAccounts.AejJqX and returns the first entry, or null when
        /// there are none. A leading aeCore.g[117] is cut by removing exactly one character, so
        /// "xname" returns "name" when it starts with that value.
        /// </summary>
        private string Ae8jBj()
        {
            Aexwj.Clear();
            List<string> items = GoogleSheetsAccounts.AejJqX();
            foreach (string item in items)
            {
                Aexwj.Add(item);
            }
            if (items.Count > 0)
            {
                if (items[0].StartsWith(aeCore.g[117]))
                {
                    return items[0].Substring(1);
                }
                else return items[0];
            }
            else return null;
        }

        /// <summary>
        /// Assigns only when the value differs and raises no change notification.
        /// </summary>
        public string AeyZ
        {
            get => Aekb;
            set
            {
                if (value != Aekb)
                {
                    Aekb = value;
                }
            }
        }

        /// <summary>
        /// Passes the selected value on to Aebj7k and returns that task, so the caller can await
        /// the account switch.
        /// </summary>
        public Task Ae8jQ(Syncfusion.Blazor.DropDowns.SelectEventArgs<string> args)
        {
            return Aebj7k(args.Value);
        }

        /// <summary>
        /// Only the first element is used, and it is an item id. The up id moves AeKKy to the
        /// parent of the current folder. A folder id enters that folder. Any other id is stored in
        /// Aeb1qq as the chosen file. Navigating either way clears Aeb1qq and rebuilds the list.
        /// </summary>
        public string[] Ae0q0vb
        {
            get => Ae7q5zw;

            set
            {
                Ae7q5zw = value;
                if (value.Length > 0)
                {
                    if (!String.IsNullOrEmpty(value[0]))
                    {

                        if (value[0] == aeCore.g[518])  // Up
                        {
                            Aeb1qq = null;
                            // The up item is built in Ae8vXQ with aeCore.g[518] as its id, which
                            // is why the id and not the caption is compared.
                            AeKKy = AexzJb[AeKKy].Parent;
                            Ae8vXQ();
                        }
                        else
                        {
                            // A folder is recognised by aeCore.g[712] in AeKxg5w, the same test
                            // Ae8vXQ uses to list folders.
                            if (AexzJb[value[0]].AeKxg5w.Contains(aeCore.g[712]))
                            {
                                Aeb1qq = null;
                                AeKKy = AexzJb[value[0]]?.Id;
                                Ae8vXQ();
                            }
                            else
                            {
                                Aeb1qq = AexzJb[value[0]]?.Id;

                            }
                        }
                    }
                }
                OnPropertyChanged("Ae0q0vb");
            }
        }

        /// <summary>
        /// Rebuilds Ae2b3q4j for the folder AeKKy: an up item unless AeKKy is the root
        /// GoogleDrive.Ae3jwzg, then child folders in brackets. Two separate passes over AexzJb
        /// keep every folder ahead of every other entry whatever the key order.
        /// </summary>
        private void Ae8vXQ()
        {
            Ae2b3q4j.Clear();
            if (AeKKy != GoogleDrive.Ae3jwzg) Ae2b3q4j.Add(new Item(aeCore.g[518], aeCore.g[1174])); //Up
            foreach (string engineId in AexzJb.Keys)
            {
                if (AexzJb[engineId].AeKxg5w.Contains(aeCore.g[712])) //Folder
                {
                    if (AexzJb[engineId].Parent == AeKKy)
                    {
                        Ae2b3q4j.Add(new Item(AexzJb[engineId].Id, "[" + AexzJb[engineId].Name + "]"));
                    }
                }
            }
            foreach (string engineId in AexzJb.Keys) //Other engines last
            {
                // Only entries whose AeKxg5w contains aeCore.g[1178] are listed here; children
                // matching neither test are not shown.
                if (AexzJb[engineId].AeKxg5w.Contains(aeCore.g[1178]))
                {
                    if (AexzJb[engineId].Parent == AeKKy)
                    {
                        Ae2b3q4j.Add(new Item(AexzJb[engineId].Id, AexzJb[engineId].Name));
                    }
                }
            }
        }

        /// <summary>
        /// Id of the drive file chosen in Ae0q0vb; it is null while nothing is chosen and is reset
        /// whenever the browser changes folder.
        /// </summary>
        public string Aeb1qq
        {
            get => Ae6k2wG;
            set
            {
                Ae6k2wG = value;
                OnPropertyChanged("Aeb1qq");
            }
        }

        public string Ae5x8kQg { get; set; }

        /// <summary>
        /// Reloads AeQ2yqy, then calls AejB1b so that Aewz2k matches the new paths.
        /// </summary>
        internal void Aeqkwb()
        {
            AeQ2yqy = aeCore.Ae9jj0w2g(aeCore.Ae2jKgy(aeCore.Aeqb9gv, aeCore.g[1162]));
            AejB1b();
        }

        /// <summary>
        /// Builds Aewz2k from AeQ2yqy. Each name from aeCore.Ae0x3q3jY is split on aeCore.Ae3kQKK,
        /// and only names with exactly four parts are kept, rejoined without the fourth. For parts
        /// A, B, C and D the entry becomes A, B and C joined by the same separator. Names with
        /// three or five parts are skipped.
        /// </summary>
        private void AejB1b()
        {
            Aewz2k.Clear();
            foreach (string addinPath in AeQ2yqy)
            {
                string addinName = aeCore.Ae0x3q3jY(addinPath);
                string[] parts = addinName.Split(aeCore.Ae3kQKK, StringSplitOptions.None);
                if (parts.Length == 4)
                {
                    string entry = parts[0] + aeCore.Ae3kQKK + parts[1] + aeCore.Ae3kQKK + parts[2];

                    Aewz2k.Add(entry);
                }
            }
        }

        /// <summary>
        /// The inequality test on arrays compares references, so a notification is raised only when
        /// a different array is assigned, not when the current array is changed in place.
        /// </summary>
        public string[] AeY3k
        {
            get => Ae9k4y;

            set
            {
                if (Ae9k4y != value)
                {
                    Ae9k4y = value;
                    OnPropertyChanged("AeY3k");
                }
            }
        }

        /// <summary>
        /// Raises OnPropertyChanged on every set, with no equality check.
        /// </summary>
        public string[] Ae9jVy
        {
            get => Aeq2yV;

            set
            {
                Aeq2yV = value;
                OnPropertyChanged("Ae9jVy");
            }
        }

        /// <summary>
        /// Shows the value of a clicked grid cell from the "ᴁ Current Table" table. Column and row
        /// numbers are taken as 1-based with the first row as the header. ColumnNumber 2 and
        /// RowNumber 3 give columnIndex 1 and rowIndex 1, the second data value. RowNumber 1 gives
        /// rowIndex -1, which reads the column name.
        /// </summary>
        internal void CellClick(object cellName)
        {
            AeXxk = cellName.ToString();
            aeCore.AeQj5wk(AeXxk, out int ColumnNumber, out int RowNumber);
            int columnIndex = ColumnNumber - 1;
            int rowIndex = RowNumber - 2;
            aeTable tbl = aeCore.AekvXk.Aex9w8w0y.Ae7xW7w0w["ᴁ Current Table"];
            string cellValue = null;
            // Columns without a name and rows past Ae2xw3gb leave cellValue null, which clears the
            // shown value.
            if (tbl.Aejk8zw.ContainsKey(columnIndex) && rowIndex < tbl.Ae2xw3gb)
            {
                if (rowIndex < 0)
                {
                    cellValue = tbl.Aejk8zw[columnIndex];
                }
                else
                {
                    // Ae3xzj4x holds a type code per column that picks the storage array. Code 10
                    // has one value for the whole column, whatever the row. Codes not handled here
                    // leave the value null.
                    if (tbl.Ae3xzj4x[columnIndex] == 1)
                    {
                        cellValue = tbl.Aex1xZK[columnIndex][rowIndex];
                    }
                    else if (tbl.Ae3xzj4x[columnIndex] == 2)
                    {
                        cellValue = tbl.AeJ6bzg[columnIndex][rowIndex]?.ToString();

                    }
                    else if (tbl.Ae3xzj4x[columnIndex] == 3)
                    {
                        // This uses the format aeCore.g[793], while the grid built in Ae8xj uses a
                        // fixed yyyy-MM-dd.
                        cellValue = tbl.Ae6xj8wV[columnIndex][rowIndex]?.ToString(aeCore.g[793]);
                    }
                    else if (tbl.Ae3xzj4x[columnIndex] == 10)
                    {
                        cellValue = tbl.AeJ5kqX[columnIndex];
                    }
                }
            }
            if (Ae9bK5v != cellValue) Ae9bK5v = cellValue;
        }

        /// <summary>
        /// While this is true, AeXxkJ ignores new selections. Aeg1kJ sets it to false during a pick
        /// and then restores the earlier value.
        /// </summary>
        internal bool Aej8xy4b
        {
            get => Ae3jZ0vX;
            set
            {
                Ae3jZ0vX = value;
                OnPropertyChanged("Aej8xy4b");
            }
        }

        /// <summary>
        /// Replaces the current selection with cells. It first removes the highlight from the old
        /// cells through AeqZyJ, then adds the new ones and reports the first cell to AeQ9k9gv
        /// against SelectedSheet. Any exception is swallowed.
        /// </summary>
        private void AeXxkJ(List<string> cells)
        {
            if (Aej8xy4b) return;
            try
            {
                AeqZyJ();
                foreach (string cell in cells)
                {
                    SelectedCells.Add(cell);
                }

                if (SelectedCells.Count > 0)
                {
                    string range = SelectedCells[0];
                    if (SelectedCells.Count > 1) range = range + ":" + SelectedCells[SelectedCells.Count - 1];
                    AeQ9k9gv(SelectedSheet, SelectedCells[0]);
                }
            }
            catch { }
            finally
            {
                // AeX8j9kx is set even when the list was empty or an exception was swallowed.
                AeX8j9kx = true;
            }
        }

        /// <summary>
        /// Undoes the highlight that Ae8xj adds, by replacing aeCore.g[1182] with aeCore.g[280] in
        /// each selected cell's class, and then empties SelectedCells. The bounds test skips cells
        /// outside the grid as currently sized.
        /// </summary>
        private void AeqZyJ()
        {
            if (SelectedCells.Count > 0)
            {
                foreach (string cell in SelectedCells)
                {
                    aeCore.AeQj5wk(cell, out int column, out int row);
                    if (row - 1 < SelectedSheetClasses.GetLength(0) && column - 1 < SelectedSheetClasses.GetLength(1))
                        SelectedSheetClasses[row - 1, column - 1] = SelectedSheetClasses[row - 1, column - 1].Replace(aeCore.g[1182], aeCore.g[280]);
                }
                SelectedCells.Clear();
            }
        }

        public string AeXxk
        {
            get => Ae5k7gw;
            set
            {
                Ae5k7gw = value;
            }
        }

        /// <summary>
        /// Assigns only when the value differs and raises no change notification.
        /// </summary>
        public string Ae9bK5v
        {
            get => Ae4kgY;

            set
            {
                if (Ae4kgY != value)
                {
                    Ae4kgY = value;
                }
            }
        }

        /// <summary>
        /// Returns false and does nothing when there is no AeJkqJ. In SelectACell mode it only
        /// records the pick for Aeg1kJ. Otherwise it stores the reference as the current cell,
        /// flags whether it is a known query and loads the cell's value. When that read throws, it
        /// clears the value and returns false.
        /// </summary>
        internal bool AeQ9k9gv(string sheet, string cell)
        {
            if (aeCore.AekvXk.Aex9w8w0y.AeJkqJ != null)
            {
                if(HeaderMode == HeaderModes.SelectACell)
                {
                    aeCore.AekvXk.Aex9w8w0y.AeJkqJ.AeQGz8x = sheet + aeCore.g[56] + cell;
                    return true;
                }

                // Sheets whose names start with "ᴁ" are not stored in AejJXW. Aej9xV9y later takes
                // the text before the first '!' of AejJXW as a sheet name.
                if (!sheet.StartsWith("ᴁ"))
                {
                    aeCore.AekvXk.Aex9w8w0y.AeJkqJ.AejJXW = sheet + aeCore.g[56] + cell;
                }

                AeXxk = cell;
                // A reference found in Queries sets AeqQWK to false, and any other reference sets
                // it to true.
                if (Queries.Contains(sheet + aeCore.g[56] + cell))
                {
                    AeqQWK = false;
                }
                else
                {
                    AeqQWK = true;
                }

                string source = aeCore.AekvXk.Aex9w8w0y.AeJkqJ.Aeq2gZ0j;
                try  // Get cell value and set it as Ae9bK5v
                {
                    string value = aeCore.AekvXk.Aex9w8w0y.AeJkqJ.AeQ5gVG(source, cell, aeCore.g[793]);
                    if (Ae9bK5v != value) Ae9bK5v = value;
                    return true;
                }
                catch
                {
                }
                Ae9bK5v = null;
            }
            return false;
        }

        /// <summary>
        /// Raises a notification only when the value actually changes.
        /// </summary>
        public bool AeqQWK { get => AeG1yq; set { if (AeG1yq != value) { AeG1yq = value; OnPropertyChanged("AeqQWK"); } } }

        /// <summary>
        /// Lists aeCore.g[141] first, then the workbook sheets from Ae1qb5kq, then "ᴁ Step Results"
        /// if it is currently shown. When the count differs from AeQXwQ, the getter also replaces
        /// AeQXwQ and keeps the current sheet selected by name, falling back to index 1. Only the
        /// count is compared, so a rename that keeps the count leaves AeQXwQ as it was.
        /// </summary>
        internal List<string> Ae0q8b2k6g
        {
            get
            {
                string currentSheet = null;
                if (Ae6b9j4b < AeQXwQ.Count) currentSheet = AeQXwQ[Ae6b9j4b];

                List<string> sheets = new List<string>();
                sheets.Add(aeCore.g[141]);
                sheets.AddRange(aeCore.AekvXk.Aex9w8w0y.AeJkqJ.Ae1qb5kq());
                if ((AeQXwQ.Contains("ᴁ Step Results"))) sheets.Add("ᴁ Step Results");

                if(AeQXwQ.Count != sheets.Count)
                {
                    AeQXwQ = sheets;

                    // With no current sheet name, Ae3k5gk is left unchanged even though the list
                    // was replaced.
                    if (!String.IsNullOrEmpty(currentSheet))
                    {
                        if(sheets.Contains(currentSheet))
                        {
                            for (int i = 0; i < sheets.Count; i++)
                            {
                                if (sheets[i] == currentSheet)
                                {
                                    Ae3k5gk = i;
                                    break;
                                }
                            }
                        }
                        else if(sheets.Count > 0)
                        {
                            Ae3k5gk = 1;
                        }
                        else
                        {
                            Ae3k5gk = 0;
                        }
                    }
                }
                return sheets;
            }
        }

        //************ GENERIC VALUES ********************
        internal string SelectedSheet
        {
            get
            {
                // Index 0 is the leading aeCore.g[141] entry, so it returns null for index 0 as
                // well as for an index past the end.
                if (Ae6b9j4b > 0 && Ae6b9j4b < AeQXwQ.Count) return AeQXwQ[Ae6b9j4b];
                else return null;
            }
        }

        /// <summary>
        /// Plain access to Ae3k5gk, with no bounds check and no notification.
        /// </summary>
        internal int Ae6b9j4b
        {
            get => Ae3k5gk;
            set => Ae3k5gk = value;
        }


        public void Ae6jbQ9g()
        {
        }


        /// <summary>
        /// Reads false while Aex9w8w0y is null, and otherwise ANDs the stored flag with !AexkJG. A
        /// read can therefore differ from the last value set.
        /// </summary>
        public bool Ae8j8xB2z
        {
            get
            {
                if (aeCore.AekvXk.Aex9w8w0y == null) return false;
                else return Aej5zvZ && !aeCore.AekvXk.AexkJG;
            }
            set
            {
                Aej5zvZ = value;
                OnPropertyChanged("Ae8j8xB2z");
            }
        }

        /// <summary>
        /// Lets the user pick a cell and returns its reference, or null on failure. It leaves the
        /// Step Results view first, then saves the selection flag and header mode, enables
        /// SelectACell and re-renders before waiting. The finally block restores both values and
        /// reopens Step Results if it was showing.
        /// </summary>
        internal async Task<string> Aeg1kJ(bool allowRange, CancellationTokenSource cts)
        {

            string sheet = SelectedSheet;
            if (SelectedSheet == "ᴁ Step Results")
            {
                Aej9xV9y();
            }
            bool previousFlag = Aej8xy4b;
            HeaderModes previousHeaderMode = HeaderMode;
            Aej8xy4b = false;
            HeaderMode = HeaderModes.SelectACell;
            await InvokeAsync(StateHasChanged);

            Ae6jbQ9g();

            string cellReference = null;
            try
            {
                // The source must be created before the await, because whoever completes it ends
                // the pick.
                AeQ8v0vQ = new TaskCompletionSource<bool>();
                await AeQ8v0vQ.Task;
                cellReference = aeCore.AekvXk.Aex9w8w0y.AeJkqJ.AeQGz8x;
                // When ranges are not allowed, only the part before ':' is kept, so a reference
                // ending "C2:D5" becomes one ending "C2".
                if (!allowRange && cellReference != null && cellReference.Contains(':')) // only use 1 cell, as opposed to cell range
                {
                    cellReference = cellReference.Substring(0, cellReference.IndexOf(':'));
                }
            }
            catch { }
            finally
            {
                HeaderMode = previousHeaderMode;
                Aej8xy4b = previousFlag;

                // Restore worksheet result
                if (sheet == "ᴁ Step Results")
                {
                    Ae8qG0z2y();
                }
            }
            return cellReference;
        }

        /// <summary>
        /// Yields first so that the caller resumes before the lists are rebuilt. Queries gets every
        /// key of Ae1qyJ8z. CellRefs gets references from Ae4qvK6w and Ae1q1vK7y that are not
        /// queries, and the second loop also skips any already added.
        /// </summary>
        internal async Task AeQW2yv()
        {
            await Task.Yield();
            Queries.Clear();
            CellRefs.Clear();
            foreach (string key in aeCore.AekvXk.Aex9w8w0y.AeJkqJ.Ae1qyJ8z.Keys)
            {
                Queries.Add(key);
            }
            foreach (string key in aeCore.AekvXk.Aex9w8w0y.AeJkqJ.Ae4qvK6w)
            {
                if (!Queries.Contains(key)) CellRefs.Add(key);
            }
            foreach (string key in aeCore.AekvXk.Aex9w8w0y.AeJkqJ.Ae1q1vK7y)
            {
                if (!Queries.Contains(key) && !CellRefs.Contains(key)) CellRefs.Add(key);
            }
        }

        /// <summary>
        /// Removes every "ᴁ Step Results" entry and, only if it was the current sheet, picks
        /// another one. It uses the sheet named in AejJXW, or else the first sheet after index 0
        /// whose name does not start with "ᴁ", or else index 0. Then it calls Ae2k5j8k, clears the
        /// cell reference and value, and requests a render. It always returns true.
        /// </summary>
        internal bool Aej9xV9y()
        {
            if ((AeQXwQ.Contains("ᴁ Step Results")))
            {
                bool wasSelected = false;
                if (AeQXwQ[Ae3k5gk] == "ᴁ Step Results")
                {
                    wasSelected = true;
                }

                while ((AeQXwQ.Contains("ᴁ Step Results"))) AeQXwQ.Remove("ᴁ Step Results");

                if (wasSelected)
                {
                    Ae3k5gk = 0;

                    if (aeCore.AekvXk.Aex9w8w0y.AeJkqJ.AejJXW != null)
                    {
                        string sheetName = aeCore.AekvXk.Aex9w8w0y.AeJkqJ.AejJXW.Split('!')[0];
                        for (int i = 0; i < AeQXwQ.Count; i++)
                        {
                            if (AeQXwQ[i] == sheetName)
                            {
                                Ae3k5gk = i;
                                break;
                            }
                        }
                    }
                    else if (AeQXwQ.Count > 1)
                    {
                        for (int i = 1; i < AeQXwQ.Count; i++)
                        {
                            if (!AeQXwQ[i].StartsWith("ᴁ"))
                            {
                                Ae3k5gk = i;
                                break;
                            }
                        }
                    }

                    Ae2k5j8k();

                    AeXxk = null;
                    Ae9bK5v = null;
                    // The render request is not awaited, so the method returns before the page is
                    // redrawn.
                    InvokeAsync(StateHasChanged);
                }
            }
            return true;
        }

        /// <summary>
        /// Shows Step Results by appending its entry if missing and selecting it, then fills the
        /// grid arrays through Ae8xj and clears the cell reference and value. It returns false only
        /// when an exception is swallowed.
        /// </summary>
        internal bool Ae8qG0z2y()
        {
            try
            {
                if (!(AeQXwQ.Contains("ᴁ Step Results"))) AeQXwQ.Add("ᴁ Step Results");
                for (int i = 0; i < AeQXwQ.Count; i++)
                {
                    if (AeQXwQ[i] == "ᴁ Step Results")
                    {
                        Ae3k5gk = i;
                        break;
                    }
                }

                Ae8xj();

                AeXxk = null;
                Ae9bK5v = null;
                InvokeAsync(StateHasChanged);
                return true;
            }
            catch
            {
            }
            return false;
        }

        /// <summary>
        /// Renders SelectedSheetValues and SelectedSheetClasses, which must have the same shape and
        /// be filled by Ae8xj first. It writes a header row of column letters, then one row per
        /// array row with its 1-based number. A null value yields an empty cell with only its
        /// class. A trailer carries SelectedSheetMore when it is above zero.
        /// </summary>
        private string WorksheetHtml
        {
            get
            {
                StringBuilder html = new StringBuilder();
                int NumRows = SelectedSheetValues.GetLength(0);
                int NumCols = SelectedSheetValues.GetLength(1);

                html.Append(aeCore.g[1184]);
                html.Append(aeCore.g[1185]);
                html.Append(aeCore.g[1186]);
                for (int Col = 0; Col < NumCols; Col++)
                {
                    html.Append(aeCore.g[1187]).Append(aeCore.IndexToLetters(Col)).Append(aeCore.g[1188]);
                }
                html.Append(aeCore.g[1189]);
                string cssClass = aeCore.g[1190];

                for (int row = 0; row < NumRows; row++)
                {
                    html.Append(aeCore.g[1185]);
                    html.Append(aeCore.g[1191]).Append((row + 1).ToString()).Append(aeCore.g[1188]);
                    for (int Col = 0; Col < NumCols; Col++)
                    {
                        // Each cell is named by column letters plus its 1-based row, so column 0,
                        // row 0 is IndexToLetters(0) + "1", matching the names SelectedCells
                        // holds.
                        string cellName = aeCore.IndexToLetters(Col) + (row + 1).ToString();
                        cssClass = SelectedSheetClasses[row, Col];

                        if (SelectedSheetValues[row, Col] == null)
                        {
                            html.Append(aeCore.g[1192]);
                            html.Append(aeCore.g[1193]).Append(cellName).Append(aeCore.g[1194]).Append(cssClass).Append(aeCore.g[1195]);
                            html.Append(aeCore.g[1188]);
                        }
                        else
                        {
                            html.Append(aeCore.g[1192]);
                            html.Append(aeCore.g[1193]).Append(cellName).Append(aeCore.g[1194]).Append(cssClass).Append(aeCore.g[1196]);
                            // Encoding makes characters such as < and & in cell text display as
                            // text instead of being read as markup.
                            html.Append(HttpUtility.HtmlEncode(SelectedSheetValues[row, Col]));
                            html.Append(aeCore.g[1197]);
                            html.Append(aeCore.g[1188]);
                        }
                    }
                    html.Append(aeCore.g[1189]);
                }
                if (SelectedSheetMore > 0)
                {
                    html.Append(aeCore.g[1198]).Append(SelectedSheetMore).Append(aeCore.g[1199]);
                }
                return html.ToString();
            }
        }

        /// <summary>
        /// Sizes the grid and fills both arrays from "ᴁ Current Table". Rows are the data rows plus
        /// 2, at least 50, and columns (RowsToMap) are the data columns plus 2, at least 20. Above
        /// 20000 cells, columns are capped at 1000 and rows at 20000 / columns. With 3000 rows and
        /// 5 columns, 3002 × 20 = 60040 cells, so rows drop to 1000.
        /// </summary>
        private bool Ae8xj()
        {
            aeTable tbl = aeCore.AekvXk.Aex9w8w0y.Ae7xW7w0w["ᴁ Current Table"];
            int MaxCells = 20000;
            int DataRows = tbl.Ae2xw3gb;
            if (DataRows < 1) DataRows = 1;
            int DataColumns = tbl.Aejk8zw.Count;
            if (DataColumns < 1) DataColumns = 1;

            int DisplayRows = DataRows + 2; if (DisplayRows < 50) DisplayRows = 50;  // Total to display of data + blanks
            int RowsToMap = DataColumns + 2; if (RowsToMap < 20) RowsToMap = 20;
            if (DisplayRows * RowsToMap > MaxCells)
            {
                if (RowsToMap > MaxCells / 20)
                {
                    RowsToMap = MaxCells / 20;
                }
                if (DisplayRows > MaxCells / RowsToMap)
                {
                    DisplayRows = MaxCells / RowsToMap;
                }
            }

            // SelectedSheetMore is set to the full data row count, not the number of hidden rows.
            // In the 3000-row example it is 3000, and it is 0 whenever every data row fits.
            if (DataRows > DisplayRows)
            {
                SelectedSheetMore = DataRows;
            }
            else
            {
                SelectedSheetMore = 0;
            }

            SelectedSheetClasses = new string[DisplayRows, RowsToMap];
            SelectedSheetValues = new string[DisplayRows, RowsToMap];

            for (int row = 0; row < DisplayRows; row++)
            {
                for (int col = 0; col < RowsToMap; col++)
                {
                    string cellName = aeCore.IndexToLetters(col) + (row + 1).ToString();
                    string cssClass = aeCore.g[1190];

                    // Selected cells get aeCore.g[1182] appended to their class; AeqZyJ later
                    // removes it.
                    if (SelectedCells.Contains(cellName))
                    {
                        cssClass += aeCore.g[1182];
                    }

                    // Cells past the header plus Ae2xw3gb data rows, or past the real columns, get
                    // a class but a null value. When the table has no data rows, only row 0, the
                    // header, is filled.
                    if (row + 1 > tbl.Ae2xw3gb + 1 || col + 1 > DataColumns)
                    {
                        SelectedSheetClasses[row, col] = cssClass;
                        continue;
                    }

                    // DataColumns is at least 1 even for a table with no columns, so this test
                    // keeps the column arrays from being read at an index that does not exist.
                    if (col < tbl.Aejk8zw.Count)  // Column sets format
                    {
                        // Row 0 holds the column names, and grid row r reads data index r - 1.
                        if (row == 0)
                        {
                            SelectedSheetValues[row, col] = tbl.Aejk8zw[col];
                            SelectedSheetClasses[row, col] = cssClass;
                        }
                        else if (tbl.Ae3xzj4x[col] == 3)
                        {
                            SelectedSheetValues[row, col] = tbl.Ae6xj8wV[col][row - 1]?.ToString("yyyy-MM-dd");
                            SelectedSheetClasses[row, col] = cssClass + aeCore.g[1202];
                        }
                        else if (tbl.Ae3xzj4x[col] == 2)
                        {
                            if (null == tbl.AeJ6bzg[col][row - 1])
                            {
                                SelectedSheetClasses[row, col] = cssClass;
                            }
                            else
                            {
                                double? number = tbl.AeJ6bzg[col][row - 1];
                                // Numbers of magnitude 100000 or more are shown without the
                                // fraction; smaller ones are cut to 7 characters of their default
                                // text, e.g. 3.14159265 shows as "3.14159", and exponent forms
                                // such as 1.2345E-05 are shown whole.
                                if (Math.Abs(number.Value) >= 100000)
                                {
                                    // For example, 123456.78 is truncated and shown as "123456".
                                    SelectedSheetValues[row, col] = Math.Truncate(number.Value).ToString("F0");
                                    SelectedSheetClasses[row, col] = cssClass + aeCore.g[1204];
                                }
                                else
                                {
                                    string numberText = tbl.AeJ6bzg[col][row - 1].ToString();
                                    SelectedSheetValues[row, col] = numberText.Contains('E') ? numberText : numberText.Substring(0, Math.Min(numberText.Length, 7));
                                    SelectedSheetClasses[row, col] = cssClass + aeCore.g[1204];
                                }
                            }
                        }
                        else if (tbl.Ae3xzj4x[col] == 1)
                        {
                            string text = tbl.Aex1xZK[col][row - 1];
                            // Blank or whitespace-only text is left null, so it renders as an
                            // empty cell.
                            if (string.IsNullOrWhiteSpace(text))
                            {
                                SelectedSheetClasses[row, col] = cssClass;
                            }
                            else
                            {
                                SelectedSheetValues[row, col] = text;
                                SelectedSheetClasses[row, col] = cssClass;
                            }
                        }
                        else if (tbl.Ae3xzj4x[col] == 10)
                        {
                            // Code 10 repeats the column's single value on every data row, with
                            // the extra class aeCore.g[1203].
                            SelectedSheetValues[row, col] = tbl.AeJ5kqX[col];
                            SelectedSheetClasses[row, col] = cssClass + aeCore.g[1203];
                        }
                        else
                        {
                            SelectedSheetClasses[row, col] = cssClass;
                        }
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Raises a notification only when the mode changes. SelectACell makes AeQ9k9gv record the
        /// pick for Aeg1kJ instead of acting on the cell.
        /// </summary>
        internal HeaderModes HeaderMode
        {
            get => Ae0xJWg;
            set
            {
                if (value != Ae0xJWg)
                {
                    Ae0xJWg = value;
                    OnPropertyChanged(nameof(HeaderMode));
                }
            }
        }

        /// <summary>
        /// Opens a folder in the local browser according to tag. Except for the last case, it first
        /// awaits Ae5q2gkg with Query mode when the engine is in Macro mode, or otherwise awaits
        /// Ae3j. It then sets AeQbqG, relists it and sets AeBZg to a label. That label is neither
        /// the up entry nor bracketed, so the setter only stores it. An unmatched tag does nothing.
        /// </summary>
        internal async Task Aejq3g8k(object tag)
        {
            if (tag.ToString() == aeCore.g[968])  // Shared Workspace
            {
                if (aeCore.AekvXk.Aex9w8w0y.Aexyz7x == CommandEngine.RunMode.Macro)
                {
                    await Ae5q2gkg(CommandEngine.RunMode.Query);
                }
                else
                {
                    await Ae3j(null, new CancellationTokenSource());
                }

                AeQbqG = Path.Combine(Aek3kV(), aeCore.g[150]);
                Aeq7q7vV();
                AeBZg = aeCore.g[150];
            }
            else if (tag.ToString() == aeCore.g[125]) // Workspace
            {
                if (aeCore.AekvXk.Aex9w8w0y.Aexyz7x == CommandEngine.RunMode.Macro)
                {
                    await Ae5q2gkg(CommandEngine.RunMode.Query);
                }
                else
                {
                    await Ae3j(null, new CancellationTokenSource());
                }

                AeQbqG = Path.Combine(Aek3kV(), aeCore.AekvXk.Aex9w8w0y.AeJkqJ.AeQ8w2g);
                Aeq7q7vV();
                AeBZg = aeCore.AekvXk.Aex9w8w0y.AeJkqJ.AeQ8w2g;
            }
            else if (tag.ToString() == aeCore.g[949])  // Installation
            {
                if (aeCore.AekvXk.Aex9w8w0y.Aexyz7x == CommandEngine.RunMode.Macro)
                {
                    await Ae5q2gkg(CommandEngine.RunMode.Query);
                }
                else
                {
                    await Ae3j(null, new CancellationTokenSource());
                }

                AeQbqG = aeCore.AeqJ5jx;
                Aeq7q7vV();
                AeBZg = aeCore.g[152];
            }
            else if (tag.ToString() == aeCore.g[958])  // My Files
            {
                if (aeCore.AekvXk.Aex9w8w0y.Aexyz7x == CommandEngine.RunMode.Macro)
                {
                    await Ae5q2gkg(CommandEngine.RunMode.Query);
                }
                else
                {
                    await Ae3j(null, new CancellationTokenSource());
                }

                AeQbqG = aeCore.AeqJ5j;
                Aeq7q7vV();
                AeBZg = aeCore.g[151];
            }
            else if (tag.ToString() == aeCore.g[161])  // Settings Folder
            {
                AeQbqG = aeCore.AeqBvg;
                Aeq7q7vV();
                AeBZg = aeCore.g[154];
            }
        }

        /// <summary>
        /// Returns the engine's own list, so changes made through this property change that list.
        /// </summary>
        public System.Collections.Generic.List<CustomMenuItem> Aeq3gX2k
        {
            get => aeCore.AekvXk.Aeq8gJq;
        }

        //************** ADD ENGINE INTERFACE *****************************
        private List<string> Aeq3k0bY
        {
            get
            {
                // A new list is built on each read. Ae7bJZ maps aeCore.g[1206] to Interactive,
                // aeCore.g[1207] to Query and aeCore.g[1208] to Macro.
                return new List<string>() { aeCore.g[1206], aeCore.g[1207], aeCore.g[1208] };
            }
        }
        /// <summary>
        /// Converts between the engine's run mode and these captions. A mode other than Interactive
        /// or Macro reads as aeCore.g[1207]. Any value that matches neither aeCore.g[1206] nor
        /// aeCore.g[1208] sets Query. The notification is raised on every set.
        /// </summary>
        private string Ae7bJZ
        {
            get
            {
                if (aeCore.AekvXk.Aex9w8w0y.Aexyz7x == CommandEngine.RunMode.Interactive)
                {
                    return aeCore.g[1206];
                }
                else if (aeCore.AekvXk.Aex9w8w0y.Aexyz7x == CommandEngine.RunMode.Macro)
                {
                    return aeCore.g[1208];
                }
                else
                {
                    return aeCore.g[1207];
                }
            }
            set
            {
                if (value == aeCore.g[1206])
                    aeCore.AekvXk.Aex9w8w0y.Aexyz7x = CommandEngine.RunMode.Interactive;
                else if (value == aeCore.g[1208])
                    aeCore.AekvXk.Aex9w8w0y.Aexyz7x = CommandEngine.RunMode.Macro;
                else
                    aeCore.AekvXk.Aex9w8w0y.Aexyz7x = CommandEngine.RunMode.Query;

                OnPropertyChanged("Ae7bJZ");
            }
        }
        //************************************************************************
    }
}
