/*
 * Runs stored lists of command lines against the engine's working tables and reports the outcome
 * as a string, where null or empty means success. A stored entry is chosen or fetched by name, and
 * its sections are run in a fixed order through AeqZJ0w, or through the synchronous AeqZJg. Lines
 * carrying the g[243] prefix go to Aeq0b1jQ or Ae4qbjj, which cut a command word at the first '.',
 * ',' or space and compare it case-insensitively against entries of aeCore.g. Words outside the
 * accepted set pass to Ae0g9xW, which reshapes the text through aeCore.Aeqt2b3 and aeCore.Aes3
 * before dispatching again. The runners share instance state: the "ᴁ Current Table" entry in
 * Ae7xW7w0w, which is created on demand and read after each successful command; the counter
 * Ae8bb5y; and the current name in AeqWG3x. A cancel on the shared CancellationTokenSource is
 * mostly reported as g[47].
 */
namespace PririTia {
    public partial class CommandEngine {

        /// <summary>
        /// Maps a stored type name to an TimeInterval value by exact, case-sensitive comparison. Null,
        /// empty or unrecognised names all give AeVQBK, so callers cannot tell a missing name from
        /// an unknown one.
        /// </summary>
        public static CommandEngine.TimeInterval AeqzX7g(string value){
            // Checks run from top to bottom with ordinal, case-sensitive equality, and the first
            // match wins. A value that matches none of aeCore.g[391] to g[398] gives the same
            // result as null or empty.
            if (string.IsNullOrEmpty(value)) return CommandEngine.TimeInterval.AeVQBK;
            else if (value.Equals(aeCore.g[391], System.StringComparison.Ordinal)) return CommandEngine.TimeInterval.AeKxQy;
            else if (value.Equals(aeCore.g[392], System.StringComparison.Ordinal)) return CommandEngine.TimeInterval.AeK1g8zG;
            else if (value.Equals(aeCore.g[393], System.StringComparison.Ordinal)) return CommandEngine.TimeInterval.AevQvY;
            else if (value.Equals(aeCore.g[394], System.StringComparison.Ordinal)) return CommandEngine.TimeInterval.Aek2g3jz;
            else if (value.Equals(aeCore.g[395], System.StringComparison.Ordinal)) return CommandEngine.TimeInterval.Ae9xGW3b;
            else if (value.Equals(aeCore.g[396], System.StringComparison.Ordinal)) return CommandEngine.TimeInterval.AeK5b2xX;
            else if (value.Equals(aeCore.g[397], System.StringComparison.Ordinal)) return CommandEngine.TimeInterval.AexgG3b;
            else if (value.Equals(aeCore.g[398], System.StringComparison.Ordinal)) return CommandEngine.TimeInterval.Ae3k2gjK;
            // A new TimeInterval member needs its own branch above this line; otherwise its name
            // maps here.
            return CommandEngine.TimeInterval.AeVQBK;
        }
        /// <summary>
        /// Makes the entry named AeKZB8j in AeJkqJ.AeqWwG the current one, keeping its rows in
        /// Ae0jBQ1z and its name in Ae7q8wgj. A new name restarts the run counter Ae8bb5y at -1.
        /// The same name only refreshes Ae0jBQ1z when the stored rows differ. An empty or unknown
        /// name, or any exception, goes to AeqWVj instead. Every path ends by calling AeY2xK with
        /// whatever Ae7q8wgj then holds, followed by Ae8kBY.
        /// </summary>
        internal void AeQ3q7wJ(string AeKZB8j) {
        try {
                if (!string.IsNullOrEmpty(AeKZB8j) && AeJkqJ.AeqWwG.ContainsKey(AeKZB8j)) {
                    if (Ae7q8wgj != AeKZB8j) {
                        // The counter is reset only when the name changes. Reselecting the same
                        // name keeps the count that AeqZJ0w and AeqZJg raise after each clean run.
                        Ae8bb5y = -1;
                        Ae7q8wgj = AeKZB8j;
                        // Rows are taken through aeCore.Clone and kept here, so the same-name
                        // branch has a snapshot to compare fresh rows against.
                        Ae0jBQ1z = aeCore.Clone(AeJkqJ.AeqWwG[AeKZB8j]);
                    } else {
                        // flag turns true at the first difference in row count, in a row's length,
                        // or in any cell compared with ordinal string equality.
                        bool flag = false;
                        System.Collections.Generic.List<System.Collections.Generic.List<string>> fl = aeCore.Clone(AeJkqJ.AeqWwG[AeKZB8j]);
                        // For example, a snapshot [[a,b],[c]] checked against stored rows
                        // [[a,b],[c,d]] passes the outer count check. Row 1 then has 1 cell versus
                        // 2, so flag is set and the row loop stops.
                        if (fl.Count == Ae0jBQ1z.Count) {
                            for (int g = 0; g < Ae0jBQ1z.Count; g++) {
                                if (fl[g].Count == Ae0jBQ1z[g].Count) {
                                    for (int j = 0; j < Ae0jBQ1z[g].Count; j++) {
                                        if (fl[g][j] != Ae0jBQ1z[g][j]) {
                                            flag = true;
                                            // break leaves only the cell loop; the flag check
                                            // below then leaves the row loop.
                                            break;
                                        }
                                    }
                                } else {
                                    flag = true;
                                }
                                if (flag) {
                                    break;
                                }
                            }
                        } else {
                            flag = true;
                        }
                        if (flag) {
                            // When nothing differs, the existing list object is kept and the fresh
                            // clone is dropped.
                            Ae0jBQ1z = fl;
                        }
                    }
                } else {
                    // Null, empty and unknown names are not told apart; all of them go to AeqWVj.
                    AeqWVj();
                }
            } catch (System.Exception e) {
                // Only the exception message is logged, under g[399], before the same fallback
                // used for a missing name.
                aeCore.Aeqk8y3q(aeCore.g[399], e.Message);
                AeqWVj();
            }
            // Runs after the try block on every path, including the catch, using Ae7q8wgj as the
            // chosen branch left it.
            AeY2xK(Ae7q8wgj);
            Ae8kBY();
        }

        /// <summary>
        /// Runs every name returned by AeJkqJ.Aeo6wt1y in turn, on a Task.Run task, through
        /// AeQ8wX3b, calling Clear() before each one. With AexqV7z false it stops at the first
        /// failing entry. With true it keeps going, but err is overwritten on each failure, so only
        /// the last failure is returned. null means no failure was recorded, which includes a
        /// cancel partway through.
        /// </summary>
        internal async System.Threading.Tasks.Task<string> AeYQ2w(bool AexqV7z, System.Threading.CancellationTokenSource cts) {
            string err = null;
            // Checked before anything is fetched; a cancel here returns null, which callers read
            // as success.
            if (cts.IsCancellationRequested) return err;
            // The lambda assigns the captured err, and that value is read only after this await
            // completes.
            await System.Threading.Tasks.Task.Run(async () => {
                System.Collections.Generic.IEnumerable<string> f = await AeJkqJ.Aeo6wt1y();
                // The names are copied into a list once, so the loop walks a fixed snapshot.
                System.Collections.Generic.List<string> ff = new System.Collections.Generic.List<string>(f);
                foreach (string AeJ3gGy in ff) {
                    // A cancel ends the loop without setting err, unlike Aeb2xv, which turns it
                    // into g[47].
                    if (cts.IsCancellationRequested) {
                        break;
                    }
                    AekvXk.AejkKZ(aeCore.g[400] + AeJ3gGy);
                    Clear();
                    StoredQuery AeKW9xK = AeJkqJ.Aeqw1xy(AeJ3gGy);
                    // Entries whose Function section is empty are skipped; they never reach
                    // AeQ8wX3b and never count as failures.
                    if (AeKW9xK.Function.Count > 0) {
                        string aa = await AeQ8wX3b(AeKW9xK, cts);
                        if (!string.IsNullOrEmpty(aa)) {
                            aeCore.AekvXk.Aeqk8bj4j(aeCore.g[444] + AeKW9xK.Name + ". " + aa);
                            // err is built from g[401], the name, '!' and the handler's text. A
                            // later failure replaces it rather than appending to it.
                            err = aeCore.g[401] + AeKW9xK.Name + "!" + aa;
                            if (!AexqV7z) {
                                break;
                            }
                        }
                    }
                }
            });
            return err;
        }

        /// <summary>
        /// Runs one stored entry by name. It logs a start line through Aejkg8, and logs the same
        /// line with g[403] appended when the entry finishes without error. An entry with an empty
        /// Function section returns null at once, the same as success, and writes no finishing
        /// line.
        /// </summary>
        internal async System.Threading.Tasks.Task<string> Aeqw1jZ(string AeKZB8j, System.Threading.CancellationTokenSource cts) {
            if (cts.IsCancellationRequested) return null;
            string Ae1x7f = aeCore.g[402] + AeKZB8j;
            AekvXk.Aejkg8(Ae1x7f);
            StoredQuery AeKW9xK = AeJkqJ.Aeqw1xy(AeKZB8j);
            if (AeKW9xK.Function.Count == 0) return null;
            string err = await AeQ8wX3b(AeKW9xK, cts);
            if (string.IsNullOrEmpty(err)) AekvXk.Aejkg8(Ae1x7f + aeCore.g[403]);
            return err;
        }

