/*
 * Handles the Reports component's toolbar clicks and its report and account dropdown selections.
 * Ae4VE15 branches on the clicked item's tag: Cancel is acted on even while busy, while Help and
 * OK run only when IsBusy is false. The busy paths in all three handlers share one pattern. They
 * set AeJX7g1z to AexxYQ and raise IsBusy, then do their work inside a CancellationScope built
 * from AeK3wxJ.Ae7vxX5x. Any exception message is stored behind the aeCore.g[1181] prefix, and the
 * finally block returns to the UI context before clearing IsBusy and rendering.
 */
namespace PririTia.aeConnectorBingAds
{

	using CommunityToolkit.Maui.Storage;
	using global::System;
	using global::System.Collections.Concurrent;
	using global::System.Collections.Generic;
	using global::System.Linq;
	using global::System.Net;
	using global::System.Net.Http;
	using global::System.Net.NetworkInformation;
	using global::System.Runtime.ExceptionServices;
	using global::System.Security.Cryptography;
	using global::System.Text;
	using global::System.Text.RegularExpressions;
	using global::System.Threading;
	using global::System.Threading.Tasks;
	using Microsoft.AspNetCore.Components;
	using Microsoft.AspNetCore.Components.Forms;
	using Syncfusion.Blazor.Buttons;
	using Syncfusion.Blazor.Cards;
	using Syncfusion.Blazor.DropDowns;
	using Syncfusion.Blazor.Grids;
	using Syncfusion.Blazor.Inputs;
	using Syncfusion.Blazor.Navigations;
	using Syncfusion.XlsIO;
	using System.Text.Json;

	public partial class Reports : ComponentBase
	{
		private async Task Ae4VE15
		(object tag)
		{
			// The tag is matched with Equals, so a tag of another type matches no branch, and a
			// null tag throws here, outside the try.
			if (tag.Equals("Cancel"))
			{
				// While AeqjBv is set, Cancel records aeCore.g[47] under key aeCore.g[46],
				// updating the entry if it exists so Add never meets a duplicate key, then cancels
				// AexvyY and returns without touching AeK3wxJ.
				if (this.AeqjBv)
				{
					if (this.Ae2gwq.ContainsKey(aeCore.g[46])) this.Ae2gwq[aeCore.g[46]] = aeCore.g[47];
					else this.Ae2gwq.Add(aeCore.g[46], aeCore.g[47]);
					if (this.AexvyY != null && !this.AexvyY.IsCancellationRequested) this.AexvyY.Cancel();
					return;
				}

				if (this.AeK3wxJ.Ae7vxX5x != null && !this.AeK3wxJ.Ae7vxX5x.IsCancellationRequested) this.AeK3wxJ.Ae7vxX5x.Cancel();
				await this.AeK3wxJ.AeQG8g8y();
			}
			else if (!this.IsBusy)
			{
				// A click that arrives while IsBusy is already set falls through and is ignored.
				this.AeJX7g1z = Reports.AexxYQ;
				this.IsBusy = true;
				// The busy state is rendered before the work starts.
				await this.InvokeAsync(StateHasChanged);
				if (!aeCore.IsOnUiThread)
				{
					await aeCore.UiContext;
				}

				try
				{
					using (CancellationScope scope = new CancellationScope(this.AeK3wxJ.Ae7vxX5x))
					{
						if (tag.Equals("Help"))
						{
							aeCore.AexKYW("https://help.vendor.example/function/" + aeCore.g[4804] + aeCore.AeKV8jY);
						}
						else
						if (tag.Equals("OK"))
						{
							// AeK3wxJ.Ae5j0zK4q takes Ae3xWgj only when Aeq1g9q0k returns true; on
							// false nothing is copied and AeQG8g8y is not called.
							if (await this.Aeq1g9q0k())
							{
								this.AeK3wxJ.Ae5j0zK4q = this.Ae3xWgj;
								await this.AeK3wxJ.AeQG8g8y();
							}
						}
					}
				}
				catch (Exception loadReportsException)
				{
					// Exceptions do not propagate; AeJX7g1z is overwritten only while it is still
					// non-null.
					if (this.AeJX7g1z != null) this.AeJX7g1z = aeCore.g[1181] + loadReportsException.Message;
				}
				finally
				{
					// StateHasChanged must run on the renderer's dispatcher, so the UI context is
					// resumed first.
					if (!aeCore.IsOnUiThread)
					{
						await aeCore.UiContext;
					}

					this.IsBusy = false;
					this.StateHasChanged();
				}
			}
		}

		private async Task Ae4VE4
		(SelectEventArgs<Item> args)
		{
			// Nothing happens while Ae7j4wQv is null or empty.
			if (!string.IsNullOrEmpty(this.Ae7j4wQv))
			{
				this.AeJX7g1z = Reports.AexxYQ;
				this.IsBusy = true;
				await this.InvokeAsync(StateHasChanged);
				try
				{
					using (CancellationScope scope = new CancellationScope(this.AeK3wxJ.Ae7vxX5x))
					{
						string reportKey = args.ItemData?.Key;
						// A selection whose key equals AeVZGg is stored as null, as is a selection
						// with no ItemData.
						if (reportKey == this.AeVZGg) reportKey = null;
						this.Aeq5j6x3q = reportKey;
						this.Ae9x7jWQ = reportKey;
						await this.AeQZv8g(scope.Ae7vxX5x);
					}
				}
				catch (Exception exception)
				{
					if (this.AeJX7g1z != null) this.AeJX7g1z = aeCore.g[1181] + exception.Message;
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

		private async Task Ae4VE5
		(SelectEventArgs<Item> args)
		{
			if (!string.IsNullOrEmpty(this.Ae8j8w7vW))
			{
				this.AeJX7g1z = Reports.AexxYQ;
				this.IsBusy = true;
				await this.InvokeAsync(StateHasChanged);
				try
				{
					using (CancellationScope scope = new CancellationScope(this.AeK3wxJ.Ae7vxX5x))
					{
						// Unlike the report handler, every key is passed on unchanged, with no
						// sentinel mapped to null.
						string accountKey = args.ItemData?.Key;
						this.Ae7qZWb = accountKey;
						this.AeXz1jQ = accountKey;
						await this.AegJV(scope.Ae7vxX5x);
					}
				}
				catch (Exception accountChangeException)
				{
					if (this.AeJX7g1z != null) this.AeJX7g1z = aeCore.g[1181] + accountChangeException.Message;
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
	}
}
