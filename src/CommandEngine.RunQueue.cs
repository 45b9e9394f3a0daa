using Syncfusion.XlsIO;
using System;
using System.Collections.Generic;
using System.IO.Compression;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using static PririTia.aeCore;

#if WINDOWS
using System.Collections.Concurrent;
using System.Net.NetworkInformation;
#endif


namespace PririTia
{
    public partial class CommandEngine
    {
        /// <summary>
        /// Runs the stored commands and returns the collected result
        /// </summary>
        /// <param name="pEvaluateAll">keep going after the first result</param>
        /// <param name="cts"></param>
        /// <returns></returns>
        async Task<string> AeqxkSx(bool pEvaluateAll, CancellationTokenSource cts)
        {
            if (cts.IsCancellationRequested) return null;

            // wait if xls not saved
            while (aeCore.IsOnUiThread) await aeCore.UiContext;

            // get commands
            var commands = AeJkqJ.AeQ7zV0x();

			// loop through commands
			string priorCommand = null;
            foreach (string commandIn in commands)
            {
                if (!string.IsNullOrEmpty(commandIn) && !commandIn.StartsWith(g[115]))
                {
                    // clear parser
                    Clear();

                    // add commands to parser
                    AeQ3q7wJ(commandIn);

                    // parse
                    var lines = await AeYQG(cts);

                    // handle response
                    if (cts.IsCancellationRequested && string.IsNullOrEmpty(lines)) lines = g[47];
                    if (!string.IsNullOrEmpty(lines) && lines.StartsWith(g[238])) lines = null;
                    if (!string.IsNullOrEmpty(lines))
                    {
                        aeCore.AeqbbJ(g[400] + lines);
                        if (!string.IsNullOrEmpty(priorCommand)) priorCommand += System.Environment.NewLine;
                        priorCommand += "!" + commandIn + g[401] + lines;
                        if (!pEvaluateAll) break;
                    }
                }
                await Task.Delay(1);
            }

            // send the collected result, or the default when there is none
            Ae8qj3z7x(priorCommand ?? g[276]);
            return priorCommand;
        }

