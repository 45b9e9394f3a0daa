using System.Net.Mail;
using System.Net.NetworkInformation;
using System.Runtime.ExceptionServices; // for ExceptionDispatchInfo
using CommunityToolkit.Maui.Storage;
using Microsoft.AspNetCore.Components;
#if WINDOWS
using Microsoft.Maui.Storage;
#endif
using Syncfusion.Blazor.DropDowns;
using Syncfusion.Blazor.Grids;
using System.Security;
using System.Security.Cryptography;
using Syncfusion.Pdf;
using Syncfusion.Pdf.Barcode;
using Syncfusion.Pdf.Grid;
using Syncfusion.XlsIO;
using Syncfusion.XlsIORenderer;
using System.IO.Compression;
using System.Text.Json;
using Microsoft.Maui.ApplicationModel;

namespace PririTia.aeConnectorGoogleAnalytics
{
    public partial class MCFReports : ComponentBase
    {
        public async Task AeGo_Clicked(object tag)
        {
            if (IsBusy)
                return;

            AeJX7g1z = AexxYQ;
            IsBusy = true;
            await InvokeAsync(StateHasChanged);

            try
            {
                try
                {
                    using (CancellationScope session = new CancellationScope(AeK3wxJ.Ae7vxX5x))
                    {
                        AexvyY = session.Ae7vxX5x;

                        if ((string)tag == aeCore.g[4842])
                        {
                            aeCore.AekvXk.AejkKZ(aeCore.g[4591]);
                            AeKj6qW = null;
                            Dictionary<string, string> response = await Aeq7jB8b(null, null, session.Ae7vxX5x);
                            if (response.ContainsKey(aeCore.g[724]))
                                AeKj6qW = response[aeCore.g[724]];

                            if (response.ContainsKey(aeCore.g[46]))
                            {
                                AeJX7g1z = response[aeCore.g[46]];
                            }
                            else if (String.IsNullOrEmpty(AeKj6qW))
                            {
                                AeJX7g1z = aeCore.g[4592];
                            }
                            else
                            {
                                AeX3bzB.Ae6jjqK(AeKj6qW, response);
                                AeQWj5g();
                                Ae1qx5g8b = AeKj6qW;
                                await Aewj1q(session.Ae7vxX5x);
                            }
                        }
                        else if ((string)tag == aeCore.g[4843])
                        {
                            aeCore.AekvXk.AejkKZ(aeCore.g[4594]);
                            if (Ae1qx5g8b == null)
                            {
                                AeJX7g1z = aeCore.g[4595];
                                return;
                            }

                            AeKj6qW = Ae1qx5g8b;
                            string code = aeCore.Ae0x3q3jY(AeX3bzB.AeQJqV(AeKj6qW + aeCore.g[20]));
                            Dictionary<string, string> response = await Aeq7jB8b(AeKj6qW, code, session.Ae7vxX5x);
                            if (response.ContainsKey(aeCore.g[46]))
                            {
                                AeJX7g1z = response[aeCore.g[46]];
                            }
                            else if (String.IsNullOrEmpty(AeKj6qW))
                            {
                                AeJX7g1z = aeCore.g[4592];
                            }
                            else
                            {
                                AeX3bzB.Ae6jjqK(AeKj6qW, response);
                                AeQWj5g();
                                Ae1qx5g8b = AeKj6qW;
                                await Aewj1q(session.Ae7vxX5x);
                            }
                        }
                        else if ((string)tag == aeCore.g[4844])
                        {
                            aeCore.AekvXk.AejkKZ(aeCore.g[4597]);
                            if (Ae1qx5g8b == null)
                            {
                                AeJX7g1z = aeCore.g[4595];
                                return;
                            }

                            AeX3bzB.AeQ0wYj(Ae1qx5g8b);
                            AeKj6qW = AeQWj5g();
                            Ae1qx5g8b = AeKj6qW;

                            await Aewj1q(session.Ae7vxX5x);
                        }
                        else if ((string)tag == aeCore.g[4780])
                        {
                            Ae7j4wQv = await AejG6bG(session.Ae7vxX5x);
                            await AeQGZv(Ae7j4wQv, session.Ae7vxX5x);
                        }
                        else if ((string)tag == aeCore.g[5596])
                        {
                            AexkZg = await AejG6bG(session.Ae7vxX5x);
                        }
                    }
                }
                catch (Exception ex)
                {
                    if (AeJX7g1z is not null)
                        AeJX7g1z = aeCore.g[1181] + ex.Message;
                }
            }
            finally
            {
                AexvyY = null;
                if (!aeCore.IsOnUiThread)
                    await aeCore.UiContext;

                IsBusy = false;
                StateHasChanged();
            }
        }

