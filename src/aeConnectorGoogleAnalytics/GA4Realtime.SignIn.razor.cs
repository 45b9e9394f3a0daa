/*
 * Partial Blazor component logic that runs sign-in style requests, builds a configuration string
 * list and loads an account/property catalogue. GetRealtimeData and GetRealtimeDataTimed share one
 * pattern: raise IsBusy, render, open a CancellationScope whose token is exposed in AexvyY, then
 * clear it, return to the UI context and render again. GetRealtimeData fills AeKj6qW, Ae1qx5g8b,
 * Ae7j4wQv and AeJvZW. InitConfig then reads those fields to assemble Ae3xWgj. Status and error
 * text for the UI goes to AeJX7g1z.
 */
using System.Text;
using System.Text.Json;
using Microsoft.AspNetCore.Components;

#pragma warning disable 1591;

namespace PririTia.aeConnectorGoogleAnalytics
{
    public partial class GA4Realtime : ComponentBase
    {
        private async Task GetRealtimeData(object tag)
        {
            // A second call while a previous one is still busy returns at once and does nothing.
            if (IsBusy) { return; }
            this.AeJX7g1z = AexxYQ;
            IsBusy = true;
            // Renders first so the busy state shows before the awaited work starts.
            await this.InvokeAsync(StateHasChanged);
            try
            {
                using CancellationScope httpClientScope = new CancellationScope(AeK3wxJ.Ae7vxX5x);
                // The scope's token stays visible in AexvyY only while this call runs. The finally
                // block sets it back to null.
                AexvyY = httpClientScope.Ae7vxX5x;

                // A tag that is not a string makes this cast throw, and the catch below handles
                // it. A null tag matches no branch.
                if ((string)tag == aeCore.g[4842])
                {
                    aeCore.AekvXk.AejkKZ(aeCore.g[4591]);
                    // AeKj6qW is cleared first, so a response without the key lands in the
                    // empty-value branch instead of keeping a stale value.
                    this.AeKj6qW = null;
                    var response = await this.Aeq7jB8b(null, null, httpClientScope.Ae7vxX5x);
                    if (response.ContainsKey(aeCore.g[724])) this.AeKj6qW = response[aeCore.g[724]];
                    // A response entry under g[46] takes precedence and is shown as the message.
                    // Otherwise the value is handed to AeX3bzB.Ae6jjqK, kept in Ae1qx5g8b for the
                    // later branches, and followed by Aewj1q.
                    if (response.ContainsKey(aeCore.g[46])) { this.AeJX7g1z = response[aeCore.g[46]]; }
                    else if (string.IsNullOrEmpty(this.AeKj6qW)) { this.AeJX7g1z = aeCore.g[4592]; }
                    else { AeX3bzB.Ae6jjqK(this.AeKj6qW, response); this.AeQWj5g(); Ae1qx5g8b = this.AeKj6qW; await Aewj1q(httpClientScope.Ae7vxX5x); }
                }
                else if ((string)tag == aeCore.g[4843])
                {
                    aeCore.AekvXk.AejkKZ(aeCore.g[4594]);
                    // This branch needs Ae1qx5g8b from an earlier successful first branch. The
                    // early return still passes through finally, so IsBusy is reset.
                    if (Ae1qx5g8b == null) { this.AeJX7g1z = aeCore.g[4595]; return; }
                    this.AeKj6qW = Ae1qx5g8b;
                    // The digest is the stored value plus a fixed table string, passed through
                    // AeX3bzB.AeQJqV and then aeCore.Ae0x3q3jY. It is sent with the value.
                    string digest = aeCore.Ae0x3q3jY(AeX3bzB.AeQJqV(this.AeKj6qW + aeCore.g[20]));
                    var response = await this.Aeq7jB8b(this.AeKj6qW, digest, httpClientScope.Ae7vxX5x);
                    if (response.ContainsKey(aeCore.g[46])) { this.AeJX7g1z = response[aeCore.g[46]]; }
                    else if (string.IsNullOrEmpty(this.AeKj6qW)) { this.AeJX7g1z = aeCore.g[4592]; }
                    else { AeX3bzB.Ae6jjqK(this.AeKj6qW, response); this.AeQWj5g(); Ae1qx5g8b = this.AeKj6qW; await Aewj1q(httpClientScope.Ae7vxX5x); }
                }
                else if ((string)tag == aeCore.g[4844])
                {
                    aeCore.AekvXk.AejkKZ(aeCore.g[4597]);
                    if (Ae1qx5g8b == null) { this.AeJX7g1z = aeCore.g[4595]; return; }
                    AeX3bzB.AeQ0wYj(Ae1qx5g8b);
                    // The value returned by AeQWj5g replaces both AeKj6qW and Ae1qx5g8b.
                    this.AeKj6qW = this.AeQWj5g();
                    Ae1qx5g8b = this.AeKj6qW;
                    await Aewj1q(httpClientScope.Ae7vxX5x);
                }
                else if ((string)tag == aeCore.g[4780])
                {
                    // InitConfig prefers Ae7j4wQv over AeKj6qW when both are set.
                    this.Ae7j4wQv = await this.AejG6bG(httpClientScope.Ae7vxX5x);
                    await this.AeQGZv(this.Ae7j4wQv, httpClientScope.Ae7vxX5x);
                }
                else if((string)tag == aeCore.g[5620])
                {
                    // InitConfig prefers AeJvZW over AeJWZ9z when both are set.
                    this.AeJvZW = await this.AejG6bG(httpClientScope.Ae7vxX5x);
                }

            }
            catch (Exception ex) 
            {
                // The exception message is written only when AeJX7g1z is not null at this point.
                if (this.AeJX7g1z != null) this.AeJX7g1z = aeCore.g[1181] + ex.Message;
            }
            finally
            { 
                AexvyY = null;

                // The flag reset and StateHasChanged below must run on the component's UI context,
                // so the method first returns there.
                if (!aeCore.IsOnUiThread)
                {
                    await aeCore.UiContext;
                }
                IsBusy = false;
                StateHasChanged();
            }
        }

