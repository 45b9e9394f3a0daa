/*
 * Handles the sign-in actions, account authorization and account drop-down closing for a Blazor
 * component. RunStoreActionAsync picks one of five branches from a string tag. Each branch runs
 * inside a CancellationScope whose token is exposed through AexvyY while the action lasts. Results
 * from Aeq7jB8b are stored through AeX7bZq, and Ae7g8jb is then awaited. AuthorizeAccountAsync
 * fills Ae2gwq and can park on the semaphore Ae1yvX until it is released or cancelled. IsBusy
 * blocks re-entry, and the finally blocks clear it back on the UI context.
 */
using System.Collections.Generic;
using System.Net.NetworkInformation;
using Microsoft.AspNetCore.Components;
using Syncfusion.Blazor;
using Syncfusion.Blazor.DropDowns;
using Syncfusion.Blazor.Grids;
using System.Threading;
using System;
using System.Linq;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.JSInterop;
using System.Threading.Tasks;
using System.Collections.Concurrent;

namespace PririTia.aeConnectorGoogleAdWords
{
    public partial class AdsReports : ComponentBase
    {
        /// <summary>
        /// Returns at once while IsBusy is set, so overlapping clicks run only one action. The tag
        /// must be a string, because any other type throws a cast exception that the catch below
        /// handles. A tag that matches none of the five strings only toggles the busy state.
        /// </summary>
        private async Task RunStoreActionAsync(object tag)
        {
            if (IsBusy)
            {
                return;
            }

            // Resets the message to AexxYQ before any work. The catch below writes an error only
            // while AeJX7g1z is non-null, so this value also decides whether exception text is
            // shown.
            AeJX7g1z = AexxYQ;
            IsBusy = true;
            // Renders before the first await so the busy state appears while the action runs.
            await InvokeAsync(StateHasChanged);

            try
            {
                try
                {
                    // The scope is built from AeK3wxJ.Ae7vxX5x, and its token is published in
                    // AexvyY so other code can use it until the finally block clears it.
                    using (CancellationScope store = new CancellationScope(AeK3wxJ.Ae7vxX5x))
                    {
                        AexvyY = store.Ae7vxX5x;
                        string action = (string)tag;

                        if (action == aeCore.g[4842])
                        {
                            aeCore.AekvXk.AejkKZ(aeCore.g[4591]);
                            AeKj6qW = null;
                            // The first branch calls Aeq7jB8b with no id and no key, then reads
                            // the new id from the g[724] entry of the result.
                            Dictionary<string, string> result = await Aeq7jB8b(null, null, store.Ae7vxX5x);
                            if (result.ContainsKey(aeCore.g[724]))
                            {
                                AeKj6qW = result[aeCore.g[724]];
                            }

                            // An error under g[46] takes priority. With no error and no id, the
                            // message becomes g[4592]. Only the remaining case counts as success.
                            if (result.ContainsKey(aeCore.g[46]))
                            {
                                AeJX7g1z = result[aeCore.g[46]];
                            }
                            else if (string.IsNullOrEmpty(AeKj6qW))
                            {
                                AeJX7g1z = aeCore.g[4592];
                            }
                            else
                            {
                                // On success the result is stored under the id and AeQWj5g runs.
                                // Ae1qx5g8b remembers the id for the second and third branches,
                                // and then Ae7g8jb is awaited.
                                AeX7bZq.Ae6jjqK(AeKj6qW, result);
                                AeQWj5g();
                                Ae1qx5g8b = AeKj6qW;
                                await Ae7g8jb(store.Ae7vxX5x);
                            }
                        }
                        else if (action == aeCore.g[4843])
                        {
                            aeCore.AekvXk.AejkKZ(aeCore.g[4594]);
                            // The second and third branches need an id remembered by an earlier
                            // success. Without one they set g[4595] and return, and the finally
                            // block still clears IsBusy.
                            if (Ae1qx5g8b == null)
                            {
                                AeJX7g1z = aeCore.g[4595];
                                return;
                            }

                            AeKj6qW = Ae1qx5g8b;
                            // Derives the access key by appending g[20] to the id, passing that
                            // through AeX7bZq.AeQJqV and then through aeCore.Ae0x3q3jY.
                            string accessKey = aeCore.Ae0x3q3jY(AeX7bZq.AeQJqV(AeKj6qW + aeCore.g[20]));
                            Dictionary<string, string> result = await Aeq7jB8b(AeKj6qW, accessKey, store.Ae7vxX5x);
                            if (result.ContainsKey(aeCore.g[46]))
                            {
                                AeJX7g1z = result[aeCore.g[46]];
                            }
                            else if (string.IsNullOrEmpty(AeKj6qW))
                            {
                                AeJX7g1z = aeCore.g[4592];
                            }
                            else
                            {
                                AeX7bZq.Ae6jjqK(AeKj6qW, result);
                                AeQWj5g();
                                Ae1qx5g8b = AeKj6qW;
                                await Ae7g8jb(store.Ae7vxX5x);
                            }
                        }
                        else if (action == aeCore.g[4844])
                        {
                            aeCore.AekvXk.AejkKZ(aeCore.g[4597]);
                            if (Ae1qx5g8b == null)
                            {
                                AeJX7g1z = aeCore.g[4595];
                                return;
                            }

                            // The remembered id is passed to AeX7bZq.AeQ0wYj. Whatever AeQWj5g
                            // returns then becomes both the current id and the remembered id.
                            AeX7bZq.AeQ0wYj(Ae1qx5g8b);
                            AeKj6qW = AeQWj5g();
                            Ae1qx5g8b = AeKj6qW;
                            await Ae7g8jb(store.Ae7vxX5x);
                        }
                        else if (action == aeCore.g[4780])
                        {
                            // The fourth branch keeps the AejG6bG result in Ae7j4wQv and hands it
                            // to AeQGZv. The fifth branch only stores its result in Ae8j8w7vW.
                            Ae7j4wQv = await AejG6bG(store.Ae7vxX5x);
                            await AeQGZv(Ae7j4wQv, store.Ae7vxX5x);
                        }
                        else if (action == aeCore.g[4781])
                        {
                            Ae8j8w7vW = await AejG6bG(store.Ae7vxX5x);
                        }
                    }
                }
                catch (Exception ex)
                {
                    if (AeJX7g1z != null)
                    {
                        AeJX7g1z = aeCore.g[1181] + ex.Message;
                    }
                }
            }
            finally
            {
                // StateHasChanged is called directly here, so the code first returns to
                // aeCore.UiContext if the continuation is off the UI thread.
                AexvyY = null;
                if (!aeCore.IsOnUiThread)
                {
                    await aeCore.UiContext;
                }

                IsBusy = false;
                StateHasChanged();
            }
        }

