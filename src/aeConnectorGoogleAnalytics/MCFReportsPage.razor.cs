/*
 * Handles the MCFReports component's button clicks, tag-driven loads and dropdown selections.
 * Apart from Cancel, each handler follows one pattern: it resets AeJX7g1z to AexxYQ, sets IsBusy
 * and re-renders, then runs its work inside a CancellationScope over AeK3wxJ.Ae7vxX5x. On failure
 * it stores the exception message in AeJX7g1z, and in every case it clears IsBusy on the UI
 * context.
 */
using PririTia.aeConnectorGoogleAnalytics;
using Microsoft.AspNetCore.Components;
using Microsoft.JSInterop;
using Syncfusion.Blazor.DropDowns;


namespace PririTia.aeConnectorGoogleAnalytics;

public partial class MCFReports {
    private async Task AetqMz(object tag) {
        // Cancel is checked before IsBusy, so it still acts while another operation is running.
        if (tag.Equals("Cancel")) {
            // When AeqjBv is set, it inserts or overwrites key aeCore.g[46] with aeCore.g[47] and
            // cancels AexvyY. Otherwise it cancels the shared token source and calls
            // AeK3wxJ.AeQG8g8y.
            if (AeqjBv) {
                if (Ae2gwq.ContainsKey(aeCore.g[46])) Ae2gwq[aeCore.g[46]] = aeCore.g[47];
                else Ae2gwq.Add(aeCore.g[46], aeCore.g[47]);
                if (AexvyY != null) if (!AexvyY.IsCancellationRequested) {
                        AexvyY.Cancel();
                    }
            } else {
                if (AeK3wxJ.Ae7vxX5x != null) if (!AeK3wxJ.Ae7vxX5x.IsCancellationRequested) {
                            AeK3wxJ.Ae7vxX5x.Cancel();
                        }
                await AeK3wxJ.AeQG8g8y();
            }
            return;
        }
        if (IsBusy) {
            return;
        }
        AeJX7g1z = AexxYQ;
        IsBusy = true;
        await InvokeAsync(StateHasChanged);
        if (!aeCore.IsOnUiThread) await aeCore.UiContext;
        try {
            using var scope = new CancellationScope(AeK3wxJ.Ae7vxX5x);
            if (tag.Equals("Help")) {
                aeCore.AexKYW("https://help.product-docs.example/function/" + aeCore.g[3148] + aeCore.AeKV8jY);
            } else if (tag.Equals("OK")) {
                var okStatus = await Aeq1g9q0k();
                if (okStatus == true) {
                    // Ae3xWgj is handed to AeK3wxJ only when Aeq1g9q0k returns true, before
                    // AeQG8g8y runs.
                    AeK3wxJ.Ae5j0zK4q = Ae3xWgj;
                    await AeK3wxJ.AeQG8g8y();
                }
            }
        } catch (Exception ex) {
            // The message is written only when AeJX7g1z is non-null, which means AexxYQ was
            // non-null at the start.
            if (AeJX7g1z != null) AeJX7g1z = aeCore.g[1181] + ex.Message;
        } finally {
            // The code returns to the UI context before it changes IsBusy and calls
            // StateHasChanged.
            if (!aeCore.IsOnUiThread) await aeCore.UiContext;
            IsBusy = false;
            StateHasChanged();
        }
    }

    private async Task AetxCw(object tag) {
        if (IsBusy) return;
        AeJX7g1z = AexxYQ;
        IsBusy = true;
        await InvokeAsync(StateHasChanged);
        try {
            using var scope = new CancellationScope(AeK3wxJ.Ae7vxX5x);
            {
                // The cast throws for a non-string tag, and the catch reports it. Both branches
                // call AejG6bG with the scope's token and differ only in the field they set.
                if ((string)tag == aeCore.g[4790]) {
                    AeQbQ8z = await AejG6bG(scope.Ae7vxX5x);
                } else if ((string)tag == aeCore.g[4791]) {
                    Ae5qG6kX = await AejG6bG(scope.Ae7vxX5x);
                }
            }
        } catch (Exception ex) {
            if (AeJX7g1z != null) AeJX7g1z = aeCore.g[1181] + ex.Message;
        } finally {
            if (!aeCore.IsOnUiThread) await aeCore.UiContext;
            IsBusy = false;
            StateHasChanged();
        }
    }

    public async Task AeQ1JUin(SelectEventArgs<Item> args) {
        // This handler checks AexkZg rather than IsBusy, and it ignores the selection while AexkZg
        // holds text.
        if (!string.IsNullOrEmpty(AexkZg)) return;
        AeJX7g1z = AexxYQ;
        IsBusy = true;
        await InvokeAsync(StateHasChanged);
        try {
            using var scope = new CancellationScope(AeK3wxJ.Ae7vxX5x);
            {
                // A null ItemData gives a null key, and that null is stored in both fields.
                var key = args.ItemData?.Key;
                AeQ3vkK = key;
                Ae0xw8gx = key;
            }
        } catch (Exception ex) {
            if (AeJX7g1z != null) AeJX7g1z = aeCore.g[1181] + ex.Message;
        } finally {
            if (!aeCore.IsOnUiThread) await aeCore.UiContext;
            IsBusy = false;
            StateHasChanged();
        }
    }
}
