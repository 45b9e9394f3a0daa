/*
 * Code-behind for the GA4Realtime Blazor component that supplies drop-down data and handles
 * drop-down events. Three readers return a fresh copy of a list, taken from a bound component's
 * GetDataList when that component exists and from a backing field otherwise. Two Ae79I overloads
 * handle an item being selected and a drop-down closing; each sets IsBusy, does its work inside a
 * CancellationScope, turns inner errors into the AeJX7g1z message, and clears IsBusy on the UI
 * thread before rethrowing any outer error. The dictionary overload of Ae79I fetches a dictionary,
 * fills in two entries, and may pause on the Ae1yvX semaphore until other code releases it or the
 * token is cancelled.
 */
using Microsoft.AspNetCore.Components;
using Syncfusion.Blazor.Buttons;
using Microsoft.JSInterop;
using Syncfusion.Blazor.DropDowns;
using Syncfusion.Blazor.Grids;
using Syncfusion.Blazor.Notifications;
using System.IO;
using Syncfusion.Blazor.Navigations;
using System.Net.Http.Json;
using System.Text.Json;
using Syncfusion.Blazor.Charts;
using System.Threading.Tasks;
using Syncfusion.Blazor.Data;
using Microsoft.Maui.Controls;
using Obsolete = System.ObsoleteAttribute;
using Directory = System.IO.Directory;
using Path = System.IO.Path;
using System.Windows.Input;
using System.Runtime.ExceptionServices;

namespace PririTia.aeConnectorGoogleAnalytics
{
    public partial class GA4Realtime : ComponentBase
    {

        /// <summary>
        /// Switches to the UI context before reading component state, then prefers AeJWG's data
        /// list over Aex1wg; the result is always a new list, so callers can modify it without
        /// touching either source.
        /// </summary>
        private async Task<List<string>> AeZJ2()
        {
            if (!aeCore.IsOnUiThread)
                await aeCore.UiContext;
            var items = Aex1wg.ToList()!;

            if (AeJWG != null)
            {
                IEnumerable<string> datalist = AeJWG.GetDataList();
                // A null data list yields an empty list, not the Aex1wg fallback.
                if (datalist == null)
                    return new List<string>();
                items = datalist.ToList();
            }

            return items.ToList();
        }

        /// <summary>
        /// Same pattern as AeZJ2, for Item values from AeG2by with Aeq9q9yW as the fallback.
        /// </summary>
        private async Task<List<Item>> AeKJC()
        {
            if (!aeCore.IsOnUiThread)
                await aeCore.UiContext;
            var items = Aeq9q9yW.ToList()!;

            if (AeG2by != null)
            {
                IEnumerable<Item> datalist = AeG2by.GetDataList();
                if (datalist == null)
                    return new List<Item>();
                items = datalist.ToList();
            }

            return items.ToList();
        }

        private async Task Ae79I(Syncfusion.Blazor.DropDowns.SelectEventArgs<Item> args)
        {
            // Resets the message to AexxYQ before the work; the inner catch writes an error text
            // only when this field is non-null, so a null AexxYQ leaves errors unreported.
            AeJX7g1z = AexxYQ;
            IsBusy = true;
            // Renders the busy state before the work starts.
            await InvokeAsync(StateHasChanged);
            object? AexxTK = null;

            try
            {
                try
                {
                    using (CancellationScope Ae7vyv = new (AeK3wxJ.Ae7vxX5x)!)
                    {
                        // A null ItemData gives a null key, which is still stored in both fields
                        // before Ae8q3zBJ runs.
                        var Ae7vzM = args.ItemData?.Key;

                        this.AeQ9zG8b = Ae7vzM;
                        this.Ae0xZ7j5w = Ae7vzM;

                        this.Ae8q3zBJ();
                    }
                }
                catch (Exception ex)
                {
                    if (this.AeJX7g1z != null)
                    this.AeJX7g1z = aeCore.g[1181] + ex.Message;
                }
            }
            catch (Exception ex)
            {
                AexxTK = ex;
            }

            // IsBusy is cleared on the UI thread on both the success and the failure path, before
            // any captured exception is rethrown.
            if (!aeCore.IsOnUiThread)
                await aeCore.UiContext;
            IsBusy = false;
            StateHasChanged();
            if (AexxTK != null)
            {
                // ExceptionDispatchInfo rethrows with the original stack trace rather than this
                // method's.
                if (AexxTK is Exception AexyTa)
                    ExceptionDispatchInfo.Capture(AexyTa).Throw();
                else
                    throw (Exception)AexxTK;
            }
        }


