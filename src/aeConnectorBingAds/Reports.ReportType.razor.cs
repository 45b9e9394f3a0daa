/*
 * Rebuilds the report's field choices when the job-type drop-down changes. A fixed table keyed on
 * the chosen job type gives two ordered name lists, one of attribute names and one of metric
 * names. Each name is looked up in ListOfModulesAndFunctions to get a display name, or keeps its
 * raw name if there is no match. The resulting Items fill aeAttributeItems, aeMetricItems and the
 * combined aeAllFieldItems, and are pushed into the two drop-down controls when those exist. The
 * method then resets the bottom code-view panel and calls HomeBottomViewPage_UpdateInputScript,
 * with IsBusy guarding the run and a final StateHasChanged showing the result.
 */
using Microsoft.AspNetCore.Components;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace PririTia.aeConnectorBingAds;

public partial class Reports : ComponentBase
{
    /// <summary>
    /// Declared async void so it can be bound directly as a change handler, which means callers
    /// cannot await it. The IsBusy check below is what keeps a second change from starting while an
    /// earlier one is still awaiting drop-down updates.
    /// </summary>
    private async void JobTypeDropDownValueChanged(string jobType)
    {
        // The one-millisecond delay makes everything after it run as a continuation, so the
        // handler hands control back to the drop-down's change event before doing any work.
        await Task.Delay(1);

        // A change that arrives while busy is dropped, not queued. The lists then keep showing the
        // fields of the job type that was already being processed.
        if (IsBusy) return;

        IsBusy = true;
        aeErrorMessage = aeNoErrorMessage;
        // Renders once before the long work so the busy state and the cleared error message show
        // at once. Both were set on the two lines above.
        await InvokeAsync(StateHasChanged);

        try
        {
            using BingAdsApi aeBingAdsAPI = new BingAdsApi(aeConnectorSettings.aeCredentials);

            // A null or empty job type skips the whole rebuild, so lists, drop-downs and panel
            // state stay as they were. The busy flag is still cleared and the component
            // re-rendered below.
            if (!String.IsNullOrEmpty(jobType))
            {
                // Both lists start empty, so a job type that matches no branch produces an empty
                // attribute list and an empty metric list. Any items shown for the previous job
                // type are then removed.
                List<string> aeArray = new List<string>();
                List<string> aeArray2 = new List<string>();
                // These three entries are read before branching because they feed the bottom-panel
                // settings at the end, whatever the job type is.
                String v1 = aeCore.g[4692];
                String v2 = aeCore.g[805];
                String v3 = aeCore.g[351];

                // Only one job-type value is mapped to a different aeSelectProcessing entry; every
                // other value is stored unchanged.
                if (jobType == aeCore.g[4650]) aeSelectProcessing = aeCore.g[1749];
                else aeSelectProcessing = jobType;

                // Each branch compares with string ==, which is ordinal and case-sensitive, and
                // the first match wins. The order of names inside each list becomes the order in
                // the drop-down. For example, the first branch yields 3 attribute names and 9
                // metric names.
                if (jobType == aeCore.g[1409])
                {
                    aeArray = new List<string>() { aeCore.g[4693], aeCore.g[4694], aeCore.g[1475] };
                    aeArray2 = new List<string>() { aeCore.g[4695], aeCore.g[4696], aeCore.g[4697], aeCore.g[4698], aeCore.g[4699], aeCore.g[4700], aeCore.g[2929], aeCore.g[4701], aeCore.g[4702] };
                }
                else if (jobType == aeCore.g[1432])
                {
                    aeArray = new List<string>() { aeCore.g[4694], aeCore.g[4703], aeCore.g[1475], aeCore.g[848] };
                    aeArray2 = new List<string>() { aeCore.g[4695], aeCore.g[4696], aeCore.g[4697], aeCore.g[4698], aeCore.g[4699], aeCore.g[4700], aeCore.g[2929], aeCore.g[4701], aeCore.g[4702] };
                }
                else if (jobType == aeCore.g[1425])
                {
                    aeArray = new List<string>() { aeCore.g[4694], aeCore.g[4703], aeCore.g[4704], aeCore.g[1475], aeCore.g[848] };
                    aeArray2 = new List<string>() { aeCore.g[4695], aeCore.g[4696], aeCore.g[4697], aeCore.g[4698], aeCore.g[4699], aeCore.g[4700], aeCore.g[2929], aeCore.g[4701], aeCore.g[4702] };
                }
                else if (jobType == aeCore.g[1427])
                {
                    aeArray = new List<string>() { aeCore.g[4694], aeCore.g[4703], aeCore.g[4704], aeCore.g[4705], aeCore.g[4706], aeCore.g[1475] };
                    aeArray2 = new List<string>() { aeCore.g[4695], aeCore.g[4696], aeCore.g[4697], aeCore.g[4698], aeCore.g[4699], aeCore.g[4700], aeCore.g[2929], aeCore.g[4701], aeCore.g[4702] };
                }
                else if (jobType == aeCore.g[1448])
                {
                    aeArray = new List<string>() { aeCore.g[4694], aeCore.g[4703], aeCore.g[4704], aeCore.g[1753], aeCore.g[1490], aeCore.g[1475], aeCore.g[840], aeCore.g[848] };
                    aeArray2 = new List<string>() { aeCore.g[4695], aeCore.g[4696], aeCore.g[4697], aeCore.g[4698], aeCore.g[4699], aeCore.g[4700], aeCore.g[2929], aeCore.g[4701], aeCore.g[4702] };
                }
                else if (jobType == aeCore.g[1455])
                {
                    // This branch sets only the attribute list, so for this job type the metric
                    // drop-down and metric items end up empty. Several later branches do the same.
                    aeArray = new List<string>() { aeCore.g[4694], aeCore.g[4703], aeCore.g[4707], aeCore.g[1753], aeCore.g[4708], aeCore.g[4709] };
                }
                else if (jobType == aeCore.g[1467])
                {
                    aeArray = new List<string>() { aeCore.g[4694], aeCore.g[4703], aeCore.g[4704], aeCore.g[4710], aeCore.g[1753], aeCore.g[1490], aeCore.g[1730], aeCore.g[1419] };
                    aeArray2 = new List<string>() { aeCore.g[4695], aeCore.g[4696], aeCore.g[4697], aeCore.g[4698], aeCore.g[4699], aeCore.g[4700], aeCore.g[2929], aeCore.g[4701], aeCore.g[4702] };
                }
                else if (jobType == aeCore.g[1468])
                {
                    aeArray = new List<string>() { aeCore.g[4694], aeCore.g[4703], aeCore.g[4704], aeCore.g[1419], aeCore.g[4711] };
                    aeArray2 = new List<string>() { aeCore.g[4695], aeCore.g[4696], aeCore.g[4697], aeCore.g[4698], aeCore.g[4699], aeCore.g[4700], aeCore.g[4712], aeCore.g[4713], aeCore.g[4714], aeCore.g[4715], aeCore.g[4716], aeCore.g[2929], aeCore.g[4701], aeCore.g[4702] };
                }
                else if (jobType == aeCore.g[1435])
                {
                    aeArray = new List<string>() { aeCore.g[4694], aeCore.g[4703], aeCore.g[4704], aeCore.g[4717], aeCore.g[1475] };
                    aeArray2 = new List<string>() { aeCore.g[4695], aeCore.g[4696], aeCore.g[4697], aeCore.g[4698], aeCore.g[4699], aeCore.g[4700], aeCore.g[2929], aeCore.g[4701], aeCore.g[4702] };
                }
                else if (jobType == aeCore.g[1463])
                {
                    aeArray = new List<string>() { aeCore.g[4694], aeCore.g[4703], aeCore.g[4704], aeCore.g[4718], aeCore.g[1475] };
                    aeArray2 = new List<string>() { aeCore.g[4695], aeCore.g[4696], aeCore.g[4697], aeCore.g[4698], aeCore.g[4699], aeCore.g[4700], aeCore.g[2929], aeCore.g[4701], aeCore.g[4702] };
                }
                else if (jobType == aeCore.g[1414])
                {
                    aeArray = new List<string>() { aeCore.g[4694], aeCore.g[4704], aeCore.g[4705], aeCore.g[4717], aeCore.g[4719], aeCore.g[4720], aeCore.g[4721], aeCore.g[1475] };
                    aeArray2 = new List<string>() { aeCore.g[4695], aeCore.g[4696], aeCore.g[4697], aeCore.g[4698], aeCore.g[4699], aeCore.g[4700], aeCore.g[2929], aeCore.g[4701], aeCore.g[4702] };
                }
                else if (jobType == aeCore.g[1430])
                {
                    aeArray = new List<string>() { aeCore.g[4722], aeCore.g[4723], aeCore.g[4693], aeCore.g[4694], aeCore.g[4724], aeCore.g[4703], aeCore.g[4704], aeCore.g[4725], aeCore.g[4726], aeCore.g[4727] };
                    // The metric lists differ in length and order from branch to branch, so
                    // branches that look alike cannot be merged without changing what each
                    // drop-down shows.
                    aeArray2 = new List<string>() { aeCore.g[4695], aeCore.g[4696], aeCore.g[4697], aeCore.g[4699] };
                }
                else if (jobType == aeCore.g[1446])
                {
                    aeArray = new List<string>() { aeCore.g[4728], aeCore.g[4694], aeCore.g[4703], aeCore.g[4704], aeCore.g[4729], aeCore.g[4730], aeCore.g[4731], aeCore.g[4732], aeCore.g[4733] };
                    aeArray2 = new List<string>() { aeCore.g[4734], aeCore.g[4735], aeCore.g[4736] };
                }
                else if (jobType == aeCore.g[1433])
                {
                    aeArray = new List<string>() { aeCore.g[4694], aeCore.g[4703], aeCore.g[4704], aeCore.g[1475] };
                    aeArray2 = new List<string>() { aeCore.g[4695], aeCore.g[4696], aeCore.g[4697], aeCore.g[4699], aeCore.g[4734], aeCore.g[2929], aeCore.g[4701], aeCore.g[4736], aeCore.g[4737], aeCore.g[4702] };
                }
                else if (jobType == aeCore.g[1436])
                {
                    aeArray = new List<string>() { aeCore.g[4694], aeCore.g[4703], aeCore.g[4704], aeCore.g[4738] };
                    aeArray2 = new List<string>() { aeCore.g[4695], aeCore.g[4696], aeCore.g[4697], aeCore.g[4699], aeCore.g[4734], aeCore.g[2929], aeCore.g[4701], aeCore.g[4736], aeCore.g[4737], aeCore.g[4702] };
                }
                else if (jobType == aeCore.g[1439])
                {
                    aeArray = new List<string>() { aeCore.g[4694], aeCore.g[4703], aeCore.g[4704], aeCore.g[4739], aeCore.g[4740], aeCore.g[4741] };
                    aeArray2 = new List<string>() { aeCore.g[4695], aeCore.g[4696], aeCore.g[4697], aeCore.g[4699], aeCore.g[4734], aeCore.g[2929], aeCore.g[4701], aeCore.g[4736], aeCore.g[4737], aeCore.g[4702] };
                }
                else if (jobType == aeCore.g[1440])
                {
                    aeArray = new List<string>() { aeCore.g[4694], aeCore.g[4703], aeCore.g[4704], aeCore.g[4710] };
                    aeArray2 = new List<string>() { aeCore.g[4695], aeCore.g[4696], aeCore.g[4697], aeCore.g[4699], aeCore.g[4734], aeCore.g[2929], aeCore.g[4701], aeCore.g[4736], aeCore.g[4737], aeCore.g[4702] };
                }
                else if (jobType == aeCore.g[1422])
                {
                    aeArray = new List<string>() { aeCore.g[4694], aeCore.g[4703], aeCore.g[4704], aeCore.g[1753], aeCore.g[4742], aeCore.g[4743] };
                    aeArray2 = new List<string>() { aeCore.g[4695], aeCore.g[4696], aeCore.g[4744], aeCore.g[4697], aeCore.g[2929], aeCore.g[4698], aeCore.g[4701], aeCore.g[4699], aeCore.g[4702] };
                }
                else if (jobType == aeCore.g[1420])
                {
                    aeArray = new List<string>() { aeCore.g[4694], aeCore.g[4703], aeCore.g[4704], aeCore.g[4705], aeCore.g[4742], aeCore.g[4743] };
                    aeArray2 = new List<string>() { aeCore.g[4695], aeCore.g[4696], aeCore.g[4697], aeCore.g[2929], aeCore.g[4698], aeCore.g[4701], aeCore.g[4699], aeCore.g[4702] };
                }
                else if (jobType == aeCore.g[1423])
                {
                    aeArray = new List<string>() { aeCore.g[4694], aeCore.g[4703], aeCore.g[4704], aeCore.g[4742], aeCore.g[4745], aeCore.g[4746], aeCore.g[4747], aeCore.g[4748] };
                    aeArray2 = new List<string>() { aeCore.g[4695], aeCore.g[4696], aeCore.g[4697], aeCore.g[2929], aeCore.g[4702], aeCore.g[4701], aeCore.g[4699], aeCore.g[4698] };
                }
                else if (jobType == aeCore.g[1428])
                {
                    aeArray = new List<string>() { aeCore.g[4694], aeCore.g[4704], aeCore.g[4749], aeCore.g[4750] };
                    aeArray2 = new List<string>() { aeCore.g[4695], aeCore.g[4696] };
                }
                else if (jobType == aeCore.g[1470])
                {
                    aeArray = new List<string>() { aeCore.g[4694], aeCore.g[4703], aeCore.g[4704], aeCore.g[1475], aeCore.g[2910], aeCore.g[4751], aeCore.g[4752], aeCore.g[2907], aeCore.g[4753], aeCore.g[4754], aeCore.g[4755], aeCore.g[4756] };
                    aeArray2 = new List<string>() { aeCore.g[4695], aeCore.g[4696], aeCore.g[4697], aeCore.g[4698], aeCore.g[4699], aeCore.g[4700], aeCore.g[2929], aeCore.g[4701], aeCore.g[4702] };
                }
                else if (jobType == aeCore.g[1444])
                {
                    aeArray = new List<string>() { aeCore.g[4694], aeCore.g[4703], aeCore.g[4704], aeCore.g[1475], aeCore.g[2910], aeCore.g[4751], aeCore.g[4752], aeCore.g[4757], aeCore.g[4758], aeCore.g[4759] };
                    aeArray2 = new List<string>() { aeCore.g[4695], aeCore.g[4696], aeCore.g[4697], aeCore.g[4698], aeCore.g[4699], aeCore.g[4700], aeCore.g[2929], aeCore.g[4701], aeCore.g[4702] };
                }
                else if (jobType == aeCore.g[4661])
                {
                    aeArray = new List<string>() { aeCore.g[1406], aeCore.g[4703], aeCore.g[4760], aeCore.g[4761] };
                    aeArray2 = new List<string>() { aeCore.g[4695], aeCore.g[4696], aeCore.g[4697], aeCore.g[4698], aeCore.g[4699] };
                }
                else if (jobType == aeCore.g[4663])
                {
                    aeArray = new List<string>() { aeCore.g[1406], aeCore.g[4703], aeCore.g[4762], aeCore.g[4763] };
                    aeArray2 = new List<string>() { aeCore.g[4695], aeCore.g[4696], aeCore.g[4697], aeCore.g[4698], aeCore.g[4699] };
                }
                else if (jobType == aeCore.g[1457])
                {
                    aeArray = new List<string>() { aeCore.g[4694], aeCore.g[4703], aeCore.g[4704], aeCore.g[4764], aeCore.g[4765], aeCore.g[4763], aeCore.g[840] };
                    aeArray2 = new List<string>() { aeCore.g[4695], aeCore.g[4696], aeCore.g[4697], aeCore.g[4698], aeCore.g[4699], aeCore.g[2929], aeCore.g[4701], aeCore.g[4702] };
                }
                else if (jobType == aeCore.g[1458])
                {
                    aeArray = new List<string>() { aeCore.g[4694], aeCore.g[4703], aeCore.g[4704], aeCore.g[4766], aeCore.g[4764], aeCore.g[4765], aeCore.g[840] };
                    aeArray2 = new List<string>() { aeCore.g[4695], aeCore.g[4696], aeCore.g[4697], aeCore.g[4698], aeCore.g[4699] };
                }
                else if (jobType == aeCore.g[1456])
                {
                    aeArray = new List<string>() { aeCore.g[4694], aeCore.g[4703], aeCore.g[4704], aeCore.g[4767], aeCore.g[4768] };
                    aeArray2 = new List<string>() { aeCore.g[4695], aeCore.g[4696], aeCore.g[4697], aeCore.g[4698], aeCore.g[4699], aeCore.g[2929], aeCore.g[4701], aeCore.g[4702] };
                }
                else if (jobType == aeCore.g[4679])
                {
                    // Attribute names only, as in the earlier single-list branches; the metric
                    // list stays empty.
                    aeArray = new List<string>() { aeCore.g[4694], aeCore.g[4703], aeCore.g[4769], aeCore.g[4765] };
                }
                else if (jobType == aeCore.g[1461])
                {
                    aeArray = new List<string>() { aeCore.g[4694], aeCore.g[4703], aeCore.g[4710], aeCore.g[4767], aeCore.g[4768], aeCore.g[4764], aeCore.g[4765], aeCore.g[4763] };
                    aeArray2 = new List<string>() { aeCore.g[4695], aeCore.g[4696], aeCore.g[4697], aeCore.g[4698], aeCore.g[4699], aeCore.g[2929], aeCore.g[4701], aeCore.g[4702] };
                }
                else if (jobType == aeCore.g[4686])
                {
                    aeArray = new List<string>() { aeCore.g[4694], aeCore.g[4703], aeCore.g[4704], aeCore.g[4764], aeCore.g[4708], aeCore.g[4709] };
                }
                else if (jobType == aeCore.g[1464])
                {
                    aeArray = new List<string>() { aeCore.g[4770], aeCore.g[4703], aeCore.g[4704], aeCore.g[4771], aeCore.g[4772], aeCore.g[4773], aeCore.g[1748], aeCore.g[1745], aeCore.g[4774], aeCore.g[4775] };
                }
                else if (jobType == aeCore.g[4690])
                {
                    aeArray = new List<string>() { aeCore.g[1406], aeCore.g[4693], aeCore.g[4694], aeCore.g[4703], aeCore.g[4776] };
                    aeArray2 = new List<string>() { aeCore.g[4777], aeCore.g[4778], aeCore.g[4779] };
                }

                // Cleared here and refilled in two passes, attribute items first and metric items
                // second. That gives a combined list in that order.
                aeAllFieldItems.Clear();

                List<Item> aeList2 = new List<Item>();

                foreach (string aeString0 in aeArray)
                {
                    // Empty or null entries in the table are skipped, so they never reach any
                    // list.
                    if (String.IsNullOrEmpty(aeString0)) continue;

                    Boolean aeFoundMatch = false;
                    // A linear search over the module list for every name. If two entries share a
                    // Name, the display name of the first one is used.
                    foreach (ModuleFunction aeModuleFunction in ListOfModulesAndFunctions)
                    {
                        if (aeString0 == aeModuleFunction.Name)
                        {
                            aeFoundMatch = true;
                            aeList2.Add(new Item(aeModuleFunction.Name, aeModuleFunction.DisplayName));
                            break;
                        }
                    }

                    // Names with no entry still appear, using the raw name as both key and display
                    // text, so nothing from the table is lost.
                    if (!aeFoundMatch) //for new functions that in the drop down options
                    {
                        aeList2.Add(new Item(aeString0, aeString0));
                    }

                }

                // The backing list gets new Item copies rather than the instances in aeList2.
                // Changing one list therefore does not affect the others.
                aeAttributeItems.Clear();

                foreach (Item item in aeList2)
                {
                    aeAttributeItems.Add(new Item(item.Key, item.Value));
                }

                // The drop-down reference is null until the control has been rendered. In that
                // case only the backing lists are updated, and the control picks them up when it
                // renders.
                if (aeAttributeDropDown != null)
                {
                    // All current items are removed before the new ones are added, so old and new
                    // job types never mix in the control.
                    await aeAttributeDropDown.RemoveItemAsync(aeAttributeDropDown.GetDataList());
                    
                    // When the new list is empty, adding is skipped and the control stays empty
                    // after the removal above.
                    if (aeList2.Count > 0) await aeAttributeDropDown.AddItemsAsync(aeList2);
                }

                foreach (Item item in aeList2)
                {
                    aeAllFieldItems.Add(new Item(item.Key, item.Value));
                }

                List<Item> aeList3 = new List<Item>();

                foreach (string aeString1 in aeArray2)
                {
                    if (String.IsNullOrEmpty(aeString1)) continue;

                    // Metric names that contain any of these four substrings skip the module
                    // lookup and use their raw text for display. Attribute names get no such
                    // check.
                    if (aeString1.Contains(aeCore.g[117]) || aeString1.Contains(aeCore.g[58]) || aeString1.Contains(aeCore.g[850]) || aeString1.Contains(aeCore.g[141]))
                    {
                        aeList3.Add(new Item(aeString1, aeString1));
                        continue;
                    }

                    Boolean aeFoundMatch = false;
                    // Same first-match lookup as for attributes: an exact Name match supplies the
                    // display name.
                    foreach (ModuleFunction aeModuleFunction in ListOfModulesAndFunctions)
                    {
                        if (aeString1 == aeModuleFunction.Name)
                        {
                            aeFoundMatch = true;
                            aeList3.Add(new Item(aeModuleFunction.Name, aeModuleFunction.DisplayName));
                            break;
                        }
                    }

                    // As with attributes, an unmatched metric name is kept with its raw text as
                    // the label.
                    if (!aeFoundMatch)
                    { 
                        aeList3.Add(new Item(aeString1, aeString1));
                    }

                }

                aeMetricItems.Clear();

                foreach (Item item in aeList3)
                {
                    aeMetricItems.Add(new Item(item.Key, item.Value));
                }

                // Same remove-then-add update as the attribute drop-down, and also skipped while
                // the control does not exist.
                if (aeMetricDropDown != null)
                {
                    await aeMetricDropDown.RemoveItemAsync(aeMetricDropDown.GetDataList());

                    if (aeList3.Count > 0) await aeMetricDropDown.AddItemsAsync(aeList3);
                }

                // Metric items are appended after the attribute items already in the combined
                // list.
                foreach (Item item in aeList3)
                {
                    aeAllFieldItems.Add(new Item(item.Key, item.Value));
                }


                // The panel is reset only after both lists are rebuilt, so these settings are
                // never applied for a job type whose lists failed to build.
                aeSelectColumn = aeCore.g[1355];
                aeHomeBottomTabIndex = 1;
                aeHomeBottomViewSection = false;
                HomeBottomViewPage_ShowCode = true;
                HomeBottomViewPage_Script = v1;
                HomeBottomViewPage_Output = v2;
                HomeBottomViewPage_ProduceOutput = true;
                HomeBottomViewPage_OutputType = aeCore.g[795];
                HomeBottomViewPage_PostParameterCheck = v3;
                // This is called after every panel property above has been assigned, so it sees
                // the new script, output, output type and parameter-check values.
                HomeBottomViewPage_UpdateInputScript();

                // Replaces any earlier array with a new one-element array instead of changing it
                // in place.
                aeCodeBlockImageURLs = new int[] { 2 };
            }
        }
        catch (Exception ex)
        {
            // Any failure ends the rebuild where it happened, so lists and drop-downs may be left
            // partly updated. The message is the entry at index 1181 followed by the exception
            // text, and it is written only when aeErrorMessage is not null.
            if (aeErrorMessage != null) aeErrorMessage = aeCore.g[1181] + ex.Message;
        }

        // The awaits above may resume off the UI thread. When aeCore.aeIsUiThread is false, the
        // method awaits aeCore.aeUiContext before it changes component state or requests a render.
        if (!aeCore.aeIsUiThread)
        {
            await aeCore.aeUiContext;
        }

        // Reached on every path after the busy check: success, an empty job type, and a caught
        // exception. This keeps the handler from staying blocked.
        IsBusy = false;

        // The final render shows the rebuilt lists, the reset panel or the error message.
        StateHasChanged();
    }
}
