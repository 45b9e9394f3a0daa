/*
 * Event handlers for the QuickFunctions component. Most of them share one pattern: return early
 * while IsBusy is set, reset AeJX7g1z to AexxYQ, set IsBusy and re-render, then do the work. When
 * the work throws, the exception is caught and its message, prefixed by aeCore.g[1181], is written
 * to AeJX7g1z, but only if that field is non-null. In the finally block the handler returns to
 * aeCore.UiContext when off the UI thread, clears IsBusy and re-renders. The selection handler and
 * Ae6q1qQw share a sequence: removal, then Ae2gq7w, then AeK3wxJ.AeXzxJ.Ae8qG0z2y.
 */
using System.Threading.Tasks;
using Syncfusion.Blazor.DropDowns;
using Syncfusion.Blazor.Popups;
using PririTia;
using Syncfusion.Blazor.Grids;
using Diag = System.Diagnostics;
using Microsoft.AspNetCore.Components;
using Microsoft.Maui.Controls.Shapes;
using System.Collections.Generic;
using System.Linq;
using System;

namespace PririTia.Function
{
    [global::Microsoft.AspNetCore.Components.RouteAttribute("/function/quickfunctions")]
    public partial class QuickFunctions : global::Microsoft.AspNetCore.Components.ComponentBase
    {
        /// <summary>
        /// Does nothing when a call is already running or args is null. It stores the chosen item
        /// in AeQX9y before the removal and refresh steps run, so those steps see the new
        /// selection.
        /// </summary>
        private async Task Aeh6dC(SelectEventArgs<string> args)
        {
            if (!(this.IsBusy || args == null))
            {
                // Setting AeJX7g1z first matters because the catch writes an error only when
                // AeJX7g1z is not null.
                this.AeJX7g1z = QuickFunctions.AexxYQ;
                this.IsBusy = true;
                // Requesting a render before the awaited work lets the busy state show while that
                // work runs.
                await base.InvokeAsync(new Action(this.StateHasChanged));
                try
                {
                    try
                    {
                        this.AeQX9y = args.ItemData;
                        // All three steps run in this order inside the using scope, so the CancellationScope
                        // instance is disposed after them, even when one throws.
                        using (new CancellationScope(this.AeK3wxJ.Ae7vxX5x))
                        {
                            await this.Ae6q1qQw();
                            await this.Ae2gq7w();
                            this.AeK3wxJ.AeXzxJ.Ae8qG0z2y();
                        }
                    }
                    catch (Exception ex)
                    {
                        if (this.AeJX7g1z != null)
                        {
                            // The exception is swallowed here, so the awaiting caller never sees
                            // it. Only the message text survives.
                            this.AeJX7g1z = aeCore.g[1181] + ex.Message;
                        }
                    }
                }
                finally
                {
                    // Unless IsOnUiThread is set, UiContext is awaited before IsBusy is cleared, so the
                    // busy flag covers that wait too.
                    if (!aeCore.IsOnUiThread)
                    {
                        await aeCore.UiContext;
                    }
                    this.IsBusy = false;
                    this.StateHasChanged();
                }
            }
        }

        /// <summary>
        /// Acts only when isChecked is true, so unchecking does nothing. Unlike the other handlers,
        /// it has no IsBusy guard, does not reset AeJX7g1z and uses no CancellationScope.
        /// </summary>
        private async Task Aeq4p240(bool isChecked)
        {
            if (isChecked)
            {
                this.IsBusy = true;
                try
                {
                    try
                    {
                        // Copies the name and settings of AeK3wxJ.AeXzxJ.Aej6k3qV into this
                        // component's fields before the refresh.
                        this.AeX1vWW = this.AeK3wxJ.AeXzxJ.Aej6k3qV.Name;
                        this.AeX0zXX = new aeTable();
                        // Passes the entry stored under the key "ᴁ Current Table" in Ae7xW7w0w,
                        // together with the new aeTable, to Aej2v0bJ.
                        this.AeK3wxJ.AeXzxJ.Aej2v0bJ(this.AeK3wxJ.AeXzxJ.Ae7xW7w0w["ᴁ Current Table"], this.AeX0zXX);
                        this.Aevj9b0x = this.AeK3wxJ.AeXzxJ.Aej6k3qV.Ae8v9j0bk;
                        this.Ae1kvB0j = this.AeK3wxJ.AeXzxJ.Aej6k3qV.AeKvbX;
                        this.Ae2k3gX2j = this.AeK3wxJ.AeXzxJ.Aej6k3qV.Filter;
                        this.Ae6v7vQ7v = this.AeK3wxJ.AeXzxJ.Aej6k3qV.Sort;
                        this.top = this.AeK3wxJ.AeXzxJ.Aej6k3qV.Top;
                        this.Aejv4g5w = this.AeK3wxJ.AeXzxJ.Aej6k3qV.Ae1jBzz;
                        this.AejKZQ = this.AeK3wxJ.AeXzxJ.Aej6k3qV.Ae6jK6zj;
                        this.Ae0vQ8bG = this.AeK3wxJ.AeXzxJ.Aej6k3qV.Aevqy9z;
                        await this.Ae2gq7w();
                        this.AeK3wxJ.AeXzxJ.Ae8qG0z2y();
                        // AeX7jv8x becomes true only when every step above finished without
                        // throwing.
                        this.AeX7jv8x = true;
                    }
                    catch (Exception ex)
                    {
                        if (this.AeJX7g1z != null)
                        {
                            this.AeJX7g1z = aeCore.g[1181] + ex.Message;
                        }
                    }
                }
                finally
                {
                    if (!aeCore.IsOnUiThread)
                    {
                        await aeCore.UiContext;
                    }
                    this.IsBusy = false;
                    this.StateHasChanged();
                }
            }
        }

