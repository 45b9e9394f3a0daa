/*
 * Routes one prompt string to the action that matches it, with the first match winning because the
 * checks run in sequence. Three literal prompts and several entries of aeCore.g switch Aexyz7x or
 * run immediate commands on AeJkqJ and return null. Prompts carrying the "ᴁ" marker go to Aej9vV2j
 * as continuations. Any other non-empty prompt runs either a batch branch, which is bracketed by
 * Ae4xzbz and AeJK0v2x in a finally block, or a free-text handler chosen by the current mode. The
 * fields Aexyz7x, Ae1xWvY, Ae7q8wgj, Ae8bb5y and Ae0jBQ1z carry state between calls.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace PririTia
{
    public partial class CommandEngine
    {
        /// <summary>
        /// The result is the request text from a prompt branch, and when it is non-empty it is also
        /// shown and logged at the end. Mode switches, immediate commands, continuations and an
        /// empty prompt all yield null.
        /// </summary>
        public async Task<string> context(string prompt, CancellationTokenSource cts)
        {
            // A token that is already cancelled on entry makes the method return null before any
            // prompt is examined.
            if (cts.IsCancellationRequested) return null;
            // request stays null unless a prompt branch below sets it; it is both the return value
            // and the text announced at the end.
            string request = null;

            // The three literal prompts only change Aexyz7x and refresh. AeVv5j receives true only
            // for Macro and false for Interactive and Quick Query.
            if (prompt == "Interactive")
            {
                this.Aexyz7x = RunMode.Interactive;
                await this.AeVv5j(false);
                await aeCore.AekvXk.Ae2qz1b5w();
                return null;
            }
            if (prompt == "Quick Query")
            {
                this.Aexyz7x = RunMode.Query;
                await this.AeVv5j(false);
                await aeCore.AekvXk.Ae2qz1b5w();
                return null;
            }
            if (prompt == "AE Macro")
            {
                this.Aexyz7x = RunMode.Macro;
                await this.AeVv5j(true);
                await aeCore.AekvXk.Ae2qz1b5w();
                return null;
            }
            // This check comes before the selection is read. After Ae2w3xG and Ae5qWq4w, Aevyv is
            // called once, for the first qualifying name with aeCore.g[223] appended.
            if (prompt == aeCore.g[222])
            {
                await this.AeJkqJ.Ae2w3xG(cts);
                await this.AeJkqJ.Ae5qWq4w(cts);
                bool found = false;
                foreach (string sheet in this.AeJkqJ.Ae6jwQk)
                {
                    // Names starting with "ᴁ" are skipped, the same marker the continuation check
                    // looks for further down. For example, with ["ᴁ PririTia Macros", "Sales"]
                    // only "Sales" reaches Aevyv.
                    if (sheet.StartsWith("ᴁ")) continue;
                    await this.AeJkqJ.Aevyv(sheet + aeCore.g[223], cts);
                    found = true;
                    break;
                }
                // found stays false only when Ae6jwQk is empty or every name in it starts with
                // "ᴁ", and in that case Ae7qkx runs instead.
                if (!found)
                {
                    await this.Ae7qkx(cts);
                }
                return null;
            }
            // The selection is read once here, and every later branch uses this value. The g[229]
            // branch reads AejJXW again for its query, but it still tests the name held in
            // activeSelection.
            string activeSelection = this.AeJkqJ.AejJXW;

            // The following are immediate commands.
            if (prompt == aeCore.g[224])
            {
                this.Aexyz7x = RunMode.Query;
                await this.AeVv5j(false);
                await aeCore.AekvXk.Ae2qz1b5w();
                // With no selection, Ae0jy8yg receives a fresh empty StoredQuery and the branch
                // stops before it touches AeJkqJ again.
                if (string.IsNullOrEmpty(activeSelection))
                {
                    this.Ae0jy8yg(new StoredQuery());
                    return null;
                }
                // Otherwise the query that Aeqw1xy returns for the selection goes to Ae0jy8yg, and
                // Ae1y5jv runs for the same name before AeQW2yv.
                this.Ae0jy8yg(this.AeJkqJ.Aeqw1xy(activeSelection));
                await this.AeJkqJ.Ae1y5jv(activeSelection, cts);
                // Unless IsOnUiThread is already true, this waits for UiContext to finish before AeQW2yv
                // runs. The same wait comes before AeQW2yv in the other branches that use it.
                if (!aeCore.IsOnUiThread) await aeCore.UiContext;
                await this.AeJkqJ.AeQW2yv(true);
                // Ae6jjjw is set false here and in the g[229] branch, but true in the g[226]
                // branch and on the Query-mode free-text path, and AevkY runs after it each time.
                this.AekvXk.Ae6jjjw = false;
                await this.AekvXk.AevkY();
                return null;
            }
            // This branch matches the previous one up to Ae0jy8yg, but it has no Ae1y5jv call, no
            // UiContext wait and no Ae6jjjw/AevkY step.
            if (prompt == aeCore.g[225])
            {
                this.Aexyz7x = RunMode.Query;
                await this.AeVv5j(false);
                await aeCore.AekvXk.Ae2qz1b5w();
                if (string.IsNullOrEmpty(activeSelection))
                {
                    this.Ae0jy8yg(new StoredQuery());
                    return null;
                }
                this.Ae0jy8yg(this.AeJkqJ.Aeqw1xy(activeSelection));
                await this.AeJkqJ.AeQW2yv(true);
                return null;
            }
            if (prompt == aeCore.g[226])
            {
                this.Aexyz7x = RunMode.Query;
                await this.AeVv5j(false);
                await aeCore.AekvXk.Ae2qz1b5w();
                // Nothing happens when AeJ3j8x6x has no Function entries. A missing selection gets
                // the g[227] message instead of any work.
                if (this.AeJ3j8x6x.Function.Count == 0) return null;
                if (string.IsNullOrEmpty(activeSelection))
                {
                    aeCore.AekvXk.AejkKZ(aeCore.g[227]);
                    return null;
                }
                // Setting lines are rewritten only when they contain the exact lowercase keys.
                // Other lines are copied unchanged, and the new list replaces Ae6jK6zj.
                List<string> settings = this.AeJ3j8x6x.Ae6jK6zj;
                if (settings.Count > 0)
                {
                    List<string> updatedSettings = new List<string>();
                    foreach (string setting in settings)
                    {
                        // The selection is split at its first '!'. For "Data!B3", worksheet
                        // becomes "Data" and topleftcell becomes "B3". Without a '!', worksheet is
                        // the whole selection, and IndexOf returns -1, so Substring(0) makes
                        // topleftcell the whole selection as well.
                        if (setting.Contains("set worksheet="))
                            updatedSettings.Add("set worksheet=" + (activeSelection.IndexOf(char.ToString('!')) < 0 ? activeSelection : activeSelection.Substring(0, activeSelection.IndexOf(char.ToString('!')))));
                        else if (setting.Contains("set topleftcell="))
                            updatedSettings.Add("set topleftcell=" + activeSelection.Substring(activeSelection.IndexOf(char.ToString('!')) + 1));
                        else updatedSettings.Add(setting);
                    }
                    this.AeJ3j8x6x.Ae6jK6zj = updatedSettings;
                }
                aeCore.AekvXk.AejkKZ(aeCore.g[228]);
                // AeGx1z receives the selection together with AeJ3j8x6x, which now carries the
                // rewritten settings.
                await this.AeJkqJ.AeGx1z(activeSelection, this.AeJ3j8x6x, cts);
                if (!aeCore.IsOnUiThread) await aeCore.UiContext;
                await this.AeJkqJ.AeQW2yv(true);
                this.AekvXk.Ae6jjjw = true;
                await this.AekvXk.AevkY();
                return null;
            }
            if (prompt == aeCore.g[229])
            {
                if (string.IsNullOrEmpty(this.AeJkqJ.AejJXW)) return null;
                var query = this.AeJkqJ.Aeqw1xy(this.AeJkqJ.AejJXW);
                // blocks collects only the parts of the stored query that are non-null and
                // non-empty, in the fixed order Function, Ae8v9j0bk, AeKvbX, Filter, Sort, Top,
                // Ae1jBzz, Ae6jK6zj.
                List<List<string>> blocks = new List<List<string>>();
                if (query.Function != null && query.Function.Count > 0) blocks.Add(query.Function);
                if (query.Ae8v9j0bk != null && query.Ae8v9j0bk.Count > 0) blocks.Add(query.Ae8v9j0bk);
                if (query.AeKvbX != null && query.AeKvbX.Count > 0) blocks.Add(query.AeKvbX);
                if (query.Filter != null && query.Filter.Count > 0) blocks.Add(query.Filter);
                if (query.Sort != null && query.Sort.Count > 0) blocks.Add(query.Sort);
                if (query.Top != null && query.Top.Count > 0) blocks.Add(query.Top);
                if (query.Ae1jBzz != null && query.Ae1jBzz.Count > 0) blocks.Add(query.Ae1jBzz);
                if (query.Ae6jK6zj != null && query.Ae6jK6zj.Count > 0) blocks.Add(query.Ae6jK6zj);
                // The name list is fetched before anything is written. If the selection's name is
                // already in it, nothing is written and the g[230] message names the selection.
                List<string> sheets = this.AeJkqJ.AeQ7zV0x();
                if (!sheets.Contains(activeSelection))
                {
                    // The order is AeqQq8y with the blocks, then Ae6w8z8g, AeQ3q7wJ, Ae1y5jv,
                    // AeQW2yv and AevkY. The switch to Macro mode with AeVv5j(true) happens only
                    // after all of these.
                    await this.AeJkqJ.AeqQq8y(activeSelection, blocks, cts);
                    await this.AeJkqJ.Ae6w8z8g(cts);
                    this.AeQ3q7wJ(activeSelection);
                    await this.AeJkqJ.Ae1y5jv(activeSelection, cts);
                    await this.AeJkqJ.AeQW2yv(true);
                    this.AekvXk.Ae6jjjw = false;
                    await this.AekvXk.AevkY();
                    this.Aexyz7x = RunMode.Macro;
                    await this.AeVv5j(true);
                    await aeCore.AekvXk.Ae2qz1b5w();
                    return null;
                }
                aeCore.AekvXk.AejkKZ(aeCore.g[230] + activeSelection);
                return null;
            }

            // Process continuation messages.
            if (prompt.StartsWith("ᴁ") || prompt.Contains(".ᴁ"))
            {
                // Every "ᴁ" is removed, not only a leading one, so "ᴁSales" becomes "Sales" and
                // "Book.ᴁSales" becomes "Book.Sales". Ae7qkx runs after Aej9vV2j.
                string reference = prompt.Replace("ᴁ", string.Empty);
                await this.Aej9vV2j(reference, null, cts);
                await this.Ae7qkx(cts);
                return null;
            }

            // Process prompts.
            string sheetName = null;
            // lastFunction stays empty unless a query branch sets it, and it only changes the
            // format of the closing log line.
            string lastFunction = string.Empty;
            // An empty prompt skips every branch below and returns null.
            if (!string.IsNullOrEmpty(prompt))
            {
                if (prompt == aeCore.g[231])
                {
                    // Ae4xzbz is paired with AeJK0v2x in the finally block, as in the g[232],
                    // g[239] and g[244] branches, so the closing call runs even when an exception
                    // leaves the try block.
                    aeCore.Ae4xzbz();
                    try
                    {
                        try
                        {
                            // Aeb2xv runs only if AeQ4kwJ returns true. AeYQ2w is tried only when
                            // that produced no text, Ae8qBvx returns true and the token is not
                            // cancelled.
                            if (this.AeJkqJ.AeQ4kwJ())
                            {
                                request = await this.Aeb2xv(false, cts);
                            }
                            if (string.IsNullOrEmpty(request))
                            {
                                if (this.AeJkqJ.Ae8qBvx() && !cts.IsCancellationRequested)
                                {
                                    request = await this.AeYQ2w(false, cts);
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            // Any exception is logged in full through Aeqk8y3q, and its message
                            // becomes the request so that it is still shown and logged below.
                            aeCore.Aeqk8y3q(aeCore.g[231], ex.ToString());
                            request = ex.Message;
                        }
                    }
                    finally
                    {
                        await this.Ae7qkx(cts);
                        aeCore.AeJK0v2x();
                    }
                }
                else if (prompt == aeCore.g[232])
                {
                    aeCore.Ae4xzbz();
                    this.Aexyz7x = RunMode.Macro;
                    await this.AeVv5j(true);
                    await aeCore.AekvXk.Ae2qz1b5w();
                    // Task.Delay(1) yields once after the mode refresh, before the work in the try
                    // block starts.
                    await Task.Delay(1);
                    try
                    {
                        await this.AeJkqJ.Ae6w8z8g(cts);
                        this.Aej9xV9y();
                        List<string> sheets = this.AeJkqJ.AeQ7zV0x();
                        List<string> selected = new List<string>();
                        // The picker opens only when AeQ7zV0x returned names. Otherwise selected
                        // stays empty, the loop does nothing, and only the g[234] line with a
                        // count of 0 is logged.
                        if (sheets.Count > 0) selected = await this.Ae5qVyv(aeCore.g[233], sheets, 400, 600, cts);
                        // A single selected entry that starts with g[56] becomes the request text
                        // itself, and no names are processed.
                        if (selected.Count == 1 && selected[0].StartsWith(aeCore.g[56])) request = selected[0];
                        else
                        {
                            aeCore.AeqbbJ(aeCore.g[234] + selected.Count.ToString());
                            foreach (string name in selected)
                            {
                                // Empty names in the selection are skipped.
                                if (string.IsNullOrEmpty(name)) continue;
                                // Each name starts from Clear(). Cancellation before Aeqw1jZ ends
                                // the loop with g[237] plus the name; after Aeqw1jZ, the same text
                                // is used only when it returned nothing.
                                this.Clear();
                                aeCore.AekvXk.AejkKZ(aeCore.g[236] + name);
                                if (cts.IsCancellationRequested) { request = aeCore.g[237] + name; break; }
                                request = await this.Aeqw1jZ(name, cts);
                                if (cts.IsCancellationRequested && string.IsNullOrEmpty(request)) request = aeCore.g[237] + name;
                                // A result starting with g[238] is dropped so the loop moves on.
                                // The first other non-empty result stops the loop and is returned.
                                if (!string.IsNullOrEmpty(request) && request.StartsWith(aeCore.g[238])) request = null;
                                if (!string.IsNullOrEmpty(request)) break;
                            }
                        }
                    }
                    finally
                    {
                        await this.Ae7qkx(cts);
                        aeCore.AeJK0v2x();
                    }
                }
                else if (prompt == aeCore.g[239])
                {
                    aeCore.Ae4xzbz();
                    this.Aexyz7x = RunMode.Query;
                    await this.AeVv5j(false);
                    await aeCore.AekvXk.Ae2qz1b5w();
                    await Task.Delay(1);
                    try
                    {
                        // This differs from the g[232] branch because names come from AeQ2wX1v
                        // after Ae9yjB. A name is run through AeQ8wX3b only when its stored query
                        // has Function entries; others are skipped without a message.
                        await this.AeJkqJ.Ae9yjB(cts);
                        List<string> sheets = this.AeJkqJ.AeQ2wX1v();
                        List<string> selected = new List<string>();
                        if (sheets.Count > 0) selected = await this.Ae5qVyv(aeCore.g[233], sheets, 400, 600, cts);
                        if (selected.Count == 1 && selected[0].StartsWith(aeCore.g[56])) request = selected[0];
                        else
                        {
                            aeCore.AeqbbJ(aeCore.g[240] + selected.Count.ToString());
                            foreach (string name in selected)
                            {
                                sheetName = name;
                                this.Clear();
                                var query = this.AeJkqJ.Aeqw1xy(name);
                                if (query.Function.Count > 0)
                                {
                                    aeCore.AekvXk.AejkKZ(aeCore.g[242] + name);
                                    if (cts.IsCancellationRequested) { request = aeCore.g[237] + name; break; }
                                    request = await this.AeQ8wX3b(query, cts);
                                    if (cts.IsCancellationRequested && string.IsNullOrEmpty(request)) request = aeCore.g[237] + name;
                                    if (!string.IsNullOrEmpty(request))
                                    {
                                        List<string> functions = query.Function;
                                        if (functions.Count > 0)
                                        {
                                            // On the first non-empty result, the last Function
                                            // entry is kept for the log line, and an entry
                                            // starting with g[243] loses its first five
                                            // characters.
                                            lastFunction = functions[functions.Count - 1];
                                            if (!string.IsNullOrEmpty(lastFunction) && lastFunction.StartsWith(aeCore.g[243])) lastFunction = lastFunction.Substring(5);
                                        }
                                        break;
                                    }
                                }
                            }
                        }
                    }
                    finally
                    {
                        await this.Ae7qkx(cts);
                        aeCore.AeJK0v2x();
                    }
                }
                else if (prompt == aeCore.g[244])
                {
                    aeCore.Ae4xzbz();
                    this.Aexyz7x = RunMode.Query;
                    await this.AeVv5j(false);
                    await aeCore.AekvXk.Ae2qz1b5w();
                    try
                    {
                        this.Clear();
                        await this.AeJkqJ.Ae9yjB(cts);
                        var query = this.AeJkqJ.Aeqw1xy(activeSelection);
                        if (query.Function.Count > 0)
                        {
                            sheetName = activeSelection;
                            aeCore.AekvXk.AejkKZ(aeCore.g[242] + activeSelection);
                            request = await this.AeQ8wX3b(query, cts);
                            // Unlike the loop branches, a cancelled run with an empty result
                            // becomes g[47] here, not g[237] plus a name.
                            if (cts.IsCancellationRequested && string.IsNullOrEmpty(request)) request = aeCore.g[47];
                            if (!string.IsNullOrEmpty(request))
                            {
                                List<string> functions = query.Function;
                                if (functions.Count > 0)
                                {
                                    lastFunction = functions[functions.Count - 1];
                                    if (!string.IsNullOrEmpty(lastFunction) && lastFunction.StartsWith(aeCore.g[243])) lastFunction = lastFunction.Substring(5);
                                }
                            }
                        }
                    }
                    finally
                    {
                        await this.Ae7qkx(cts);
                        aeCore.AeJK0v2x();
                    }
                }
                else if (prompt == aeCore.g[245])
                {
                    this.Aexyz7x = RunMode.Query;
                    sheetName = activeSelection;
                    await this.AeVv5j(false);
                    await aeCore.AekvXk.Ae2qz1b5w();
                    this.Clear();
                    // Ae1xWvY holds g[246] during this branch and is reset to null at its end.
                    // Unlike the three branches before it, this branch has no Ae4xzbz/AeJK0v2x
                    // pair and no try/finally.
                    this.Ae1xWvY = aeCore.g[246];
                    await this.AeJkqJ.Ae9yjB(cts);
                    var query = this.AeJkqJ.Aeqw1xy(sheetName);
                    if (query.Function != null && query.Function.Count > 0)
                    {
                        List<string> functions = query.Function;
                        if (functions != null && functions.Count > 0)
                        {
                            string last = functions[functions.Count - 1];
                            // Only a last Function entry longer than five characters is used. Its
                            // first g[243].Length characters are cut off to form the code passed
                            // to AeVK1k.
                            if (last != null && last.Length > 5)
                            {
                                string code = last.Substring(aeCore.g[243].Length);
                                StoredQuery result = await this.AeVK1k(code, query, sheetName, cts);
                                request = result.Aevqy9z;
                                List<string> resultFunctions = result.Function;
                                // The request is result.Aevqy9z. AeGx1z writes the result back
                                // only when it has Function entries, while Ae7qkx and AeQW2yv run
                                // either way.
                                if (resultFunctions != null && resultFunctions.Count > 0)
                                {
                                    aeCore.AekvXk.AejkKZ(aeCore.g[228]);
                                    await this.AeJkqJ.AeGx1z(sheetName, result, cts);
                                }
                                await this.Ae7qkx(cts);
                                if (!aeCore.IsOnUiThread) await aeCore.UiContext;
                                await this.AeJkqJ.AeQW2yv(true);
                            }
                        }
                    }
                    this.Ae1xWvY = null;
                }
                else
                {
                    // In Query mode, a prompt found in Ae7q6x8jK or AeQ6xjV switches the mode to
                    // Interactive. In Macro mode with no name in Ae7q8wgj, the mode drops to
                    // Query. The two checks run in order, so the mode moves at most one step here.
                    if (this.Aexyz7x == RunMode.Query && (this.Ae7q6x8jK.Contains(prompt) || this.AeQ6xjV.Contains(prompt)))
                    {
                        this.Aexyz7x = RunMode.Interactive;
                        await this.AeVv5j(false);
                        await aeCore.AekvXk.Ae2qz1b5w();
                    }
                    if (this.Aexyz7x == RunMode.Macro)
                    {
                        if (string.IsNullOrEmpty(this.Ae7q8wgj))
                        {
                            this.Aexyz7x = RunMode.Query;
                            await this.AeVv5j(false);
                            await aeCore.AekvXk.Ae2qz1b5w();
                        }
                    }
                    // Ae5qWq4w runs for every free-text prompt before the branch for the mode.
                    await this.AeJkqJ.Ae5qWq4w(cts);
                    if (this.Aexyz7x == RunMode.Interactive)
                    {
                        this.Ae1xWvY = aeCore.g[247];
                        request = await this.Ae0bxJ(prompt, cts);
                        await this.Ae7qkx(cts);
                        this.Ae1xWvY = null;
                    }
                    else if (this.Aexyz7x == RunMode.Query)
                    {
                        this.Ae1xWvY = aeCore.g[249];
                        aeCore.AekvXk.AejkKZ(aeCore.g[242] + prompt);
                        // Only a prompt containing '.' goes to Ae7qxXg, and any other prompt gets
                        // g[250] as its answer. The AeQW2yv and AevkY refresh still runs in both
                        // cases.
                        if (prompt.Contains('.'))
                        {
                            await this.AeJkqJ.Ae9yjB(cts);
                            request = await this.Ae7qxXg(prompt, activeSelection, cts);
                            await this.Ae7qkx(cts);
                        }
                        else request = aeCore.g[250];

                        this.Ae1xWvY = null;
                        if (!aeCore.IsOnUiThread) await aeCore.UiContext;
                        await this.AeJkqJ.AeQW2yv(true);
                        this.AekvXk.Ae6jjjw = true;
                        await this.AekvXk.AevkY();
                    }
                    else if (this.Aexyz7x == RunMode.Macro)
                    {
                        this.Ae1xWvY = aeCore.g[251];
                        // The "ᴁ PririTia Macros" name is created through Ae1j3zYx only when
                        // Ae6jwQk does not already contain it.
                        if (!this.AeJkqJ.Ae6jwQk.Contains("ᴁ PririTia Macros"))
                            await this.AeJkqJ.Ae1j3zYx("ᴁ PririTia Macros", cts);

                        aeCore.AekvXk.AejkKZ(aeCore.g[236] + prompt);
                        // When a macro name is set, Ae8bb5y is -1 and Ae0jBQ1z has entries, the
                        // user is asked. "OK" stores the current count in Ae8bb5y; any other
                        // answer clears the name so that a new one is chosen below.
                        if (!string.IsNullOrEmpty(this.Ae7q8wgj) && this.Ae8bb5y == -1 && this.Ae0jBQ1z.Count > 0)
                        {
                            string answer = await aeCore.AekvXk.Aeq9bVY(aeCore.g[252], cts);
                            if (answer == "OK") this.Ae8bb5y = this.Ae0jBQ1z.Count;
                            else this.Ae7q8wgj = null;
                        }
                        if (string.IsNullOrEmpty(this.Ae7q8wgj))
                        {
                            this.Clear();  // Prepare for a new dialog as Macro.
                            await this.AeJkqJ.Ae6w8z8g(cts);
                            // The new name is the selection, made unique against AeQ7zV0x by
                            // appending g[170], a counter and g[253]. If the selection and its
                            // suffix-1 form are both taken, suffix 2 is used.
                            string macroName = activeSelection;
                            List<string> sheets = this.AeJkqJ.AeQ7zV0x();
                            if (sheets.Contains(macroName))
                            {
                                int suffix = 1;
                                while (sheets.Contains(macroName + aeCore.g[170] + suffix.ToString() + aeCore.g[253])) suffix++;
                                macroName = macroName + aeCore.g[170] + suffix.ToString() + aeCore.g[253];
                            }
                            this.Ae7q8wgj = macroName;
                        }

                        // Aeqxx8w runs with whichever name Ae7q8wgj now holds, either the kept
                        // name or the new one.
                        request = await this.Aeqxx8w(prompt, cts);
                        this.Ae1xWvY = null;
                        await this.Ae7qkx(cts);
                    }
                }

                // A non-empty request is shown through AejkKZ and logged as g[254] + prompt + "/"
                // + request, with lastFunction inserted before the request when a query branch set
                // it.
                if (!string.IsNullOrEmpty(request))
                {
                    aeCore.AekvXk.AejkKZ(request);
                    if (string.IsNullOrEmpty(lastFunction)) aeCore.AeqbbJ(aeCore.g[254] + prompt + @"/" + request);
                    else aeCore.AeqbbJ(aeCore.g[254] + prompt + @"/" + lastFunction + @"/" + request);
                }
            }
            // Every branch inside the prompt block falls through to here, whereas the mode
            // switches and immediate commands above have already returned null.
            return request;
        }
    }
}