        public async Task PopulateForm(Dictionary<string, string> parameters, string queryKey, string queryFreeJson, CancellationTokenSource cts)
        {
            if (cts is null || cts.IsCancellationRequested)
                return;

            string query = parameters[aeCore.g[45]];
            Ae1bX = aeCore.g[4603];
            Ae2jgJ = true;

            AejZBB = query.ToString();
            AeB6k = aeCore.g[1237];
            AeJgx = false;

            if (!String.IsNullOrEmpty(queryKey))
                Ae0xvg = queryKey;
            else
                Ae0xvg = null;

            aeCore.AexKYW(query.ToString());

            await InvokeAsync(StateHasChanged);

            Ae2gwq = await AeX3bzB.AeJbz(parameters, cts).ConfigureAwait(false);

            if (Ae2gwq.ContainsKey(aeCore.g[46]))
                return;

            Ae1bX = aeCore.g[1237];
            Ae2jgJ = false;
            AejZBB = aeCore.g[4606];
            AeB6k = aeCore.g[4603];
            AeJgx = true;

            if (!String.IsNullOrEmpty(queryKey))
            {
                if (Ae2gwq.ContainsKey(aeCore.g[724])) Ae2gwq[aeCore.g[724]] = queryKey; else Ae2gwq.Add(aeCore.g[724], queryKey);
                if (!String.IsNullOrEmpty(queryFreeJson)) { if (Ae2gwq.ContainsKey(aeCore.g[32])) Ae2gwq[aeCore.g[32]] = queryFreeJson; else Ae2gwq.Add(aeCore.g[32], queryFreeJson); }
                return;
            }

            if (!String.IsNullOrEmpty(queryFreeJson))
            {
                if (Ae2gwq.ContainsKey(aeCore.g[32])) Ae2gwq[aeCore.g[32]] = queryFreeJson; else Ae2gwq.Add(aeCore.g[32], queryFreeJson);
                Ae0xvg = queryFreeJson;
            }
            else
            {
                queryFreeJson = await AeX3bzB.Ae8gjx(Ae2gwq, cts).ConfigureAwait(false);

                if (!String.IsNullOrEmpty(queryFreeJson))
                {
                    if (Ae2gwq.ContainsKey(aeCore.g[32])) Ae2gwq[aeCore.g[32]] = queryFreeJson; else Ae2gwq.Add(aeCore.g[32], queryFreeJson);
                    Ae0xvg = queryFreeJson;
                }
            }

            if (String.IsNullOrEmpty(Ae0xvg))
            {
                Ae0xvg = aeCore.g[116];
            }

            try
            {
                try
                {
                    if (Ae1yvX is not null && Ae1yvX.CurrentCount == 1)
                        Ae1yvX = new SemaphoreSlim(0, 1);

                    // Make sure we're back in baseApp thread
                    if (!aeCore.IsOnUiThread)
                        await aeCore.UiContext;

                    IsBusy = false;
                    await InvokeAsync(StateHasChanged);

                    if (Ae1yvX is not null)
                        await Ae1yvX.WaitAsync(cts.Token);
                }
                catch { }
            }
            finally
            {
                IsBusy = true;
                await InvokeAsync(StateHasChanged);
            }

            if (cts is null || cts.IsCancellationRequested)
            {
                if (Ae2gwq.ContainsKey(aeCore.g[46])) Ae2gwq[aeCore.g[46]] = aeCore.g[47]; else Ae2gwq.Add(aeCore.g[46], aeCore.g[47]);
            }
            else if (!Ae2gwq.ContainsKey(aeCore.g[46]))
            {
                queryKey = Ae0xvg?.Trim();
                if (String.IsNullOrWhiteSpace(queryKey))
                    queryKey = aeCore.g[116];

                if (Ae2gwq.ContainsKey(aeCore.g[724])) Ae2gwq[aeCore.g[724]] = queryKey; else Ae2gwq.Add(aeCore.g[724], queryKey);
            }
        }
    }
}
