/*
 * Handles the dropdown interactions of the MCF report component: adding a chosen metric to a
 * metric dropdown, reading the current metric and dimension lists, reacting to a selection, and
 * refreshing the available metrics. The three handlers share one pattern: set IsBusy and rerender,
 * do the work, write any exception message into AeJX7g1z, then in finally return to the UI
 * context, clear IsBusy and rerender. The loaders prefer the live contents of AeG2by or AeW3vg
 * over the backing collections Aeq9q9yW and Ae6qzvz whenever those dropdowns exist.
 */
using PririTia;
using Syncfusion.Blazor.Data;
using Syncfusion.Blazor.DropDowns;
using Microsoft.AspNetCore.Components;

namespace PririTia.aeConnectorGoogleAnalytics
{
    public partial class MCFReports
    {
        private async Task AddMetricToDropDown()
        {
            IsBusy = true;
            // Rerender first so the busy state shows before the work starts.
            await InvokeAsync(StateHasChanged);

            if (!aeCore.IsOnUiThread) await aeCore.UiContext;

            try
            {
                Item newMetric = Ae3q2zB;
                if (newMetric != null)
                {
                    // Start from the backing list, but use the dropdown's own data when it exists,
                    // so the duplicate check runs against what is shown.
                    List<Item> lstMets = Aeq9q9yW.ToList();
                    if (AeG2by != null) lstMets = AeG2by.GetDataList().ToList();

                    bool exists = false;
                    foreach (Item met in lstMets)
                    {
                        if (met.Key == newMetric.Key)
                        {
                            exists = true;
                            break;
                        }
                    }

                    // The item is added only if no entry has the same Key. For example, with keys
                    // "a" and "b" and a new key "b", nothing is added, yet the two calls below
                    // still run.
                    if (!exists) await AeG2by.AddItemsAsync(new Item[] { newMetric });

                    await AeQx2kb();
                    await AeVb2y.ClearAsync();
                }
            }
            catch (Exception err)
            {
                // The error text is written only when AeJX7g1z is already non-null; a null value
                // stays null.
                if (AeJX7g1z != null) AeJX7g1z = aeCore.g[1181] + err.Message;
            }
            finally
            {
                // Finally runs on both paths, so the busy state is always reset on the UI context.
                if (!aeCore.IsOnUiThread) await aeCore.UiContext;

                IsBusy = false;
                StateHasChanged();
            }
        }

        private async Task<List<string>> LoadIDropDownDimensions()
        {
            if (!aeCore.IsOnUiThread) await aeCore.UiContext;
            List<string> lstDims = Ae6qzvz.ToList();
            // If the dropdown returns a null data list, the result is empty rather than the
            // backing list.
            if (AeW3vg != null) lstDims = AeW3vg.GetDataList()?.ToList() ?? new List<string>();

            return lstDims;
        }
        private async Task AeMrS2(Syncfusion.Blazor.DropDowns.SelectEventArgs<Item> args)
        {
            // The catch below writes the error only if this value from AexxYQ is not null.
            AeJX7g1z = AexxYQ;
            IsBusy = true;
            await InvokeAsync(StateHasChanged);

            try
            {
                using (new CancellationScope(AeK3wxJ.Ae7vxX5x))
                {
                    // A null ItemData gives a null key, and both fields receive it.
                    string key = args.ItemData?.Key;
                    AeQ9zG8b = key;
                    Ae0xZ7j5w = key;
                    Ae8q3zBJ();
                }
            }
            catch (Exception err)
            {
                if (AeJX7g1z != null) AeJX7g1z = aeCore.g[1181] + err.Message;
            }
            finally
            {
                if (!aeCore.IsOnUiThread) await aeCore.UiContext;

                IsBusy = false;
                StateHasChanged();
            }
        }

        private async Task<List<Item>> LoadIDropDownMetrics()
        {
            if (!aeCore.IsOnUiThread) await aeCore.UiContext;

            List<Item> lstMets = Aeq9q9yW.ToList();
            if (AeG2by != null) lstMets = AeG2by.GetDataList()?.ToList() ?? new();

            return lstMets;
        }

        private async Task UpdateAvailableMetricsAndControls(bool AeX8kZV)
        {
            // When the flag is false, this returns without touching IsBusy or rendering.
            if (!AeX8kZV) return;

            IsBusy = true;
            await InvokeAsync(StateHasChanged);

            try
            {
                // Both awaited calls below receive Ae7vxX5x from this scope.
                using (CancellationScope queryContext = new CancellationScope(AeK3wxJ.Ae7vxX5x))
                {
                    AeQWj5g();
                    AeX8wGk = Connector.Ae3vqz8x.AeJYzV();

                    AeBXk();
                    AeX2g9w();

                    // Entries in Connector.AeQwWX take priority; the first AeJ5bQY entry is used
                    // only when there are none.
                    if (Connector.AeQwWX.Count > 0)
                    {
                        await AeQBVz(Connector.AeQwWX, queryContext.Ae7vxX5x);
                    }
                    else if (AeJ5bQY.Count > 0)
                    {
                        Ae1qx5g8b = AeJ5bQY[0];
                        // Only AeKj6qW loses a leading '*'. For example, "*x" leaves Ae1qx5g8b as
                        // "*x" and sets AeKj6qW to "x".
                        AeKj6qW = Ae1qx5g8b;

                        //metric override
                        if (AeKj6qW.StartsWith('*')) AeKj6qW = AeKj6qW.Substring(1);

                        await Aewj1q(queryContext.Ae7vxX5x);
                    }
                }
            }
            catch (Exception err)
            {
                if (AeJX7g1z != null) AeJX7g1z = aeCore.g[1181] + err.Message;
            }
            finally
            {
                if (!aeCore.IsOnUiThread) await aeCore.UiContext;

                IsBusy = false;
                StateHasChanged();
            }
        }


    }
}