        private async Task Ae79I(Syncfusion.Blazor.DropDowns.ClosedEventArgs args)
        {
            IsBusy = true;
            await InvokeAsync(StateHasChanged);
            // Unlike the select handler, this one moves to the UI context before the work, because
            // it reads and changes the drop-down's items.
            if (!aeCore.IsOnUiThread)
                await aeCore.UiContext;
            object? AexxTK = null;

            try
            {
                try
                {
                    var Ae3qzMJB = this.Ae3q2zB;
                    if (Ae3qzMJB != null)
                    {
                        using (CancellationScope Ae7vyv = new (AeK3wxJ.Ae7vxX5x)!)
                        {
                            // This local shadows the Aeq9q9yW field; it is replaced by AeG2by's
                            // current data list when that component exists.
                            var Aeq9q9yW = this.Aeq9q9yW.ToList()!;
                            if (AeG2by != null)
                            {
                                var datalist = AeG2by.GetDataList();
                                Aeq9q9yW = datalist.ToList();
                            }

                            // The item is added only when its Key is absent. For example, with
                            // keys {A, B} in the list, a selected C is added, while a selected A
                            // adds nothing.
                            if (Aeq9q9yW.Count() <= 0 || Aeq9q9yW.Any(_ => _.Key == Ae3qzMJB.Key) == false)
                            {
                                await this.AeG2by.AddItemsAsync(new Item[] { Ae3qzMJB });
                            }

                            // Runs whether or not an item was added, then clears AeVb2y.
                            AejqYz();
                            if (this.AeVb2y != null)
                                await this.AeVb2y.ClearAsync();
                        }
                    }
                }
                catch (Exception ex)
                {
                    // never crash app on combobox recovery logic
                    if (this.AeJX7g1z != null)
                    this.AeJX7g1z = aeCore.g[1181] + ex.Message;
                }
            }
            catch (Exception ex)
            {
                AexxTK = ex;
            }

            if (!aeCore.IsOnUiThread)
                await aeCore.UiContext;
            IsBusy = false;
            StateHasChanged();

            if (AexxTK != null)
            {
                if (AexxTK is Exception AexyTa)
                    ExceptionDispatchInfo.Capture(AexyTa).Throw();
                else
                    throw (Exception)AexxTK;
            }
        }

