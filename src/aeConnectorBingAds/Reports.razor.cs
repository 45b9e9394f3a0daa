using System;
using System.Collections.Generic;
using System.IO.Compression;
using System.Linq;
using System.Linq.Expressions;
using System.Net.Http;
using System.Text.Json;
using System.Net.Http.Json;
using System.Net.NetworkInformation;
using System.Security.Claims;
using System.Threading.Tasks;
#if __MACCATALYST__
using Syncfusion.Drawing;
#endif
using Syncfusion.Blazor.Grids;
using Syncfusion.Blazor.Spinner;
using Syncfusion.Blazor.Buttons;
using Syncfusion.Blazor.Charts;
using Syncfusion.Blazor.DropDowns;
using Syncfusion.XlsIO;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Web;
using static PririTia.aeCore;


namespace PririTia.aeConnectorBingAds
{
    public partial class Reports
    {

        async Task Ae9qGY(SelectEventArgs<string> args)
        {
            AeJX7g1z = AexxYQ;
            IsBusy = true;
            await InvokeAsync(StateHasChanged);
            try
            {
                using (CancellationScope context = new CancellationScope(AeK3wxJ.Ae7vxX5x))
                {
                    string selectedValue = args.ItemData;
                    AeKj6qW = selectedValue;
                    AeqJ5jB = selectedValue;
                    Ae7j4wQv = null;
                    if (AeKj6qW.StartsWith('*')) AeKj6qW = AeKj6qW.Substring(1);

                    await Ae7g8jb(context.Ae7vxX5x);
                }
            }
            catch (Exception ex)
            {
                if (AeJX7g1z != null) AeJX7g1z = String.Concat(g[1181], ex.Message);
            }
            finally
            {
                if (!IsOnUiThread) await UiContext;
                IsBusy = false;
                StateHasChanged();
            }
        }

        async Task OnItemDropDownClosed(ClosedEventArgs args)
        {
            IsBusy = true;
            await InvokeAsync(StateHasChanged);
            if (!IsOnUiThread) await UiContext;
            try
            {
                Item selectedItem = Ae4k8k;
                if (selectedItem != null)
                {
                    List<Item> items = await Ae9qGY();
                    bool found = false;
                    foreach (Item item in items)
                    {
                        if (item.Key == selectedItem.Key)
                        {
                            found = true;
                            break;
                        }
                    }

                    if (!found) await AeB5bk.AddItemsAsync(new Item[] { selectedItem });

                    await AeQx2kb();
                }
            }
            catch (Exception ex)
            {
                if (AeJX7g1z != null) AeJX7g1z = String.Concat(g[1181], ex.Message);
            }
            finally
            {
                if (!IsOnUiThread) await UiContext;
                IsBusy = false;
                StateHasChanged();
            }
        }

        async Task Ae0v2s01(object tag)
        {
            AeJX7g1z = AexxYQ;

            if (tag.Equals(g[4609]))
            {
                if (Ae2gwq.ContainsKey(g[46])) Ae2gwq[g[46]] = g[47];
                else Ae2gwq.Add(g[46], g[47]);

                // Cancel detailed importing when stop button is pressed
                if (AexvyY != null && !AexvyY.IsCancellationRequested) AexvyY.Cancel();
                return;
            }

            if (IsBusy) return;

            if (tag.Equals(g[4610]))
            {
                if (!String.IsNullOrEmpty(Ae0xvg))
                {
                    if (Ae2gwq.ContainsKey(g[724])) Ae2gwq[g[724]] = Ae0xvg;
                    else Ae2gwq.Add(g[724], Ae0xvg);

                    // Signal the execution of the import combination
                    if (Ae1yvX != null && Ae1yvX.CurrentCount == 0) Ae1yvX.Release();
                    return;
                }
            }

            if (!IsOnUiThread) await UiContext;
        }

        async Task AewgJ(SelectEventArgs<Item> args)
        {
            if (String.IsNullOrEmpty(Ae7j4wQv))
            {
                AeJX7g1z = AexxYQ;
                IsBusy = true;
                await InvokeAsync(StateHasChanged);
                try
                {
                    using (CancellationScope context = new CancellationScope(AeK3wxJ.Ae7vxX5x))
                    {
                        string selectedKey = args.ItemData?.Key;
                        Aeq0jK0y = selectedKey;
                        AexJWX = selectedKey;
                        await AewqW(context.Ae7vxX5x);
                    }
                }
                catch (Exception ex)
                {
                    if (AeJX7g1z != null) AeJX7g1z = String.Concat(g[1181], ex.Message);
                }
                finally
                {
                    if (!IsOnUiThread) await UiContext;
                    IsBusy = false;
                    StateHasChanged();
                }
            }
        }

        async Task AewgJ(String args)
        {
            if (!IsBusy && args != null)
            {
                AeJX7g1z = AexxYQ;
                IsBusy = true;
                await InvokeAsync(StateHasChanged);
                try
                {
                    using (CancellationScope context = new CancellationScope(AeK3wxJ.Ae7vxX5x))
                    {
                        await AeQGZv(args, context.Ae7vxX5x);
                    }
                }
                catch (Exception ex)
                {
                    if (AeJX7g1z != null) AeJX7g1z = String.Concat(g[1181], ex.Message);
                }
                finally
                {
                    if (!IsOnUiThread) await UiContext;
                    IsBusy = false;
                    StateHasChanged();
                }
            }
        }

        async Task AewqW0StdVq(SelectEventArgs<Item> args)
        {
            if (String.IsNullOrEmpty(AejW7xy))
            {
                AeJX7g1z = AexxYQ;
                IsBusy = true;
                await InvokeAsync(StateHasChanged);
                try
                {
                    using (CancellationScope context = new CancellationScope(AeK3wxJ.Ae7vxX5x))
                    {
                        string selectedKey = args.ItemData?.Key;
                        if (selectedKey == AeVZGg) selectedKey = null;
                        AeqX5b1w = selectedKey;
                        AeXvwz = selectedKey;
                    }
                }
                catch (Exception ex)
                {
                    if (AeJX7g1z != null) AeJX7g1z = String.Concat(g[1181], ex.Message);
                }
                finally
                {
                    if (!IsOnUiThread) await UiContext;
                    IsBusy = false;
                    StateHasChanged();
                }
            }
        }

        async Task<List<Item>> Ae9qGY()
        {
            if (!IsOnUiThread) await UiContext;

            List<Item> items = Ae5wzx.ToList();
            if (AeB5bk != null)
            {
                IEnumerable<Item> dataList = AeB5bk.GetDataList();
                if (dataList == null) return new List<Item>();
                items = dataList.ToList();
            }

            return items;
        }
    }
}