        /// <summary>
        /// Runs a StoredQuery's sections one after another through AeqZJ0w and stops at the first
        /// section that reports an error. Function runs first and Ae6jK6zj runs last when present.
        /// The six sections between them run only while aeCore.AekvXk.Ae0k8wJw equals
        /// aeCore.Aej6w4xq. The name is recorded in AeqWG3x, and Aexw6g1y is set to false, whereas
        /// AeVK1k sets it to true.
        /// </summary>
        internal async System.Threading.Tasks.Task<string> AeQ8wX3b(StoredQuery Aev6jBy, System.Threading.CancellationTokenSource cts) {
            if (cts.IsCancellationRequested) return null;
            AeqWG3x = Aev6jBy.Name;
            Aexw6g1y = false;
            try {
                // Ae6jbjG is cleared and AejBxX called before any check, so even the early return
                // on the next line leaves this reset in place.
                Ae6jbjG.Clear();
                AejBxX();
                // If AekvXk.Aejy1qX rejects the current Ae0k8wJw, no section runs and g[404] is
                // returned as the error.
                if (!AekvXk.Aejy1qX(AekvXk.Ae0k8wJw)) return aeCore.g[404];
                System.Collections.Generic.List<System.Collections.Generic.List<string>> AekZj1y = new System.Collections.Generic.List<System.Collections.Generic.List<string>>();
                // Empty sections are left out because AeqZJ0w returns g[47] for an empty list,
                // which here would stop the run as an error.
                if (Aev6jBy.Function.Count > 0) AekZj1y.Add(Aev6jBy.Function);
                if (aeCore.AekvXk.Ae0k8wJw == aeCore.Aej6w4xq) {
                    if (Aev6jBy.Ae8v9j0bk.Count > 0) AekZj1y.Add(Aev6jBy.Ae8v9j0bk);
                    if (Aev6jBy.AeKvbX.Count > 0) AekZj1y.Add(Aev6jBy.AeKvbX);
                    if (Aev6jBy.Filter.Count > 0) AekZj1y.Add(Aev6jBy.Filter);
                    if (Aev6jBy.Sort.Count > 0) AekZj1y.Add(Aev6jBy.Sort);
                    if (Aev6jBy.Top.Count > 0) AekZj1y.Add(Aev6jBy.Top);
                    if (Aev6jBy.Ae1jBzz.Count > 0) AekZj1y.Add(Aev6jBy.Ae1jBzz);
                }
                if (Aev6jBy.Ae6jK6zj.Count > 0)AekZj1y.Add(Aev6jBy.Ae6jK6zj);
                foreach (System.Collections.Generic.List<string> f in AekZj1y) {
                    // false is passed as Aev2j7jq, so g[243] lines in stored sections go through
                    // the AeQ6xjV branch of Aeq0b1jQ.
                    string err = await AeqZJ0w(f, false, cts);
                    // A cancel seen after a section that reported no error is turned into g[47],
                    // so the run stops at the check below.
                    if (cts.IsCancellationRequested && string.IsNullOrEmpty(err)) err = aeCore.g[47];
                    if (!string.IsNullOrEmpty(err)) {
                        // AejBxX runs on both the error exit and the success exit, matching the
                        // call made before the sections started.
                        AejBxX();
                        return err;
                    }
                }
                AejBxX();
                return null;
            } catch (System.Exception e) {
                // The full exception text is logged, while callers get g[447] plus the message
                // only.
                aeCore.Aeqk8y3q(aeCore.g[446], e.ToString());
                Aeqby0k();
                string err = aeCore.g[447] + e.Message;
                // A message containing g[422] is replaced entirely by g[423], which drops the
                // g[447] prefix.
                if (e.Message.Contains(aeCore.g[422])) err = aeCore.g[423];
                aeCore.AeqbbJ( aeCore.g[448] + err);
                return err;
            }
        }

        /// <summary>
        /// Builds and runs a function from the text in AeXYqj and returns it as an StoredQuery. The
        /// error, or the cancel message g[47], is carried in Aevqy9z rather than thrown.
        /// </summary>
        internal async System.Threading.Tasks.Task<StoredQuery> AeVK1k(string AeXYqj, StoredQuery AejGkQ, string AekQ4z1y, System.Threading.CancellationTokenSource cts) {
            StoredQuery Aev6jBy = new StoredQuery();
            // A cancel this early returns a blank StoredQuery with no Name and Aevqy9z untouched,
            // unlike the later cancel checks, which set g[47].
            if (cts.IsCancellationRequested) return Aev6jBy;
            Aev6jBy.Name = AekQ4z1y;
            // Empty text returns only the Name and leaves AejGkQ and the engine untouched.
            if (string.IsNullOrEmpty(AeXYqj)) return Aev6jBy;
            System.Collections.Generic.List<string> AeKJVj = new System.Collections.Generic.List<string>();
            // A name containing '!' is split at its first '!'. The left part has g[100] removed,
            // and the right part has g[101] removed and is upper-cased. For example, if neither
            // removal matches, "Data!b3" gives "set worksheet=Data" and "set topleftcell=B3" after
            // the FUNCTION header line.
            if (!string.IsNullOrEmpty(AekQ4z1y) && AekQ4z1y.Contains(char.ToString('!'))) {
                string AeVJ8wG = AekQ4z1y.Substring(0, AekQ4z1y.IndexOf(char.ToString('!'))).Replace(aeCore.g[100], string.Empty);
                string Ae4vXbq = AekQ4z1y.Substring(AekQ4z1y.IndexOf(char.ToString('!')) + 1).Replace(aeCore.g[101], string.Empty).ToUpper();
                AeKJVj.Add("FUNCTION " + aeCore.g[281] + AekQ4z1y);
                AeKJVj.Add("set worksheet=" + AeVJ8wG);
                AeKJVj.Add("set topleftcell=" + Ae4vXbq);
                AeKJVj.Add(aeCore.g[264]);
                AeKJVj.Add(aeCore.g[265]);
                // These lines are stored into the caller's AejGkQ only when its Ae6jK6zj is empty,
                // so an existing section is never replaced.
                if (AejGkQ.Ae6jK6zj.Count == 0) AejGkQ.Ae6jK6zj = AeKJVj;
            }
            AeqWG3x = Aev6jBy.Name;
            // Aexw6g1y is true on this path and false in AeQ8wX3b.
            Aexw6g1y = true;
            // AeJkqJ.Ae5qWq4w is awaited before any parsing, and cancellation is checked again
            // once it returns.
            await AeJkqJ.Ae5qWq4w(cts);
            if (cts.IsCancellationRequested) {
                Aev6jBy.Aevqy9z = aeCore.g[47];
                return Aev6jBy;
            }
            System.Collections.Generic.List<string> AeJgKg = new System.Collections.Generic.List<string>();
            // Text starting with "ᴁ" is passed to Aex3j5b with null instead of AejGkQ.Function.
            // Its result is discarded, and the method returns with only Name set.
            if (AeXYqj.StartsWith("ᴁ", System.StringComparison.Ordinal)) {
                await Aex3j5b(AeXYqj, null, cts);
                return Aev6jBy;
            }
            // Aex3j5b turns the text into command lines and receives AejGkQ.Function as its second
            // argument.
            AeJgKg = await Aex3j5b(AeXYqj, AejGkQ.Function, cts);
            if (cts.IsCancellationRequested) {
                Aev6jBy.Aevqy9z = aeCore.g[47];
                return Aev6jBy;
            }
            string err;
            // A result of exactly one line starting with '!' is read as an error message, not as a
            // command. The list is emptied, so the returned Function holds nothing.
            if (AeJgKg != null && AeJgKg.Count == 1 && AeJgKg[0] != null && AeJgKg[0].StartsWith(char.ToString('!'))) {
                err = AeJgKg[0];
                AeJgKg.Clear();
            } else {
                // Before the lines run, Ae6jbjG is cleared, AejBxX is called and Ae1xWvY is set to
                // g[246]. Ae1xWvY is set to g[246] again before Ae6jK6zj runs below.
                Ae6jbjG.Clear();
                AejBxX();
                Ae1xWvY = aeCore.g[246];
                err = await AeqZJ0w(AeJgKg, false, cts);
                if (cts.IsCancellationRequested) {
                    Aev6jBy.Aevqy9z = aeCore.g[47];
                    return Aev6jBy;
                }
            }
            // On an error, or when "ᴁ Current Table" is absent from Ae7xW7w0w, the result gets the
            // new Function, AejGkQ's other sections and the error, and Ae2v9kV is not called. The
            // sections are assigned, not rebuilt, so they are the same list objects as in AejGkQ.
            if (!string.IsNullOrEmpty(err) || !Ae7xW7w0w.ContainsKey("ᴁ Current Table")) {
                AejBxX();
                Aev6jBy.Function = AeJgKg;
                Aev6jBy.Ae8v9j0bk = AejGkQ.Ae8v9j0bk;
                Aev6jBy.AeKvbX = AejGkQ.AeKvbX;
                Aev6jBy.Filter = AejGkQ.Filter;
                Aev6jBy.Sort = AejGkQ.Sort;
                Aev6jBy.Top = AejGkQ.Top;
                Aev6jBy.Ae1jBzz = AejGkQ.Ae1jBzz;
                Aev6jBy.Ae6jK6zj = AejGkQ.Ae6jK6zj;
                Aev6jBy.Aevqy9z = err; return Aev6jBy;
            }
            // Ae2v9kV renames AejGkQ, sets its Function to AeJgKg and, in the Aej6w4xq mode,
            // awaits Ae5qVyv. The object it returns replaces the fresh Aev6jBy.
            Aev6jBy = await Ae2v9kV(AekQ4z1y, AejGkQ, AeJgKg, cts);
            if (cts.IsCancellationRequested) {
                Aev6jBy.Aevqy9z = aeCore.g[47];
                return Aev6jBy;
            }
            // err now comes from the returned object's Aevqy9z, which can be a value that AejGkQ
            // already carried.
            err = Aev6jBy.Aevqy9z;
            // Ae6jK6zj runs only after a clean build. An exception there becomes g[449] plus its
            // message instead of escaping.
            if (string.IsNullOrEmpty(err) && Ae7xW7w0w.ContainsKey("ᴁ Current Table")) {
                try {
                    Ae1xWvY = aeCore.g[246];
                    err = await AeqZJ0w(Aev6jBy.Ae6jK6zj, false, cts);
                } catch (System.Exception ex) {
                    err = aeCore.g[449] + ex.Message;
                }
                Aev6jBy.Aevqy9z = err;
            }
            // Aej9xV9y is reached only when the error-or-missing-table check was passed and no
            // cancel was seen after Ae2v9kV.
            Aej9xV9y();
            return Aev6jBy;
        }

