/*
 * Removes selected items from one of two data lists, and runs a waiting operation that returns a
 * string dictionary. OnRecall chooses the list by comparing its tag with two aeCore.g entries,
 * then deletes every item whose Key is among that list's selected keys. AeUjygZn resets state,
 * starts a repeating timer and waits on a semaphore. Both methods set IsBusy and re-render around
 * their work, and OnRecall ignores calls made while IsBusy is true.
 */
using PririTia;
using Microsoft.AspNetCore.Components;
using static Microsoft.Maui.ApplicationModel.Permissions;
using Syncfusion.Blazor.Inputs;
using System.Threading;
using static System.Net.Mime.MediaTypeNames;
using Microsoft.JSInterop;
using CommunityToolkit.Maui.Core.Primitives;
using System.Timers;
using CommunityToolkit.Maui.Core;
using Microsoft.Maui.Handlers;
using Microsoft.Maui.Converters;
using Microsoft.Maui.Controls.PlatformConfiguration;
using Microsoft.AspNetCore.Components.Routing;
using Microsoft.AspNetCore.Components.Sections;
using System.IO.Compression;
using Syncfusion.Pdf.Grid;
using Syncfusion.Pdf;
using Microsoft.Maui.Storage;
using Syncfusion.XlsIO;
using Syncfusion.XlsIORenderer;
using Syncfusion.Drawing;
using System.Data.Common;

namespace PririTia.aeConnectorFacebookAds
{
    public partial class AdsInsights : global::Microsoft.AspNetCore.Components.ComponentBase
    {
        public async Task OnRecall(object tag)
        {
            // A call made while busy is dropped, not queued.
            if (this.IsBusy == true) return;

            // The error handler below writes a message into AeJX7g1z only when it is non-null, so
            // this seed decides whether errors are shown.
            this.AeJX7g1z = AexxYQ;
            this.IsBusy = true;
            await this.InvokeAsync(this.StateHasChanged);
            if (aeCore.IsOnUiThread == false) await aeCore.UiContext;

            try
            {
                try
                {
                    using (new CancellationScope(this.AeK3wxJ.Ae7vxX5x))
                    {
                        // A tag equal to aeCore.g[4788] targets AeB5bk with keys from Ae9jzz, and
                        // aeCore.g[4789] targets AeG2by with keys from AeXwY; any other tag
                        // removes nothing.
                        if (tag.Equals(aeCore.g[4788]) == true)
                        {
                            if (this.Ae9jzz != null)
                            {
                                //get a copy that won't change
                                List<string> keys = this.Ae9jzz.ToList();
                                if (keys.Count > 0)
                                {
                                    //get a copy
                                    List<Item?> items = this.AeB5bk.GetDataList().ToList();
                                    List<Item> itemsToRemove = new List<Item>();
                                    // Items are matched by Key against the snapshot; for example,
                                    // keys {"a","c"} over items a, b, c collect a and c.
                                    foreach (Item? item in items)
                                    {
                                        if (keys.Contains(item.Key)) itemsToRemove.Add(item);
                                    }
                                    // All matches go to one RemoveItemAsync call, and no call is
                                    // made when nothing matched.
                                    if (itemsToRemove.Count > 0)
                                    {
                                        await this.AeB5bk.RemoveItemAsync(itemsToRemove);
                                    }
                                }
                            }
                        }
                        else if (tag.Equals(aeCore.g[4789]) == true)
                        {
                            if (this.AeXwY != null)
                            {
                                //get a copy that won't change
                                List<string> keys = this.AeXwY.ToList();
                                if (keys.Count > 0)
                                {
                                    //get a copy
                                    List<Item?> items = this.AeG2by.GetDataList().ToList();
                                    List<Item> itemsToRemove = new List<Item>();
                                    foreach (Item? item in items)
                                    {
                                        if (keys.Contains(item.Key)) itemsToRemove.Add(item);
                                    }
                                    if (itemsToRemove.Count > 0)
                                    {
                                        await this.AeG2by.RemoveItemAsync(itemsToRemove);
                                    }
                                }
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    // A failure does not propagate; its message, prefixed with aeCore.g[1181], is
                    // stored instead.
                    if (this.AeJX7g1z != null) this.AeJX7g1z = aeCore.g[1181] + ex.Message;
                }
            }
            finally
            {
                // IsBusy is cleared and the view re-rendered on the UI context even after an
                // error.
                if (aeCore.IsOnUiThread == false) await aeCore.UiContext;
                this.IsBusy = false;
                this.StateHasChanged();
            }
        }

        async Task<Dictionary<string, string>> AeUjygZn(string name, System.Threading.CancellationTokenSource cts)
        {
            // Ae2gwq is emptied before the cancellation check, so a cancelled call also leaves it
            // empty.
            this.Ae2gwq.Clear();

            if (cts.IsCancellationRequested == true)
            {
                // The cancelled path returns a new empty dictionary without starting the timer or
                // changing IsBusy.
                return new Dictionary<string, string>();
            }
            else
            {
                this.AexvyY = cts;

                await aeCore.AeQJW1g(this.AejZBB, cts);

                //inits
                this.Ae1bX = aeCore.g[1237];
                this.Ae2jgJ = false;
                this.AeXv6b0k = false;
                // AeV9vq2g is in seconds; 5 gives a 5000 ms interval.
                this.AeVZYq.Interval = this.AeV9vq2g * 1000;
                // Any earlier subscription is removed before adding, so AexvB3x runs once per tick.
                this.AeVZYq.Elapsed -= new System.Timers.ElapsedEventHandler(this.AexvB3x);
                this.AeVZYq.Elapsed += new System.Timers.ElapsedEventHandler(this.AexvB3x);
                this.AeVZYq.Start();

                // A null or empty Ae9jkZ2z falls back to aeCore.g[5250] before it is passed to
                // aeCore.AexKYW.
                if (string.IsNullOrEmpty(this.Ae9jkZ2z) == true) this.Ae9jkZ2z = aeCore.g[5250];
                aeCore.AexKYW(this.Ae9jkZ2z);

                try
                {
                    // A semaphore with a free slot is replaced by one with none, so the wait below
                    // blocks until Release is called or cts is cancelled.
                    if (this.Ae1yvX != null && this.Ae1yvX.CurrentCount == 1) this.Ae1yvX = new SemaphoreSlim(0, 1);
                    this.IsBusy = true;
                    if (aeCore.IsOnUiThread == false) await aeCore.UiContext;
                    this.StateHasChanged();
                    // Cancellation and any other exception during the wait are swallowed, so
                    // IsBusy is still reset and a result is returned.
                    if (this.Ae1yvX != null) await this.Ae1yvX.WaitAsync(cts.Token);
                }
                catch
                {
                }

                if (aeCore.IsOnUiThread == false) await aeCore.UiContext;
                this.IsBusy = false;
                this.StateHasChanged();
                // The field itself is returned, not a copy.
                return this.Ae2gwq;
            }//if (cts.IsCancellationRequested == true)
        }
    }
}
