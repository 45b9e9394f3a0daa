/*
 * Event handlers for a Blazor component's list editors, built on Syncfusion dropdowns and
 * toolbars, that change the shared selection and list fields and then re-render. Each handler
 * resets the message field AeJX7g1z to AexxYQ, raises IsBusy and renders before doing its work.
 * The work runs inside a CancellationScope built from AeK3wxJ.Ae7vxX5x. Any exception is written
 * into the message field rather than rethrown, and a finally block clears IsBusy and renders
 * again.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.JSInterop;
using Syncfusion.Blazor;
using Syncfusion.Blazor.DropDowns;
using Syncfusion.Blazor.Navigations;
using System.Text;

namespace PririTia.aeConnectorGoogleAnalytics
{
    public partial class MCFReports : ComponentBase
    {
        /// <summary>
        /// Unlike OnClose and OnDropDownChange, this handler has no IsBusy guard, so it runs even
        /// while another handler is busy.
        /// </summary>
        public async Task DropDownChange(SelectEventArgs<Item> args)
        {
            AeJX7g1z = AexxYQ;
            IsBusy = true;
            // Renders the busy state before the work starts, so the user sees it while the handler
            // runs.
            await InvokeAsync(StateHasChanged);

            try
            {
                try
                {
                    using (CancellationScope scope = new(AeK3wxJ.Ae7vxX5x))
                    {
                        {
                            // A null ItemData gives a null name, which is still stored in both
                            // fields and passed on to AeqWXj.
                            string name = args.ItemData?.Key;

                            AeG5bK = name;
                            AeJWZ9z = name;
                            AeqWXj();
                        }
                    }
                }
                catch (Exception ex)
                {
                    {
                        // The message is only replaced while the field is non-null, as the prefix
                        // from aeCore.g[1181] followed by the exception text.
                        if (AeJX7g1z != null)
                            AeJX7g1z = aeCore.g[1181] + ex.Message;
                    }
                }
            }
            finally
            {
                // Returns to the UI context, if needed, so that clearing IsBusy and the final
                // render happen there after any awaited work.
                if (!aeCore.IsOnUiThread)
                {
                    await aeCore.UiContext;
                }

                IsBusy = false;
                StateHasChanged();
            }
        }

        public async Task OnClose(object tag, ClickEventArgs args)
        {
            // Ignores the click while another guarded handler is still running.
            if (IsBusy) return;

            AeJX7g1z = AexxYQ;
            IsBusy = true;
            await InvokeAsync(StateHasChanged);

            if (!aeCore.IsOnUiThread)
            {
                await aeCore.UiContext;
            }

            try
            {
                try
                {
                    using (CancellationScope scope = new(AeK3wxJ.Ae7vxX5x))
                    {
                        {
                            // The tag picks which of two lists to edit: Ae9jzz holds the keys
                            // selected in AeB5bk, and AeXwY holds those selected in AeG2by.
                            if (tag.Equals(aeCore.g[4788]))
                            {
                                // These early returns still pass through the finally block, so
                                // IsBusy is cleared even when nothing is selected.
                                if (Ae9jzz == null) return;

                                var selectedKeys = Ae9jzz.ToList();
                                if (selectedKeys.Count == 0) return;

                                var listw = AeB5bk.GetDataList();
                                // Copies the data into a separate list, so the loop never
                                // enumerates the list that RemoveItemAsync changes.
                                var items = listw.ToList();

                                var toRemove = new List<Item>();

                                foreach (var item in items)
                                {
                                    // Matches by key, for example selected keys a and c against
                                    // items a, b and c give toRemove a and c.
                                    if (selectedKeys.Contains(item.Key)) toRemove.Add(item);
                                }

                                if (toRemove.Count > 0)
                                {
                                    await AeB5bk.RemoveItemAsync(toRemove);
                                }

                                // AeQx2kb is awaited after the removal step whether or not any
                                // item matched.
                                await AeQx2kb();
                            }
                            else if (tag.Equals(aeCore.g[4789]))
                            {
                                if (AeXwY == null) return;

                                var selectedKeys = AeXwY.ToList();
                                if (selectedKeys.Count == 0) return;

                                var listw = AeG2by.GetDataList();
                                var items = listw.ToList();
                                var toRemove = new List<Item>();

                                foreach (var item in items)
                                {
                                    if (selectedKeys.Contains(item.Key)) toRemove.Add(item);
                                }

                                if (toRemove.Count > 0)
                                {
                                    await AeG2by.RemoveItemAsync(toRemove);
                                }

                                await AeQx2kb();
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    {
                        if (AeJX7g1z != null)
                            AeJX7g1z = aeCore.g[1181] + ex.Message;
                    }
                }
            }
            finally
            {
                if (!aeCore.IsOnUiThread)
                {
                    await aeCore.UiContext;
                }

                IsBusy = false;
                StateHasChanged();
            }
        }

        /// <summary>
        /// This handler neither checks nor raises IsBusy, but its finally block still clears IsBusy
        /// and renders.
        /// </summary>
        public async Task OnChange(object tag, string args)
        {
            try
            {
                try
                {
                    using (CancellationScope scope = new(AeK3wxJ.Ae7vxX5x))
                    {
                        {
                            string argsvalue = args;

                            AeX7zj1g = argsvalue;
                            // Stores the new text, then passes it to Ae5jXzx along with the
                            // scope's Ae7vxX5x.
                            await Ae5jXzx(argsvalue, scope.Ae7vxX5x);
                        }
                    }
                }
                catch (Exception ex)
                {
                    {
                        if (AeJX7g1z != null)
                            AeJX7g1z = aeCore.g[1181] + ex.Message;
                    }
                }
            }
            finally
            {
                if (!aeCore.IsOnUiThread)
                {
                    await aeCore.UiContext;
                }

                IsBusy = false;
                StateHasChanged();
            }
        }

        public async Task OnDropDownChange(object tag)
        {
            if (IsBusy) return;

            AeJX7g1z = AexxYQ;
            IsBusy = true;
            await InvokeAsync(StateHasChanged);

            if (!aeCore.IsOnUiThread)
            {
                await aeCore.UiContext;
            }

            try
            {
                try
                {
                    using (CancellationScope scope = new(AeK3wxJ.Ae7vxX5x))
                    {
                        {
                            // A tag that is not a string fails the cast, and the catch block
                            // reports that failure as a message.
                            if ((string)tag == aeCore.g[4800])
                            {
                                MetadataColumn[] entries = AeX8wGk;
                                for (int i = 0; i < entries.Length; i++)
                                {
                                    MetadataColumn entry = entries[i];
                                    // Only the first column whose Ae0v6qwX equals Ae6q5gJ is used.
                                    // If none matches, nothing is added.
                                    if (entry.Ae0v6qwX == Ae6q5gJ)
                                    {
                                        StringBuilder sb = new StringBuilder();

                                        // The prefix text depends on whether AeXQJ equals
                                        // aeCore.g[745]. The item added is that prefix, a space,
                                        // then the column's Ae0v6qwX.
                                        if (AeXQJ == aeCore.g[745]) sb.Append(aeCore.g[1408]);
                                        else sb.Append(aeCore.g[4801]);

                                        await AeW3vg.AddItemsAsync(new string[] { sb.ToString() + " " + entry.Ae0v6qwX });
                                        break;
                                    }
                                }
                            }
                            else if ((string)tag == aeCore.g[4802])
                            {
                                // This branch only clears Ae6qzvz. It does not touch the AeW3vg
                                // list.
                                Ae6qzvz.Clear();
                            }
                            else if ((string)tag == aeCore.g[4803])
                            {
                                if (Ae5x7jV == null) return;

                                // Every value selected in Ae5x7jV is passed to AeW3vg in a single
                                // remove call.
                                var selectedValues = Ae5x7jV.ToList();
                                await AeW3vg.RemoveItemAsync(selectedValues);
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    {
                        if (AeJX7g1z != null)
                            AeJX7g1z = aeCore.g[1181] + ex.Message;
                    }
                }
            }
            finally
            {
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
