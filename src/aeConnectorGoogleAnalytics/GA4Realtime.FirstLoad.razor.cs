/*
 * Runs the component's first-load sequence when the flag is true. It marks the component busy and
 * renders before starting. It then either hands the connector's non-empty collection to AeQBVz, or
 * picks the first entry of each list as a default and passes the chosen values to the connector.
 * Errors are recorded only in an existing message field, and busy is always cleared on the UI
 * context.
 */
using PririTia;
using Microsoft.AspNetCore.Components;
using Microsoft.JSInterop;
using Syncfusion.Blazor.Data;
using Syncfusion.Blazor;
using Syncfusion.Blazor.Grids;
using System.Text.Json;

namespace PririTia.aeConnectorGoogleAnalytics
{
    public partial class GA4Realtime
    {
        async Task MainFunc(bool AeX8kZV)
        {
            // A false flag returns at once, before IsBusy is set, so the finally block does not
            // run.
            if (!AeX8kZV)
                return;
            IsBusy = true;
            // Renders the busy state before the awaited work starts.
            await InvokeAsync(StateHasChanged);
            try
            {
                try
                {
                    // Each awaited call gets this scope's token, and the scope is disposed when
                    // the block ends.
                    using (CancellationScope tokenScope = new CancellationScope(AeK3wxJ.Ae7vxX5x))
                    {
                        AeJX3y5z = new int[1] { 0 };
                        AeQWj5g();
                        
                        if (Connector.AeQwWX.Count > 0)
                        {
                            await AeQBVz(Connector.AeQwWX, tokenScope.Ae7vxX5x);
                        }
                        else
                        {
                            if (AeJ5bQY.Count > 0)
                            {
                                Ae1qx5g8b = AeJ5bQY[0];
                                AeKj6qW = Ae1qx5g8b;
                                // A leading '*' is removed only from the copy, so "*abc" becomes
                                // "abc" while Ae1qx5g8b keeps "*abc".
                                if (AeKj6qW.StartsWith('*'))
                                    AeKj6qW = AeKj6qW.Substring(1);

                                await Aewj1q(tokenScope.Ae7vxX5x);

                                // If this list is empty, AeJWZ9z keeps its earlier value and is
                                // still passed to the connector call below.
                                if (AejvZB.Count > 0)
                                {
                                    Ae0xZ7j5w = AejvZB[0].Key;
                                    Aeqx5qQ = Ae0xZ7j5w;
                                    Ae8q3zBJ();

                                    if (AejxZ3q.Count > 0)
                                    {
                                        AeJWZ9z = AejxZ3q[0].Key;
                                        AeQqBJ = AeJWZ9z;
                                    }
                                }

                                await Connector.Ae3vqz8x.AeQW1zK(AeKj6qW, AeJWZ9z, tokenScope.Ae7vxX5x);
                                AeBXk();
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    // The message is written only when the field is already non-null; otherwise
                    // the exception is swallowed silently.
                    if (AeJX7g1z != null)
                        AeJX7g1z = aeCore.g[1181] + ex.Message;
                }
            }
            finally
            {
                // Switches back to the UI context before clearing IsBusy and rendering.
                if (!aeCore.IsOnUiThread)
                    await aeCore.UiContext;
                IsBusy = false;
                StateHasChanged();
            }
        }
    }
}
