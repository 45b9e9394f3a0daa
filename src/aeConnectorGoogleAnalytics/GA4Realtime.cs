/*
 * Event handlers for the GA4Realtime Blazor component, each following the same pattern. Most set
 * the status AeJX7g1z to AexxYQ, raise IsBusy and re-render, then do their work inside a
 * CancellationScope built from AeK3wxJ.Ae7vxX5x. Any exception becomes status text, and a finally
 * block returns to aeCore.UiContext, clears IsBusy and re-renders. Dropdown title clicks add,
 * clear or remove entries through AeW3vg. The action and multiselect handlers fill AeJjX3z, AeG5bK
 * and AeJWZ9z, and the button handler dispatches Cancel, Help and OK against AeK3wxJ.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Syncfusion.Blazor.DropDowns;
using Syncfusion.Blazor.Grids;
using Syncfusion.Blazor.Inputs;
using System.Text;

namespace PririTia.aeConnectorGoogleAnalytics
{
    public partial class GA4Realtime : ComponentBase
    {
        private async Task OnDropDownTitleClickAsync(object tag)
        {
            // A click that arrives while another handler is running is dropped, so two operations
            // never overlap.
            if (this.IsBusy) return;
            this.AeJX7g1z = AexxYQ;
            this.IsBusy = true;
            // Re-rendering before the work starts lets the busy state appear while the awaits
            // below run.
            await InvokeAsync(new Action(StateHasChanged));
            if (!aeCore.IsOnUiThread) await aeCore.UiContext;

            try
            {
                try
                {
                    using CancellationScope cancellationScope = new CancellationScope(this.AeK3wxJ.Ae7vxX5x);
                    // The tag is cast to string; a non-string tag throws InvalidCastException,
                    // which the catch turns into status text.
                    if ((string)tag == aeCore.g[5513])
                    {
                        // Builds the prefix, one of three suffixes chosen by AeYzk, a space and
                        // Ae6q5gJ, then adds the result as one new item.
                        StringBuilder stringBuilder = new StringBuilder();
                        stringBuilder.Append(aeCore.g[1408]);
                        if (this.AeYzk == aeCore.g[5510]) stringBuilder.Append(aeCore.g[3673]);
                        else if (this.AeYzk == aeCore.g[5512]) stringBuilder.Append(aeCore.g[5645]);
                        else stringBuilder.Append(aeCore.g[5646]);
                        await this.AeW3vg.AddItemsAsync(new string[] { $"{stringBuilder.ToString()} {this.Ae6q5gJ}" });
                    }
                    else if ((string)tag == aeCore.g[5514])
                    {
                        // Same composition as the branch above with a different prefix, so only
                        // the first text part differs.
                        StringBuilder stringBuilder = new StringBuilder();
                        stringBuilder.Append(aeCore.g[4801]);
                        if (this.AeYzk == aeCore.g[5510]) stringBuilder.Append(aeCore.g[3673]);
                        else if (this.AeYzk == aeCore.g[5512]) stringBuilder.Append(aeCore.g[5645]);
                        else stringBuilder.Append(aeCore.g[5646]);
                        await this.AeW3vg.AddItemsAsync(new string[] { $"{stringBuilder.ToString()} {this.Ae6q5gJ}" });
                    }
                    else if ((string)tag == aeCore.g[4802]) this.Ae6qzvz.Clear();
                    else if ((string)tag == aeCore.g[4803])
                    {
                        // Returning here still runs the outer finally, so IsBusy is reset and the
                        // view re-renders.
                        if (this.Ae5x7jV == null) return;

                        // The selection is materialised into a list before being handed to
                        // RemoveItemAsync.
                        List<string> liste = this.Ae5x7jV.ToList();
                        await this.AeW3vg.RemoveItemAsync(liste);
                        await InvokeAsync(new Action(StateHasChanged));
                    }
                }
                catch (Exception ex)
                {
                    // Error text replaces the status only when the status is non-null; otherwise
                    // the exception is swallowed.
                    if (this.AeJX7g1z != null) this.AeJX7g1z = $"{aeCore.g[1181]}{ex.Message}";
                }
            }
            finally
            {
                if (!aeCore.IsOnUiThread) await aeCore.UiContext;
                this.IsBusy = false;
                this.StateHasChanged();
            }
        }

        /// <summary>
        /// This handler never sets IsBusy itself, but its finally always clears IsBusy and
        /// re-renders.
        /// </summary>
        private async Task OnActionBeginAsync(string args)
        {
            try
            {
                try
                {
                    using CancellationScope cancellationScope = new CancellationScope(this.AeK3wxJ.Ae7vxX5x);
                    string text = args;
                    this.AeJjX3z = text;
                    this.AeG5bK = null;
                    // AeJWZ9z takes whatever AeK3wxJ.Aevxv returns for the new text, after AeG5bK
                    // has been reset to null.
                    this.AeJWZ9z = await this.AeK3wxJ.Aevxv(text, cancellationScope.Ae7vxX5x);
                    // A result such as "a.b" clears AeQ9zG8b; "ab", null or empty leave it
                    // unchanged.
                    if (!string.IsNullOrEmpty(this.AeJWZ9z) && this.AeJWZ9z.Contains('.'))
                        this.AeQ9zG8b = null;
                }
                catch (Exception ex)
                {
                    if (this.AeJX7g1z != null) this.AeJX7g1z = $"{aeCore.g[1181]}{ex.Message}";
                }
            }
            finally
            {
                if (!aeCore.IsOnUiThread) await aeCore.UiContext;
                this.IsBusy = false;
                this.StateHasChanged();
            }
        }

        private async Task OnMultiSelectSelectedAsync(SelectEventArgs<Item> args)
        {
            // Selections are acted on only while AeJvZW is null or empty; otherwise the event is
            // ignored with no busy state.
            if (string.IsNullOrEmpty(this.AeJvZW))
            {
                this.AeJX7g1z = AexxYQ;
                this.IsBusy = true;
                await InvokeAsync(new Action(StateHasChanged));
                try
                {
                    try
                    {
                        using CancellationScope cancellationScope = new CancellationScope(this.AeK3wxJ.Ae7vxX5x);
                        // If ItemData is null, the key is null and both fields are set to null.
                        string? key = args.ItemData?.Key;
                        this.AeG5bK = key;
                        this.AeJWZ9z = key;
                    }
                    catch (Exception ex)
                    {
                        if (this.AeJX7g1z != null) this.AeJX7g1z = $"{aeCore.g[1181]}{ex.Message}";
                    }
                }
                finally
                {
                    if (!aeCore.IsOnUiThread) await aeCore.UiContext;
                    this.IsBusy = false;
                    this.StateHasChanged();
                }
            }
        }

        private async Task OnClickButtonAsync(object tag)
        {
            // Cancel is checked before IsBusy, so it can interrupt an operation that is still
            // running.
            if (tag.Equals("Cancel"))
            {
                if (this.AeqjBv)
                {
                    // With AeqjBv set, an entry in Ae2gwq is written and only AexvyY is cancelled.
                    // The IsCancellationRequested check stops a second Cancel call.
                    this.Ae2gwq[aeCore.g[46]] = aeCore.g[47];
                    if (this.AexvyY != null && !this.AexvyY.IsCancellationRequested) this.AexvyY.Cancel();
                }
                else
                {
                    // Otherwise the shared token source is cancelled and AeK3wxJ.AeQG8g8y is
                    // awaited.
                    if (this.AeK3wxJ.Ae7vxX5x != null && !this.AeK3wxJ.Ae7vxX5x.IsCancellationRequested) this.AeK3wxJ.Ae7vxX5x.Cancel();
                    await this.AeK3wxJ.AeQG8g8y();
                }
            }
            else if (!this.IsBusy)
            {
                this.AeJX7g1z = AexxYQ;
                this.IsBusy = true;
                await InvokeAsync(new Action(StateHasChanged));
                if (!aeCore.IsOnUiThread) await aeCore.UiContext;
                try
                {
                    try
                    {
                        using CancellationScope cancellationScope = new CancellationScope(this.AeK3wxJ.Ae7vxX5x);
                        switch (tag)
                        {
                            case "Help":
                                // The Help target is built from Aevk0qK and aeCore.AeKV8jY and
                                // passed to aeCore.AexKYW.
                                aeCore.AexKYW("https://help.product-docs.example/function/" + this.Aevk0qK + aeCore.AeKV8jY);
                                break;
                            case "OK":
                                {
                                    // When Aeq1g9q0k returns false, OK does nothing further and
                                    // the view simply leaves the busy state.
                                    if (await this.Aeq1g9q0k())
                                    {
                                        this.AeK3wxJ.Ae5j0zK4q = this.Ae3xWgj;
                                        await this.AeK3wxJ.AeQG8g8y();
                                    }

                                    break;
                                }
                        }
                    }
                    catch (Exception ex)
                    {
                        if (this.AeJX7g1z != null) this.AeJX7g1z = $"{aeCore.g[1181]}{ex.Message}";
                    }
                }
                finally
                {
                    if (!aeCore.IsOnUiThread) await aeCore.UiContext;
                    this.IsBusy = false;
                    this.StateHasChanged();
                }
            }
        }

        /// <summary>
        /// Returns a copy of Aex2w1w, unless Aej5ww is set, in which case its data list is used
        /// instead.
        /// </summary>
        private async Task<List<string>> getDBListNames()
        {
            if (!aeCore.IsOnUiThread) await aeCore.UiContext;
            List<string> list = this.Aex2w1w.ToList();
            if (this.Aej5ww != null)
            {
                IEnumerable<string>? dataList = this.Aej5ww.GetDataList();
                // A null data list gives an empty list; it does not fall back to Aex2w1w.
                if (dataList == null) return new List<string>();
                list = dataList.ToList();
            }
            return list;
        }
    }
}
