/*
 * Handles a tagged action from the reports UI. It marks the component busy and opens a session
 * with the connector's credentials. Depending on the tag, it either appends a labelled entry for
 * the selected report definition to ReportList, clears Selection, or removes the selected reports
 * from ReportList. Errors become a status message, and the finally block resets IsBusy and
 * re-renders.
 */
using System;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Components;
using Syncfusion.Blazor.DropDowns;

namespace PririTia.aeConnectorBingAds
{
    public partial class Reports : ComponentBase
    {
        private async Task HandleActionAsync(object tag)
        {
            // Any action that arrives while another is running is dropped, so actions never
            // overlap.
            if (IsBusy)
            {
                return;
            }

            StatusMessage = BusyText;
            IsBusy = true;
            // Renders the busy text before the work starts. Later awaits switch back to the UI
            // context whenever the continuation is not on it.
            await InvokeAsync(StateHasChanged);
            if (!aeCore.IsOnUiThread)
            {
                await aeCore.UiContext;
            }

            try
            {
                try
                {
                    using (BingAdsSession session = new BingAdsSession(Connector.Credentials))
                    {
                        if (!aeCore.IsOnUiThread)
                        {
                            await aeCore.UiContext;
                        }

                        // The tag is cast to string, so a non-string tag throws here and the catch
                        // below reports it.
                        if ((string)tag == aeCore.g[4800])
                        {
                            foreach (ReportDefinition report in ReportDefinitions)
                            {
                                if (report.Key == SelectedReportKey)
                                {
                                    // The entry is the display name, a space, then one of two
                                    // suffixes chosen by AggregationMode. Only the first
                                    // definition whose Key matches is used.
                                    StringBuilder entry = new StringBuilder(report.DisplayName);
                                    entry.Append(' ');
                                    if (AggregationMode == aeCore.g[745])
                                    {
                                        entry.Append(aeCore.g[1408]);
                                    }
                                    else
                                    {
                                        entry.Append(aeCore.g[4801]);
                                    }

                                    await ReportList.AddItemsAsync(new string[] { entry.ToString() }, null);
                                    await InvokeAsync(StateHasChanged);
                                    break;
                                }
                            }
                        }
                        else if ((string)tag == aeCore.g[4802])
                        {
                            Selection.Clear();
                        }
                        else if ((string)tag == aeCore.g[4803])
                        {
                            if (SelectedReports == null)
                            {
                                // Returning here still runs the finally block, so IsBusy is
                                // cleared.
                                return;
                            }

                            // Snapshots the selection with ToList before passing it to
                            // RemoveItemAsync.
                            var toRemove = SelectedReports.ToList();
                            await ReportList.RemoveItemAsync(toRemove, null);
                        }
                    }
                }
                catch (Exception ex)
                {
                    if (StatusMessage != null)
                    {
                        // The exception message is appended to a fixed prefix from aeCore.g.
                        StatusMessage = aeCore.g[1181] + ex.Message;
                    }
                }
            }
            finally
            {
                if (!aeCore.IsOnUiThread)
                {
                    await aeCore.UiContext;
                }

                // Reset on the UI context so the next action is accepted.
                IsBusy = false;
                StateHasChanged();
            }
        }
    }
}
