/*
 * The partial QuickFunctions component works a favourites list: choosing an item loads it into the
 * workspace, the selected items in Ae4qX6jW can be removed, and the current text in AeVjy can be
 * saved as a new item. All three paths end by calling Ae2gq7w and AeK3wxJ.AeXzxJ.Ae8qG0z2y, and
 * remove and save call AeQ4jYB first. Calls to Aejk9qW are made on aeCore.UiContext when the code
 * is not already on the UI thread. Load and save put errors into AeJX7g1z as aeCore.g[1181]
 * followed by the exception message.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Components;
using Syncfusion.Blazor.DropDowns;

namespace PririTia.Function
{
    /// <summary>
    /// Manages quick functions like saving, loading and removing favorite code.
    /// </summary>
    public partial class QuickFunctions : ComponentBase
    {
        /// <summary>
        /// Loads favorite code into the workspace and handles state notification.
        /// </summary>
        /// <param name="args">Selection event arguments containing the favorite code.</param>
        [MethodImpl(MethodImplOptions.NoOptimization | MethodImplOptions.NoInlining)]
        public async Task Ae3xyxQ(SelectEventArgs<string> args)
        {
            // IsBusy stops loads from overlapping, so a selection that arrives while a load is
            // running is dropped, as is a null args.
            if (IsBusy || args == null)
                return;

            // AeJX7g1z is reset to AexxYQ, so the catch writes an error only when that value is
            // non-null.
            AeJX7g1z = AexxYQ;
            IsBusy = true;
            // StateHasChanged runs through InvokeAsync so the busy state renders before the
            // awaited work starts.
            await InvokeAsync(StateHasChanged);

            try
            {
                Aejj5v = args.ItemData;
                // Aey9jk gets the scope's Ae7vxX5x rather than AeK3wxJ's own, and the scope is
                // disposed when the try block exits, even on an exception.
                using var loadIndicator = new CancellationScope(AeK3wxJ.Ae7vxX5x);
                await Aey9jk(loadIndicator.Ae7vxX5x);
                await Ae6q1qQw();
                await Ae2gq7w();
                AeK3wxJ.AeXzxJ.Ae8qG0z2y();
            }
            catch (Exception ex)
            {
                if (AeJX7g1z != null)
                    AeJX7g1z = aeCore.g[1181] + ex.Message;
            }
            finally
            {
                // The finally block waits for aeCore.UiContext when aeCore.IsOnUiThread is false, before
                // clearing IsBusy, so a new selection cannot start before that wait completes.
                if (!aeCore.IsOnUiThread)
                    await aeCore.UiContext;

                // IsBusy is cleared in finally, so a failed load does not block later selections.
                IsBusy = false;
                StateHasChanged();
            }
        }

        /// <summary>
        /// Removes selected code from favorites and refreshes the list.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoOptimization | MethodImplOptions.NoInlining)]
        public async Task Ae4hh7o()
        {
            // A null Ae4qX6jW means nothing is removed and nothing is refreshed.
            if (Ae4qX6jW == null) return;

            if (!aeCore.IsOnUiThread)
                await aeCore.UiContext;

            // ToList makes a new list, so RemoveItemAsync gets a copy that later changes to
            // Ae4qX6jW do not reach.
            List<string> itemsToRemove = Ae4qX6jW.ToList();
            await Aejk9qW.RemoveItemAsync(itemsToRemove);
            await AeQ4jYB();
            await Ae2gq7w();
            AeK3wxJ.AeXzxJ.Ae8qG0z2y();
        }

        /// <summary>
        /// Saves the current code to favorites and refreshes the list.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoOptimization | MethodImplOptions.NoInlining)]
        public async Task Ae1g8h(bool AeX3g8j1x, System.Threading.CancellationTokenSource cts)
        {
            // The token is checked only here, so a cancel that comes later does not stop the save.
            if (cts.IsCancellationRequested) return;

            // The flag picks the last appended part: aeCore.g[745] when true and aeCore.g[746]
            // when false.
            string AeN0o = aeCore.g[746];
            if (AeX3g8j1x)
                AeN0o = aeCore.g[745];

            try
            {
                StringBuilder AesstJ = new StringBuilder();
                if (AeVjy != null)
                {
                    // When Ae7www is false, only the text before the first aeCore.g[1369] is kept,
                    // and aeCore.g[749] is added as a fourth part. Each part after the first is
                    // preceded by aeCore.Ae3kQKK.
                    if (Ae7www)
                    {
                        _ = AesstJ.Append(AeVjy);
                        _ = AesstJ.Append(aeCore.Ae3kQKK)
                                  .Append(aeCore.g[748]);
                        _ = AesstJ.Append(aeCore.Ae3kQKK)
                                  .Append(AeN0o);
                    }
                    else
                    {
                        string AeESsxg = AeVjy;
                        if (AeESsxg != null && AeESsxg.Contains(aeCore.g[1369]))
                            AeESsxg = AeESsxg.Substring(0, AeESsxg.IndexOf(aeCore.g[1369]));
                        _ = AesstJ.Append(AeESsxg);
                        _ = AesstJ.Append(aeCore.Ae3kQKK)
                                  .Append(aeCore.g[748]);
                        _ = AesstJ.Append(aeCore.Ae3kQKK)
                                  .Append(AeN0o);
                        _ = AesstJ.Append(aeCore.Ae3kQKK)
                                  .Append(aeCore.g[749]);
                    }

                    if (!aeCore.IsOnUiThread)
                        await aeCore.UiContext;
                    // An item is added only when AeVjy is non-null, but the refresh below runs
                    // either way.
                    await Aejk9qW.AddItemsAsync(new[] { AesstJ.ToString() });
                }
                await AeQ4jYB();
                await Ae2gq7w();
                AeK3wxJ.AeXzxJ.Ae8qG0z2y();
            }
            catch (Exception ex)
            {
                // This method has no busy flag and no finally, so errors are only reported here.
                if (AeJX7g1z != null)
                    AeJX7g1z = aeCore.g[1181] + ex.Message;
            }
        }
    }
}
