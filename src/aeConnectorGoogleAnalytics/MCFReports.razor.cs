/*
 * Handles dropdown and action events for a Blazor component whose Syncfusion list controls, AeB5bk
 * and AeKg4z, are kept in step with its fields. OnItemClosed, OnSettingChangeHandler and
 * OnActionComplete do their work inside an inner try that turns an exception message into
 * AeJX7g1z, then an outer finally returns to UiContext when needed, clears IsBusy and re-renders.
 * Ae9qGY and GetStatusItemsAsync read the controls' current items, falling back to the Ae5wzx and
 * Ae4bJq fields when no control is set.
 */
using PririTia;
using Microsoft.AspNetCore.Components;
using Syncfusion.Blazor.DropDowns;
using static PririTia.aeCore;

namespace PririTia.aeConnectorGoogleAnalytics
{
	public partial class MCFReports : ComponentBase
	{
		/// <summary>
		/// Adds Ae4k8k to AeB5bk only if no listed item has the same Key, for example keys [a, b]
		/// with Ae4k8k keyed b adds nothing, then calls AeQx2kb and clears Ae1xkk; a null Ae4k8k
		/// skips all of this.
		/// </summary>
		private async Task OnItemClosed(Syncfusion.Blazor.DropDowns.ClosedEventArgs args)
		{
			IsBusy = true;
			await InvokeAsync(StateHasChanged);
			// Waits on UiContext before touching the lists, and again in finally, whenever IsOnUiThread
			// is false.
			if (!IsOnUiThread)
			{
				await UiContext;
			}

			try
			{
				try
				{
					Item? aecc = Ae4k8k;
					if (aecc is not null)
					{
						List<Item> aebm = await Ae9qGY();
						bool aei = false;
						foreach (Item aef in aebm)
						{
							if (aef.Key == aecc.Key)
							{
								aei = true;
								break;
							}
						}
						if(!aei)await AeB5bk.AddItemsAsync([aecc]);
						await AeQx2kb();
						await Ae1xkk.ClearAsync();
					}
				}
				catch (Exception aeak)
				{
					// The error text replaces AeJX7g1z only when it is already non-null.
					if (AeJX7g1z is not null) AeJX7g1z = $"{g[1181]}{aeak.Message}";
				}
			}
			finally
			{
				if (IsOnUiThread == false)
				{
					await UiContext;
				}

				IsBusy = false;
				StateHasChanged();
			}
		}

		private async Task OnSettingChangeHandler(string args)
		{
			try
			{
				try
				{
					using CancellationScope aeclu = new(AeK3wxJ.Ae7vxX5x);
					// The scope wraps AeK3wxJ.Ae7vxX5x and is disposed before the finally block
					// runs.
					await AeQGZv(args, aeclu.Ae7vxX5x);
				}
				catch (Exception aeak)
				{
					if (AeJX7g1z is not null) AeJX7g1z = $"{g[1181]}{aeak.Message}";
				}
			}
			finally
			{
				if (IsOnUiThread == false)
				{
					await UiContext;
				}

				IsBusy = false;
				StateHasChanged();
			}
		}

		private async Task OnSettingClearHandler(object tag)
		{
			AeJX7g1z = AexxYQ;
			// The g[4609] branch stores g[47] under g[46] and cancels AexvyY even while IsBusy is
			// true; the rest runs only when idle.
			if (tag.Equals(g[4609]))
			{
				if (Ae2gwq.ContainsKey(g[46])) Ae2gwq[g[46]] = g[47]; else Ae2gwq.Add(g[46], g[47]);
				if (AexvyY is not null && !AexvyY.IsCancellationRequested) AexvyY.Cancel();
			}
			if (!IsBusy)
			{
				if (tag.Equals(g[4610]))
				{
					if (!string.IsNullOrEmpty(Ae0xvg))
					{
						if (Ae2gwq.ContainsKey(g[724])) Ae2gwq[g[724]] = Ae0xvg; else Ae2gwq.Add(g[724], Ae0xvg);
						// Releases only when CurrentCount is 0, so this path never lifts the count
						// above one.
						if (Ae1yvX is not null && Ae1yvX.CurrentCount == 0) Ae1yvX.Release();
						AeqjBv = false;
					}
				}
				if (!IsOnUiThread)
				{
					await UiContext;
				}

				IsBusy = false;
				StateHasChanged();
			}
		}