        /// <summary>
        /// Does nothing if cts is null or already cancelled. The settings must contain the key
        /// g[45], or the indexer throws. The display fields set here are swapped to their
        /// post-authorization values only after AeJbz succeeds.
        /// </summary>
        private async Task AuthorizeAccountAsync(Dictionary<string, string> settings, string profileId,
            string customerId, CancellationTokenSource cts)
        {
            if (cts == null || cts.IsCancellationRequested)
            {
                return;
            }

            string section = settings[aeCore.g[45]];
            Ae1bX = aeCore.g[4603];
            Ae2jgJ = true;
            AejZBB = section.ToString();
            AeB6k = aeCore.g[1237];
            AeJgx = false;
            if (!string.IsNullOrEmpty(profileId))
            {
                Ae0xvg = profileId;
            }
            else
            {
                Ae0xvg = null;
            }

            aeCore.AexKYW(section.ToString());
            await InvokeAsync(StateHasChanged);

            // ConfigureAwait(false) may resume on a worker thread, which is why the UI-thread
            // checks appear later. An error under g[46] returns early and leaves the
            // pre-authorization field values in place.
            Ae2gwq = await AeX7bZq.AeJbz(settings, cts).ConfigureAwait(false);
            if (Ae2gwq.ContainsKey(aeCore.g[46]))
            {
                return;
            }

            Ae1bX = aeCore.g[1237];
            Ae2jgJ = false;
            AejZBB = aeCore.g[4606];
            AeB6k = aeCore.g[4603];
            AeJgx = true;

            // When a profile id was given, it and any customer id are written into the result, and
            // the method returns without waiting.
            if (!string.IsNullOrEmpty(profileId))
            {
                Ae2gwq[aeCore.g[724]] = profileId;
                if (!string.IsNullOrEmpty(customerId))
                {
                    Ae2gwq[aeCore.g[32]] = customerId;
                }

                return;
            }

            // Otherwise the customer id comes from the argument or from AeX7bZq.Ae8gjx. If Ae0xvg
            // is still empty afterwards, it falls back to g[116].
            if (!string.IsNullOrEmpty(customerId))
            {
                Ae2gwq[aeCore.g[32]] = customerId;
                Ae0xvg = customerId;
            }
            else
            {
                customerId = await AeX7bZq.Ae8gjx(Ae2gwq, cts).ConfigureAwait(false);
                if (!string.IsNullOrEmpty(customerId))
                {
                    Ae2gwq[aeCore.g[32]] = customerId;
                    Ae0xvg = customerId;
                }
            }

            if (string.IsNullOrEmpty(Ae0xvg))
            {
                Ae0xvg = aeCore.g[116];
            }

            try
            {
                try
                {
                    // A semaphore with count 1 is replaced by one with count 0, so WaitAsync
                    // blocks until something calls Release. If Ae1yvX is null, there is no wait.
                    if (Ae1yvX != null && Ae1yvX.CurrentCount == 1)
                    {
                        Ae1yvX = new SemaphoreSlim(0, 1);
                    }

                    if (!aeCore.IsOnUiThread)
                    {
                        await aeCore.UiContext;
                    }

                    // IsBusy is cleared during the wait so the UI stays usable. The empty catch
                    // swallows cancellation and any other error from the wait.
                    IsBusy = false;
                    await InvokeAsync(StateHasChanged);
                    if (Ae1yvX != null)
                    {
                        await Ae1yvX.WaitAsync(cts.Token);
                    }
                }
                catch
                {
                }
            }
            finally
            {
                // The busy state is restored whether the wait ended normally or threw.
                IsBusy = true;
                await InvokeAsync(StateHasChanged);
            }

            // Cancellation writes g[47] under the error key. Otherwise Ae0xvg is read again after
            // the wait and trimmed, and a blank value falls back to g[116] before it is stored as
            // the profile id.
            if (cts == null || cts.IsCancellationRequested)
            {
                Ae2gwq[aeCore.g[46]] = aeCore.g[47];
            }
            else if (!Ae2gwq.ContainsKey(aeCore.g[46]))
            {
                profileId = Ae0xvg?.Trim();
                if (string.IsNullOrWhiteSpace(profileId))
                {
                    profileId = aeCore.g[116];
                }

                Ae2gwq[aeCore.g[724]] = profileId;
            }
        }

