/*
 * Forwards session work from the command engine to its workbook handle AeJkqJ and to the UI host
 * held in aeCore.Ae3xvwg, returning null, false or an empty value when either is missing. Most UI
 * calls run directly on the UI thread and otherwise use MainThread.BeginInvokeOnMainThread, which
 * queues the call without waiting for it. Ae7qkx drains the pending batch Ae0jBQ1z through
 * PageBridge.AeZ4xKt on the main thread and clears the batch. Around each bridge call it lowers
 * the AeRyvr flag and raises it again afterwards, and it waits for the host's JavaScript
 * continuation before making a second bridge call. The batch, the AeRyvr flag and the static
 * fields of aeCore are shared by these methods.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.Controls;

namespace PririTia
{
    public partial class CommandEngine
    {
        /// <summary>
        /// Returns null without touching the workbook if cancellation was already requested or no
        /// handle exists; otherwise the handle's Aey6gB result is passed through.
        /// </summary>
        public async Task<string> Ae9qJy0q(string AeK9v5y8b, CancellationTokenSource cts)
        {
            if(cts.IsCancellationRequested) return null;
            if(AeJkqJ == null)
            {
                return await Task.FromResult<string>(null);
            }
            return await AeJkqJ.Aey6gB(AeK9v5y8b, cts);
        }
        /// <summary>
        /// Same as the single-argument overload, but forwards the extra AeXByK string to the
        /// matching Aey6gB overload.
        /// </summary>
        public async Task<string> Ae9qJy0q(string AeK9v5y8b, string AeXByK, CancellationTokenSource cts)
        {
            if(cts.IsCancellationRequested) return null;
            if(AeJkqJ == null)
            {
                return await Task.FromResult<string>(null);
            }
            return await AeJkqJ.Aey6gB(AeK9v5y8b, AeXByK, cts);
        }
        internal aeCore AekvXk = null;
        internal string Ae1jZXg = null;
        internal StoredQuery AeJ3j8x6x = new StoredQuery();
        internal string Ae7q8wgj = null;
        /// <summary>
        /// Pending batch of rows handed to PageBridge.AeZ4xKt by AejX and Ae7qkx, both of which
        /// clear it after the call so the same rows are not sent twice.
        /// </summary>
        internal List<List<string>> Ae0jBQ1z = new List<List<string>>();
        internal int Ae8bb5y = -1;
        internal string AeqWG3x = null;
        /// <summary>
        /// When true, Ae7qkx skips the bridge entirely and reports success.
        /// </summary>
        internal bool Aexw6g1y = false;
        private DateTime Aej8zKJ = DateTime.Now;
        internal Dictionary<string, aeTable> Ae7xW7w0w { get; set; } = new Dictionary<string, aeTable>();
        private List<string> AeQ6xjV = new List<string> { aeCore.g[456], aeCore.g[455], aeCore.g[457], aeCore.g[458], aeCore.g[459], aeCore.g[460], aeCore.g[454], aeCore.g[461] };
        /// <summary>
        /// Contains every entry of AeQ6xjV plus further entries of aeCore.g.
        /// </summary>
        private List<string> Ae7q6x8jK = new List<string> { aeCore.g[462], aeCore.g[461], aeCore.g[456], aeCore.g[463], aeCore.g[464], aeCore.g[465], aeCore.g[466], aeCore.g[467], aeCore.g[468], aeCore.g[457], aeCore.g[469], aeCore.g[470], aeCore.g[471], aeCore.g[472], aeCore.g[473], aeCore.g[455], aeCore.g[474], aeCore.g[475], aeCore.g[476], aeCore.g[477], aeCore.g[274], aeCore.g[478], aeCore.g[479], aeCore.g[480], aeCore.g[481], aeCore.g[458], aeCore.g[482], aeCore.g[483], aeCore.g[484], aeCore.g[459], aeCore.g[485], aeCore.g[486], aeCore.g[487], aeCore.g[488], aeCore.g[489], aeCore.g[490], aeCore.g[460], aeCore.g[454]};
        public Dictionary<string, object> Ae6jbjG { get; set; } = new Dictionary<string, object>();
        internal RunMode Aexyz7x { get; set; } = RunMode.Interactive;
        public List<string> AejkXJ = new List<string>();
        public List<string> Ae7qqZw = new List<string>();
        /// <summary>
        /// Creates a new WorkbookHandle that receives this engine, then copies its AevqZK into
        /// Ae1jZXg, so the handle must be built before that field is read.
        /// </summary>
        internal CommandEngine(aeCore ae, WorkbookHandle.WorkbookKind Ae0xjY5b, string Ae3k0vK5b, string AevK5z7j)
        {
            AekvXk = ae;
            AeJkqJ = new WorkbookHandle(this, Ae0xjY5b, Ae3k0vK5b, AevK5z7j);
            Ae1jZXg = AeJkqJ.AevqZK;
        }
        /// <summary>
        /// Wraps an existing handle instead of creating one; Ae1jZXg is taken from it the same way.
        /// </summary>
        internal CommandEngine(aeCore ae, WorkbookHandle wb)
        {
            AekvXk = ae;
            AeJkqJ = wb;
            Ae1jZXg = AeJkqJ.AevqZK;
        }
        /// <summary>
        /// After Clear, a non-empty aeCore.Aej8kQB is reported through AejkKZ and returned as is,
        /// and the workbook is not called; otherwise a fixed message is reported and the handle's
        /// AeKZX4g(true, ...) result is returned.
        /// </summary>
        internal async Task<string> AeKZX4g(CancellationTokenSource cts)
        {
            Clear();
            if(!string.IsNullOrEmpty(AekvXk.Aej8kQB)) {
                AekvXk.AejkKZ(AekvXk.Aej8kQB);
                return AekvXk.Aej8kQB;
            } else
            {
                AekvXk.AejkKZ(aeCore.g[413]);
                string err = await AeJkqJ.AeKZX4g(true, cts);
                return err;
            }
        }
        internal async Task AeVv5j(bool value)
        {
            await Task.Yield();
        }
        /// <summary>
        /// Does nothing without a UI host; off the UI thread the update is queued, so the caller
        /// continues before AeQ3q7wJ runs.
        /// </summary>
        internal void AexX5z(string value)
        {
            if(aeCore.Ae3xvwg == null) return;
            if(aeCore.IsOnUiThread) AeQ3q7wJ(value);
            else MainThread.BeginInvokeOnMainThread(() => AeQ3q7wJ(value));
        }
        /// <summary>
        /// Unlike its neighbours, this calls the host directly on whatever thread the caller is on.
        /// </summary>
        internal void Ae8qj3z7x(string value)
        {
            if(aeCore.Ae3xvwg != null) aeCore.Ae3xvwg.Ae8qj3z7x(value);
        }
        private void Aejz2g(bool Ae7k4b8xk)
        {
            if(aeCore.Ae3xvwg == null) return;
            if(aeCore.IsOnUiThread) aeCore.Ae3xvwg.Ae9kkG(Ae7k4b8xk);
            else MainThread.BeginInvokeOnMainThread(() => aeCore.Ae3xvwg.Ae9kkG(Ae7k4b8xk));
        }
        internal void Ae5qJW()
        {
            if(aeCore.Ae3xvwg == null) return;
            if(aeCore.IsOnUiThread) aeCore.Ae3xvwg.AeVxX();
            else MainThread.BeginInvokeOnMainThread(() => aeCore.Ae3xvwg.AeVxX());
        }
        internal void Ae8kBY()
        {
            if(aeCore.Ae3xvwg == null) return;
            if(aeCore.IsOnUiThread) aeCore.Ae3xvwg.Ae6qQbQ();
            else MainThread.BeginInvokeOnMainThread(() => aeCore.Ae3xvwg.Ae6qQbQ());
        }
        /// <summary>
        /// Returns the number of rows the bridge gave back only once the host's continuation task
        /// has finished; ContinueWith runs even if that task faulted or was cancelled. With no rows
        /// or no pending continuation the result is 0.
        /// </summary>
        private async Task<int> AejX()
        {
            List<List<string>> AeVYx2 = await PageBridge.AeZ4xKt(Ae0jBQ1z, this, false);
            Ae0jBQ1z.Clear();
            AeRyvr = true;
            if(AeVYx2.Count > 0)
            {
                if((object)aeCore.Ae3xvwg != null && aeCore.Ae3xvwg._jsResultContinuation != null)
                {
                    return await ((TaskCompletionSource<object>)aeCore.Ae3xvwg._jsResultContinuation).Task.ContinueWith((t) => {
                        return AeVYx2.Count;
                    });
                }
            }
            return 0;
        }
        /// <summary>
        /// A null or empty argument keeps the previous Ae7q8wgj, so the host refresh then uses the
        /// earlier value.
        /// </summary>
        internal void AeY2xK(string AeJ3gyJ)
        {
            if(aeCore.Ae3xvwg == null) return;
            if(!string.IsNullOrEmpty(AeJ3gyJ))
            {
                Ae7q8wgj = AeJ3gyJ;
            }
            if(aeCore.IsOnUiThread) aeCore.Ae3xvwg.Aeq6bVQ();
            else MainThread.BeginInvokeOnMainThread(() => aeCore.Ae3xvwg.Aeq6bVQ());
        }
        internal void Aek()
        {
            if(aeCore.Ae3xvwg == null) return;
            if(aeCore.IsOnUiThread) aeCore.Ae3xvwg.AeyQ();
            else MainThread.BeginInvokeOnMainThread(() => aeCore.Ae3xvwg.AeyQ());
        }
        internal async Task<bool> Ae7qkx(CancellationTokenSource cts)
        {
            if((object)aeCore.Ae3xvwg == null) return false;
            try
            {
                // The batch is only sent while Aexw6g1y is false.
                if(!Aexw6g1y)
                {
                    aeCore.Ae3xvwg.AexJYT_enable = false;
                    AeRyvr = false;
                    aeCore.AeExv8 = "";
                    Exception errException = null;
                    SelectedSheetInfoCall ssiCall = null;
                    List<List<string>> AeVYx2 = null;
                    // The bridge call runs on the main thread; its exception is captured inside
                    // the lambda and rethrown on the calling side so the catch clauses below
                    // handle it.
                    await MainThread.InvokeOnMainThreadAsync(async () => {
                        try {
                            AeVYx2 = await PageBridge.AeZ4xKt(Ae0jBQ1z, this, false);
                        } catch(Exception ex) {
                            errException = ex;
                        }
                    });
                    if(errException != null) throw errException; 
                    Ae0jBQ1z.Clear();
                    // Raised again after the call and the clear.
                    AeRyvr = true;
                    // This branch is taken only if the call returned results; otherwise the
                    // method returns false.
                    if(AeVYx2 != null && AeVYx2.Count > 0)
                    {
                        if(aeCore.Ae3xvwg._jsResultContinuation != null)
                        {
                            await ((TaskCompletionSource<object>)aeCore.Ae3xvwg._jsResultContinuation).Task;
                        }
                        // Cancelling here means any later check of cts sees cancellation; as a
                        // result, an exception from the second bridge call no longer matches the
                        // general catch filter and propagates to the caller instead of being
                        // reported.
                        cts.Cancel();
                        await MainThread.InvokeOnMainThreadAsync(async () => {
                            try {
                                ssiCall = await PageBridge.AeZ4xKt(Ae0jBQ1z, this, false);
                            } catch(Exception ex) {
                                errException = ex;
                            }
                        });
                        if(errException != null) throw errException; 
                        // A non-empty error from the second call is reported, AeBb3k runs with
                        // aeCore.AexXv0P, aeCore.Aex3ez is set and the method returns false.
                        if(!string.IsNullOrEmpty(ssiCall.error) && !string.IsNullOrEmpty(ssiCall.error.ToString()))
                        {
                            AekvXk.AejkKZ(aeCore.g[395]);
                            await AekvXk.AeBb3k(aeCore.AexXv0P, cts.Token);
                            aeCore.Aex3ez = true;
                            return false;
                        }
                    } else
                    {
                        return false;
                    }
                }
                return true;
            }
            catch(OperationCanceledException) when(cts.Token.IsCancellationRequested)
            {
                throw;
            }
            catch(Exception ex) when(!cts.Token.IsCancellationRequested)
            {
                AekvXk.AejkKZ(ex.Message);
                Aekz5ExecErrorFlag = true;
                aeCore.Aex3ez = true;
                Ae0jBQ1z.Clear();
                AeRyvr = true;
                return false;
            }
        }

        /// <summary>
        /// Without a UI host the result is an empty dictionary rather than null.
        /// </summary>
        internal async Task<Dictionary<string, string>> Ae1vx3y(WorkbookHandle.WorkbookKind AeVZ9g5x, string AeK8j4zW, CancellationTokenSource cts)
        {
            if(aeCore.Ae3xvwg != null)
                return await aeCore.Ae3xvwg.Ae1vx3y(AeVZ9g5x, AeK8j4zW, cts);
            return new Dictionary<string, string>();
        }

        internal async Task<bool> Ae7qjZQ(string AeK1qVZ, CancellationTokenSource cts)
        {
            if(aeCore.Ae3xvwg != null)
                return await aeCore.Ae3xvwg.Ae7qjZQ(AeK1qVZ, cts);
            return false;
        }

        internal bool Ae8qG0z2y()
        {
            if(aeCore.Ae3xvwg != null)
            {
                return aeCore.Ae3xvwg.Ae8qG0z2y();
            }

            return false;
        }

        internal bool Aej9xV9y()
        {
            if(aeCore.Ae3xvwg != null)
                return aeCore.Ae3xvwg.Aej9xV9y();

            return false;
        }

        /// <summary>
        /// Stores the caller's list itself, not a copy, so later changes made by the caller show
        /// through Ae7qqZw; always returns true.
        /// </summary>
        public bool AeK7jj(List<string> Ae1kXVz)
        {
            Ae7qqZw = Ae1kXVz;
            return true;
        }

        /// <summary>
        /// Map views by url, apart from the popup window registry aeCore.AeJWzV.
        /// </summary>
        private static readonly Dictionary<string, aeMap> AeJWzW = new Dictionary<string, aeMap>();

        /// <summary>
        /// Returns null at once if the map renderer or its handler is missing. Each url gets one
        /// aeMap, created on first use and kept in the static AeJWzW, so every engine reuses it.
        /// </summary>
        public async Task<List<string>> Ae5qV7m(string url, List<string> Ae1kXVz, double AevXjW, double AejV0b7b, CancellationTokenSource cts)
        {
            if(aeCore.MapRenderer == null) return null;
            if(aeCore.MapRenderer.Handler == null) return null;

            if(!AeJWzW.ContainsKey(url))
            {
                AeJWzW.Add(url,new aeMap(url, aeCore.MapRenderer));
            }
            aeMap map = AeJWzW[url];

            // Setting the minimum and maximum to the same value fixes the renderer to exactly
            // AevXjW by AejV0b7b before the map is resized to match.
            await MainThread.InvokeOnMainThreadAsync(async () => {
                aeCore.MapRenderer.MinimumWidthRequest = AevXjW; 
                aeCore.MapRenderer.MaximumWidthRequest = AevXjW; 
                aeCore.MapRenderer.MinimumHeightRequest = AejV0b7b; 
                aeCore.MapRenderer.MaximumHeightRequest = AejV0b7b;
                await map.Ae6kA1Q(AevXjW, AejV0b7b);
            });
                
            return null;
        }

        /// <summary>
        /// Event handler that expects the sender to be a Window whose Page is a PopupWindow; any
        /// exception, including a failed cast, is swallowed, because an async void method has no
        /// caller to pass it to.
        /// </summary>
        private async void AeJ4j8qG(object Aev5zkk, EventArgs e)
        {
            try {
                PopupWindow AeV8j4b6v = (PopupWindow)((Microsoft.Maui.Controls.Window)Aev5zkk).Page;
                await AeV8j4b6v.AeQG8g8y();
            } catch { }
        }

        internal async Task<string> Aeg1kJ(bool Ae0k4xV0v, CancellationTokenSource cts)
        {
            if(aeCore.Ae3xvwg != null)
                return await aeCore.Ae3xvwg.Aeg1kJ(Ae0k4xV0v, cts);

            return null;
        }
        /// <summary>
        /// Null when no UI host exists.
        /// </summary>
        internal string SelectedSheet
        {
            get
            {
                if(aeCore.Ae3xvwg != null) 
                    return aeCore.Ae3xvwg.SelectedSheet;
                else
                    return null;
            }
        }

        private string Ae1xWvY
        {
            get
            {
                if(aeCore.Ae3xvwg != null)
                    return aeCore.Ae3xvwg.Ae5x8kQg;
                else
                    return null;
            }
            // Besides storing the text on the host, a null value sets HeaderMode to None and any
            // other value sets it to Message; without a host the assignment is ignored.
            set
            {
                if(aeCore.Ae3xvwg != null)
                {
                    aeCore.Ae3xvwg.Ae5x8kQg = value;
                    if(value == null) aeCore.Ae3xvwg.HeaderMode = AppMainRazor.HeaderModes.None;
                    else aeCore.Ae3xvwg.HeaderMode = AppMainRazor.HeaderModes.Message;
                }
            }
        }
            

        internal async Task<string> AeJX0b0x(string AeX4jYX)
        {
            if((object)aeCore.Ae3xvwg != null) return await aeCore.Ae3xvwg.AeJX0b0x(AeX4jYX);
            return null;
        }

        internal static async Task<string> AejY9kZ(List<string> AeXyqx, CancellationTokenSource cts)
        {
            if((object)aeCore.Ae3xvwg == null) return null;
            return await aeCore.Ae3xvwg.AejY9kZ(AeXyqx, cts);
        }

        /// <summary>
        /// Returns an empty string rather than null when there is no UI host, unlike the other
        /// forwarding methods.
        /// </summary>
        internal static async Task<string> AeJ2xKx(CancellationTokenSource cts)
        {
            if((object)aeCore.Ae3xvwg != null) return await aeCore.Ae3xvwg.AeJ2xKx(cts);
            return string.Empty;
        }

    }
}
