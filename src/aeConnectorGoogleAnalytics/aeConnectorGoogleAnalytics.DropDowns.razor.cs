/*
 * Event handlers of the GA4Reports component that drive its dropdowns: adding the current item to
 * a list, reading the lists back, reacting to a selection and reloading. The adding, selection and
 * reload handlers set IsBusy, re-render and do their work inside a CancellationScope built from
 * AeK3wxJ.Ae7vxX5x. On failure they write a prefixed exception message into AeJX7g1z, and their
 * finally blocks return to the UI context before clearing IsBusy and rendering again. The list
 * readers prefer a bound dropdown's data and fall back to the component's stored collections.
 */
using System;
using System.Collections.Generic;
using System.Text.Json;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Json;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Components;
using Syncfusion.Blazor;
using Syncfusion.Blazor.Buttons;
using Syncfusion.Blazor.Calendars;
using Syncfusion.Blazor.DropDowns;
using Syncfusion.Blazor.Grids;
using Microsoft.AspNetCore.Components.Forms;
using System.ComponentModel.DataAnnotations;
using System.Collections;
using Microsoft.Maui;

namespace PririTia.aeConnectorGoogleAnalytics
{
	public partial class GA4Reports : ComponentBase
	{
		async Task AddCurrentItemAsync()
		{
			IsBusy = true;
			await InvokeAsync(StateHasChanged);
			if (!aeCore.IsOnUiThread) await aeCore.UiContext;
			try
			{
				try
				{
					Item currentItem = Ae3q2zB;
					if (currentItem != null)
					{
						using (CancellationScope scope = new CancellationScope(AeK3wxJ.Ae7vxX5x))
						{
							// Items are matched by Key only, so a current item whose Key is
							// already listed is not added a second time.
							List<Item> items = await AexW8v();
							bool exists = false;
							foreach (Item existing in items)
							{
								if (existing.Key == currentItem.Key)
								{
									exists = true;
									break;
								}
							}
							if (!exists) await AeG2by.AddItemsAsync(new Item[] { currentItem });
							await Ae7jjqB(scope.Ae7vxX5x);
							await AeQx2kb();
							if (AeVb2y != null) await AeVb2y.ClearAsync();
						}
					}
				}
				catch (Exception ex)
				{
					// The message is stored only when AeJX7g1z is already non-null.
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

		async Task<List<string>> GetTextDataListAsync()
		{
			if (!aeCore.IsOnUiThread) await aeCore.UiContext;
			List<string> values = Ae6qzvz.ToList();
			if (AeW3vg != null)
			{
				IEnumerable<string> dataList = AeW3vg.GetDataList();
				// A bound dropdown that returns a null data list yields an empty list rather than
				// the stored Ae6qzvz values.
				if (dataList == null) return new List<string>();
				values = dataList.ToList();
			}
			return values;
		}

		async Task<List<Item>> GetItemDataListAsync()
		{
			if (!aeCore.IsOnUiThread) await aeCore.UiContext;
			List<Item> items = Aeq9q9yW.ToList();
			if (AeG2by != null)
			{
				IEnumerable<Item> dataList = AeG2by.GetDataList();
				// A null data list gives an empty list here too, not the Aeq9q9yW values.
				if (dataList == null) return new List<Item>();
				items = dataList.ToList();
			}
			return items;
		}

		async Task OnItemSelectedAsync(SelectEventArgs<Item> args)
		{
			AeJX7g1z = AexxYQ;
			IsBusy = true;
			await InvokeAsync(StateHasChanged);
			try
			{
				try
				{
					using (CancellationScope scope = new CancellationScope(AeK3wxJ.Ae7vxX5x))
					{
						// A selection with no ItemData leaves both key fields null before Ae8q3zBJ
						// runs.
						string selectedKey = args.ItemData?.Key;
						AeQ9zG8b = selectedKey;
						Ae0xZ7j5w = selectedKey;
						Ae8q3zBJ();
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

		async Task ReloadAsync(bool reload = false)
		{
			// With the default false, the call returns at once and leaves IsBusy and the UI
			// untouched.
			if (!reload) return;
			IsBusy = true;
			await InvokeAsync(StateHasChanged);
			try
			{
				try
				{
					using (CancellationScope scope = new CancellationScope(AeK3wxJ.Ae7vxX5x))
					{
						AeJX3y5z = new int[1];
						AeQWj5g();
						// Entries held by the connector take priority, and the first-entry
						// defaults below are used only when it holds none.
						if (Connector.AeQwWX.Count > 0)
						{
							await AeQBVz(Connector.AeQwWX, scope.Ae7vxX5x);
							await Ae7jjqB(scope.Ae7vxX5x);
						}
						else if (AeJ5bQY.Count > 0)
						{
							Ae1qx5g8b = AeJ5bQY[0];
							AeKj6qW = Ae1qx5g8b;
							// A leading asterisk is stripped, so "*abc" becomes "abc" while
							// Ae1qx5g8b keeps "*abc".
							if (AeKj6qW.StartsWith('*')) AeKj6qW = AeKj6qW.Substring(1);
							await Aewj1q(scope.Ae7vxX5x);
							if (AejvZB.Count > 0)
							{
								// Defaults to the first AejvZB key. AeJWZ9z changes only if
								// AejxZ3q has entries after Ae8q3zBJ runs, and otherwise its
								// earlier value is passed on.
								Ae0xZ7j5w = AejvZB[0].Key;
								Aeqx5qQ = Ae0xZ7j5w;
								Ae8q3zBJ();
								if (AejxZ3q.Count > 0)
								{
									AeJWZ9z = AejxZ3q[0].Key;
									AeQqBJ = AeJWZ9z;
								}
							}
							await Connector.Ae3vqz8x.AeQW1zK(AeKj6qW, AeJWZ9z, scope.Ae7vxX5x);
							AeBXk();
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
}
