/*
 * Builds the list Ae3xWgj of string entries from the component's current field values, and runs
 * two async handlers that do guarded work under a CancellationScope. AejJ6 validates as it goes:
 * it sets the message AeJX7g1z and returns false when a required value is missing, and returns
 * true once the list is complete. Ae3Jxggs and Ae31wKkO catch exceptions into AeJX7g1z, then
 * resume on the UI context, clear IsBusy and re-render in finally.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.CSharp.RuntimeBinder;
using Syncfusion.Blazor.Calendars;
using Syncfusion.Blazor.DropDowns;
using System;
using System.Collections.Generic;
using System.ComponentModel.Design;
using System.Text;
using System.Threading.Tasks;

namespace PririTia.aeConnectorBingAds
{
	public partial class Reports : ComponentBase
	{
		private async Task<bool> AejJ6()
		{
			// A fresh list is made on each call, so nothing carries over from an earlier failed
			// build.
			Ae3xWgj = new List<string>();
			Ae3xWgj.Add(aeCore.g[4622]);
			if (!string.IsNullOrEmpty(Ae7j4wQv))
			{
				Ae3xWgj.Add(aeCore.g[4612]);
				Ae3xWgj.Add(aeCore.g[4613] + Ae7j4wQv);
			}
			else if (!string.IsNullOrEmpty(AeKj6qW))
			{
				Ae3xWgj.Add(aeCore.g[4613] + AeKj6qW);
			}
			else
			{
				// With neither Ae7j4wQv nor AeKj6qW set, the method stops here and the list holds
				// only its first entry.
				AeJX7g1z = aeCore.g[4595];
				return false;
			}
			if (string.IsNullOrEmpty(Ae8j8w7vW))
			{
				Ae3xWgj.Add(aeCore.g[4623] + AeQkXw);
				Ae3xWgj.Add(aeCore.g[4624] + Aeqj4bY);
			}
			else
			{
				Ae3xWgj.Add(aeCore.g[4625]);
				Ae3xWgj.Add(aeCore.g[4623] + Ae8j8w7vW);
			}
			Ae3xWgj.Add(aeCore.g[4626] + AeKxW);
			if (Ae5qK8zq == true) Ae3xWgj.Add(aeCore.g[4627] + AebZZ);
			if (aeCore.IsOnUiThread == false) await aeCore.UiContext;
			var primaryItems = await Ae9qGY();
			var columns = new System.Text.StringBuilder();
			// Output order follows primaryItems, not AeX8wGk, and break adds each item at most
			// once even if AeX8wGk holds the key twice.
			foreach (Item item in primaryItems)
			{
				foreach (var column in AeX8wGk)
				{
					if (column.AeVK1bZ == item.Key)
					{
						// The separator goes only between keys: matches a and b give "a", g[150],
						// "b".
						if (columns.Length > 0) columns.Append(aeCore.g[150]);
						columns.Append(column.AeVK1bZ);
						break;
					}
				}
			}
			// Secondary keys append to the same builder, so both lists end up in one entry.
			var secondaryItems = await AexW8v();
			foreach (Item item in secondaryItems)
			{
				foreach (var column in AeX8wGk)
				{
					if (column.AeVK1bZ == item.Key)
					{
						if (columns.Length > 0) columns.Append(aeCore.g[150]);
						columns.Append(column.AeVK1bZ);
						break;
					}
				}
			}
			Ae3xWgj.Add(aeCore.g[4628] + columns.ToString());
			int criteriaCount = 0;
			if (AejK6wQ == true)
			{
				// When Ae8qkgX is 0, the count is set straight to 2, so the check below passes
				// even if no AekX0b value matched.
				if (Ae8qkgX == 0)
				{
					if (AekX0b == aeCore.g[350]) Ae3xWgj.Add(aeCore.g[4629]);
					if (AekX0b == aeCore.g[351]) Ae3xWgj.Add(aeCore.g[4630]);
					if (AekX0b == aeCore.g[4144]) Ae3xWgj.Add(aeCore.g[4631]);
					if (AekX0b == aeCore.g[4619]) Ae3xWgj.Add(aeCore.g[4632]);
					if (AekX0b == aeCore.g[4620]) Ae3xWgj.Add(aeCore.g[4633]);
					if (AekX0b == aeCore.g[4147]) Ae3xWgj.Add(aeCore.g[4634]);
					criteriaCount = 2;
				}
				else
				{
					// Otherwise each of the three groups adds at most one to the count. For
					// example, Ae2ybQ and AevzG both matching gives 2 and passes.
					if (Ae2ybQ == true)
					{
						// The is DateTime test is false when Ae7w8qy is null, so the date is
						// formatted only when present.
						if (Ae6jXVX == aeCore.g[789] && Ae7w8qy is DateTime)
						{
							Ae3xWgj.Add(aeCore.g[4635] + Ae7w8qy.Value.ToString("yyyy-MM-dd"));
							criteriaCount++;
						}
						else if (Ae6jXVX == aeCore.g[790])
						{
							Ae3xWgj.Add(aeCore.g[4636] + Aex7y2q);
							criteriaCount++;
						}
						else if (Ae6jXVX == aeCore.g[791])
						{
							Ae3xWgj.Add(aeCore.g[4637] + AeQbQ8z);
							criteriaCount++;
						}
					}
					if (AevzG == true)
					{
						Ae3xWgj.Add(aeCore.g[4638] + AebkJ);
						Ae3xWgj.Add(aeCore.g[4639] + Aex7zK);
						criteriaCount++;
					}
					if (Aeg7gv == true)
					{
						if (Aejyv0k == aeCore.g[794] && AeqzV9w is DateTime)
						{
							Ae3xWgj.Add(aeCore.g[4640] + AeqzV9w.Value.ToString("yyyy-MM-dd"));
							criteriaCount++;
						}
						else if (Aejyv0k == aeCore.g[795])
						{
							Ae3xWgj.Add(aeCore.g[4641] + AeV1jZ);
							criteriaCount++;
						}
						else if (Aejyv0k == aeCore.g[796])
						{
							Ae3xWgj.Add(aeCore.g[4642] + Ae5qG6kX);
							criteriaCount++;
						}
					}
				}
				if (criteriaCount < 2)
				{
					AeJX7g1z = aeCore.g[4643];
					return false;
				}
			}
			if (string.IsNullOrEmpty(AejW7xy))
			{
				// Each value is added only if it is non-empty and differs from AeVZGg.
				if (!string.IsNullOrEmpty(AeQKQ5x) && AeQKQ5x != AeVZGg) Ae3xWgj.Add(aeCore.g[4644] + AeQKQ5x);
				if (!string.IsNullOrEmpty(AeqVYx) && AeqVYx != AeVZGg) Ae3xWgj.Add(aeCore.g[4645] + AeqVYx);
			}
			else
			{
				Ae3xWgj.Add(aeCore.g[4646]);
				Ae3xWgj.Add(aeCore.g[4644] + AejW7xy);
			}
			if (aeCore.IsOnUiThread == false) await aeCore.UiContext;
			if (AeJj1gq == true)
			{
				var filters = await Ae9qQ3w();
				foreach (string value in filters)
				{
					// Every occurrence of aeCore.Ae3kQKK in the value becomes a single space.
					Ae3xWgj.Add(aeCore.g[4647] + value.Replace(aeCore.Ae3kQKK, ' '.ToString()));
				}
			}
			var sortValues = await AexQw();
			foreach (string value in sortValues)
			{
				Ae3xWgj.Add(aeCore.g[4648] + value);
			}
			// The closing entry is added only on the success path.
			Ae3xWgj.Add(aeCore.g[4649]);
			return true;
		}
		/// <summary>
		/// Clears IsBusy and re-renders in finally but never sets IsBusy itself.
		/// </summary>
		private async Task Ae3Jxggs(string args)
		{
			try
			{
				try
				{
					using (var session = new CancellationScope(AeK3wxJ.Ae7vxX5x))
					{
						await AeJ7zyK(args, session.Ae7vxX5x);
					}
				}
				catch (Exception ex)
				{
					// Error text is written only when AeJX7g1z is not null.
					if (AeJX7g1z != null) AeJX7g1z = aeCore.g[1181] + ex.Message;
				}
			}
			finally
			{
				if (aeCore.IsOnUiThread == false) await aeCore.UiContext;
				IsBusy = false;
				StateHasChanged();
			}
		}
		private async Task Ae31wKkO(object tag)
		{
			// IsBusy blocks a second run while one is in progress, and the busy state renders
			// before the work starts.
			if (IsBusy == true) return;
			AeJX7g1z = AexxYQ;
			IsBusy = true;
			await InvokeAsync(StateHasChanged);
			try
			{
				try
				{
					using (var session = new CancellationScope(AeK3wxJ.Ae7vxX5x))
					{
						// A tag that is not a string throws on the cast, which the catch below
						// handles. A null tag matches neither branch.
						if ((string)tag == aeCore.g[4790])
						{
							AeQbQ8z = await AejG6bG(session.Ae7vxX5x);
						}
						else if ((string)tag == aeCore.g[4791])
						{
							Ae5qG6kX = await AejG6bG(session.Ae7vxX5x);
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
				if (aeCore.IsOnUiThread == false) await aeCore.UiContext;
				IsBusy = false;
				StateHasChanged();
			}
		}
	}
}