        private async Task AeL0iv(ChangeEventArgs args)
        {
            if (!(this.IsBusy || args == null))
            {
                this.AeJX7g1z = QuickFunctions.AexxYQ;
                this.IsBusy = true;
                await base.InvokeAsync(new Action(this.StateHasChanged));
                try
                {
                    try
                    {
                        // The unboxing cast throws if args.Value is null or not a bool. The catch
                        // below turns that into a message.
                        this.AeVvw = (bool)args.Value;
                        using (new CancellationScope(this.AeK3wxJ.Ae7vxX5x))
                        {
                            List<string> list = new List<string>();
                            string selected = this.Ae5x0y8v;
                            // Each entry has two forms: the raw value v, and for index i the label
                            // IndexToLetters(i) + " (" + v + ")". When AeBWj is true, the list
                            // gets raw values and a selection in label form is mapped back to its
                            // raw value. Otherwise the list gets labels and a raw selection is
                            // mapped to its label. If nothing matches, the selection is kept as it
                            // was.
                            if (this.AeBWj)
                            {
                                int num;
                                // i advances through num, which has the same effect as i++.
                                for (int i = 0; i < this.Ae5qXy3q.Count; i = num + 1)
                                {
                                    list.Add(this.Ae5qXy3q[i]);
                                    if (selected == aeCore.IndexToLetters(i) + " (" + this.Ae5qXy3q[i] + ")")
                                    {
                                        selected = this.Ae5qXy3q[i];
                                    }
                                    num = i;
                                }
                            }
                            else
                            {
                                int num;
                                for (int i = 0; i < this.Ae5qXy3q.Count; i = num + 1)
                                {
                                    list.Add(aeCore.IndexToLetters(i) + " (" + this.Ae5qXy3q[i] + ")");
                                    if (selected == this.Ae5qXy3q[i])
                                    {
                                        selected = aeCore.IndexToLetters(i) + " (" + this.Ae5qXy3q[i] + ")";
                                    }
                                    num = i;
                                }
                            }
                            // Ae9qZ7zW is cleared and refilled in place, so the same collection
                            // instance is kept.
                            this.Ae9qZ7zW.Clear();
                            foreach (string item in list)
                            {
                                this.Ae9qZ7zW.Add(item);
                            }
                            this.Ae5x0y8v = selected;
                            this.Ae5x0y8v = selected;
                        }
                    }
                    catch (Exception ex)
                    {
                        if (this.AeJX7g1z != null)
                        {
                            this.AeJX7g1z = aeCore.g[1181] + ex.Message;
                        }
                    }
                }
                finally
                {
                    if (!aeCore.IsOnUiThread)
                    {
                        await aeCore.UiContext;
                    }
                    this.IsBusy = false;
                    this.StateHasChanged();
                }
            }
        }

        /// <summary>
        /// Does nothing when Aeq9zkw is null.
        /// </summary>
        private async Task Ae6q1qQw()
        {
            if (this.Aeq9zkw != null)
            {
                // Switches to the UI context before calling methods on the AeJzkX component.
                if (!aeCore.IsOnUiThread)
                {
                    await aeCore.UiContext;
                }
                // ToList makes a separate list, so the removal works on the items as they were at
                // this point.
                List<string> list = this.Aeq9zkw.ToList<string>();
                await this.AeJzkX.RemoveItemAsync(list, null);
                // Runs after RemoveItemAsync completes, followed by the same Ae2gq7w and Ae8qG0z2y
                // sequence the selection handler uses.
                await this.AeGGQ();
                await this.Ae2gq7w();
                this.AeK3wxJ.AeXzxJ.Ae8qG0z2y();
            }
        }
    }
}
