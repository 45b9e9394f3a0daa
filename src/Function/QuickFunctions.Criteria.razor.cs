/*
 * Handles the criteria editor's list and dropdown events and keeps a set of shared fields in step
 * with them. Choosing a criteria entry splits it on aeCore.Ae3kQKK and loads the matched item
 * (Ae5x0y8v) and two values (Aexzw, Ae9qBwY). AddCriteria joins those same fields back into one
 * string and adds it to AeJzkX. The UI handlers share one pattern: they ignore calls while IsBusy
 * or with null args, reset AeJX7g1z, and run their work inside a CancellationScope. In their
 * finally block they return to the UI context before clearing IsBusy and re-rendering.
 */
using Microsoft.AspNetCore.Components;
using Syncfusion.Blazor.DropDowns;
using Syncfusion.Blazor.Popups;
using Syncfusion.Blazor.Buttons;
using Syncfusion.Blazor.Inputs;
using System;
using System.Linq;
using System.Collections.Generic;
using System.Threading.Tasks;
using Syncfusion.Blazor.Spinner;

namespace PririTia.Function
{
    public partial class QuickFunctions : ComponentBase
    {
		private async Task OnCriteriaListChange(ListBoxChangeEventArgs<string[], string> args)
		{
			// A second event that arrives while one is running is dropped, not queued.
			if (IsBusy || (args == null)) return;
			AeJX7g1z = AexxYQ;
			IsBusy = true;
			await InvokeAsync(StateHasChanged);
			try
			{
				AeWv7w = args.Value.ToArray();
				if (AeWv7w.Length > 0)
				{
					using (var timer = new CancellationScope(AeK3wxJ.Ae7vxX5x))
					{
						// AeBWj picks the match mode. Entries built by AddCriteria in truncated
						// mode end with the g[749] part, so selecting them again gives false here.
						if (Aeq9zkw[0].EndsWith(aeCore.g[749])) AeBWj = false; else AeBWj = true;
						string[] ParseCBString = Aeq9zkw[0].Split(new string[] { aeCore.Ae3kQKK }, StringSplitOptions.None);
						// Entries with fewer than three parts leave the selection fields
						// unchanged, and parts after the third are ignored.
						if (ParseCBString.Length > 2) {
							if(AeBWj)
							{
								foreach (var item in Ae9qZ7zW)
								{
									if (ParseCBString[0] == item)
									{
										Ae5x0y8v = item;
										break;
									}
								}
							}
							else
							{
								foreach (var item in Ae9qZ7zW)
								{
									string compressed = item;
									// In truncated mode, each candidate is cut at its first
									// g[1369] before comparing, but the full untruncated item is
									// the one stored.
									if (compressed is not null && compressed.Contains(aeCore.g[1369])) compressed = compressed.Substring(0, compressed.IndexOf(aeCore.g[1369]));

									if (ParseCBString[0] == compressed)
									{
										Ae5x0y8v = item;
										break;
									}
								}
							}
							Aexzw = ParseCBString[1];
							Ae9qBwY = ParseCBString[2];
						}
					}
				}
			}
			catch (Exception ex)
			{
				// An error message is only recorded when AexxYQ was non-null, since AeJX7g1z was
				// just reset to it.
				if (AeJX7g1z != null) AeJX7g1z = aeCore.g[1181] + ex.Message;
			}
			finally
			{
				if (aeCore.IsOnUiThread == false)
				{
					await aeCore.UiContext;
				}
				IsBusy = false;
				StateHasChanged();
			}
		}
		private async Task RefreshColumnList()
		{
			// The list-box calls below must run on the UI context.
			if (aeCore.IsOnUiThread == false)
			{
				await aeCore.UiContext;
			}
			if (AeqW9w2w is not null)
			{
				var itemList = AeqW9w2w.GetDataList().ToList();
				// All existing items are removed first, so repeated refreshes do not pile up
				// duplicates.
				await AeqW9w2w.RemoveItemAsync(itemList);

				List<string> columns = new List<string>();
				for (int i = 0; i < AeqJ2x0b.Count; ++i) {
					// Items are labelled by position, so index i becomes the IndexToLetters(i)
					// label followed by the name in parentheses.
					if(Ae5xJqV == aeCore.g[6734]) columns.Add(AeqJ2x0b[i]); else columns.Add(aeCore.IndexToLetters(i) + " (" + AeqJ2x0b[i] + ")");
				}
				// The extra entry is added only in the g[6735] mode.
				if (Ae5xJqV == aeCore.g[6735]) columns.Add("ZZZ (LastColumn)");
				await AeqW9w2w.AddItemsAsync(columns);
			}
			await Ae6w6yV();
			await Ae2gq7w();
			AeK3wxJ.AeXzxJ.Ae8qG0z2y();
		}

