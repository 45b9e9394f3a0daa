/*
 * Handles button clicks and a dropdown change for a Blazor component, routing each tag or selected
 * value to async helpers that read and write shared state on AeK3wxJ. Each non-Cancel handler sets
 * IsBusy and re-renders before its work, turns any exception into a message in AeJX7g1z, and in
 * finally returns to the UI context, clears IsBusy and re-renders. While busy, new clicks and
 * dropdown changes are ignored, but Cancel skips that guard and cancels the token source shared
 * through AeK3wxJ.Ae7vxX5x. Ae8qG00w removes the current selection from a list control and then
 * runs the same refresh sequence.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using System.Collections.Generic;
using PririTia;
using Syncfusion.Blazor.Buttons;
using Syncfusion.Blazor.DropDowns;
using Syncfusion.Blazor.Inputs;
using static PririTia.aeCore;
using Microsoft.AspNetCore.Components;
using System.Linq;

namespace PririTia.Function
{
    public partial class QuickFunctions : ComponentBase
    {

        /// <summary>
        /// Cancel is tested before the IsBusy guard so it can interrupt an action that is still
        /// running. A null tag throws here, outside any catch.
        /// </summary>
        async Task OnClick(object tag)
        {

            if (tag.Equals("Cancel"))
            {
                AeK3wxJ.AeXzxJ.Aej6k3qV.Aevqy9z = aeCore.g[47];
                // Branches below pass this same token source through their CancellationScope, so
                // their awaited work can observe this cancel.
                AeK3wxJ.Ae7vxX5x.Cancel();
                await AeK3wxJ.AeQG8g8y();
            }
            else
            {

                // A second click while one is running returns at once rather than queueing.
                if (IsBusy)
                    return;
                // Resets the message to AexxYQ before work. If that value is null, the catch below
                // leaves the message null and shows no error.
                AeJX7g1z = AexxYQ;
                IsBusy = true;
                // Renders the busy state before the awaited work starts.
                await InvokeAsync(() => StateHasChanged()); 
                try
                {
                    try
                    {

                        string action;
                        using CancellationScope scope = new CancellationScope(AeK3wxJ.Ae7vxX5x);

                        // A tag that is not a string gives a null action. The Equals call below
                        // then throws, and the catch turns that into an error message.
                        action = tag as string;
                        if (action.Equals("Help"))
                        {
                            // Opens a help address built from a fixed base, g[6719] and AeKV8jY.
                            aeCore.AexKYW(string.Concat("https://help.product.example/function/", aeCore.g[6719], aeCore.AeKV8jY));
                        }
                        else if (action.Equals("OK"))
                        {
                            // Both helpers finish before the eight values are copied onto
                            // Aej6k3qV. AeQG8g8y runs only after every assignment.
                            await Aeq1g9q0k();
                            await Ae2gq7w();
                            AeK3wxJ.AeXzxJ.Aej6k3qV.Ae8v9j0bk = Aevj9b0x;
                            AeK3wxJ.AeXzxJ.Aej6k3qV.AeKvbX = Ae1kvB0j;
                            AeK3wxJ.AeXzxJ.Aej6k3qV.Filter = Ae2k3gX2j;
                            AeK3wxJ.AeXzxJ.Aej6k3qV.Sort = Ae6v7vQ7v;
                            AeK3wxJ.AeXzxJ.Aej6k3qV.Top = top;
                            AeK3wxJ.AeXzxJ.Aej6k3qV.Ae1jBzz = Aejv4g5w;
                            AeK3wxJ.AeXzxJ.Aej6k3qV.Ae6jK6zj = AejKZQ;
                            AeK3wxJ.AeXzxJ.Aej6k3qV.Aevqy9z = Ae0vQ8bG;

                            await AeK3wxJ.AeQG8g8y();

                        }
                        else if (action.Equals(g[6720]))
                        {
                            await Aeq1g9q0k();
                            await Ae2gq7w();
                            AeK3wxJ.AeXzxJ.Ae8qG0z2y();
                        }
                        else if(action.Equals(g[6721]))
                        {
                            // Passes the scope's token source so a Cancel click can stop this
                            // helper.
                            await Aeqk7b(scope.Ae7vxX5x);
                        }
                        else if (action.Equals(g[6722]))
                        {
                            await AeQQ2qG();
                        }
                        else if (action.Equals(g[6723]))
                        {
                            await Ae2kjv();
                        }
                        else if (action.Equals(g[4797]))
                        {
                            await AeYv1g(scope.Ae7vxX5x);
                        }
                        else if (action.Equals(g[6724]))
                        {
                            await Ae5by9b();
                        }
                        else if (action.Equals(g[6725]))
                        {
                            await AevZB();
                        }
                        else if (action.Equals(g[6726]))
                        {
                            // Uses the same helper as the next branch, with true here and false
                            // there.
                            await Aeg6gx(true, scope.Ae7vxX5x);
                        }
                        else if (action.Equals(g[6727]))
                        {
                            await Aeg6gx(false, scope.Ae7vxX5x);
                        }
                        else if (action.Equals(g[6728]))
                        {
                            await Ae7w6yw();
                        }
                        else if (action.Equals(g[6729]))
                        {
                            await Aeb2y6y();
                        }
                        else if (action.Equals(g[6730]))
                        {
                            // Only a non-empty id replaces Aeq3w7b5k. A null or empty id keeps the
                            // previous value.
                            string id = await AeK3wxJ.AeJ2xKx(scope.Ae7vxX5x);
                            if(!string.IsNullOrEmpty(id))
                                Aeq3w7b5k = id;
                        }
                        else if (action.Equals(g[6569]))
                        {
                            aeCore.AexKYW(string.Concat("https://help.product.example/function/", aeCore.g[6148], aeCore.AeKV8jY));
                        }
                    }
                    catch (Exception ae)
                    {
                        // The message is g[1181] followed by the exception text.
                        if (AeJX7g1z != null)
                            AeJX7g1z = $"{g[1181]}{ae.Message}";
                    }
                }
                finally
                {
                    // After awaits, execution may resume off the UI thread, so it rejoins the UI
                    // context before changing state and calling StateHasChanged.
                    if (!IsOnUiThread)
                        await aeCore.UiContext;
                    IsBusy = false;
                    StateHasChanged();
                }
            }
        }
        /// <summary>
        /// Rebuilds the AejQ0ky list from the selected value, then runs the same refresh chain as
        /// the g[6720] click branch.
        /// </summary>
        async Task Ae4_q572(ChangeEventArgs args)
        {

            if (IsBusy || args == null)
                return;
            AeJX7g1z = AexxYQ;
            IsBusy = true;
            await InvokeAsync(() => StateHasChanged());
            int index = 0;
            try
            {
                try
                {
                    // A non-string Value makes this cast throw, and the catch reports it.
                    Ae7jW8z9y = (string)args.Value;
                    using CancellationScope scope = new CancellationScope(AeK3wxJ.Ae7vxX5x);
                    // The list is cleared on every change. A value matching no branch therefore
                    // leaves it empty.
                    AejQ0ky.Clear();
                    if (Ae7jW8z9y == aeCore.g[5649])
                    {
                        // This branch also clears Ae1kvB0j and adds no items.
                        Ae1kvB0j.Clear();
                    }
                    else if (Ae7jW8z9y == aeCore.g[6734])
                    {
                        index = 0;

                        foreach (string item in AeqJ2x0b)
                        {
                            AejQ0ky.Add(item);
                            index++;
                        }
                    }
                    else if (Ae7jW8z9y == aeCore.g[6733])
                    {
                        index = 0;

                        foreach (string item in AeqJ2x0b)
                        {
                            // For example, the item "Name" at index 0 becomes IndexToLetters(0)
                            // followed by " (Name)".
                            AejQ0ky.Add($"{aeCore.IndexToLetters(index)} ({item})");
                            index++;
                        }
                    }
                    else if (Ae7jW8z9y == aeCore.g[6735])
                    {
                        index = 0;

                        foreach (string item in AeqJ2x0b)
                        {
                            AejQ0ky.Add($"{aeCore.IndexToLetters(index)} ({item})");
                            index++;
                        }
                        // One fixed entry is added after all the lettered entries.
                        AejQ0ky.Add("ZZZ (LastColumn)");

                    }

                    await Ae6w6yV();
                    await Ae2gq7w();
                    AeK3wxJ.AeXzxJ.Ae8qG0z2y();
                }
                
                catch (Exception ae)
                {
                    if(AeJX7g1z !=null)
                        AeJX7g1z = $"{g[1181]}{ae.Message}";
                }
            }
            finally
            {
                if (!IsOnUiThread)
                    await aeCore.UiContext;
                IsBusy = false;
                StateHasChanged();
            }
        }
        /// <summary>
        /// Runs without its own busy guard or catch, so exceptions reach the caller. It returns
        /// without doing anything when Ae7jZq is null.
        /// </summary>
        async Task Ae8qG00w(CancellationTokenSource cts)
        {

            if (Ae7jZq == null)
                return;
            if (!IsOnUiThread)
                await aeCore.UiContext;

            // Takes a snapshot of the selection, so the removal works on a fixed list.
            List<string> items = Ae7jZq.ToList();
            await AeB9bv.RemoveItemAsync(items);
            await Ae6q1qQw();
            await Ae2gq7w();
            AeK3wxJ.AeXzxJ.Ae8qG0z2y();
        }




    }
}