        /// <summary>
        /// Holds the StoredQuery that Ae2v9kV is building. Ae2v9kV sets it to the caller's object
        /// and returns whatever it holds after Ae5qVyv.
        /// </summary>
        internal StoredQuery Aej6k3qV {
            get;
            set;
        }

        internal string AeJK2qK {
            get;
            set;
        }

        /// <summary>
        /// Renames AejGkQ to AekQ4z1y and gives it AeJgKg as Function through Aej6k3qV, which then
        /// refers to that same object. In the Aej6w4xq mode it calls Ae8qG0z2y and awaits Ae5qVyv
        /// with g[450], null, 700 and 800. A cancel before the start returns AejGkQ unchanged. A
        /// cancel after Ae5qVyv returns AejGkQ even if Aej6k3qV has been reassigned.
        /// </summary>
        internal async System.Threading.Tasks.Task<StoredQuery> Ae2v9kV(string AekQ4z1y, StoredQuery AejGkQ, System.Collections.Generic.List<string> AeJgKg, System.Threading.CancellationTokenSource cts) {
            if (cts.IsCancellationRequested) return AejGkQ;
            Aej6k3qV = AejGkQ;
            Aej6k3qV.Name = AekQ4z1y;
            Aej6k3qV.Function = AeJgKg;
            if (aeCore.AekvXk.Ae0k8wJw == aeCore.Aej6w4xq) {
                Ae8qG0z2y();
                await Ae5qVyv( aeCore.g[450], null, 700d, 800d, cts);
                if (cts.IsCancellationRequested) return AejGkQ;
            }
            return Aej6k3qV;
        }

        /// <summary>
        /// Rebuilds AeKw1z6j as a column-by-column copy of Ae1k3z2j8v, choosing the copy by the
        /// code from Aej5wg1b. Code 1 copies a string array, 2 a double? array and 3 a DateTime?
        /// array. Any other code calls Aej1wqy with only Aexyjg(b). The target is cleared first, so
        /// passing the same table as both arguments would empty it before it is read.
        /// </summary>
        internal void Aej2v0bJ(aeTable Ae1k3z2j8v, aeTable AeKw1z6j) {
            AeKw1z6j.Clear();
            // The column count is read once into a, before the loop starts.
            for (int a = Ae1k3z2j8v.Aejk8zw.Count, b = 0; b < a; b++) {
                if (Ae1k3z2j8v.Aej5wg1b(b)  == 1) {
                    // Array.Clone makes a new array, so a cell replaced later in one table does
                    // not change the other. The strings are immutable and the nullable values are
                    // copied.
                    string[] sa_e1 = (string[])Ae1k3z2j8v.AeJ3g5zZ(b).Clone();
                    AeKw1z6j.addColumn(sa_e1, Ae1k3z2j8v.Aexyjg(b));
                } else if (Ae1k3z2j8v.Aej5wg1b(b)  == 2) {
                    double?[] da_e1 = (double?[])Ae1k3z2j8v.AeJx7qJ(b).Clone();
                    AeKw1z6j.addColumn(da_e1, Ae1k3z2j8v.Aexyjg(b));
                } else if (Ae1k3z2j8v.Aej5wg1b(b)  == 3) {
                    System.DateTime?[] dta_e1 = (System.DateTime?[])Ae1k3z2j8v.AeJWGY(b).Clone();
                    AeKw1z6j.addColumn(dta_e1, Ae1k3z2j8v.Aexyjg(b));
                } else AeKw1z6j.Aej1wqy(Ae1k3z2j8v.Aexyjg(b));
            }
        }

        /// <summary>
        /// Runs one list of command lines and returns null on success or an error string. A value
        /// already in AekvXk.Aej8kQB is returned before anything runs, and a null or empty list
        /// gives g[47]. Each line is routed by its prefix: g[105] to AeV3qVq, g[243] to Aeq0b1jQ,
        /// and "FUNCTION " to a log entry. Any other non-empty line stops the loop with g[453]. On
        /// success Ae8bb5y is incremented; on failure Aeqby0k runs.
        /// </summary>
        internal async System.Threading.Tasks.Task<string> AeqZJ0w(System.Collections.Generic.List<string> f, bool Aev2j7jq, System.Threading.CancellationTokenSource cts) {
            if (cts.IsCancellationRequested) return null;
            string err = AekvXk.Aej8kQB;
            if (string.IsNullOrEmpty(err)) {
                if (f == null || f.Count == 0) {
                    err = aeCore.g[47];
                } else {
                    // The working table entry is created if missing, because Aeq0b1jQ and Ae0g9xW
                    // read it after every successful command.
                    if(!Ae7xW7w0w.ContainsKey("ᴁ Current Table")) Ae7xW7w0w.Add("ᴁ Current Table", new aeTable(this));
                    foreach (string cmd in f) {
                        // Cancellation is checked before each line, so a line that has already
                        // started finishes before the loop stops.
                        if (cts.IsCancellationRequested) {
                            Aeqby0k();
                            err = aeCore.g[47];
                            break;
                        }
                        // Empty lines leave err as it was, so an error from an earlier line still
                        // stands after them.
                        if (string.IsNullOrEmpty(cmd)) {
                            // do nothing
                        } else if(cmd.StartsWith(aeCore.g[105], System.StringComparison.OrdinalIgnoreCase)) {
                            // The g[105] and g[243] branches assign err without breaking, so a
                            // later such line overwrites an earlier error. For example, a failing
                            // g[243] line followed by a succeeding one ends with err null. A
                            // failing line followed only by a FUNCTION line keeps its error.
                            err = AeV3qVq(cmd.Substring(aeCore.g[105].Length));
                        }else if (cmd.StartsWith(aeCore.g[243], System.StringComparison.OrdinalIgnoreCase)) {
                            try {
                                string AeVZBk = cmd.Substring(aeCore.g[243].Length); 
                                // Aev2j7jq is passed through and decides which command set
                                // Aeq0b1jQ accepts.
                                err = await Aeq0b1jQ(AeVZBk, Aev2j7jq,  cts);
                            } catch (System.Exception ex) {
                                err = aeCore.g[451] + ex.Message;
                            }
                            // A cancel during a successful command still reports g[47]. Aeqby0k
                            // runs after each g[243] line whatever the outcome.
                            if (cts.IsCancellationRequested && string.IsNullOrEmpty(err)) err = aeCore.g[47];
                            Aeqby0k();
                        } else if (cmd.StartsWith("FUNCTION ", System.StringComparison.OrdinalIgnoreCase)) {
                            // A FUNCTION line calls Aeqby0k and logs g[452] with the text after
                            // the prefix; it does not change err.
                            Aeqby0k();
                            string AeVZBk = cmd.Substring("FUNCTION ".Length);
                            AekvXk.AejkKZ(aeCore.g[452] + AeVZBk);
                        } else {
                            // An unrecognised prefix is the only case that ends the loop early.
                            err = aeCore.g[453];
                            break;
                        }
                    }
                    if (string.IsNullOrEmpty(err)) {
                        // Ae8bb5y counts clean runs since AeQ3q7wJ last reset it to -1 on a name
                        // change.
                        Ae8bb5y++;
                    } else {
                        Aeqby0k();
                    }
                }
            }
            return err;
        }
        /// <summary>
        /// Synchronous form of AeqZJ0w with the same prefixes, table setup and counter update. It
        /// has no cancellation, and its g[243] lines go to Ae4qbjj. Its FUNCTION lines only call
        /// Aeqby0k and log nothing.
        /// </summary>
        internal string AeqZJg(System.Collections.Generic.List<string> f) {
            string a = AekvXk.Aej8kQB;
            if (string.IsNullOrEmpty(a)) {
                if (f == null || f.Count == 0) {
                    a = aeCore.g[47];
                } else {
                    if (!Ae7xW7w0w.ContainsKey("ᴁ Current Table")) Ae7xW7w0w.Add("ᴁ Current Table", new aeTable(this));
                    foreach (string cmd in f) {
                        if (string.IsNullOrEmpty(cmd)) {
                            // do nothing
                        } else if (cmd.StartsWith(aeCore.g[105], System.StringComparison.OrdinalIgnoreCase)) {
                            // As in the async form, each branch overwrites a, so the last line
                            // that sets it decides the result.
                            a = AeV3qVq(cmd.Substring(aeCore.g[105].Length));
                        } else if (cmd.StartsWith(aeCore.g[243], System.StringComparison.OrdinalIgnoreCase)) {
                            try {
                                string args = cmd.Substring(aeCore.g[243].Length);
                                // Exceptions from Ae4qbjj become g[451] plus the message, and
                                // Aeqby0k runs afterwards in every case.
                                a = Ae4qbjj(args);
                            } catch (System.Exception ex) {
                                a = aeCore.g[451] + ex.Message;
                            }
                            Aeqby0k();
                        } else if (cmd.StartsWith("FUNCTION ", System.StringComparison.OrdinalIgnoreCase)) {
                            Aeqby0k();
                        } else {
                            a = aeCore.g[453];
                            break;
                        }
                    }
                    if (string.IsNullOrEmpty(a)) {
                        Ae8bb5y++;
                    } else {
                        Aeqby0k();
                    }
                }
            }
            return a;
        }

