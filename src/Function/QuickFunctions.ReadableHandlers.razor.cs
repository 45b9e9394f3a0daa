/*
 * Event handlers and list providers for a quick-functions page, all members of one partial
 * component class. Each handler follows the same cycle: it drops the event if the page is busy or
 * the arguments are null, and sets a busy message and flag. It renders that state, then does its
 * work inside a PageScope for AppState.QuickFunctionsPage. On an exception it appends the error
 * text to the busy message, and it always returns to the main thread to clear the flag and
 * re-render. The Get...List methods switch to the main thread and return a copy of a local
 * collection, unless a matching source object supplies its own data list.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.Maui.Media;
using Syncfusion.Blazor.Carousel;
using Syncfusion.Blazor.DropDowns;
using Syncfusion.Blazor.Navigations;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Authentication;
using static System.Net.Mime.MediaTypeNames;
using MimeKit.Tnef;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;
using Syncfusion.Blazor.Grids;
using System.Linq.Expressions;
using System.Threading.Tasks;

namespace PririTia.Function
{
    public partial class QuickFunctions
	{
        /// <summary>
        /// Stores the chosen function, then pulls its arguments before updating the preview so the
        /// preview is built from the new arguments, and finally refreshes the ribbon.
        /// </summary>
        public async Task HandleFunctionSelect(SelectEventArgs<string> args)
        {
            // Because of the IsBusy check, an event that arrives while another handler is still
            // running is dropped, not queued.
            if (IsBusy || args == null) { return; }
            BusyMessage = oldVersionFailedMessage;
            IsBusy = true;
            // Renders the busy state before the awaited work starts.
            await InvokeAsync(StateHasChanged);

            try
            {
                SelectedFunction = args?.ItemData;

                // The PageScope is disposed when the block exits, including when an awaited call
                // throws.
                using (var bundle = new PageScope(AppState.QuickFunctionsPage))
                {
                    await PullFunctionArguments();
                    await UpdatePreview();
                    AppState.Ribbon.Refresh();
                }
            }
            catch (Exception ex)
            {
                // The error is shown only while BusyMessage is non-null; otherwise the exception
                // is swallowed silently.
                if (BusyMessage != null) BusyMessage = string.Concat(aeCore.Strings[1181], ex.Message);
            }
            finally
            {
                // Awaits may resume off the main thread, so the flag is cleared and the page
                // re-rendered only after returning to it.
                if (!aeCore.IsOnMainThread) await aeCore.MainThreadContext;
                IsBusy = false;
                StateHasChanged();
            }
        }

        /// <summary>
        /// Records the selected columns, then tries to set SelectedParameter from the first prefix
        /// of getAllNames[0].
        /// </summary>
        public async Task HandleColumnsChange(Syncfusion.Blazor.DropDowns.ListBoxChangeEventArgs<string[], string> args)
        {
            if (IsBusy || args == null) { return; }
            BusyMessage = oldVersionFailedMessage;
            IsBusy = true;
            await InvokeAsync(StateHasChanged);

            try
            {
                // A null args.Value throws here and is reported through the catch below.
                SelectedColumns = args.Value.ToArray();

                using (var bundle = new PageScope(AppState.QuickFunctionsPage))
                {
                    // winApp is false when the first name ends with aeCore.Strings[749], and true
                    // otherwise; it chooses how parameter names are compared below.
                    if (getAllNames[0].EndsWith(aeCore.Strings[749])) winApp = false;else winApp = true;
                    // Splitting "A|B|C" on a separator "|" gives three parts, so it passes the
                    // length check, and "A" is matched against the parameters.
                    string[] strArr = getAllNames[0].Split(new string[] { aeCore.NameSeparator }, StringSplitOptions.None);
                    if (strArr.Length > 2)
                    {
                        if (winApp)
                        {
                            // The first parameter equal to the prefix wins; if none matches,
                            // SelectedParameter keeps its previous value.
                            foreach (string modelName in Parameter)
                            {
                                if (strArr[0] == modelName)
                                {
                                    SelectedParameter = modelName;
                                    break;
                                }
                            }
                        }
                        else
                        {
                            foreach (string modelName in Parameter)
                            {
                                string modelNameTrim = modelName;
                                // Compares only the part of the name before the first
                                // aeCore.Strings[1369], but stores the full untrimmed name.
                                if (modelNameTrim?.Contains(aeCore.Strings[1369]) == true) modelNameTrim = modelName.Substring(0, modelName.IndexOf(aeCore.Strings[1369]));
                                if (strArr[0] == modelNameTrim)
                                {
                                    SelectedParameter = modelName;
                                    break;
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception aex)
            {
                if (BusyMessage != null) BusyMessage = string.Concat(aeCore.Strings[1181], aex.Message);
            }
            finally
            {
                if (!aeCore.IsOnMainThread) await aeCore.MainThreadContext;
                IsBusy = false;
                StateHasChanged();
            }
        }
        /// <summary>
        /// Defaults to a copy of Trigger; when THE_AEC exists, its data list replaces it, and a
        /// null data list yields an empty list rather than the default.
        /// </summary>
        public async Task<List<string>> GetTriggerList()
        {
            if (!aeCore.IsOnMainThread) await aeCore.MainThreadContext;
            List<string> strLst = Trigger.ToList();
            if (THE_AEC != null) {
                if (THE_AEC.GetDataList() == null)
                {
                    strLst = new List<string>();
                }
                else
                {
                    strLst = THE_AEC.GetDataList().ToList();
                }
                
            }
            return strLst;
        }

        /// <summary>
        /// Same pattern as GetTriggerList, with Riskfree as the default and RF_AEC as the source.
        /// </summary>
        public async Task<List<string>> GetRiskfreeList()
        {
            if (!aeCore.IsOnMainThread) await aeCore.MainThreadContext;
            List<string> strLst = Riskfree.ToList();
            if (RF_AEC != null)
            {
                if (RF_AEC.GetDataList() == null)
                {
                    strLst = new List<string>();
                }
                else
                {
                    strLst = RF_AEC.GetDataList().ToList();
                }
            } 
            return strLst;
        }

        /// <summary>
        /// Same pattern, with Mflag as the default and MF_AEC as the source.
        /// </summary>
        public async Task<List<string>> GetMflagList()
        {
            if (!aeCore.IsOnMainThread) await aeCore.MainThreadContext;
            List<string> strLst = Mflag.ToList();
            if (MF_AEC != null)
            {
                if (MF_AEC.GetDataList() == null)
                {
                    strLst = new List<string>();
                }
                else
                {
                    strLst = MF_AEC.GetDataList().ToList();
                }
            }
            return strLst;
        }

        /// <summary>
        /// Same pattern, with funtList as the default and FuntList_AEC as the source.
        /// </summary>
        public async Task<List<string>> GetFunctionList()
        {
            if (!aeCore.IsOnMainThread) await aeCore.MainThreadContext;
            var strLst = funtList.ToList();
            if(FuntList_AEC != null)
            {
                if (FuntList_AEC.GetDataList() == null)
                {
                    strLst = new List<string>();
                }
                else
                {
                    strLst = FuntList_AEC.GetDataList().ToList();
                }
            }
           
            return strLst;
        }

        /// <summary>
        /// Stores the raw input and pulls the arguments; unlike the selection handlers, it neither
        /// updates the preview nor refreshes the ribbon.
        /// </summary>
        public async Task HandleTriggerValueChange(Microsoft.AspNetCore.Components.ChangeEventArgs args)
        {
            if (IsBusy || args == null) { return; }
            BusyMessage = oldVersionFailedMessage;
            IsBusy = true;
            await InvokeAsync(StateHasChanged);

            try
            {
                // The cast throws if args.Value is a non-string object, and that case is reported
                // as an error.
                Trigger_Input = (string)args.Value;

                using (var bundle = new PageScope(AppState.QuickFunctionsPage))
                {
                    await PullArguments();
                }

            }
            catch (Exception ex)
            {
                if (BusyMessage != null) BusyMessage = string.Concat(aeCore.Strings[1181], ex.Message);
            }
            finally
            {
                if (!aeCore.IsOnMainThread) await aeCore.MainThreadContext;
                IsBusy = false;
                StateHasChanged();
            }
        }
        /// <summary>
        /// Maps the chosen parameter to a column of THE_AEC, then pulls arguments, updates the
        /// preview and refreshes the ribbon.
        /// </summary>
        public async Task HandleParameterSelect(SelectEventArgs<string> args)
        {
            if (IsBusy || args == null) { return; }
            BusyMessage = oldVersionFailedMessage;
            IsBusy = true;
            await InvokeAsync(StateHasChanged);

            try
            {
                SelectedParameter = args?.ItemData;
                

                using (var bundle = new PageScope(AppState.QuickFunctionsPage))
                {
                    var columnNames = THE_AEC?.ColumnNames;
                    var columnIndexes = THE_AEC?.ColumnIndexes;
                    int index = 0;

                    // Walks the indexes while reading columnNames at the same position, so
                    // ColumnNames must be at least as long as ColumnIndexes.
                    while (columnIndexes != null && index < columnIndexes.Count)
                    {
                        // The label is the column letters for the index followed by the column
                        // name in parentheses, so a selection may use either form.
                        string label = string.Concat(aeCore.IndexToLetters(index), " (", columnNames[index], ")");
                        // The first column matching the bare name or the label is selected, and
                        // the search stops there.
                        if (SelectedParameter == columnNames[index] || SelectedParameter == label)
                        {
                            SelectColumn(index);
                            break;
                        }
                        ++index;
                    }

                    // Arguments and preview are refreshed even when no column matched.
                    await PullArguments();
                    await UpdatePreview();
                    AppState.Ribbon.Refresh();
                }

               
            }
            catch (Exception ex)
            {
                if (BusyMessage != null) BusyMessage = string.Concat(aeCore.Strings[1181], ex.Message);
            }
            finally
            {
                if (!aeCore.IsOnMainThread) await aeCore.MainThreadContext;
                IsBusy = false;
                StateHasChanged();
            }
        }
    }
}