        /// <summary>
        /// Runs the queued commands, stepping through the rows of a table
        /// when the first command is the table command
        /// </summary>
        /// <param name="cts"></param>
        /// <returns></returns>
        async Task<string> AeJYXe(CancellationTokenSource cts)
        {
            // check
            if (cts.IsCancellationRequested) return null;

            // check that this is the active sheet when xls table
            if (aeCore.AekvXk.Ae0k8wJw != aeCore.Aej6w4xq)
                return g[403];
            
            // check that selection is on the worksheet
            if (!AekvXk.Aejy1qX(aeCore.Aej6w4xq))
                return g[404];
            
            // check worksheet
            if (Ae7q8wgj == null)
                return g[405];

            // open processing overlay
            AekvXk.AejkKZ(g[236] + Ae7q8wgj);

            // wait if xls not saved
            while (aeCore.IsOnUiThread) await aeCore.UiContext;

            // track last position loaded
            if (Ae8bb5y == -1 || Ae8bb5y >= Ae0jBQ1z.Count)
            {
				// start at beginning
				Ae8bb5y = 0;

				// get ready to listen for title pass
				Ae6jbjG.Clear();

                // clear prior results
                AejBxX();
            }

            // table mode when the first command is the table command
            if (Ae8bb5y < 1 && Ae0jBQ1z.Count > 0 && Ae0jBQ1z[0]!=null && Ae0jBQ1z[0].Count > 0 && Ae0jBQ1z[0][0]!=null &&
                Ae0jBQ1z[0][0].Contains(g[275]))
            {
                // init
                string output = null;
                int rowIndex = 0;

                // catch errors
                try
                {
                    // log start
                    aeCore.AeqbbJ(g[406]);

                    // init settings
                    string worksheetName = null;
                    string fileName = null;
                    string sourceName = Ae1jZXg;
                    string topLeftCell = null;
                    string cellRange = null;
                    int stepSize = 1;
                    bool fileOption = false;
                    bool tableOption = false;
                    bool ignoreErrors = false;

                    // loop through commands
                    foreach (var command in Ae0jBQ1z[0])
                    {
                        // skip empty lines
                        if (string.IsNullOrEmpty(command)) continue;

                        // process switches
                        if (command.StartsWith(g[407], StringComparison.OrdinalIgnoreCase)) sourceName = command.Substring(command.IndexOf("=") + 1).Trim();
                        else if (command.StartsWith("set worksheet=", StringComparison.OrdinalIgnoreCase)) worksheetName = command.Substring(command.IndexOf("=") + 1).Trim();
                        else if (command.StartsWith("set topleftcell=", StringComparison.OrdinalIgnoreCase)) topLeftCell = command.Substring(command.IndexOf("=") + 1).Trim().ToUpper();
                        else if (command.StartsWith(g[408], StringComparison.OrdinalIgnoreCase)) cellRange = command.Substring(command.IndexOf("=") + 1).Trim().ToUpper();
                        else if (command.StartsWith(g[409], StringComparison.OrdinalIgnoreCase))
                        {
                            // set rows per step
                            string stepText = command.Substring(command.IndexOf("=") + 1).Trim();
                            int.TryParse(stepText, out stepSize);
                            if (stepSize < 1) stepSize = 1;
                        }
                        else if (command.StartsWith(g[410], StringComparison.OrdinalIgnoreCase)) fileName = command.Substring(command.IndexOf("=") + 1).Trim();
                        else if (command.StartsWith(g[411], StringComparison.OrdinalIgnoreCase)) fileOption = true;
                        else if (command.StartsWith(g[412], StringComparison.OrdinalIgnoreCase)) ignoreErrors = true;
                    }

                    // make sure opened file is in cache in case plot or table deletes it
                    if (!string.IsNullOrEmpty(fileName)) await AeJkqJ.AeQYKW(fileName, fileOption, cts);

                    // init table from sheet
                    var table = new aeTable(this);

                    // load table from source
                    try
                    {
                        var reader = AeJkqJ;
                        if (sourceName != Ae1jZXg)
                        {
                            reader = new WorkbookHandle(this, AeJkqJ.AeKVKV, AeJkqJ.Ae6xV9gg, sourceName);
                            aeCore.AekvXk.AejkKZ(g[413]);

                            output = await reader.AeKZX4g(false, cts);
                            if (output != null) return output;

                            output = await reader.Ae5qWq4w(cts);
                            if (output != null) return output;
                        }

                        if (string.IsNullOrEmpty(reader.AekvKk))
                        {
                            output = g[414] + sourceName;
                            return output;
                        }

                        table = await reader.Ae8qqG6v(worksheetName, topLeftCell, cellRange, false, tableOption, cts);
                        if (table == null)
                        {
                            output = g[415];
                            return output;
                        }

                        // release reader
                        if (reader.AeqYXq) reader.AeYbg();
                    }
                    catch (Exception loadError)
                    {
                        Aeqby0k();
                        output = g[416] + loadError.Message;
                        aeCore.Aeqk8y3q(g[417], loadError.ToString());
                        return output;
                    }

                    // number of rows
                    int rowCount = table.Ae2xw3gb;
                    int startRow = 0;
                    int startColumn = 0;

                    // get initial row and col
                    aeCore.AeQj5wk(topLeftCell, out startRow, out startColumn);

                    try
                    {
                        while (rowIndex < rowCount)
                        {
                            // check for cancellation
                            if (cts.IsCancellationRequested)
                            {
                                output = g[47];
                                return output;
                            }

                            // show progress
                            AekvXk.AejkKZ(g[418] + (rowIndex + 1).ToString() + g[419] + rowCount.ToString());
                            Aeqby0k();

                            bool allEmpty = true;
                            int columnCount = table.Aejk8zw.Count;
                            for (int column = 0; column < columnCount; column++)
                            {
                                // array of data from one column
                                string[] dArray = table.AejvQq(column);

                                // result
                                List<string> rList = new List<string>();

                                // append array elements of this step
                                for (int offset = 0; offset < stepSize && rowIndex + offset < rowCount; offset++)
                                {
                                    if (!string.IsNullOrEmpty(dArray[rowIndex + offset])) allEmpty = false;
                                    rList.Add(dArray[rowIndex + offset]);
                                }

                                // key for this column
                                string columnKey = "ᴁ" + table.Aexyjg(column);

                                // delete if already existing
                                if (Ae6jbjG.ContainsKey(columnKey)) Ae6jbjG.Remove(columnKey);

                                // add
                                Ae6jbjG.Add(columnKey, rList);
                            }

                            if (!allEmpty)
                            {
                                // wait if xls not saved
                                while (aeCore.IsOnUiThread) await aeCore.UiContext;

                                // update temp worksheet with data table
                                Ae7xW7w0w["ᴁ Current Table"] = table.AeJYzY(rowIndex, stepSize);

                                // capture this iteration's point
                                Ae8bb5y = 1;

                                // copy the commands after the table command
                                var queueTableList = new List<List<string>>();
                                for (int queueIndex = 1; queueIndex < Ae0jBQ1z.Count; queueIndex++)
                                {
                                    var queuedCommand = Clone(Ae0jBQ1z[queueIndex]);
                                    queueTableList.Add(queuedCommand);
                                }

                                // clear queue so the commands below don't loop
                                Aek();

                                // single evaluate
                                foreach (var item in queueTableList)
                                {
                                    // evaluate
                                    output = await AeqZJ0w(item, true, cts);

                                    // check for cancellation
                                    if (cts.IsCancellationRequested && string.IsNullOrEmpty(output)) output = g[47];

                                    // handle command result
                                    if (!string.IsNullOrEmpty(output))
                                    {
                                        // ignore errors
                                        if (!ignoreErrors && !output.StartsWith(g[238]))
                                        {
                                            output = g[420] + (startColumn + rowIndex * stepSize + 1).ToString() + " " + output;
                                            return output;
                                        }
                                        break;
                                    }

                                    // release
                                    Aek();
                                }
                            }

                            // reset state
                            Aek();
                            AejBxX();

                            // next step
                            rowIndex += stepSize;
                        }
                    }
                    catch (Exception rowError)
                    {
                        Aeqby0k();
                        Aek();

                        output = g[421] + rowError.Message;
                        if (output.Contains(g[422])) output = g[423];

                        // send error to log
                        aeCore.Aeqk8y3q(g[424], rowError.ToString());
                    }
                }
                catch (Exception el65Qylj4f)
                {
                    Aeqby0k();
                    Aek();

                    // send error to log
                    aeCore.Aeqk8y3q(g[425], el65Qylj4f.ToString());

                    output = g[426] + el65Qylj4f.Message;
                    if (output.Contains(g[422])) output = g[423];
                }

                // return result
                return output;
            }

            // catch errors
            try
            {
                // log start
                aeCore.AeqbbJ(g[427]);

                // load remaining rows
                var queueTableList = new List<List<string>>();
                for (int queueIndex = Ae8bb5y; queueIndex < Ae0jBQ1z.Count; queueIndex++)
                {
                    var queuedCommand = Clone(Ae0jBQ1z[queueIndex]);
                    queueTableList.Add(queuedCommand);
                }

                // release
                Aek();

                // single evaluate
                foreach (var item in queueTableList)
                {
                    // evaluate
                    string result = await AeqZJ0w(item, true, cts);

                    // check for cancellation
                    if (cts.IsCancellationRequested && string.IsNullOrEmpty(result)) result = g[47];

                    // handle command result
                    if (!string.IsNullOrEmpty(result))
                    {
                        return result;
                    }

                    // release
                    Aek();
                }

                // clear parser
                Aek();

                // release title
                AejBxX();

                // done                        
                return null;
            }
            catch (Exception el65Qylj4f)
            {
                Aeqby0k();
                Aek();

                // send error to log
                aeCore.Aeqk8y3q(g[428], el65Qylj4f.ToString());
                string errorText = g[426] + el65Qylj4f.Message;
                if (errorText.Contains(g[422])) errorText = g[423];

                // handle result
                return errorText;
            }
        }

    }
}
