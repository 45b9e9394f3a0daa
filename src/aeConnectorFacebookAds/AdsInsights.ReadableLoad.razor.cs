/*
 * Loads the component's account, campaign and field data behind a busy indicator. If the connector
 * has selected accounts, it hands them to the multi-account loader. Otherwise it uses the first
 * known account id, fetches that account's campaigns, loads fields and appends two option items.
 * Whatever the outcome, the busy flag is cleared and the view re-rendered on the UI context.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Components;

namespace PririTia.aeConnectorFacebookAds
{
    public partial class AdsInsights : ComponentBase
    {
        private async Task LoadAsync(bool showBusy)
        {
            if (!showBusy)
            {
                return;
            }

            // The busy state is rendered before any awaited work, so the indicator shows for the
            // whole load.
            IsBusy = true;
            await InvokeAsync(StateHasChanged);

            try
            {
                try
                {
                    using (var cancellation = new CancellationScope(PageCancellation.Token))
                    {
                        // Earlier state and the campaign and ad set selections are cleared before
                        // any new data is fetched.
                        ResetState();
                        CurrentAccount = Connector.Client.GetCurrentAccount();
                        SetSelectedCampaign(null);
                        SetSelectedAdSet(null);

                        if (Connector.SelectedAccounts.Count > 0)
                        {
                            await LoadAccountsAsync(Connector.SelectedAccounts, cancellation.Token);
                        }
                        else if (AccountIds.Count > 0)
                        {
                            SelectedAccount = AccountIds[0];
                            AccountId = SelectedAccount;
                            // For example "*123" becomes "123" for the campaign call, while
                            // SelectedAccount keeps the asterisk.
                            if (AccountId.StartsWith('*'))
                            {
                                AccountId = AccountId.Substring(1);
                            }

                            List<string> campaigns = await Connector.Client.GetCampaignsAsync(AccountId, cancellation.Token);
                            SetCampaigns(campaigns);
                            // Ad sets, ads and fields are emptied, so only the freshly fetched
                            // campaigns are populated here.
                            SetAdSets(new List<string>());
                            SetAds(new List<string>());
                            SetFields(new List<string>());
                            await LoadFieldsAsync(cancellation.Token);
                            Options.Add(new Item(aeCore.Strings[5257], aeCore.Strings[4695]));
                            Options.Add(new Item(aeCore.Strings[5258], aeCore.Strings[5259]));
                            RefreshOptions();
                        }
                    }
                }
                catch (Exception ex)
                {
                    if (ErrorMessage != null)
                    {
                        ErrorMessage = aeCore.Strings[1181] + ex.Message;
                    }
                }
            }
            finally
            {
                // After the awaits the finally block may run off the UI thread, so it returns to
                // the UI context before calling StateHasChanged directly.
                if (!aeCore.IsOnUiThread)
                {
                    await aeCore.UiContext;
                }

                IsBusy = false;
                StateHasChanged();
            }
        }
    }
}
