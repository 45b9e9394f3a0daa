#pragma warning disable CA1416
using Microsoft.AspNetCore.Components;
using Syncfusion.Blazor.Navigations;
using Microsoft.AspNetCore.Components.WebView;
#if MACCATALYST

using Syncfusion.Blazor.DropDowns;
#endif

namespace PririTia.aeConnectorGoogleAdWords
{
    #region Code Behind

    public partial class AdsReports : ComponentBase
    {
    #pragma warning restore CA1416
        private async Task<bool> BuildReportConfigAsync(CancellationTokenSource cts)
        {
            if (cts.IsCancellationRequested) return false;
            if (!aeCore.IsOnUiThread) await aeCore.UiContext;

            Ae3xWgj = [];
            Ae3xWgj.Add(aeCore.g[5417]);
            if (!string.IsNullOrEmpty(Ae7j4wQv))
            {
                Ae3xWgj.Add(aeCore.g[4612]);
                Ae3xWgj.Add(aeCore.g[4613] + Ae7j4wQv);
            }
            else if (!string.IsNullOrEmpty(AeKj6qW))
            {
                Ae3xWgj.Add(aeCore.g[4613] + AeKj6qW);
            }
            else
            {
                AeJX7g1z = aeCore.g[4595];
                return false;
            }

            if (!string.IsNullOrEmpty(Ae8j8w7vW))
            {
                Ae3xWgj.Add(aeCore.g[4625]);
                Ae3xWgj.Add(aeCore.g[4623] + Ae8j8w7vW);
            }
            else if (AeQkXw != null)
            {
                Ae3xWgj.Add(aeCore.g[4623] + AexJWX);
                var connections = await Ae3vqz8x.AeJ3xv(AeKj6qW, cts);
                if (connections.ContainsKey(AexJWX)) Ae3xWgj.Add(aeCore.g[5418] + connections[AexJWX].AekZBx);
            }
            if (!aeCore.IsOnUiThread) await aeCore.UiContext;
            Ae3xWgj.Add(aeCore.g[5419] + AejK8x);

            var dimensions = await Ae9qGY();
            foreach (var dimension in dimensions) Ae3xWgj.Add(aeCore.g[5420] + dimension?.Key);

            var metrics = await AexW8v();
            foreach (var metric in metrics) Ae3xWgj.Add(aeCore.g[5420] + metric?.Key);

            var condition_count = 0;

            if (Ae8qkgX == 0)
            {
                var ageRange = AekX0b;
                if (ageRange == aeCore.g[350]) ageRange = aeCore.g[2875];
                else if (ageRange == aeCore.g[351]) ageRange = aeCore.g[2856];
                else if (ageRange == aeCore.g[4144]) ageRange = aeCore.g[2857];
                else if (ageRange == aeCore.g[5270]) ageRange = aeCore.g[5413];
                else if (ageRange == aeCore.g[4619]) ageRange = aeCore.g[2881];
                else if (ageRange == aeCore.g[5273]) ageRange = aeCore.g[5414];
                else if (ageRange == aeCore.g[4620]) ageRange = aeCore.g[2863];
                else if (ageRange == aeCore.g[359]) ageRange = aeCore.g[5416];

                Ae3xWgj.Add(aeCore.g[5293] + ageRange);
                condition_count = 2;
            }
            else
            {
                if (Ae2ybQ)
                {
                    if (Ae6jXVX == aeCore.g[789] && Ae7w8qy is DateTime)
                    {
                        Ae3xWgj.Add(aeCore.g[4635] + Ae7w8qy.Value.ToString("yyyy-MM-dd"));
                        condition_count++;
                    }
                    else if (Ae6jXVX == aeCore.g[790])
                    {
                        Ae3xWgj.Add(aeCore.g[4636] + Aex7y2q);
                        condition_count++;
                    }
                    else if (Ae6jXVX == aeCore.g[791])
                    {
                        Ae3xWgj.Add(aeCore.g[4637] + AeQbQ8z);
                        condition_count++;
                    }
                }
                if (AevzG)
                {
                    Ae3xWgj.Add(aeCore.g[4638] + AebkJ);
                    Ae3xWgj.Add(aeCore.g[4639] + Aex7zK);
                    condition_count++;
                }
                if (Aeg7gv)
                {
                    if (Aejyv0k == aeCore.g[794] && AeqzV9w is DateTime)
                    {
                        Ae3xWgj.Add(aeCore.g[4640] + AeqzV9w.Value.ToString("yyyy-MM-dd"));
                        condition_count++;
                    }
                    else if (Aejyv0k == aeCore.g[795])
                    {
                        Ae3xWgj.Add(aeCore.g[4641] + AeV1jZ);
                        condition_count++;
                    }
                    else if (Aejyv0k == aeCore.g[796])
                    {
                        Ae3xWgj.Add(aeCore.g[4642] + Ae5qG6kX);
                        condition_count++;
                    }
                }
            }

            if (condition_count < 2)
            {
                AeJX7g1z = aeCore.g[5294];
                return false;
            }

            if (!string.IsNullOrEmpty(Ae8q0jz5w))
            {
                Ae3xWgj.Add(aeCore.g[5421] + Ae8q0jz5w);
            }
            else
            {
                var promptfields = await Ae9qQ3w();
                foreach (var promptfield in promptfields) Ae3xWgj.Add(aeCore.g[4647] + promptfield);
            }

            var chatfields = await AexQw();
            foreach (var chatfield in chatfields) Ae3xWgj.Add(aeCore.g[4648] + chatfield);

            if (!string.IsNullOrEmpty(Aeqv3z8g) && Aeqv3z8g != aeCore.g[518]) Ae3xWgj.Add(aeCore.g[5422] + Aeqv3z8g);
            Ae3xWgj.Add(aeCore.g[5423]);

            return true;
        }

        private async Task LoadDayCountAsync(object tag)
        {
            if (IsBusy) return;

            AeJX7g1z = AexxYQ;
            IsBusy = true;

            await InvokeAsync(StateHasChanged);
            try
            {
                try
                {
                    using (var source = new CancellationScope(AeK3wxJ.Ae7vxX5x))
                    {
                        if ((string)tag == aeCore.g[4790])
                        {
                            AeQbQ8z = await AejG6bG(source.Ae7vxX5x);
                            Ae6jXVX = aeCore.g[791];
                            Ae2ybQ = true;
                        }
                        else if ((string)tag == aeCore.g[4791])
                        {
                            Ae5qG6kX = await AejG6bG(source.Ae7vxX5x);
                            Aejyv0k = aeCore.g[796];
                            Aeg7gv = true;
                        }
                    }
                }
                catch (Exception ex)
                {
                    if (AeJX7g1z != null) AeJX7g1z = aeCore.g[1181] + ex.Message;
                }
            }
            finally
            {
                if (!aeCore.IsOnUiThread) await aeCore.UiContext;
                IsBusy = false;
                StateHasChanged();
            }
        }
    }
    #endregion
}