        /// <summary>
        /// Awaits AeJkqJ.Ae9yjB, then runs every name from AeJkqJ.AeQ2wX1v without Task.Run. Unlike
        /// AeYQ2w, it collects every failure as '!', the name, g[401] and the error, joined by
        /// newlines. With AexqV7z false it stops after the first failure. For example, failures "x"
        /// for A and "y" for B give "!A" + g[401] + "x", a newline, then "!B" + g[401] + "y".
        /// </summary>
        internal async System.Threading.Tasks.Task<string> Aeb2xv(bool AexqV7z, System.Threading.CancellationTokenSource cts) {
            if (cts.IsCancellationRequested) return null;
            string Ae0kgQW = null;
            await AeJkqJ.Ae9yjB(cts);
            System.Collections.Generic.List<string> AekyK7j = AeJkqJ.AeQ2wX1v();
            foreach (string AeJ3gGy in AekyK7j) {
                // A cancel between entries stops the loop and returns what has been collected so
                // far.
                if (cts.IsCancellationRequested) {
                    break;
                }
                AekvXk.AejkKZ(aeCore.g[242] +  AeJ3gGy);
                Clear();
                StoredQuery AeKW9xK = AeJkqJ.Aeqw1xy(AeJ3gGy);
                if (AeKW9xK.Function.Count > 0) {
                    string aa = await AeQ8wX3b(AeKW9xK, cts);
                    // A cancel during an entry that reported no error is recorded as that entry's
                    // failure, with the text g[47].
                    if (cts.IsCancellationRequested && string.IsNullOrEmpty(aa)) aa = aeCore.g[47];
                    if (!string.IsNullOrEmpty(aa)) {
                        aeCore.AeqbbJ(aeCore.g[444] + aa);
                        // The newline is added only between entries, so a single failure contains
                        // none.
                        if (!string.IsNullOrEmpty(Ae0kgQW)) Ae0kgQW += System.Environment.NewLine;
                        Ae0kgQW += "!" + AeJ3gGy + aeCore.g[401] + aa;
                        if (!AexqV7z) {
                            break;
                        }
                    }
                }
                // Task.Delay(1) yields on every iteration, including those for skipped entries.
                await System.Threading.Tasks.Task.Delay(1);
            }
            return Ae0kgQW;
        }

        /// <summary>
        /// Handles the text after the g[243] prefix. The command word is cut at the first '.', then
        /// ',', then space, and compared ignoring case. With Aev2j7jq true, words missing from
        /// Ae7q6x8jK go to Ae0g9xW; with false, words missing from AeQ6xjV do. Words g[454] to
        /// g[461] are handled in either mode, and g[462] to g[490] only with Aev2j7jq true. An
        /// unmatched word gives g[491] in the true mode and g[492] otherwise.
        /// </summary>
        private async System.Threading.Tasks.Task<string> Aeq0b1jQ(string AeVZBk, bool Aev2j7jq, System.Threading.CancellationTokenSource cts) {
            if (cts.IsCancellationRequested) return null;
            // Task.Delay(1) yields once before any work, even for commands whose handlers are
            // synchronous.
            await System.Threading.Tasks.Task.Delay(1);
            string err = null;
            string AeKVbg = AeVZBk;
            // For example, "ab cd,ef.gh" becomes "ab cd,ef", then "ab cd", then "ab". Handlers
            // still receive the full text AeVZBk.
            if (AeKVbg.Contains('.')) AeKVbg = AeKVbg.Substring(0, AeKVbg.IndexOf('.'));
            if (AeKVbg.Contains(',')) AeKVbg = AeKVbg.Substring(0, AeKVbg.IndexOf(','));
            if (AeKVbg.Contains(' ')) AeKVbg = AeKVbg.Substring(0, AeKVbg.IndexOf(' '));
            // An error already in AekvXk.Aej8kQB is returned without running anything.
            if (!string.IsNullOrEmpty(AekvXk.Aej8kQB)) {
                err = AekvXk.Aej8kQB;
            } else if (Aev2j7jq && !Ae7q6x8jK.Contains(AeKVbg)) {
                err = await Ae0g9xW(Aev2j7jq, AeVZBk, cts);
                if (cts.IsCancellationRequested && string.IsNullOrEmpty(err)) err = aeCore.g[47];
            } else if (!Aev2j7jq && !AeQ6xjV.Contains(AeKVbg)) {
                err = await Ae0g9xW(Aev2j7jq, AeVZBk, cts);
                if (cts.IsCancellationRequested && string.IsNullOrEmpty(err)) err = aeCore.g[47];
            } else if (AeKVbg.Equals(aeCore.g[454], System.StringComparison.OrdinalIgnoreCase)) {
                err = await AeQQ2v8j(Aev2j7jq, cts);
                if (cts.IsCancellationRequested && string.IsNullOrEmpty(err)) err = aeCore.g[47];
            } else if (AeKVbg.Equals(aeCore.g[455], System.StringComparison.OrdinalIgnoreCase)) err = Ae8kBJ6z(AeVZBk, true); else if (AeKVbg.Equals(aeCore.g[456], System.StringComparison.OrdinalIgnoreCase)) err = await AeJbY7j(AeVZBk, true, cts); else if (AeKVbg.Equals(aeCore.g[457], System.StringComparison.OrdinalIgnoreCase)) err = Aekxzv(AeVZBk, true); else if (AeKVbg.Equals(aeCore.g[458], System.StringComparison.OrdinalIgnoreCase)) err = Aek2gZ5q(AeVZBk, true); else if (AeKVbg.Equals(aeCore.g[459], System.StringComparison.OrdinalIgnoreCase)) err = AeV1qVj(AeVZBk, true); else if (AeKVbg.Equals(aeCore.g[460], System.StringComparison.OrdinalIgnoreCase)) err = AeJq5zW(AeVZBk, true); else if (AeKVbg.Equals(aeCore.g[461], System.StringComparison.OrdinalIgnoreCase)) err = await Ae7qzjK(Aev2j7jq,  cts); else if (Aev2j7jq) {
                // g[465] sets err to null without calling anything, so it counts as success unless
                // a cancel is pending.
                if (AeKVbg.Equals(aeCore.g[462], System.StringComparison.OrdinalIgnoreCase)) err = await Ae2jW3b9x(AeVZBk, cts); else if (AeKVbg.Equals(aeCore.g[463], System.StringComparison.OrdinalIgnoreCase)) err = await AeJjWJ(AeVZBk, cts); else if (AeKVbg.Equals(aeCore.g[464], System.StringComparison.OrdinalIgnoreCase)) err = await Ae3jbY6k(AeVZBk,  cts); else if (AeKVbg.Equals(aeCore.g[465], System.StringComparison.OrdinalIgnoreCase)) err = null; else if (AeKVbg.Equals(aeCore.g[466], System.StringComparison.OrdinalIgnoreCase)) err = await AeJB7yV(AeVZBk, cts); else if (AeKVbg.Equals(aeCore.g[467], System.StringComparison.OrdinalIgnoreCase)) err = AexG1yy(AeVZBk); else if (AeKVbg.Equals(aeCore.g[468], System.StringComparison.OrdinalIgnoreCase)) err = AeXqZz(AeVZBk); else if (AeKVbg.Equals(aeCore.g[469], System.StringComparison.OrdinalIgnoreCase)) err = Aexgyw(AeVZBk); else if (AeKVbg.Equals(aeCore.g[470], System.StringComparison.OrdinalIgnoreCase)) err = Aekb7qg(AeVZBk); else if (AeKVbg.Equals(aeCore.g[471], System.StringComparison.OrdinalIgnoreCase)) err = Ae7kWG3w(AeVZBk); else if (AeKVbg.Equals(aeCore.g[472], System.StringComparison.OrdinalIgnoreCase)) err = await Aej2w6b7k(AeVZBk, cts); else if (AeKVbg.Equals(aeCore.g[473], System.StringComparison.OrdinalIgnoreCase)) err = await Ae1xQZq(AeVZBk, cts); else if (AeKVbg.Equals(aeCore.g[474], System.StringComparison.OrdinalIgnoreCase)) err = AeKgZ2z(AeVZBk); else if (AeKVbg.Equals(aeCore.g[475], System.StringComparison.OrdinalIgnoreCase)) err = await Aeqx1zV(AeVZBk, cts); else if (AeKVbg.Equals(aeCore.g[476], System.StringComparison.OrdinalIgnoreCase)) err = await Ae7qY9wX(AeVZBk, cts); else if (AeKVbg.Equals(aeCore.g[477], System.StringComparison.OrdinalIgnoreCase)) err = await AeQBq3x(AeVZBk, cts); else if (AeKVbg.Equals(aeCore.g[478], System.StringComparison.OrdinalIgnoreCase)) err = AexgyG(AeVZBk); else if (AeKVbg.Equals(aeCore.g[479], System.StringComparison.OrdinalIgnoreCase)) err = await AeQ4qVQ(AeVZBk, cts); else if (AeKVbg.Equals(aeCore.g[480], System.StringComparison.OrdinalIgnoreCase)) err = await AeQbqk(AeVZBk, cts); else if (AeKVbg.Equals(aeCore.g[481], System.StringComparison.OrdinalIgnoreCase)) err = await Aeq4kkq(AeVZBk, cts); else if (AeKVbg.Equals(aeCore.g[482], System.StringComparison.OrdinalIgnoreCase)) err = Ae5kBJQ(AeVZBk); else if (AeKVbg.Equals(aeCore.g[483], System.StringComparison.OrdinalIgnoreCase)) err = Ae3x5bG9q(AeVZBk); else if (AeKVbg.Equals(aeCore.g[484], System.StringComparison.OrdinalIgnoreCase)) err = AexX2yY(AeVZBk); else if (AeKVbg.Equals(aeCore.g[485], System.StringComparison.OrdinalIgnoreCase)) err = Ae7k4b6jX(AeVZBk); else if (AeKVbg.Equals(aeCore.g[486], System.StringComparison.OrdinalIgnoreCase)) err = AeXX6y1w(AeVZBk); else if (AeKVbg.Equals(aeCore.g[487], System.StringComparison.OrdinalIgnoreCase)) err = Ae1xG1wZ(AeVZBk); else if (AeKVbg.Equals(aeCore.g[488], System.StringComparison.OrdinalIgnoreCase)) err = await AejWB1v(AeVZBk, cts); else if (AeKVbg.Equals(aeCore.g[489], System.StringComparison.OrdinalIgnoreCase)) err = await Ae1jqzy(AeVZBk,  cts); else if (AeKVbg.Equals(aeCore.g[490], System.StringComparison.OrdinalIgnoreCase)) err = await AeGz4x(AeVZBk, cts); else err = aeCore.g[491];
                // Within this group, a cancel after a clean result becomes g[47]. The g[455] to
                // g[461] branches above do not recheck; AeqZJ0w does that after this method
                // returns.
                if (cts.IsCancellationRequested && string.IsNullOrEmpty(err)) err = aeCore.g[47];
            } else err = aeCore.g[492];
            // Only success logs the current table's Ae2xw3gb and column count, which needs
            // "ᴁ Current Table" to exist.
            if (string.IsNullOrEmpty(err)) {
                aeTable Ae2kvV8b = Ae7xW7w0w["ᴁ Current Table"];
                aeCore.AekvXk.AejkKZ(aeCore.g[493] + Ae2kvV8b.Ae2xw3gb.ToString() + "/" + Ae2kvV8b.Aejk8zw.Count.ToString());
            }
            return err;
        }
        /// <summary>
        /// Synchronous counterpart used by AeqZJg. It logs the command with g[494], cuts the
        /// command word the same way as Aeq0b1jQ and accepts only six words. Here g[456] goes to
        /// AexgyB, not AeJbY7j, and handlers get false as their flag. Anything else gives g[492],
        /// and no table summary is logged on success.
        /// </summary>
        private string Ae4qbjj(string AeVZBk) {
            AekvXk.AejkKZ(aeCore.g[494] + AeVZBk);
            string a = null;
            string b = AeVZBk;
            if (b.Contains('.')) b = b.Substring(0, b.IndexOf('.'));
            if (b.Contains(',')) b = b.Substring(0, b.IndexOf(','));
            if (b.Contains(' ')) b = b.Substring(0, b.IndexOf(' '));
            if (!string.IsNullOrEmpty(AekvXk.Aej8kQB)) {
                a = AekvXk.Aej8kQB;
            } else {
                if (b.Equals(aeCore.g[456], System.StringComparison.OrdinalIgnoreCase)) a = AexgyB(AeVZBk); else if (b.Equals(aeCore.g[457], System.StringComparison.OrdinalIgnoreCase)) a = Aekxzv(AeVZBk, false); else if (b.Equals(aeCore.g[455], System.StringComparison.OrdinalIgnoreCase)) a = Ae8kBJ6z(AeVZBk, false); else if (b.Equals(aeCore.g[458], System.StringComparison.OrdinalIgnoreCase)) a = Aek2gZ5q(AeVZBk, false); else if (b.Equals(aeCore.g[459], System.StringComparison.OrdinalIgnoreCase)) a = AeV1qVj(AeVZBk, false); else if (b.Equals(aeCore.g[460], System.StringComparison.OrdinalIgnoreCase)) a = AeJq5zW(AeVZBk, false); else a = aeCore.g[492];
            }
            return a;
        }