        /// <summary>
        /// Does nothing when no item (Ae3q2zB) is selected. The candidate list comes from AeG2by's
        /// data when that is present, otherwise from Aeq9q9yW.
        /// </summary>
        private async Task OnAccountDropDownClosedAsync(ClosedEventArgs args)
        {
            IsBusy = true;
            await InvokeAsync(StateHasChanged);
            if (!aeCore.IsOnUiThread)
            {
                await aeCore.UiContext;
            }

            try
            {
                try
                {
                    if (Ae3q2zB == null)
                    {
                        return;
                    }

                    Item selected = Ae3q2zB;
                    if (selected != null)
                    {
                        List<Item> items = Aeq9q9yW.ToList();
                        if (AeG2by != null)
                        {
                            items = AeG2by.GetDataList().ToList();
                        }

                        // Items are matched by Key, so a selection whose key is already listed is
                        // not added a second time.
                        bool exists = false;
                        foreach (Item item in items)
                        {
                            if (item.Key == selected.Key)
                            {
                                exists = true;
                                break;
                            }
                        }

                        if (!exists)
                        {
                            await AeG2by.AddItemsAsync(new Item[] { selected });
                        }

                        // After any add, AeQx2kb runs and AeVb2y is cleared. A failure from either
                        // call is caught below like the others.
                        await AeQx2kb();
                        await AeVb2y.ClearAsync();
                    }
                }
                catch (Exception ex)
                {
                    if (AeJX7g1z != null)
                    {
                        AeJX7g1z = aeCore.g[1181] + ex.Message;
                    }
                }
            }
            finally
            {
                // Returns to the UI context before clearing IsBusy and rendering, because the
                // awaits above may resume elsewhere.
                if (!aeCore.IsOnUiThread)
                {
                    await aeCore.UiContext;
                }

                IsBusy = false;
                StateHasChanged();
            }
        }
    }
}
