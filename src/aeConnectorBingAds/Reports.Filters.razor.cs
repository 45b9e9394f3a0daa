/*
 * Implements command handlers for the Reports component: each picks its work by comparing a tag
 * with entries of aeCore.g, then rebuilds the Ae4bJq list or removes selected items from AeKg4z,
 * AeB5bk or AeG2by. The two tag handlers return at once while IsBusy is set. Otherwise they reset
 * AeJX7g1z to AexxYQ, raise IsBusy and render before doing the work. That work runs inside a
 * CancellationScope built from AeK3wxJ.Ae7vxX5x, exceptions become a message in AeJX7g1z, and a
 * finally block lowers IsBusy and renders again. RunReportAsync follows the same pattern around
 * Aeq4yxk but skips the guard.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Components;

namespace PririTia.aeConnectorBingAds
{
    [Route("/bingads/reports")]
    public partial class Reports : ComponentBase
    {
        private async Task ApplyFieldSelectionAsync(object tag)
        {
            // A call made while another handler is still running does nothing, so two commands
            // never interleave their edits.
            if (IsBusy) return;
            AeJX7g1z = AexxYQ;
            IsBusy = true;
            // Renders the busy state before any awaited work starts, so the page shows it during
            // the operation.
            await InvokeAsync(StateHasChanged);

            if (!aeCore.IsOnUiThread) await aeCore.UiContext;

            try
            {
                try
                {
                    using (var scope = new CancellationScope(AeK3wxJ.Ae7vxX5x))
                    {
                        if (!aeCore.IsOnUiThread) await aeCore.UiContext;
                        // Any tag matching none of the three entries does no work, but the finally
                        // block still clears IsBusy and re-renders.
                        if ((string)tag == aeCore.g[4797])
                        {
                            // Replace with null removes every occurrence of aeCore.g[1369],
                            // leaving the bare prefix used to group entries.
                            var prefix = Ae5x0y8v.Replace(aeCore.g[1369], null);
                            var remaining = new List<string>();
                            var existing = await Ae9qQ3w();

                            foreach (var item in existing)
                            {
                                // An entry is dropped only if it starts with prefix plus Ae3kQKK.
                                // With prefix A and a joiner of ".", A.x is dropped while B.x and
                                // AB.x are kept.
                                if (!item.StartsWith(string.Concat(prefix, aeCore.Ae3kQKK)))
                                {
                                    remaining.Add(item);
                                }
                            }

                            // Ae4bJq is rebuilt with the kept entries first, in their original
                            // order, and the new entries for this prefix appended after them.
                            Ae4bJq.Clear();

                            foreach (var entry in remaining)
                            {
                                Ae4bJq.Add(entry);
                            }

                            // When Ae8xx0x is true, the prefix gets exactly one entry built from
                            // Ae9qBwY. Otherwise it gets one entry per element of Ae9q6j3q.
                            if (Ae8xx0x)
                            {
                                Ae4bJq.Add(prefix + aeCore.Ae3kQKK + Ae9qBwY);
                            }
                            else
                            {
                                // Assigning an array copies only the reference, so the loop below
                                // rewrites the elements of Ae9q6j3q itself.
                                string[] values = Ae9q6j3q;

                                // Only for this prefix are the values passed through
                                // Connector.Ae3vqz8x.AeXxvB before being joined.
                                if (prefix == aeCore.g[1376])
                                {
                                    for (int i = 0; i < values.Length; i++)
                                    {
                                        values[i] = Connector.Ae3vqz8x.AeXxvB(values[i]);
                                    }
                                }

                                foreach (string value in values)
                                {
                                    Ae4bJq.Add(prefix + aeCore.Ae3kQKK + value);
                                }
                            }
                        }
                        else if ((string)tag == aeCore.g[4798])
                        {
                            if (Ae5q3jz != null)
                            {
                                var selected = Ae5q3jz.ToList();
                                // The selection is copied into a list first, so RemoveItemAsync
                                // receives a snapshot rather than the live Ae5q3jz sequence.
                                await AeKg4z.RemoveItemAsync(selected);
                            }
                        }
                        else if ((string)tag == aeCore.g[4799])
                        {
                            Ae8q0jz5w = await AejG6bG(scope.Ae7vxX5x);
                        }
                    }
                }
                catch (Exception ex)
                {
                    // An error message is stored only when AeJX7g1z is non-null, so a null AexxYQ
                    // from the reset at the start means no message is recorded.
                    if (AeJX7g1z != null) AeJX7g1z = string.Concat(aeCore.g[1181], ex.Message);
                }
            }
            finally
            {
                // The finally block runs on success, on a caught exception and on an unmatched
                // tag, so IsBusy cannot stay set after this method.
                if (!aeCore.IsOnUiThread) await aeCore.UiContext;

                IsBusy = false;
                StateHasChanged();
            }
        }

        private async Task RemoveSelectedItemsAsync(object tag)
        {
            if (IsBusy) return;
            AeJX7g1z = AexxYQ;
            IsBusy = true;
            await InvokeAsync(StateHasChanged);

            try
            {
                try
                {
                    using (var scope = new CancellationScope(AeK3wxJ.Ae7vxX5x))
                    {
                        if (!aeCore.IsOnUiThread) await aeCore.UiContext;
                        // object.Equals dispatches to string equality when tag is a string, so
                        // this compares by value.
                        if (tag.Equals(aeCore.g[4788]))
                        {
                            if (Ae9jzz != null)
                            {
                                var selectedKeys = Ae9jzz.ToList();
                                // An empty selection skips both the removal and the AeQx2kb call.
                                if (selectedKeys.Count > 0)
                                {
                                    var dataSource = AeB5bk.GetDataList();
                                    var dataItems = dataSource.ToList();
                                    var toRemove = new List<Item>();

                                    foreach (var item in dataItems)
                                    {
                                        // Matching is done by Key. Each item is checked with a
                                        // linear Contains over the selected keys.
                                        if (selectedKeys.Contains(item.Key)) toRemove.Add(item);
                                    }

                                    // All matching items go to RemoveItemAsync in a single call.
                                    // AeQx2kb still runs when nothing matched.
                                    if (toRemove.Count > 0)
                                    {
                                        await AeB5bk.RemoveItemAsync(toRemove);
                                    }

                                    await AeQx2kb();
                                }
                            }
                        }
                        else if (tag.Equals(aeCore.g[4789]))
                        {
                            // Mirrors the branch above, using the AeXwY selection with the AeG2by
                            // list.
                            if (AeXwY != null)
                            {
                                var selectedKeys = AeXwY.ToList();
                                if (selectedKeys.Count > 0)
                                {
                                    var dataSource = AeG2by.GetDataList();
                                    var dataItems = dataSource.ToList();
                                    var toRemove = new List<Item>();

                                    foreach (var item in dataItems)
                                    {
                                        if (selectedKeys.Contains(item.Key)) toRemove.Add(item);
                                    }

                                    if (toRemove.Count > 0)
                                    {
                                        await AeG2by.RemoveItemAsync(toRemove);
                                    }

                                    await AeQx2kb();
                                }
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    if (AeJX7g1z != null) AeJX7g1z = string.Concat(aeCore.g[1181], ex.Message);
                }
            }
            finally
            {
                if (!aeCore.IsOnUiThread) await aeCore.UiContext;

                IsBusy = false;
                StateHasChanged();
            }
        }

        private async Task<List<string>> GetSelectedFieldsAsync()
        {
            if (!aeCore.IsOnUiThread) await aeCore.UiContext;

            // Defaults to a copy of Ae4bJq, which is returned only when AeKg4z is null.
            var list = Ae4bJq.ToList();

            if (AeKg4z != null)
            {
                var dataList = AeKg4z.GetDataList();
                // A null data list yields an empty list instead of the Ae4bJq copy.
                if (dataList == null)
                {
                    return new List<string>();
                }

                list = dataList.ToList();
            }

            return list;
        }

        private async Task RunReportAsync(string args)
        {
            try
            {
                try
                {
                    using (var scope = new CancellationScope(AeK3wxJ.Ae7vxX5x))
                    {
                        // The scope's Ae7vxX5x is handed to Aeq4yxk, and the scope is disposed
                        // once that call completes or throws.
                        await Aeq4yxk(args, scope.Ae7vxX5x);
                    }
                }
                catch (Exception ex)
                {
                    if (AeJX7g1z != null) AeJX7g1z = string.Concat(aeCore.g[1181], ex.Message);
                }
            }
            finally
            {
                // IsBusy is cleared and the component re-rendered whether Aeq4yxk succeeded or
                // threw.
                if (!aeCore.IsOnUiThread) await aeCore.UiContext;

                IsBusy = false;
                StateHasChanged();
            }
        }
    }
}