        /// <summary>
        /// Second-stage dispatcher for words outside the accepted set. It logs the raw text with
        /// g[456], passes it through aeCore.Aeqt2b3 into Ae2kY4 and then aeCore.Aes3 into Ae3w4,
        /// and cuts the command word from Ae3w4. Nine words are handled in either mode and the rest
        /// only when Aev2j7jq is true. A final group builds a prompt and awaits Ae5qVyx. Anything
        /// unmatched returns g[452] plus the untransformed Aej2jYQ.
        /// </summary>
        private async System.Threading.Tasks.Task<string> Ae0g9xW(bool Aev2j7jq, string Aej2jYQ, System.Threading.CancellationTokenSource cts) {
            if (cts.IsCancellationRequested) return null;
            aeCore.AekvXk.Aequ4jz(aeCore.g[456] + Aej2jYQ);
            string Ae2kY4 = aeCore.Aeqt2b3(Aej2jYQ);
            string Ae3w4 = aeCore.Aes3(Ae2kY4);
            string err = null;
            string AeKVbg = Ae3w4;
            if (AeKVbg.Contains('.')) AeKVbg = AeKVbg.Substring(0, AeKVbg.IndexOf('.'));
            if (AeKVbg.Contains(',')) AeKVbg = AeKVbg.Substring(0, AeKVbg.IndexOf(','));
            if (AeKVbg.Contains(' ')) AeKVbg = AeKVbg.Substring(0, AeKVbg.IndexOf(' '));
            if (!string.IsNullOrEmpty(AekvXk.Aej8kQB)) {
                err = AekvXk.Aej8kQB;
            } else if (AeKVbg.Equals(aeCore.g[97], System.StringComparison.OrdinalIgnoreCase)) {
                // The g[97] handler is given Ae2kY4, the text before aeCore.Aes3, rather than
                // Ae3w4. Only AeQ4jV for g[261] also receives Ae2kY4, alongside Ae3w4.
                err = await AeGV9xZ(Ae2kY4, cts);
                if (cts.IsCancellationRequested && string.IsNullOrEmpty(err)) err = aeCore.g[47];
            } else if (AeKVbg.Equals(aeCore.g[80], System.StringComparison.OrdinalIgnoreCase)) {
                // These branches pass false as the handler flag, whereas the g[65] branch below
                // calls AeV1qVj with true.
                err = AeVZ7y(Ae3w4, false);
            } else if (AeKVbg.Equals(aeCore.g[88], System.StringComparison.OrdinalIgnoreCase)) {
                err = await AeJbY7j(Ae3w4, false, cts);
            } else if (AeKVbg.Equals(aeCore.g[90], System.StringComparison.OrdinalIgnoreCase)) {
                err = Aekxzv(Ae3w4, false);
            } else if (AeKVbg.Equals(aeCore.g[91], System.StringComparison.OrdinalIgnoreCase)) {
                err = Aek2gZ5q(Ae3w4, false);
            } else if (AeKVbg.Equals(aeCore.g[96], System.StringComparison.OrdinalIgnoreCase)) {
                err = AeV1qVj(Ae3w4, false);
            } else if (AeKVbg.Equals(aeCore.g[98], System.StringComparison.OrdinalIgnoreCase)) {
                err = AeJq5zW(Ae3w4, false);
            } else if (AeKVbg.Equals(aeCore.g[103], System.StringComparison.OrdinalIgnoreCase)) {
                err = await Ae7qzjK(Aev2j7jq,  cts);
            } else if (AeKVbg.Equals(aeCore.g[129], System.StringComparison.OrdinalIgnoreCase)) {
                err = await AeQQ2v8j(Aev2j7jq,  cts);
                if (cts.IsCancellationRequested && string.IsNullOrEmpty(err)) err = aeCore.g[47];
            } else if (Aev2j7jq && AeKVbg.Equals(aeCore.g[84], System.StringComparison.OrdinalIgnoreCase)) {
                err = await Ae2jW3b9x(Ae3w4, cts);
            } else if (Aev2j7jq && AeKVbg.Equals(aeCore.g[85], System.StringComparison.OrdinalIgnoreCase)) {
                err = await AeJjWJ(Ae3w4, cts);
            } else if (Aev2j7jq && AeKVbg.Equals(aeCore.g[86], System.StringComparison.OrdinalIgnoreCase)) {
                err = await Ae3jbY6k(Ae3w4, cts);
            } else if (Aev2j7jq && AeKVbg.Equals(aeCore.g[87], System.StringComparison.OrdinalIgnoreCase)) {
                // g[87] sets err to null and does nothing else.
                err = null;
            } else if (Aev2j7jq && AeKVbg.Equals(aeCore.g[95], System.StringComparison.OrdinalIgnoreCase)) {
                err = await AeJB7yV(Ae3w4, cts);
            } else if (Aev2j7jq && AeKVbg.Equals(aeCore.g[99], System.StringComparison.OrdinalIgnoreCase)) {
                err = AexG1yy(Ae3w4);
            } else if (Aev2j7jq && AeKVbg.Equals(aeCore.g[102], System.StringComparison.OrdinalIgnoreCase)) {
                err = AeXqZz(Ae3w4);
            } else if (Aev2j7jq && AeKVbg.Equals(aeCore.g[104], System.StringComparison.OrdinalIgnoreCase)) {
                err = Aexgyw(Ae3w4);
            } else if (Aev2j7jq && AeKVbg.Equals(aeCore.g[110], System.StringComparison.OrdinalIgnoreCase)) {
                err = Aekb7qg(Ae3w4);
            } else if (Aev2j7jq && AeKVbg.Equals(aeCore.g[123], System.StringComparison.OrdinalIgnoreCase)) {
                err = Ae7kWG3w(Ae3w4);
            } else if (Aev2j7jq && AeKVbg.Equals(aeCore.g[111], System.StringComparison.OrdinalIgnoreCase)) {
                err = await Aej2w6b7k(Ae3w4, cts);
            } else if (Aev2j7jq && AeKVbg.Equals(aeCore.g[112], System.StringComparison.OrdinalIgnoreCase)) {
                err = await Ae1xQZq(Ae3w4, cts);
            } else if (Aev2j7jq && AeKVbg.Equals(aeCore.g[119], System.StringComparison.OrdinalIgnoreCase)) {
                err = AeKgZ2z(Ae3w4);
            } else if (Aev2j7jq && AeKVbg.Equals(aeCore.g[117], System.StringComparison.OrdinalIgnoreCase)) {
                err = await Aeqx1zV(Ae3w4, cts);
            } else if (Aev2j7jq && AeKVbg.Equals(aeCore.g[120], System.StringComparison.OrdinalIgnoreCase)) {
                err = await Ae7qY9wX(Ae3w4, cts);
            } else if (Aev2j7jq && AeKVbg.Equals(aeCore.g[114], System.StringComparison.OrdinalIgnoreCase)) {
                err = await AeQBq3x(Ae3w4, cts);
            } else if (Aev2j7jq && AeKVbg.Equals(aeCore.g[128], System.StringComparison.OrdinalIgnoreCase)) {
                err = await AeQ4qVQ(Ae3w4, cts);
            } else if (Aev2j7jq && AeKVbg.Equals(aeCore.g[130], System.StringComparison.OrdinalIgnoreCase)) {
                err = await AeQbqk(Ae3w4, cts);
            } else if (Aev2j7jq && AeKVbg.Equals(aeCore.g[139], System.StringComparison.OrdinalIgnoreCase)) {
                err = await Aeq4kkq(Ae3w4, cts);
            } else if (Aev2j7jq && AeKVbg.Equals(aeCore.g[140], System.StringComparison.OrdinalIgnoreCase)) {
                err = Ae5kBJQ(Ae3w4);
            } else if (Aev2j7jq && AeKVbg.Equals(aeCore.g[141], System.StringComparison.OrdinalIgnoreCase)) {
                err = Ae3x5bG9q(Ae3w4);
            } else if (Aev2j7jq && AeKVbg.Equals(aeCore.g[224], System.StringComparison.OrdinalIgnoreCase)) {
                err = await Ae1jqzy(Ae3w4, cts);
            } else if (Aev2j7jq && AeKVbg.Equals(aeCore.g[260], System.StringComparison.OrdinalIgnoreCase)) {
                err = await AeGz4x(Ae3w4, cts);
            } else if (Aev2j7jq && AeKVbg.Equals(aeCore.g[147], System.StringComparison.OrdinalIgnoreCase)) {
                err = AexX2yY(Ae3w4);
            } else if (Aev2j7jq && AeKVbg.Equals(aeCore.g[65], System.StringComparison.OrdinalIgnoreCase)) {
                err = AeV1qVj(Ae3w4, true);
            } else if (Aev2j7jq && AeKVbg.Equals(aeCore.g[17], System.StringComparison.OrdinalIgnoreCase)) {
                err = Ae7k4b6jX(Ae3w4);
            } else if (Aev2j7jq && AeKVbg.Equals(aeCore.g[157], System.StringComparison.OrdinalIgnoreCase)) {
                err = AeXX6y1w(Ae3w4);
            } else if (Aev2j7jq && AeKVbg.Equals(aeCore.g[13], System.StringComparison.OrdinalIgnoreCase)) {
                err = Ae1xG1wZ(Ae3w4);
            } else if (Aev2j7jq && AeKVbg.Equals(aeCore.g[159], System.StringComparison.OrdinalIgnoreCase)) {
                err = await AejWB1v(Ae3w4, cts);
            } else if (Aev2j7jq && AeKVbg.Equals(aeCore.g[261], System.StringComparison.OrdinalIgnoreCase)) {
                err = AeQ4jV(Ae3w4, Ae2kY4);
            } else if (Aev2j7jq && AeKVbg.Equals(aeCore.g[156], System.StringComparison.OrdinalIgnoreCase)) {
                err = await AeJbBN(Ae3w4, cts);
            } else if (Aev2j7jq && (AeKVbg.Equals(aeCore.g[24], System.StringComparison.OrdinalIgnoreCase) || AeKVbg.Equals(aeCore.g[25], System.StringComparison.OrdinalIgnoreCase) || AeKVbg.Equals(aeCore.g[26], System.StringComparison.OrdinalIgnoreCase) || AeKVbg.Equals(aeCore.g[27], System.StringComparison.OrdinalIgnoreCase) || AeKVbg.Equals(aeCore.g[28], System.StringComparison.OrdinalIgnoreCase) || AeKVbg.Equals(aeCore.g[29], System.StringComparison.OrdinalIgnoreCase) || AeKVbg.Equals(aeCore.g[30], System.StringComparison.OrdinalIgnoreCase) || AeKVbg.Equals(aeCore.g[31], System.StringComparison.OrdinalIgnoreCase) || AeKVbg.Equals(aeCore.g[32], System.StringComparison.OrdinalIgnoreCase) || AeKVbg.Equals(aeCore.g[33], System.StringComparison.OrdinalIgnoreCase) || AeKVbg.Equals(aeCore.g[38], System.StringComparison.OrdinalIgnoreCase) || AeKVbg.Equals(aeCore.g[39], System.StringComparison.OrdinalIgnoreCase) || AeKVbg.Equals(aeCore.g[41], System.StringComparison.OrdinalIgnoreCase) || AeKVbg.Equals(aeCore.g[42], System.StringComparison.OrdinalIgnoreCase) || AeKVbg.Equals(aeCore.g[46], System.StringComparison.OrdinalIgnoreCase) || AeKVbg.Equals(aeCore.g[47], System.StringComparison.OrdinalIgnoreCase) || AeKVbg.Equals(aeCore.g[48], System.StringComparison.OrdinalIgnoreCase) || AeKVbg.Equals(aeCore.g[49], System.StringComparison.OrdinalIgnoreCase) || AeKVbg.Equals(aeCore.g[50], System.StringComparison.OrdinalIgnoreCase) || AeKVbg.Equals(aeCore.g[51], System.StringComparison.OrdinalIgnoreCase) || AeKVbg.Equals(aeCore.g[52], System.StringComparison.OrdinalIgnoreCase) || AeKVbg.Equals(aeCore.g[53], System.StringComparison.OrdinalIgnoreCase) || AeKVbg.Equals(aeCore.g[55], System.StringComparison.OrdinalIgnoreCase) || AeKVbg.Equals(aeCore.g[56], System.StringComparison.OrdinalIgnoreCase) || AeKVbg.Equals(aeCore.g[57], System.StringComparison.OrdinalIgnoreCase) || AeKVbg.Equals(aeCore.g[60], System.StringComparison.OrdinalIgnoreCase) || AeKVbg.Equals(aeCore.g[61], System.StringComparison.OrdinalIgnoreCase) || AeKVbg.Equals(aeCore.g[63], System.StringComparison.OrdinalIgnoreCase) || AeKVbg.Equals(aeCore.g[64], System.StringComparison.OrdinalIgnoreCase) || AeKVbg.Equals(aeCore.g[77], System.StringComparison.OrdinalIgnoreCase) || AeKVbg.Equals(aeCore.g[79], System.StringComparison.OrdinalIgnoreCase) || AeKVbg.Equals(aeCore.g[93], System.StringComparison.OrdinalIgnoreCase) || AeKVbg.Equals(aeCore.g[94], System.StringComparison.OrdinalIgnoreCase) || AeKVbg.Equals(aeCore.g[182], System.StringComparison.OrdinalIgnoreCase) || AeKVbg.Equals(aeCore.g[183], System.StringComparison.OrdinalIgnoreCase) || AeKVbg.Equals(aeCore.g[184], System.StringComparison.OrdinalIgnoreCase) || AeKVbg.Equals(aeCore.g[100], System.StringComparison.OrdinalIgnoreCase) || AeKVbg.Equals(aeCore.g[101], System.StringComparison.OrdinalIgnoreCase))) {
                string AeQrj6 = null;
                // Each branch builds AeQrj6 from a g prefix, Ae3w4 and '?', then awaits Ae5qVyx
                // with it and two sizes. g[100], g[101] and g[25] to g[33] pass null as the second
                // argument; every other branch passes AeKVbg.
                if (Aev2j7jq && AeKVbg.Equals(aeCore.g[100], System.StringComparison.OrdinalIgnoreCase)) { 
                    AeQrj6 = aeCore.g[457] + Ae3w4 + "?";
                    err = await Ae5qVyx(AeQrj6, null, 700d, 800d,  cts);
                    if (cts.IsCancellationRequested && string.IsNullOrEmpty(err)) err = aeCore.g[47];
                } else if (Aev2j7jq && AeKVbg.Equals(aeCore.g[101], System.StringComparison.OrdinalIgnoreCase)) {
                    AeQrj6 = aeCore.g[458] + Ae3w4 + "?";
                    err = await Ae5qVyx(AeQrj6, null, 700d, 800d,  cts);
                    if (cts.IsCancellationRequested && string.IsNullOrEmpty(err)) err = aeCore.g[47];
                } else if (Aev2j7jq && AeKVbg.Equals(aeCore.g[24], System.StringComparison.OrdinalIgnoreCase)) {
                    AeQrj6 = aeCore.g[462] + Ae3w4 + "?";
                    // Among g[24] to g[33], only g[24] passes AeKVbg to Ae5qVyx.
                    err = await Ae5qVyx(AeQrj6, AeKVbg, 700d, 800d,  cts);
                    if (cts.IsCancellationRequested && string.IsNullOrEmpty(err)) err = aeCore.g[47];
                } else if (Aev2j7jq && AeKVbg.Equals(aeCore.g[25], System.StringComparison.OrdinalIgnoreCase)) {
                    AeQrj6 = aeCore.g[463] + Ae3w4 + "?";
                    err = await Ae5qVyx(AeQrj6, null, 700d, 800d,  cts);
                    if (cts.IsCancellationRequested && string.IsNullOrEmpty(err)) err = aeCore.g[47];
                } else if (Aev2j7jq && AeKVbg.Equals(aeCore.g[26], System.StringComparison.OrdinalIgnoreCase)) {
                    AeQrj6 = aeCore.g[464] + Ae3w4 + "?";
                    err = await Ae5qVyx(AeQrj6, null, 700d, 800d,  cts);
                    if (cts.IsCancellationRequested && string.IsNullOrEmpty(err)) err = aeCore.g[47];
                } else if (Aev2j7jq && AeKVbg.Equals(aeCore.g[27], System.StringComparison.OrdinalIgnoreCase)) {
                    AeQrj6 = aeCore.g[465] + Ae3w4 + "?";
                    err = await Ae5qVyx(AeQrj6, null, 700d, 800d,  cts);
                    if (cts.IsCancellationRequested && string.IsNullOrEmpty(err)) err = aeCore.g[47];
                } else if (Aev2j7jq && AeKVbg.Equals(aeCore.g[28], System.StringComparison.OrdinalIgnoreCase)) {
                    AeQrj6 = aeCore.g[466] + Ae3w4 + "?";
                    err = await Ae5qVyx(AeQrj6, null, 700d, 800d,  cts);
                    if (cts.IsCancellationRequested && string.IsNullOrEmpty(err)) err = aeCore.g[47];
                } else if (Aev2j7jq && AeKVbg.Equals(aeCore.g[29], System.StringComparison.OrdinalIgnoreCase)) {
                    AeQrj6 = aeCore.g[467] + Ae3w4 + "?";
                    err = await Ae5qVyx(AeQrj6, null, 700d, 800d,  cts);
                    if (cts.IsCancellationRequested && string.IsNullOrEmpty(err)) err = aeCore.g[47];
                } else if (Aev2j7jq && AeKVbg.Equals(aeCore.g[30], System.StringComparison.OrdinalIgnoreCase)) {
                    AeQrj6 = aeCore.g[468] + Ae3w4 + "?";
                    err = await Ae5qVyx(AeQrj6, null, 700d, 800d,  cts);
                    if (cts.IsCancellationRequested && string.IsNullOrEmpty(err)) err = aeCore.g[47];
                } else if (Aev2j7jq && AeKVbg.Equals(aeCore.g[31], System.StringComparison.OrdinalIgnoreCase)) {
                    AeQrj6 = aeCore.g[469] + Ae3w4 + "?";
                    err = await Ae5qVyx(AeQrj6, null, 700d, 800d,  cts);
                    if (cts.IsCancellationRequested && string.IsNullOrEmpty(err)) err = aeCore.g[47];
                } else if (Aev2j7jq && AeKVbg.Equals(aeCore.g[32], System.StringComparison.OrdinalIgnoreCase)) {
                    AeQrj6 = aeCore.g[470] + Ae3w4 + "?";
                    err = await Ae5qVyx(AeQrj6, null, 700d, 800d,  cts);
                    if (cts.IsCancellationRequested && string.IsNullOrEmpty(err)) err = aeCore.g[47];
                } else if (Aev2j7jq && AeKVbg.Equals(aeCore.g[33], System.StringComparison.OrdinalIgnoreCase)) {
                    AeQrj6 = aeCore.g[471] + Ae3w4 + "?";
                    err = await Ae5qVyx(AeQrj6, null, 700d, 800d,  cts);
                    if (cts.IsCancellationRequested && string.IsNullOrEmpty(err)) err = aeCore.g[47];
                } else if (Aev2j7jq && AeKVbg.Equals(aeCore.g[38], System.StringComparison.OrdinalIgnoreCase)) {
                    AeQrj6 = aeCore.g[472] + Ae3w4 + "?";
                    err = await Ae5qVyx(AeQrj6, AeKVbg, 700d, 800d,  cts);
                    if (cts.IsCancellationRequested && string.IsNullOrEmpty(err)) err = aeCore.g[47];
                } else if (Aev2j7jq && AeKVbg.Equals(aeCore.g[39], System.StringComparison.OrdinalIgnoreCase)) {
                    AeQrj6 = aeCore.g[473] + Ae3w4 + "?";
                    err = await Ae5qVyx(AeQrj6, AeKVbg, 700d, 800d,  cts);
                    if (cts.IsCancellationRequested && string.IsNullOrEmpty(err)) err = aeCore.g[47];
                } else if (Aev2j7jq && AeKVbg.Equals(aeCore.g[41], System.StringComparison.OrdinalIgnoreCase)) {
                    AeQrj6 = aeCore.g[474] + Ae3w4 + "?";
                    err = await Ae5qVyx(AeQrj6, AeKVbg, 700d, 800d,  cts);
                    if (cts.IsCancellationRequested && string.IsNullOrEmpty(err)) err = aeCore.g[47];
                } else if (Aev2j7jq && AeKVbg.Equals(aeCore.g[42], System.StringComparison.OrdinalIgnoreCase)) {
                    AeQrj6 = aeCore.g[475] + Ae3w4 + "?";
                    err = await Ae5qVyx(AeQrj6, AeKVbg, 700d, 800d,  cts);
                    if (cts.IsCancellationRequested && string.IsNullOrEmpty(err)) err = aeCore.g[47];
                } else if (Aev2j7jq && AeKVbg.Equals(aeCore.g[46], System.StringComparison.OrdinalIgnoreCase)) {

                    // g[46], g[48], g[50] and g[53] all build their prompt from g[476]. g[47] and
                    // g[52] share g[477], and g[49] and g[51] share g[478].
                    AeQrj6 = aeCore.g[476] + Ae3w4 + "?";
                    err = await Ae5qVyx(AeQrj6, AeKVbg, 700d, 800d,  cts);
                    if (cts.IsCancellationRequested && string.IsNullOrEmpty(err)) err = aeCore.g[47];
                } else if (Aev2j7jq && AeKVbg.Equals(aeCore.g[47], System.StringComparison.OrdinalIgnoreCase)) {

                    AeQrj6 = aeCore.g[477] + Ae3w4 + "?";
                    err = await Ae5qVyx(AeQrj6, AeKVbg, 700d, 800d,  cts);
                    if (cts.IsCancellationRequested && string.IsNullOrEmpty(err)) err = aeCore.g[47];
                } else if (Aev2j7jq && AeKVbg.Equals(aeCore.g[48], System.StringComparison.OrdinalIgnoreCase)) {
                    AeQrj6 = aeCore.g[476] + Ae3w4 + "?";
                    err = await Ae5qVyx(AeQrj6, AeKVbg, 700d, 800d,  cts);
                    if (cts.IsCancellationRequested && string.IsNullOrEmpty(err)) err = aeCore.g[47];
                } else if (Aev2j7jq && AeKVbg.Equals(aeCore.g[49], System.StringComparison.OrdinalIgnoreCase)) {
                    AeQrj6 = aeCore.g[478] + Ae3w4 + "?";
                    err = await Ae5qVyx(AeQrj6, AeKVbg, 700d, 800d,  cts);
                    if (cts.IsCancellationRequested && string.IsNullOrEmpty(err)) err = aeCore.g[47];
                } else if (Aev2j7jq && AeKVbg.Equals(aeCore.g[50], System.StringComparison.OrdinalIgnoreCase)) {
                    AeQrj6 = aeCore.g[476] + Ae3w4 + "?";
                    err = await Ae5qVyx(AeQrj6, AeKVbg, 700d, 800d,  cts);
                    if (cts.IsCancellationRequested && string.IsNullOrEmpty(err)) err = aeCore.g[47];
                } else if (Aev2j7jq && AeKVbg.Equals(aeCore.g[51], System.StringComparison.OrdinalIgnoreCase)) {
                    AeQrj6 = aeCore.g[478] + Ae3w4 + "?";
                    err = await Ae5qVyx(AeQrj6, AeKVbg, 700d, 800d,  cts);
                    if (cts.IsCancellationRequested && string.IsNullOrEmpty(err)) err = aeCore.g[47];
                } else if (Aev2j7jq && AeKVbg.Equals(aeCore.g[52], System.StringComparison.OrdinalIgnoreCase)) {
                    AeQrj6 = aeCore.g[477] + Ae3w4 + "?";
                    err = await Ae5qVyx(AeQrj6, AeKVbg, 700d, 800d,  cts);
                    if (cts.IsCancellationRequested && string.IsNullOrEmpty(err)) err = aeCore.g[47];
                } else if (Aev2j7jq && AeKVbg.Equals(aeCore.g[53], System.StringComparison.OrdinalIgnoreCase)) {
                    AeQrj6 = aeCore.g[476] + Ae3w4 + "?";
                    err = await Ae5qVyx(AeQrj6, AeKVbg, 700d, 800d,  cts);
                    if (cts.IsCancellationRequested && string.IsNullOrEmpty(err)) err = aeCore.g[47];
                } else if (Aev2j7jq && AeKVbg.Equals(aeCore.g[55], System.StringComparison.OrdinalIgnoreCase)) {
                    AeQrj6 = aeCore.g[479] + Ae3w4 + "?";
                    err = await Ae5qVyx(AeQrj6, AeKVbg, 700d, 800d,  cts);
                    if (cts.IsCancellationRequested && string.IsNullOrEmpty(err)) err = aeCore.g[47];
                } else if (Aev2j7jq && AeKVbg.Equals(aeCore.g[56], System.StringComparison.OrdinalIgnoreCase)) {
                    AeQrj6 = aeCore.g[480] + Ae3w4 + "?";
                    err = await Ae5qVyx(AeQrj6, AeKVbg, 700d, 800d,  cts);
                    if (cts.IsCancellationRequested && string.IsNullOrEmpty(err)) err = aeCore.g[47];
                } else if (Aev2j7jq && AeKVbg.Equals(aeCore.g[57], System.StringComparison.OrdinalIgnoreCase)) {
                    AeQrj6 = aeCore.g[481] + Ae3w4 + "?";
                    // Sizes are 700 by 800 except for g[57] at 1200 by 800, g[77] and g[79] at 800
                    // by 800, and g[94] and g[182] at 1200 by 700.
                    err = await Ae5qVyx(AeQrj6, AeKVbg, 1200d, 800d,  cts);
                    if (cts.IsCancellationRequested && string.IsNullOrEmpty(err)) err = aeCore.g[47];
                } else if (Aev2j7jq && AeKVbg.Equals(aeCore.g[60], System.StringComparison.OrdinalIgnoreCase)) {
                    AeQrj6 = aeCore.g[482] + Ae3w4 + "?";
                    err = await Ae5qVyx(AeQrj6, AeKVbg, 700d, 800d,  cts);
                    if (cts.IsCancellationRequested && string.IsNullOrEmpty(err)) err = aeCore.g[47];
                } else if (Aev2j7jq && AeKVbg.Equals(aeCore.g[61], System.StringComparison.OrdinalIgnoreCase)) {
                    AeQrj6 = aeCore.g[483] + Ae3w4 + "?";
                    err = await Ae5qVyx(AeQrj6, AeKVbg, 700d, 800d,  cts);
                    if (cts.IsCancellationRequested && string.IsNullOrEmpty(err)) err = aeCore.g[47];
                } else if (Aev2j7jq && AeKVbg.Equals(aeCore.g[63], System.StringComparison.OrdinalIgnoreCase)) {
                    AeQrj6 = aeCore.g[484] + Ae3w4 + "?";
                    err = await Ae5qVyx(AeQrj6, AeKVbg, 700d, 800d,  cts);
                    if (cts.IsCancellationRequested && string.IsNullOrEmpty(err)) err = aeCore.g[47];
                } else if (Aev2j7jq && AeKVbg.Equals(aeCore.g[64], System.StringComparison.OrdinalIgnoreCase)) {
                    AeQrj6 = aeCore.g[485] + Ae3w4 + "?";
                    err = await Ae5qVyx(AeQrj6, AeKVbg, 700d, 800d,  cts);
                    if (cts.IsCancellationRequested && string.IsNullOrEmpty(err)) err = aeCore.g[47];
                } else if (Aev2j7jq && AeKVbg.Equals(aeCore.g[77], System.StringComparison.OrdinalIgnoreCase)) {
                    AeQrj6 = aeCore.g[486] + Ae3w4 + "?";
                    err = await Ae5qVyx(AeQrj6, AeKVbg, 800d, 800d,  cts);
                    if (cts.IsCancellationRequested && string.IsNullOrEmpty(err)) err = aeCore.g[47];
                } else if (Aev2j7jq && AeKVbg.Equals(aeCore.g[79], System.StringComparison.OrdinalIgnoreCase)) {
                    AeQrj6 = aeCore.g[487] + Ae3w4 + "?";
                    err = await Ae5qVyx(AeQrj6, AeKVbg, 800d, 800d,  cts);
                    if (cts.IsCancellationRequested && string.IsNullOrEmpty(err)) err = aeCore.g[47];
                } else if (Aev2j7jq && AeKVbg.Equals(aeCore.g[93], System.StringComparison.OrdinalIgnoreCase)) {
                    AeQrj6 = aeCore.g[488] + Ae3w4 + "?";
                    err = await Ae5qVyx(AeQrj6, AeKVbg, 700d, 800d,  cts);
                    if (cts.IsCancellationRequested && string.IsNullOrEmpty(err)) err = aeCore.g[47];
                } else if (Aev2j7jq && AeKVbg.Equals(aeCore.g[94], System.StringComparison.OrdinalIgnoreCase)) {
                    AeQrj6 = aeCore.g[489] + Ae3w4 + "?";
                    err = await Ae5qVyx(AeQrj6, AeKVbg, 1200d, 700d,  cts);
                    if (cts.IsCancellationRequested && string.IsNullOrEmpty(err)) err = aeCore.g[47];
                } else if (Aev2j7jq && AeKVbg.Equals(aeCore.g[182], System.StringComparison.OrdinalIgnoreCase)) {
                    AeQrj6 = aeCore.g[490] + Ae3w4 + "?";
                    err = await Ae5qVyx(AeQrj6, AeKVbg, 1200d, 700d,  cts);
                    if (cts.IsCancellationRequested && string.IsNullOrEmpty(err)) err = aeCore.g[47];
                } else if (Aev2j7jq && AeKVbg.Equals(aeCore.g[183], System.StringComparison.OrdinalIgnoreCase)) {
                    AeQrj6 = aeCore.g[491] + Ae3w4 + "?";
                    err = await Ae5qVyx(AeQrj6, AeKVbg, 700d, 800d,  cts);
                    if (cts.IsCancellationRequested && string.IsNullOrEmpty(err)) err = aeCore.g[47];
                } else if (Aev2j7jq && AeKVbg.Equals(aeCore.g[184], System.StringComparison.OrdinalIgnoreCase)) {
                    AeQrj6 = aeCore.g[492] + Ae3w4 + "?";
                    err = await Ae5qVyx(AeQrj6, AeKVbg, 700d, 800d,  cts);
                    if (cts.IsCancellationRequested && string.IsNullOrEmpty(err)) err = aeCore.g[47];
                }
            } else {
                // The error carries the original text Aej2jYQ, not the transformed Ae3w4.
                err = aeCore.g[452] + Aej2jYQ;
            }
            // Success is logged here through Aejkg8, while Aeq0b1jQ uses AejkKZ. The lookup needs
            // "ᴁ Current Table" to exist in Ae7xW7w0w.
            if (string.IsNullOrEmpty(err)) {
                aeTable Ae2kvV8b = Ae7xW7w0w["ᴁ Current Table"];
                aeCore.AekvXk.Aejkg8(aeCore.g[493] + Ae2kvV8b.Ae2xw3gb.ToString() + "/" + Ae2kvV8b.Aejk8zw.Count.ToString());
            }
            return err;
        }
    }
}
