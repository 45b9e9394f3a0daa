/*
 * Runs the component's one-time load: marks it busy and re-renders, then awaits connector calls
 * under one cancellation scope and takes one of two branches depending on which list has entries.
 * Failures go to a message field, and the finally block clears the busy flag.
 */
using System;

namespace PririTia.aeConnectorGoogleAnalytics
{
    using Microsoft.AspNetCore.Components;
    using Syncfusion.Blazor.Inputs;
    using Syncfusion.Blazor.Navigations;
    using Syncfusion.Blazor.Popups;
    using Syncfusion.Blazor.Cards;
    using Syncfusion.Blazor.Layouts;
    using System.Threading.Tasks;
    using Microsoft.JSInterop;
    using Syncfusion.Blazor.Buttons;

    public partial class CoreReports : ComponentBase
    {
        private async Task LoadAsync(bool firstLoad)
        {
            // Later loads return at once, so only the first load runs this sequence.
            if (!firstLoad) return;

            IsBusy = true;
            // Re-render now so the busy state shows before the awaits below.
            await InvokeAsync(StateHasChanged);

            try
            {
                try
                {
                    using (var session = new CancellationScope(AeK3wxJ.Ae7vxX5x))
                    {
                        AeJX3y5z = new int[1];
                        AeQWj5g();

                        AeX8wGk = await Connector.Ae3vqz8x.Aeq8gBX(null, session.Ae7vxX5x);

                        AeBXk();
                        AeX2g9w();

                        if (Connector.AeQwWX.Count > 0)
                            await AeQBVz(Connector.AeQwWX, session.Ae7vxX5x);
                        else if (AeJ5bQY.Count > 0)
                        {
                            Ae1qx5g8b = AeJ5bQY[0];

                            AeKj6qW = Ae1qx5g8b;

                            // Only the copy loses a leading '*'; Ae1qx5g8b keeps the original, so
                            // "*abc" gives "abc".
                            if (AeKj6qW.StartsWith('*')) AeKj6qW = AeKj6qW.Substring(1);

                            await Aewj1q(session.Ae7vxX5x);
                        }
                    }
                }
                catch (Exception ex)
                {
                    // The message is written only when the field is already non-null.
                    if (AeJX7g1z != null) AeJX7g1z = aeCore.g[1181] + ex.Message;
                }
            }
            finally
            {
                // When off the UI thread, switch to the UI context first so the flag change and
                // re-render run there.
                if (!aeCore.IsOnUiThread)
                    await aeCore.UiContext;

                IsBusy = false;
                StateHasChanged();
            }
        }
    }
}