        public async Task<bool> InitConfig()
        {
            if (!aeCore.IsOnUiThread)
            {
                await aeCore.UiContext;
            }

            // The list is rebuilt from scratch on every call. On a false return it is left partly
            // filled, and AeJX7g1z explains why.
            this.Ae3xWgj = new List<string>();
            this.Ae3xWgj.Add(aeCore.g[5613]);
            // The first non-empty value of the pair wins. Ae7j4wQv adds two entries, while AeKj6qW
            // adds only the prefixed one.
            if (!string.IsNullOrEmpty(this.Ae7j4wQv))
            {
                this.Ae3xWgj.Add(aeCore.g[4612]);
                this.Ae3xWgj.Add(aeCore.g[4613] + this.Ae7j4wQv);
            }
            else if (!string.IsNullOrEmpty(this.AeKj6qW))
            {
                this.Ae3xWgj.Add(aeCore.g[4613] + this.AeKj6qW);
            }
            else { this.AeJX7g1z = aeCore.g[4595]; return false; }

            if (!string.IsNullOrEmpty(this.AeJvZW))
            {
                this.Ae3xWgj.Add(aeCore.g[5614]);
                this.Ae3xWgj.Add(aeCore.g[5615] + this.AeJvZW);
            }
            else if (!string.IsNullOrEmpty(this.AeJWZ9z))
            {
                this.Ae3xWgj.Add(aeCore.g[5615] + this.AeJWZ9z);
            }
            else { this.AeJX7g1z = aeCore.g[5616]; return false; }

            StringBuilder stringBuilder = new();
            var dimensions = await this.Ae9qGY();
            // Keys are joined with the g[150] separator, which goes only before the second and
            // later keys. Keys a, b, c give a, sep, b, sep, c. Each item also adds its own
            // value-and-key entry.
            foreach (var dimension in dimensions)
            {
                if (stringBuilder.Length > 0) stringBuilder.Append(aeCore.g[150]);
                stringBuilder.Append(dimension.Key);
                this.Ae3xWgj.Add(aeCore.g[5525] + dimension.Value + aeCore.g[150] + dimension.Key);
            }
            // Dimensions are optional: the joined entry is added only when at least one exists.
            if (stringBuilder.Length > 0) {
                this.Ae3xWgj.Add(aeCore.g[5526] + stringBuilder.ToString());
            }

            StringBuilder stringBuilder2 = new();
            var metrics = await this.AexW8v();
            foreach (var metric in metrics)
            {
                if (stringBuilder2.Length > 0) stringBuilder2.Append(aeCore.g[150]);
                stringBuilder2.Append(metric.Key);
                this.Ae3xWgj.Add(aeCore.g[5525] + metric.Value + aeCore.g[150] + metric.Key);
            }
            if (stringBuilder2.Length > 0)
            {
                this.Ae3xWgj.Add(aeCore.g[5292] + stringBuilder2.ToString());
            } else {
                // Unlike dimensions, at least one metric is required.
                this.AeJX7g1z = aeCore.g[5527];
                return false;
            }

            // When Ae8q0jz5w is set, it replaces the per-item entries from AeV5q and Aev6j.
            if (!string.IsNullOrEmpty(this.Ae8q0jz5w))
            {
                this.Ae3xWgj.Add(aeCore.g[5421] + this.Ae8q0jz5w);
            } else {
                var dms = await this.AeV5q();
                foreach (var dm in dms)
                {
                    this.Ae3xWgj.Add(aeCore.g[5617] + dm);
                }
                var mms = await this.Aev6j();
                foreach (var mm in mms)
                {
                    this.Ae3xWgj.Add(aeCore.g[5618] + mm);
                }
            }

            var facts = await this.AexQw();
            foreach (var fact in facts)
            {
                this.Ae3xWgj.Add(aeCore.g[5529] + fact);
            }

            // The value is skipped when it is empty or equals the g[518] default.
            if (!string.IsNullOrEmpty(this.Aeqv3z8g) && this.Aeqv3z8g != aeCore.g[518]) this.Ae3xWgj.Add(aeCore.g[5530] + this.Aeqv3z8g);

            this.Ae3xWgj.Add(aeCore.g[5619]);

            return true;
        }