		/// <summary>
		/// Returns a copy; when AeB5bk exists but GetDataList gives null, the result is empty, not
		/// Ae5wzx.
		/// </summary>
		private async Task<List<Item>> Ae9qGY()
		{
			if (!IsOnUiThread)
			{
				await UiContext;
			}

			List<Item> aebm = [.. Ae5wzx];
			if (AeB5bk is not null)
			{
				IEnumerable<Item>? aecd = AeB5bk.GetDataList();
				if (aecd is not null)
				{
					aebm = [.. aecd];
				}
				else
				{
					return [];
				}
			}
			return aebm;
		}

		private async Task<List<string>> GetStatusItemsAsync()
		{
			if (!IsOnUiThread)
			{
				await UiContext;
			}

			// Same fallback rules as Ae9qGY, over AeKg4z and Ae4bJq.
			List<string> aecc = [.. Ae4bJq];
			if (AeKg4z is not null)
			{
				IEnumerable<string>? aecd = AeKg4z.GetDataList();
				if (aecd is not null)
				{
					aecc = [.. aecd];
				}
				else
				{
					return [];
				}
			}
			return aecc;
		}

		private async Task OnActionComplete(object tag)
		{
			// A call arriving while busy is dropped, not queued.
			if (IsBusy)
			{
				return;
			}

			AeJX7g1z = AexxYQ;
			IsBusy = true;
			await InvokeAsync(StateHasChanged);
			if (!IsOnUiThread)
			{
				await UiContext;
			}

			try
			{
				try
				{
					using CancellationScope aeclu = new(AeK3wxJ.Ae7vxX5x);
					if ((string)tag == g[5608])
					{
						// Returning here still runs the finally block, so IsBusy is cleared.
						if (string.IsNullOrEmpty(Ae5x0y8v) || string.IsNullOrEmpty(Aexzw)) return;
						MetadataColumn[] aetm = AeX8wGk;
						for (int aeaj = 0; aeaj < aetm.Length; aeaj++)
						{
							MetadataColumn aewe = aetm[aeaj];
							if (aewe.Ae0v6qwX == Ae5x0y8v)
							{
								// Adds one line to AeKg4z for the first column whose Ae0v6qwX
								// equals Ae5x0y8v; no match adds nothing.
								await AeKg4z.AddItemsAsync(new string[] { $"{g[958]}{aewe.Ae0v6qwX} {AejQ2zB[Aexzw]} {Ae9qBwY}" });
								break;
							}
						}
					}
					else if (tag.Equals(g[5610]))
					{
						if (string.IsNullOrEmpty(Ae5x0y8v) || string.IsNullOrEmpty(Aexzw)) return;
						MetadataColumn[] aetm = AeX8wGk;
						for (int aeak = 0; aeak < aetm.Length; aeak++)
						{
							MetadataColumn aewe = aetm[aeak];
							if (aewe.Ae0v6qwX == Ae5x0y8v)
							{
								await AeKg4z.AddItemsAsync(new string[] { $"{g[2845]}{aewe.Ae0v6qwX} {AejQ2zB[Aexzw]} {Ae9qBwY}" });
								break;
							}
						}
					}
					else if ((string)tag == g[4798])
					{
						if (Ae5q3jz is null) return;
						// Copies Ae5q3jz so the removal works on a fixed list.
						List<string> aazp = [.. Ae5q3jz];
						await AeKg4z.RemoveItemAsync(aazp);
					}
				}
				catch (Exception aeak)
				{
					if (AeJX7g1z is not null) AeJX7g1z = $"{g[1181]}{aeak.Message}";
				}
			}
			finally
			{
				if (IsOnUiThread == false)
				{
					await UiContext;
				}

				IsBusy = false;
				StateHasChanged();
			}
		}
	}
}
