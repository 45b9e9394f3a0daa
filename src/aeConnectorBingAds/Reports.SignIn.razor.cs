using System;
using System.Collections.Generic;
using System.IO.Compression;
using System.Runtime.ExceptionServices;
using System.Text.Json;
using System.Threading;
using System.Net.NetworkInformation;
using System.Diagnostics;
using System.Linq;
using System.Web;
using System.Threading.Tasks;
using System.Runtime.CompilerServices;
using System.Security.Cryptography;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Routing;
using Microsoft.IdentityModel.JsonWebTokens;
using Syncfusion.Blazor.DropDowns;

using PririTia.aeConnectorBingAds;

namespace PririTia.aeConnectorBingAds
{
    //Code to support the Reports.razor page

    public partial class Reports : ComponentBase
    {
        //Load parameters from the source and saved ones and refresh the report
        //Load the source parameters
        private async Task LoadSourceParameters(object tag)
        {
            //Display progress
            if (IsBusy) return;
            // The status message is set to a default before any branch so an unhandled tag still
            // leaves a defined message.
            AeJX7g1z = AexxYQ;
            IsBusy = true;
            await InvokeAsync(StateHasChanged);

            //Get connection parameters
            try
            {
                try
                {
                    // The credentials are disposed when the try block ends, after every awaited
                    // call that uses them.
                    using var connectionCredentials = new CancellationScope(AeK3wxJ.Ae7vxX5x);

                    //Remember the source if provided
                    AexvyY = connectionCredentials.Ae7vxX5x;

                    //Process the button press by the user
                    if (tag.Equals(aeCore.g[4590]))
                    {
                        aeCore.AekvXk.AejkKZ(aeCore.g[4591]);    //Log that we are running a new report

                        //Reset the saved information
                        AeKj6qW = null;

                        //Query and load details
                        var parameters = await Aeq7jB8b(null, AeJ3bwB, connectionCredentials.Ae7vxX5x);

                        //Process the result of the request
                        if (parameters.ContainsKey(aeCore.g[724]))
                            AeKj6qW = parameters[aeCore.g[724]];

                        // An error entry from the query takes priority; a missing identifier with
                        // no error falls back to a generic message.
                        if (parameters.ContainsKey(aeCore.g[46]))
                        {
                            AeJX7g1z = parameters[aeCore.g[46]];
                        }
                        else if (String.IsNullOrEmpty(AeKj6qW))
                        {
                            AeJX7g1z = aeCore.g[4592];
                        }
                        else
                        {
                            //Initialise the report details
                            Aex6b6z2j.Ae6jjqK(AeKj6qW!, parameters);

                            //Create new project if this is a new report
                            AeQWj5g();
                            // The identifier is stored only after the report details and project
                            // are set up, so a failure earlier leaves the previous report current.
                            Ae1qx5g8b = AeKj6qW;

                            //Query and load data
                            AeJ3bwB = null;
                            // Cleared so the next query does not reuse the identifier from the
                            // previous run.
                            await Ae7g8jb(connectionCredentials.Ae7vxX5x);
                        }
                    }
                    else if ((String)tag == aeCore.g[4593])   //Refresh
                    {
                        aeCore.AekvXk.AejkKZ(aeCore.g[4594]);    //Log that we are running a new report

                        // Refresh and reload need a report already loaded; otherwise only a
                        // message is set.
                        if (Ae1qx5g8b == null)
                        {
                            AeJX7g1z = aeCore.g[4595];
                        }
                        else
                        {
                            //Get the current report identifier
                            AeKj6qW = Ae1qx5g8b;

                            //Get the query string identifier
                            var reportIdentifier = aeCore.Ae0x3q3jY(Aex6b6z2j.AeQJqV(AeKj6qW + aeCore.g[20]));

                            //Query and load details
                            var parameters = await Aeq7jB8b(AeKj6qW, reportIdentifier, connectionCredentials.Ae7vxX5x);

                            //Process the result of the request
                            if (parameters.ContainsKey(aeCore.g[46]))
                            {
                                AeJX7g1z = parameters[aeCore.g[46]];
                            }
                            else if (String.IsNullOrEmpty(AeKj6qW))
                            {
                                AeJX7g1z = aeCore.g[4592];
                            }
                            else
                            {
                                //Initialise the report details
                                Aex6b6z2j.Ae6jjqK(AeKj6qW!, parameters);

                                //Create new project if this is a new report
                                AeQWj5g();
                                Ae1qx5g8b = AeKj6qW;

                                //Query and load data
                                await Ae7g8jb(connectionCredentials.Ae7vxX5x);
                            }
                        }
                    }
                    else if ((String)tag == aeCore.g[4596])    //Reload
                    {
                        aeCore.AekvXk.AejkKZ(aeCore.g[4597]);    //Log that we are running a new report

                        if (Ae1qx5g8b == null)
                        {
                            AeJX7g1z = aeCore.g[4595];
                        }
                        else
                        {
                            //Clear the saved data
                            Aex6b6z2j.AeQ0wYj(Ae1qx5g8b);

                            //Get the current report identifier
                            AeKj6qW = AeQWj5g();
                            Ae1qx5g8b = AeKj6qW;

                            //Query and load data
                            await Ae7g8jb(connectionCredentials.Ae7vxX5x);
                        }
                    }
                    else if ((String)tag == aeCore.g[4780])
                    {
                        Ae7j4wQv = await AejG6bG(connectionCredentials.Ae7vxX5x);

                        //Get data from the source and update the report
                        await AeQGZv(Ae7j4wQv, connectionCredentials.Ae7vxX5x);
                    }
                    else if ((String)tag == aeCore.g[4781])
                    {
                        // The returned customer identifier is kept in different fields depending
                        // on which account button was pressed.
                        Ae8j8w7vW = await AejG6bG(connectionCredentials.Ae7vxX5x);
                    }
                    else if ((String)tag == aeCore.g[4782])
                    {
                        AejW7xy = await AejG6bG(connectionCredentials.Ae7vxX5x);
                    }
                }
                catch (Exception e)
                {
                    // The error text replaces the message only when a message is already set.
                    if (AeJX7g1z != null) AeJX7g1z = aeCore.g[1181] + e.Message;
                }
            }
            finally
            {
                //Clear the callback source
                AexvyY = null;

                //Return to the main context if needed
                if (!aeCore.IsOnUiThread) await aeCore.UiContext;
                IsBusy = false;
                StateHasChanged();
            }
        }