        private async Task Ae79I(Dictionary<string, string> Ae9vXk9w, string AekY8vk, string AeVQ5v1g, CancellationTokenSource cts)
        {
            // Nothing runs, and no fields change, without a live token source.
            if (cts == null || cts.IsCancellationRequested)
                return;

            // The dictionary indexer throws if the key is missing, and that happens outside any
            // try block.
            string AexxTy = Ae9vXk9w[aeCore.g[45]];

            // The five fields are set to one state here and to the opposite state once the fetch
            // succeeds: Ae1bX and AeB6k swap values, and Ae2jgJ and AeJgx flip.
            this.Ae1bX = aeCore.g[4603];
            this.Ae2jgJ = true;
            this.AejZBB = AexxTy.ToString();
            this.AeB6k = aeCore.g[1237];
            this.AeJgx = false;

            if (!string.IsNullOrEmpty(AekY8vk))
            {
                this.Ae0xvg = AekY8vk;
            }
            else
            {
                this.Ae0xvg = null;
            }

            aeCore.AexKYW(AexxTy.ToString());

            await InvokeAsync(StateHasChanged);

            // ConfigureAwait(false) means code after this may resume off the UI context, so later
            // UI refreshes use InvokeAsync or wait on aeCore.UiContext first.
            this.Ae2gwq = await AeX3bzB.AeJbz(Ae9vXk9w, cts).ConfigureAwait(false);
            // When the result contains the g[46] key, the method stops and the fields keep their
            // first state.
            if (this.Ae2gwq.ContainsKey(aeCore.g[46]))
                return;

            this.Ae1bX = aeCore.g[1237];
            this.Ae2jgJ = false;
            this.AejZBB = aeCore.g[4606];
            this.AeB6k = aeCore.g[4603];
            this.AeJgx = true;

            // A supplied AekY8vk is stored under g[724], with AeVQ5v1g under g[32], and the method
            // returns without waiting.
            if (!string.IsNullOrEmpty(AekY8vk))
            {
                if (this.Ae2gwq.ContainsKey(aeCore.g[724])) this.Ae2gwq[aeCore.g[724]] = AekY8vk; else this.Ae2gwq.Add(aeCore.g[724], AekY8vk);

                if (!string.IsNullOrEmpty(AeVQ5v1g))
                {
                    if (this.Ae2gwq.ContainsKey(aeCore.g[32])) this.Ae2gwq[aeCore.g[32]] = AeVQ5v1g; else this.Ae2gwq.Add(aeCore.g[32], AeVQ5v1g);
                }
                return;
            }
            else if (!string.IsNullOrEmpty(AeVQ5v1g))
            {
                if (this.Ae2gwq.ContainsKey(aeCore.g[32])) this.Ae2gwq[aeCore.g[32]] = AeVQ5v1g; else this.Ae2gwq.Add(aeCore.g[32], AeVQ5v1g);
                this.Ae0xvg = AeVQ5v1g;
            }
            else
            {
                // With neither value supplied, the value is fetched through Ae8gjx and stored only
                // when it is non-empty.
                AeVQ5v1g = await AeX3bzB.Ae8gjx(this.Ae2gwq, cts).ConfigureAwait(false);
                if (!string.IsNullOrEmpty(AeVQ5v1g))
                {
                    if (this.Ae2gwq.ContainsKey(aeCore.g[32])) this.Ae2gwq[aeCore.g[32]] = AeVQ5v1g; else this.Ae2gwq.Add(aeCore.g[32], AeVQ5v1g);
                    this.Ae0xvg = AeVQ5v1g;
                }
            }

            // Ae0xvg falls back to g[116] so the wait below starts from a non-empty value.
            if (string.IsNullOrEmpty(this.Ae0xvg))
            {
                this.Ae0xvg = aeCore.g[116];
            }

            object? AexxTK = null;

            try
            {
                if (this.Ae1yvX != null)
                {
                    // A semaphore that is currently available is replaced by one with count 0, so
                    // WaitAsync blocks until something releases the new instance; when Ae1yvX is
                    // null there is no wait at all.
                    if (this.Ae1yvX.CurrentCount == 1)
                        this.Ae1yvX = new SemaphoreSlim(0, 1);
                }

                try
                {
                    if (!aeCore.IsOnUiThread)
                        await aeCore.UiContext;

                    // Busy is cleared for the length of the wait.
                    IsBusy = false;
                    await InvokeAsync(StateHasChanged);

                    if (this.Ae1yvX != null)
                    {
                        // Cancelling the token makes WaitAsync throw, and the empty catch swallows
                        // that, so the flow continues to the cancellation branch below.
                        await this.Ae1yvX.WaitAsync(cts.Token);
                    }
                }
                catch
                {

                }
            }
            catch (Exception ex)
            {
                AexxTK = ex;
            }

            // Busy is set again after the wait, even on the cancelled path.
            IsBusy = true;
            await InvokeAsync(StateHasChanged);

            if (AexxTK != null)
            {
                if (AexxTK is Exception AexyTa)
                    ExceptionDispatchInfo.Capture(AexyTa).Throw();
                else
                    throw (Exception)AexxTK;
            }

            if (cts == null || cts.IsCancellationRequested)
            {
                // On cancellation, g[47] is recorded under g[46] instead of a value.
                if (this.Ae2gwq.ContainsKey(aeCore.g[46])) this.Ae2gwq[aeCore.g[46]] = aeCore.g[47]; else this.Ae2gwq.Add(aeCore.g[46], aeCore.g[47]);
            }
            else
            {
                if (this.Ae2gwq.ContainsKey(aeCore.g[46]))
                    return;

                // Ae0xvg is read again after the wait, not taken from the earlier parameter, so
                // any value assigned to the field during the wait is the one stored; a blank value
                // becomes g[116].
                AekY8vk = this.Ae0xvg?.Trim();
                if (string.IsNullOrWhiteSpace(AekY8vk))
                    AekY8vk = aeCore.g[116];


                if (this.Ae2gwq.ContainsKey(aeCore.g[724])) this.Ae2gwq[aeCore.g[724]] = AekY8vk; else this.Ae2gwq.Add(aeCore.g[724], AekY8vk);
            }
        }


        /// <summary>
        /// Same pattern as AeZJ2, reading AeW3vg's data list, with Ae6qzvz as the fallback.
        /// </summary>
        private async Task<List<string>> AeJ7qBW()
        {
            if (!aeCore.IsOnUiThread)
                await aeCore.UiContext;
            var items = Ae6qzvz.ToList()!;

            if (AeW3vg != null)
            {
                var datalist = AeW3vg.GetDataList();
                if (datalist == null)
                    return new List<string>();
                items = datalist.ToList();
            }

            return items.ToList();
        }



    }
}
