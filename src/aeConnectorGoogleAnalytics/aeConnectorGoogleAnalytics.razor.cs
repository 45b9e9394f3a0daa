/*
 * Handles toolbar commands and an account sign-in handshake for a GA4 reports component, and
 * supplies a list of strings from its grid or backing field. OnButtonClick refuses to run while
 * IsBusy is set. Otherwise it stores the token of a fresh CancellationScope in AexvyY, runs the
 * branch matching the string tag, then clears AexvyY and rerenders on the UI context. aeOK fills
 * Ae2gwq from AeX3bzB.AeJbz and adds account and profile entries. When no accountId is supplied,
 * it re-enables the UI and waits on semaphore Ae1yvX before recording either the chosen id or a
 * cancellation marker.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.JSInterop;
using MimeKit;
using Syncfusion.Blazor.DropDowns;
using Syncfusion.Blazor.Grids;
using Syncfusion.Blazor.Inputs;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.Json;
using System.Threading;
using System.Threading.Tasks;

namespace PririTia.aeConnectorGoogleAnalytics
{
    public partial class GA4Reports
    {
        public async Task OnButtonClick(object tag)
        {
            // Reentry guard: a second click while a command is running returns without changing
            // anything.
            if (IsBusy) return;

            // AeJX7g1z is reset to AexxYQ before each command. The catch below only writes the
            // error text when this value is non-null.
            AeJX7g1z = AexxYQ;

            IsBusy = true;

            // Rerenders before the first await so the busy state is visible while the command
            // runs.
            await InvokeAsync(StateHasChanged);

            try
            {
                CancellationScope db = new CancellationScope(AeK3wxJ.Ae7vxX5x);

                try
                {
                    AexvyY = db.Ae7vxX5x;

                    // The branches are mutually exclusive. An unmatched tag does nothing, but busy
                    // state is still cleared afterwards.
                    if ((string)tag == aeCore.g[4842])
                    {
                        aeCore.AekvXk.AejkKZ(aeCore.g[4591]);

                        Dictionary<string, string> result = null;

                        // AeKj6qW is cleared so that a result without the g[724] key leaves it
                        // null, and the empty check below reports g[4592].
                        AeKj6qW = null;

                        result = await Aeq7jB8b(null, null, db.Ae7vxX5x);

                        if (result.ContainsKey(aeCore.g[724])) AeKj6qW = result[aeCore.g[724]];
                        // An error entry under g[46] takes precedence over an id that was returned
                        // in the same result.
                        if (result.ContainsKey(aeCore.g[46])) AeJX7g1z = result[aeCore.g[46]];
                        else if (string.IsNullOrEmpty(AeKj6qW)) { AeJX7g1z = aeCore.g[4592]; }
                        else
                        {
                            // The result is saved under its id, then AeQWj5g runs. Ae1qx5g8b
                            // remembers the id for the other two branches, and Aewj1q reloads.
                            AeX3bzB.Ae6jjqK(AeKj6qW, result);
                            AeQWj5g();
                            Ae1qx5g8b = AeKj6qW;
                            await Aewj1q(db.Ae7vxX5x);
                        }
                    }
                    else if ((string)tag == aeCore.g[4843])
                    {
                        aeCore.AekvXk.AejkKZ(aeCore.g[4594]);

                        // This branch and the next both need an id remembered by an earlier
                        // successful run. Otherwise they only set the message g[4595].
                        if (Ae1qx5g8b == null) AeJX7g1z = aeCore.g[4595];
                        else
                        {
                            AeKj6qW = Ae1qx5g8b;

                            // The key passed with the id comes from AeX3bzB.AeQJqV applied to the
                            // id joined with g[20], then transformed by aeCore.Ae0x3q3jY.
                            string key = aeCore.Ae0x3q3jY(AeX3bzB.AeQJqV(AeKj6qW + aeCore.g[20]));

                            Dictionary<string, string> result = await Aeq7jB8b(AeKj6qW, key, db.Ae7vxX5x);

                            if (result.ContainsKey(aeCore.g[46])) AeJX7g1z = result[aeCore.g[46]];
                            else if (string.IsNullOrEmpty(AeKj6qW)) { AeJX7g1z = aeCore.g[4592]; }
                            else
                            {
                                AeX3bzB.Ae6jjqK(AeKj6qW, result);
                                AeQWj5g();
                                Ae1qx5g8b = AeKj6qW;
                                await Aewj1q(db.Ae7vxX5x);
                            }
                        }
                    }
                    else if ((string)tag == aeCore.g[4844])
                    {
                        aeCore.AekvXk.AejkKZ(aeCore.g[4597]);

                        if (Ae1qx5g8b == null) AeJX7g1z = aeCore.g[4595];
                        else
                        {
                            AeX3bzB.AeQ0wYj(Ae1qx5g8b);
                            // Here the new current id is whatever AeQWj5g returns after AeQ0wYj
                            // has been called with the old id.
                            AeKj6qW = AeQWj5g();
                            Ae1qx5g8b = AeKj6qW;
                            await Aewj1q(db.Ae7vxX5x);
                        }
                    }
                    else if ((string)tag == aeCore.g[4780])
                    {
                        Ae7j4wQv = await AejG6bG(db.Ae7vxX5x);

                        await AeQGZv(Ae7j4wQv, db.Ae7vxX5x);
                    }
                    else if ((string)tag == aeCore.g[5620])
                    {
                        // Unlike the branch above, this one only stores the AejG6bG result and
                        // passes it on to nothing.
                        AeJvZW = await AejG6bG(db.Ae7vxX5x);
                    }
                    else if ((string)tag == aeCore.g[5733])
                    {
                        // Builds delimited text: a header of four fields separated by g[150], then
                        // one row per entry. For example, a group holding three entries yields
                        // three rows, each repeating the group's two fields. A group with no
                        // entries adds no row.
                        StringBuilder sb = new StringBuilder();

                        sb.Append(aeCore.g[5734]);
                        sb.Append(aeCore.g[150]);
                        sb.Append(aeCore.g[5327]);
                        sb.Append(aeCore.g[150]);
                        sb.Append(aeCore.g[2896]);
                        sb.Append(aeCore.g[150]);
                        sb.AppendLine(aeCore.g[2897]);

                        foreach (var group in Connector.Ae3vqz8x.Aeq8w4wZ)
                        {
                            foreach (var entry in group.Ae4j1qyk)
                            {
                                sb.Append(group.Ae3k0vK5b);
                                sb.Append(aeCore.g[150]);

                                sb.Append(group.AeXxyv);
                                sb.Append(aeCore.g[150]);

                                sb.Append(entry.AekK6kq);
                                sb.Append(aeCore.g[150]);

                                sb.AppendLine(entry.AeXxyv);
                            }
                        }

                        // The finished text is handed to aeCore.AeQJW1g together with the scope's
                        // token.
                        await aeCore.AeQJW1g(sb.ToString(), db.Ae7vxX5x);
                    }
                }
                finally
                {
                    // The scope is disposed even when a branch throws, before the outer catch
                    // runs.
                    if (db != null) db.Dispose();
                }
            }
            catch (Exception ex) { if (AeJX7g1z != null) AeJX7g1z = aeCore.g[1181] + ex.Message; }

            AexvyY = null;

            // Awaited calls may resume off the UI thread. StateHasChanged is called directly
            // below, so execution returns to the UI context first.
            if (!aeCore.IsOnUiThread)
            {
                await aeCore.UiContext;
            }

            IsBusy = false;

            StateHasChanged();
        }

        public async Task aeOK(Dictionary<string, string> parameters, string accountId = null, string profileName = null, CancellationTokenSource cts = null)
        {
            // A null or already cancelled source returns before any UI field changes.
            if ((cts == null) || (cts.IsCancellationRequested)) return;

            // The parameters must contain g[45]. The dictionary indexer throws if it is absent.
            string accountName = parameters[aeCore.g[45]];

            // These five fields are set to a pending state here and swapped to the opposite values
            // once AeJbz succeeds.
            Ae1bX = aeCore.g[4603];
            Ae2jgJ = true;
            AejZBB = accountName.ToString();
            AeB6k = aeCore.g[1237];
            AeJgx = false;

            if (!String.IsNullOrEmpty(accountId))
            {
                Ae0xvg = accountId;
            }
            else
            {
                Ae0xvg = null;
            }

            aeCore.AexKYW(accountName.ToString());

            await InvokeAsync(StateHasChanged);

            // Because of ConfigureAwait(false), the code after this point may run off the UI
            // thread.
            Ae2gwq = await AeX3bzB.AeJbz(parameters, cts).ConfigureAwait(false);

            // On an error entry, the method returns with the pending field values still set.
            if (Ae2gwq.ContainsKey(aeCore.g[46])) return;

            Ae1bX = aeCore.g[1237];

            Ae2jgJ = false;
            AejZBB = aeCore.g[4606];
            AeB6k = aeCore.g[4603];
            AeJgx = true;

            // A supplied accountId is written under g[724], along with an optional profile under
            // g[32]. The method then returns without waiting on the semaphore.
            if (!String.IsNullOrEmpty(accountId))
            {
                if (Ae2gwq.ContainsKey(aeCore.g[724])) Ae2gwq[aeCore.g[724]] = accountId; else Ae2gwq.Add(aeCore.g[724], accountId);

                if (!String.IsNullOrEmpty(profileName))
                {
                    if (Ae2gwq.ContainsKey(aeCore.g[32]))
                    {
                        Ae2gwq[aeCore.g[32]] = profileName;
                    }
                    else
                    {
                        Ae2gwq.Add(aeCore.g[32], profileName);
                    }
                }

                return;
            }

            // Without an accountId, the profile name comes from the argument or from
            // AeX3bzB.Ae8gjx. In either case it is also copied into Ae0xvg.
            if (!String.IsNullOrEmpty(profileName))
            {
                if (Ae2gwq.ContainsKey(aeCore.g[32]))
                {
                    Ae2gwq[aeCore.g[32]] = profileName;
                }
                else
                {
                    Ae2gwq.Add(aeCore.g[32], profileName);
                }

                Ae0xvg = profileName;
            }
            else
            {
                profileName = await AeX3bzB.Ae8gjx(Ae2gwq, cts).ConfigureAwait(false);

                if (!String.IsNullOrEmpty(profileName))
                {
                    if (Ae2gwq.ContainsKey(aeCore.g[32]))
                    {
                        Ae2gwq[aeCore.g[32]] = profileName;
                    }
                    else
                    {
                        Ae2gwq.Add(aeCore.g[32], profileName);
                    }

                    Ae0xvg = profileName;
                }
            }

            // If neither source gave a name, g[116] is the fallback.
            if (String.IsNullOrEmpty(Ae0xvg))
            {
                Ae0xvg = aeCore.g[116];
            }

            try
            {
                // A semaphore that is currently available, with count 1, is replaced by one at
                // count 0 so that WaitAsync blocks until it is released. A null semaphore means no
                // wait.
                if ((Ae1yvX != null) && (Ae1yvX.CurrentCount == 1)) Ae1yvX = new SemaphoreSlim(0, 1);

                if (!aeCore.IsOnUiThread)
                {
                    await aeCore.UiContext;
                }

                // The UI is re-enabled during the wait so the user can act.
                IsBusy = false;

                await InvokeAsync(StateHasChanged);

                // Cancellation throws inside WaitAsync. The empty catch swallows it, and the check
                // below handles it.
                if (Ae1yvX != null) await Ae1yvX.WaitAsync(cts.Token);
            }
            catch { }

            IsBusy = true;
            await InvokeAsync(StateHasChanged);

            // After a cancellation, g[46] is set to g[47]. Otherwise, unless an error was already
            // recorded, the trimmed Ae0xvg is stored under g[724], and a blank value becomes
            // g[116].
            if (cts == null || cts.IsCancellationRequested)
            {
                if (Ae2gwq.ContainsKey(aeCore.g[46])) Ae2gwq[aeCore.g[46]] = aeCore.g[47]; else Ae2gwq.Add(aeCore.g[46], aeCore.g[47]);
            }
            else if (!Ae2gwq.ContainsKey(aeCore.g[46]))
            {
                accountId = Ae0xvg?.Trim();
                if (string.IsNullOrWhiteSpace(accountId)) accountId = aeCore.g[116];

                if (Ae2gwq.ContainsKey(aeCore.g[724])) Ae2gwq[aeCore.g[724]] = accountId; else Ae2gwq.Add(aeCore.g[724], accountId);
            }
        }

        private async Task<List<string>> AehPQG()
        {
            if (!aeCore.IsOnUiThread)
            {
                await aeCore.UiContext;
            }

            // ToList copies Aex1wg into a new list, so callers can change the result without
            // affecting the field.
            var list = Aex1wg
                .ToList();

            if (AeJWG != null)
            {
                IEnumerable<string> result = AeJWG.GetDataList();

                // When AeJWG exists, its data replaces the copy entirely. Null data yields an
                // empty list rather than a fallback to Aex1wg.
                if (result == null)
                {
                    return [];
                }
                else
                {
                    list = result.ToList();
                }
            }

            return list;
        }
    }
}
