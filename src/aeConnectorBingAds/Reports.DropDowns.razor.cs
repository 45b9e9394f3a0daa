/*
 * Async handlers for a Razor component's selection and connection loading. ValidSelect and
 * LoadConnectionAsync share one pattern: set IsBusy, re-render, do the work inside a try whose
 * exceptions become a message in AeJX7g1z, and in a finally clear IsBusy and re-render.
 * GetStringListAsync and GetItemListAsync read a component's current data list when that component
 * reference exists, and otherwise copy their backing collections.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Web;
using Syncfusion.Blazor.Calendars;
using Syncfusion.Blazor.DropDowns;
using Syncfusion.Blazor.Grids;
using Syncfusion.Blazor.Spinner;

namespace PririTia.aeConnectorBingAds
{
    public partial class Reports
    {
        private async Task ValidSelect()
        {
            this.IsBusy = true;
            // Rendering here, before any work starts, lets the busy state show during the awaits
            // below.
            await InvokeAsync(StateHasChanged);
            if (!aeCore.IsOnUiThread)
                await aeCore.UiContext;
            try
            {
                try
                {
                    Item selected = Ae3q2zB;
                    if (selected != null)
                    {
                        // Ensure the selection appears in the list before clearing
                        List<Item> items = Aeq9q9yW.ToList();
                        // The component's live data replaces the backing copy, so the membership
                        // check sees the items currently shown.
                        if (AeG2by != null)
                            items = AeG2by.GetDataList().ToList();

                        // A linear scan that matches on Key only and stops at the first hit.
                        bool found = false;
                        foreach (Item item in items)
                            if (item.Key == selected.Key) { found = true; break; }

                        if (!found)
                            await AeG2by.AddItemsAsync(new Item[] { selected });

                        await AeQx2kb();

                        if (AeVb2y != null)
                            await AeVb2y.ClearAsync();
                    }
                }
                catch (Exception ex)
                {
                    // An existing message is overwritten with the prefix plus ex.Message; when
                    // AeJX7g1z is null the exception is dropped with no message.
                    if (AeJX7g1z != null)
                        AeJX7g1z = aeCore.g[1181] + ex.Message;
                }
            }
            finally
            {
                // The finally block runs after success or failure, so IsBusy is reset and the
                // component re-renders in every case.
                if (!aeCore.IsOnUiThread)
                    await aeCore.UiContext;
                this.IsBusy = false;
                StateHasChanged();
            }
        }

        private async Task<List<string>> GetStringListAsync()
        {
            if (!aeCore.IsOnUiThread)
                await aeCore.UiContext;
            List<string> list = Ae6qzvz.ToList();
            if (AeW3vg != null)
            {
                IEnumerable<string> data = AeW3vg.GetDataList();
                // A null data list gives an empty list instead of falling back to the Ae6qzvz
                // copy.
                if (data == null)
                    return new List<string>();
                list = data.ToList();
            }
            return list;
        }

        private async Task<List<Item>> GetItemListAsync()
        {
            if (!aeCore.IsOnUiThread)
                await aeCore.UiContext;
            List<Item> list = Aeq9q9yW.ToList();
            if (AeG2by != null)
            {
                IEnumerable<Item> data = AeG2by.GetDataList();
                if (data == null)
                    return new List<Item>();
                list = data.ToList();
            }
            return list;
        }

        private async Task LoadConnectionAsync(bool load)
        {
            // Passing false returns at once without touching IsBusy or rendering.
            if (!load)
                return;
            this.IsBusy = true;
            await InvokeAsync(StateHasChanged);
            try
            {
                try
                {
                    // The using block disposes the scope when it ends, including when an awaited
                    // call throws.
                    using (CancellationScope session = new CancellationScope(AeK3wxJ.Ae7vxX5x))
                    {
                        AeJX3y5z = new int[1];
                        AeQWj5g();
                        // Connector.AeQwWX takes priority; when both it and AeJ5bQY are empty,
                        // nothing is loaded.
                        if (Connector.AeQwWX.Count > 0)
                        {
                            await Ae2gq7w(Connector.AeQwWX, session.Ae7vxX5x);
                        }
                        else if (AeJ5bQY.Count > 0)
                        {
                            Ae1qx5g8b = AeJ5bQY[0];
                            AeKj6qW = Ae1qx5g8b;
                            // Only one leading '*' is removed: "*abc" gives "abc" in AeKj6qW,
                            // while Ae1qx5g8b keeps "*abc".
                            if (AeKj6qW.StartsWith('*'))
                                AeKj6qW = AeKj6qW.Substring(1);
                            await Ae7g8jb(session.Ae7vxX5x);
                            AeKxW = aeCore.g[1409];
                        }
                    }
                }
                catch (Exception ex)
                {
                    if (AeJX7g1z != null)
                        AeJX7g1z = aeCore.g[1181] + ex.Message;
                }
            }
            finally
            {
                if (!aeCore.IsOnUiThread)
                    await aeCore.UiContext;
                this.IsBusy = false;
                StateHasChanged();
            }
        }
    }
}