        //Private methods
        //Query the reporting parameters and save the labelling details
        private async Task QueryReportParameters(Dictionary<string, string> parameters, String? reportLabel, String? userName, CancellationTokenSource? cts)
        {
            // A missing or already cancelled source means no query is made and no result
            // dictionary is produced.
            if (cts == null || cts.IsCancellationRequested) return;

            // Throws if the title key is absent; the caller must always supply it.
            var title = parameters[aeCore.g[45]];

            //Inform about the event
            Ae1bX = aeCore.g[4603];
            Ae2jgJ = true;
            AejZBB = title.ToString();
            AeB6k = aeCore.g[1237];
            AeJgx = false;
            if (!String.IsNullOrEmpty(reportLabel))
                Ae0xvg = reportLabel;
            else
                Ae0xvg = null;

            //Display that we are busy
            aeCore.AexKYW(title.ToString());
            await InvokeAsync(StateHasChanged);

            //Get reporting parameters
            Ae2gwq = await Aex6b6z2j.AeJbz(parameters, cts);

            // The error key in the returned parameters means the query failed; the display is left
            // in its in-progress state and no label or user name is added.
            if (Ae2gwq.ContainsKey(aeCore.g[46])) return;

            //Reset the display
            Ae1bX = aeCore.g[1237];
            Ae2jgJ = false;
            AejZBB = aeCore.g[4606];
            AeB6k = aeCore.g[4603];
            AeJgx = true;

            //Save the report label if available
            if (!String.IsNullOrEmpty(reportLabel))
            {
                if (Ae2gwq.ContainsKey(aeCore.g[724]))
                    Ae2gwq[aeCore.g[724]] = reportLabel;
                else
                    Ae2gwq.Add(aeCore.g[724], reportLabel);

                //Push the user name if available
                if (!String.IsNullOrEmpty(userName))
                {
                    if (Ae2gwq.ContainsKey(aeCore.g[32]))
                        Ae2gwq[aeCore.g[32]] = userName;
                    else
                        Ae2gwq.Add(aeCore.g[32], userName);
                }
                // With an explicit label the user name is still stored but does not replace the
                // label, and the wait for confirmation is skipped entirely.
                return;
            }

            if (!String.IsNullOrEmpty(userName))
            {
                //Push the user name if available
                if (Ae2gwq.ContainsKey(aeCore.g[32]))
                    Ae2gwq[aeCore.g[32]] = userName;
                else
                    Ae2gwq.Add(aeCore.g[32], userName);

                // Without an explicit label the user name becomes the suggested label.
                Ae0xvg = userName;
            }
            else
            {
                if (Ae2gwq.ContainsKey(aeCore.g[4607]))
                {
                    //Extract user name from the token
                    try
                    {
                        // The token is only read, not validated; a malformed token throws and is
                        // ignored, leaving the user name empty so the default label applies.
                        var tokenHandler = new JsonWebTokenHandler();
                        var token = tokenHandler.ReadJsonWebToken(Ae2gwq[aeCore.g[4607]]);
                        foreach (var claim in token.Claims)
                        {
                            if (claim.Type == aeCore.g[4608])
                            {
                                // Only the first matching claim is used.
                                userName = claim.Value;
                                break;
                            }
                        }
                    }
                    catch
                    {
                    }
                }

                if (!String.IsNullOrEmpty(userName)) //Push the user name if available
                {
                    if (Ae2gwq.ContainsKey(aeCore.g[32]))
                        Ae2gwq[aeCore.g[32]] = userName;
                    else
                        Ae2gwq.Add(aeCore.g[32], userName);

                    Ae0xvg = userName;
                }
            }

            //Save labelling parameters
            if (String.IsNullOrEmpty(Ae0xvg)) Ae0xvg = aeCore.g[116];

            try
            {
                try
                {
                    //Update the date period
                    if (Ae1yvX != null && Ae1yvX.CurrentCount == 1) //The semaphore can be locked only if it has not been claimed
                        Ae1yvX = new SemaphoreSlim(0, 1);

                    //Return to the main context if needed
                    if (!aeCore.IsOnUiThread) await aeCore.UiContext;
                    IsBusy = false;
                    StateHasChanged();

                    if (Ae1yvX != null)
                    {
                        // Blocks until the semaphore is released elsewhere or the token is
                        // cancelled; cancellation throws, the empty catch swallows it, and the
                        // finally still restores the busy state before the cancellation check
                        // below.
                        await Ae1yvX.WaitAsync(cts.Token);
                    }
                }
                catch
                {
                }
            }
            finally
            {
                //Update the reporting
                IsBusy = true;
                await InvokeAsync(StateHasChanged);
            }

            //Save the result of the reporting
            if (cts == null || cts.IsCancellationRequested)
            {
                if (Ae2gwq.ContainsKey(aeCore.g[46]))
                    Ae2gwq[aeCore.g[46]] = aeCore.g[47];
                else
                    Ae2gwq.Add(aeCore.g[46], aeCore.g[47]);
            }
            else if (!Ae2gwq.ContainsKey(aeCore.g[46])) //Success
            {
                //Save labelling parameters
                reportLabel = Ae0xvg?.Trim();
                if (String.IsNullOrWhiteSpace(reportLabel)) reportLabel = aeCore.g[116];

                if (Ae2gwq.ContainsKey(aeCore.g[724]))
                    Ae2gwq[aeCore.g[724]] = reportLabel;
                else
                    Ae2gwq.Add(aeCore.g[724], reportLabel);
            }
        }
    }
}