		private async Task OnSourceSelected(SelectEventArgs<string> args)
		{
			if (IsBusy || (args == null)) return;
			AeJX7g1z = AexxYQ;
			IsBusy = true;
			await InvokeAsync(StateHasChanged);
			try
			{
				Ae0qxj = args?.ItemData;
				using (var timer = new CancellationScope(AeK3wxJ.Ae7vxX5x))
				{
					await Ae6w6yV();
					await Ae2gq7w();
					AeK3wxJ.AeXzxJ.Ae8qG0z2y();
				}
			}
			catch (Exception ex)
			{
				if (AeJX7g1z != null) AeJX7g1z = aeCore.g[1181] + ex.Message;
			}
			finally
			{
				if (aeCore.IsOnUiThread == false)
				{
					await aeCore.UiContext;
				}
				IsBusy = false;
				StateHasChanged();
			}
		}
		private async Task AddCriteria(System.Threading.CancellationTokenSource cts)
		{
			// Cancellation is checked only on entry, not between the later awaits.
			if (cts.IsCancellationRequested) return;
			string selectedDate1Value = Aexzw;
			string selectedDate2Value = Ae9qBwY;
			try
			{
				System.Text.StringBuilder subgroupString = new System.Text.StringBuilder();
				// With nothing selected, no entry is added, but the refresh calls below still run.
				if (Ae5x0y8v != null)
				{
					if (AeBWj)
					{
						subgroupString.Append(Ae5x0y8v);
						subgroupString.Append(aeCore.Ae3kQKK).Append(selectedDate1Value);
						subgroupString.Append(aeCore.Ae3kQKK).Append(selectedDate2Value);
					}
					else
					{
						string ParseCBString = Ae5x0y8v;
						if (ParseCBString is not null && ParseCBString.Contains(aeCore.g[1369])) ParseCBString = ParseCBString.Substring(0, ParseCBString.IndexOf(aeCore.g[1369]));
						subgroupString.Append(ParseCBString);
						subgroupString.Append(aeCore.Ae3kQKK).Append(selectedDate1Value);
						subgroupString.Append(aeCore.Ae3kQKK).Append(selectedDate2Value);
						subgroupString.Append(aeCore.Ae3kQKK).Append(aeCore.g[749]);
					}

					var CBData = await Ae9qzX9w();
					if (aeCore.IsOnUiThread == false)
					{
						await aeCore.UiContext;
					}
					// A non-empty result from Ae9qzX9w gives the new entry the g[2601] prefix.
					if (CBData.Count > 0)
                    {
						await AeJzkX.AddItemsAsync(new string[] { aeCore.g[2601] + subgroupString.ToString() });
                    } else
                    {
						await AeJzkX.AddItemsAsync(new string[] { subgroupString.ToString() });
					}
				}
				await AeGGQ();
				await Ae2gq7w();
				AeK3wxJ.AeXzxJ.Ae8qG0z2y();
			}
			catch (Exception e)
			{
				if (AeJX7g1z != null) AeJX7g1z = aeCore.g[1181] + e.Message;
			}
		}
		private async Task OnOptionSelected(SelectEventArgs<string> args)
		{
			if (IsBusy || (args == null)) return;
			AeJX7g1z = AexxYQ;
			IsBusy = true;
			await InvokeAsync(StateHasChanged);
			try
			{
				AejW7q = args?.ItemData;
				using (var timer = new CancellationScope(AeK3wxJ.Ae7vxX5x))
				{
					string selectedDate1Value = Aexzw;
					if (AeBWj)
					{
						// There is no break, so Aey9j2j runs once for every index whose item
						// equals the selection.
						for (int i = 0; i < Ae9qZ7zW.Count; ++i) {
							if (Ae5x0y8v == Ae9qZ7zW[i])
							{
								Aey9j2j(i, selectedDate1Value);
							}
						}
					}
					else
					{
						string ParseCBString = Ae5x0y8v;
						// In truncated mode, an item without g[1369] triggers no Aey9j2j call.
						if (ParseCBString is not null && ParseCBString.Contains(aeCore.g[1369]))
						{
							ParseCBString = ParseCBString.Substring(0, ParseCBString.IndexOf(aeCore.g[1369]));
							Aey9j2j(aeCore.Ae4j7y0j4j(ParseCBString), selectedDate1Value);
						}
					}
				}
			}
			catch (Exception ex)
			{
				if (AeJX7g1z != null) AeJX7g1z = aeCore.g[1181] + ex.Message;
			}
			finally
			{
				if (aeCore.IsOnUiThread == false)
				{
					await aeCore.UiContext;
				}
				IsBusy = false;
				StateHasChanged();
			}
		}
	}
}