        private async Task GetRealtimeDataTimed(Dictionary<string, string> qprs, string code, string sessionState, CancellationTokenSource cts)
        {
            // There is no IsBusy guard here, unlike GetRealtimeData.
            this.AeJX7g1z = aeCore.g[350];
            IsBusy = true;
            await this.InvokeAsync(StateHasChanged);
            try
            {
                using CancellationScope httpClientScope = new CancellationScope(AeK3wxJ.Ae7vxX5x);
                AexvyY = httpClientScope.Ae7vxX5x;

                var api = new authentication();
                var dr = await api.AenvWjc(aeCore.aeli, aeCore.g[1198] + aeCore.aews, aeCore.aewj, aeCore.g[1200] + aeCore.g[150], aeCore.g[1201], aeCore.g[375], qprs, httpClientScope.Ae7vxX5x, cts);
                // A missing key throws, and the catch below turns that into the status message.
                var token = dr[aeCore.g[1262]];

                var resp = await aeCore.aeib(aeCore.g[1201], token, cts);
                var propertyList = JsonSerializer.Deserialize<Dictionary<string, object>>(resp)!;
                int n = 0;
                if (propertyList.ContainsKey(aeCore.g[5621]))
                {
                    // System.Text.Json deserializes object values as JsonElement, so this cast
                    // reads the raw account array.
                    JsonElement accountArray = (JsonElement)propertyList[aeCore.g[5621]];
                    foreach (var account in accountArray.EnumerateArray())
                    {
                        // The short pause and the token check let cts stop the loop between
                        // accounts. The resulting OperationCanceledException is reported through
                        // the catch.
                        await Task.Delay(15);
                        cts.Token.ThrowIfCancellationRequested();

                        // The full name is kept unless splitting gives exactly two parts, in which
                        // case the second part is used. A failed lookup also leaves the full name.
                        string accountName = account.GetProperty(aeCore.g[528]).GetString()!;
                        try {
                            string an2 = account.GetProperty(aeCore.g[528]).GetString()!;
                            string[] an2a = an2.Split(aeCore.g[5332]);
                            if (an2a.Length == 2) accountName = an2a[1];
                        } catch(Exception) { }

                        // A repeated account name replaces that account's earlier property map.
                        ga4PropertyBounIds[accountName] = new();
                        var properties = account.GetProperty(aeCore.g[5362]);
                        foreach (var p in properties.EnumerateArray())
                        {
                            string pid = p.GetProperty(aeCore.g[528]).GetString()!;
                            string[] pida = pid.Split(aeCore.g[5353]);
                            // The display name is the last segment of the id, or the whole id when
                            // it has no separator.
                            string propertyDisplayName = pida[pida.Length - 1];
                            try
                            {
                                string copyright = $"{aeCore.ae9q2YwN5} {accountName} - {p.GetProperty(aeCore.g[1936]).GetString()}{aeCore.aewD} {aeCore.ae9q2YwN5} {propertyDisplayName} - {p.GetProperty(aeCore.g[5363]).GetString()}";
                                ga4PropertyIdCopyright[pid] = copyright;
                            }
                            catch (Exception) { ga4PropertyIdCopyright[pid] = pida[pida.Length - 1]; }

                            ga4PropertyBounIds[accountName][propertyDisplayName] = pid;
                            n++;
                        }
                    }
                }
                // n counts every property across all accounts. It stays 0 when the account key is
                // absent.
                this.AeJX7g1z = n + aeCore.g[5622];
            }
            catch (Exception ex)
            {
                this.AeJX7g1z = aeCore.g[1181] + ex.Message;
            }
            finally
            {
                AexvyY = null;
            }

            // The catch handles every exception, so this tail also runs after failures.
            if (!aeCore.IsOnUiThread)
            {
                await aeCore.UiContext;
            }
            IsBusy = false;
            StateHasChanged();
        }
    }
}
