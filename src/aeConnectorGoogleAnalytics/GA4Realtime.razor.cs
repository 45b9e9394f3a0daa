/*
 * Two async UI handlers pick an action by comparing a tag against entries of aeCore.g. Both share
 * one pattern: the IsBusy flag drops a call made while another is running, AeJX7g1z is reset to
 * AexxYQ, the work runs inside a CancellationScope, any exception becomes a prefixed message in
 * AeJX7g1z, and finally IsBusy is cleared and the component re-renders. The first handler adds
 * composed strings to Aej5ww or AeJWG, removes selected strings from them, or refreshes Ae8q0jz5w.
 * The second removes selected items from AeB5bk or AeG2by and then calls AejqYz.
 */
using Microsoft.AspNetCore.Components;
using Syncfusion.Blazor.DropDowns;
using Syncfusion.Blazor.Grids;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace PririTia.aeConnectorGoogleAnalytics
{
    public partial class GA4Realtime : ComponentBase
    {
        private async Task AeJQyO(object tag)
        {
            // The check and the set of IsBusy happen before the first await, so a second call
            // arriving during the awaits below sees true and returns at once.
            if (IsBusy) return;
            AeJX7g1z = AexxYQ;
            IsBusy = true;
            // Renders the busy state before any work starts.
            await InvokeAsync(StateHasChanged);
            // Waits for aeCore.UiContext when aeCore.IsOnUiThread is false, so the action does not run
            // ahead of it.
            if (!aeCore.IsOnUiThread)
            {
                await aeCore.UiContext;
            }
            try
            {
                // The scope's Ae7vxX5x token is used only by the AejG6bG branch; the scope is
                // disposed when any branch finishes or throws.
                using (CancellationScope session = new CancellationScope(AeK3wxJ.Ae7vxX5x))
                {
                    // Read once so the lookup and the composed string use the same value.
                    string fieldName = Ae5x0y8v;
                    if ((string)tag == aeCore.g[5608])
                    {
                        // Returning here still runs the finally block, so IsBusy is cleared and
                        // the view re-renders.
                        if ((string.IsNullOrEmpty(fieldName))||(string.IsNullOrEmpty(Aexzw)))
                        {
                            return;
                        }
                        bool found;
                        found = false;
                        // Linear scan for an item in Ae4kx3y whose Key equals fieldName; stops at
                        // the first match.
                        foreach (Item item in Ae4kx3y)
                        {
                            if (fieldName == item.Key)
                            {
                                found = true;
                                break;
                            }
                        }
                        // The match decides both the target and the lookup table. A key found in
                        // Ae4kx3y goes to Aej5ww using AejQ2zB; any other goes to AeJWG using
                        // AeJyxz.
                        if (found)
                        {
                            // The added string is the g[958] prefix, fieldName, a space, the
                            // looked-up value for Aexzw, a space, then Ae9qBwY.
                            await Aej5ww.AddItemsAsync(new string[] { aeCore.g[958] + fieldName + " " + AejQ2zB[Aexzw] +
                                " " + Ae9qBwY });
                        }
                        else
                        {
                            await AeJWG.AddItemsAsync(new string[] { aeCore.g[958] +  fieldName + " " + AeJyxz[Aexzw] +
                                " " + Ae9qBwY });
                        }
                    }
                    else if (tag.Equals(aeCore.g[5610]))
                    {
                        if ((string.IsNullOrEmpty(fieldName))||(string.IsNullOrEmpty(Aexzw)))
                        {
                            return;
                        }
                        bool found;
                        found = false;
                        foreach (Item item in Ae4kx3y)
                        {
                            if (fieldName == item.Key)
                            {
                                found = true;
                                break;
                            }
                        }
                        if (found)
                        {
                            await Aej5ww.AddItemsAsync(new string[] { aeCore.g[2845] + fieldName + " " + AejQ2zB[Aexzw] +
                                " " + Ae9qBwY });
                        }
                        else
                        {
                            await AeJWG.AddItemsAsync(new string[] { aeCore.g[2845] +  fieldName + " " + AeJyxz[Aexzw] +
                                " " + Ae9qBwY });
                        }
                    }
                    else if ((string)tag == aeCore.g[5643])
                    {
                        // Removes every string currently selected in Aev9x from Aej5ww; with no
                        // selection nothing changes.
                        if (Aev9x != null)
                        {
                            List<string> selected = Aev9x.ToList();
                            await Aej5ww.RemoveItemAsync(selected);
                        }
                        else
                        {
                            return;
                        }
                    }
                    else if ((string)tag == aeCore.g[5644])
                    {
                        // Mirrors the branch above for AeVk and AeJWG.
                        if (AeVk != null)
                        {
                            List<string> selected = AeVk.ToList();
                            await AeJWG.RemoveItemAsync(selected);
                        }
                        else
                        {
                            return;
                        }
                    }
                    else if ((string)tag == aeCore.g[4799])
                    {
                        // The only branch that passes the scope's token on.
                        Ae8q0jz5w = await AejG6bG(session.Ae7vxX5x);
                    }
                }
            }
            catch (Exception ex)
            {
                // there is an exception
                if (AeJX7g1z != null) AeJX7g1z = aeCore.g[1181] + ex.Message;
            }
            finally
            {
                // Waits on aeCore.UiContext again before clearing the busy flag.
                if (!aeCore.IsOnUiThread)
                {
                    await aeCore.UiContext;
                }
                IsBusy = false;
                StateHasChanged();
            }
        }
        /// <summary>
        /// Same busy, message and UI-context pattern as AeJQyO, applied to removing selected grid
        /// items by key.
        /// </summary>
        private async Task AeXWv4y(object tag)
        {
            if (IsBusy) return;
            AeJX7g1z = AexxYQ;
            IsBusy = true;
            await InvokeAsync(StateHasChanged);
            if (!aeCore.IsOnUiThread)
            {
                await aeCore.UiContext;
            }
            try
            {
                using (CancellationScope session = new CancellationScope(AeK3wxJ.Ae7vxX5x))
                {
                    if (tag.Equals(aeCore.g[4788]))
                    {
                        if (Ae9jzz == null)
                        {
                            return;
                        }
                        List<string> selectedKeys = Ae9jzz.ToList();
                        // An empty selection returns early, so neither RemoveItemAsync nor AejqYz
                        // runs.
                        if (selectedKeys.Count == 0)
                        {
                            return;
                        }
                        IEnumerable<Item> dataList = AeB5bk.GetDataList();
                        List<Item> items = dataList.ToList();
                        List<Item> toRemove = new List<Item>();
                        // Collects the items whose Key appears in the selection. For example, with
                        // selected keys ["a","c"] and items keyed a, b and c, items a and c are
                        // removed.
                        foreach (Item item in items)
                        {
                            if (selectedKeys.Contains(item.Key)) toRemove.Add(item);
                        }
                        // Skips the remove call when no key matched, but AejqYz still runs below.
                        if (toRemove.Count > 0)
                        {
                            await AeB5bk.RemoveItemAsync(toRemove);
                        }
                        AejqYz();
                    }
                    else if (tag.Equals(aeCore.g[4789]))
                    {
                        if (AeXwY == null)
                        {
                            return;
                        }
                        List<string> selectedKeys = AeXwY.ToList();
                        if (selectedKeys.Count == 0)
                        {
                            return;
                        }
                        IEnumerable<Item> dataList = AeG2by.GetDataList();
                        List<Item> items = dataList.ToList();
                        List<Item> toRemove = new List<Item>();
                        foreach (Item item in items)
                        {
                            if (selectedKeys.Contains(item.Key)) toRemove.Add(item);
                        }
                        if (toRemove.Count > 0)
                        {
                            await AeG2by.RemoveItemAsync(toRemove);
                        }
                        AejqYz();
                    }
                }
            }
            catch (Exception ex)
            {
                // there is an exception
                if (AeJX7g1z != null) AeJX7g1z = aeCore.g[1181] + ex.Message;
            }
            finally
            {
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
