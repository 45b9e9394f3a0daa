using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Compatibility;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Security.Cryptography;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Threading;
using System.Threading.Tasks;
using Syncfusion.Blazor;
using Syncfusion.Blazor.Spreadsheet;
using Syncfusion.Blazor.Buttons;
using Syncfusion.Blazor.DropDowns;
using Syncfusion.Blazor.Inputs;
using Syncfusion.Blazor.Navigations;
using App = Microsoft.Maui.Controls.Application;
using Syncfusion.Blazor.Data;
using Syncfusion.Blazor.Kanban;
using Syncfusion.XlsIO.Implementation.PivotAnalysis;
using System.ComponentModel;
using Syncfusion.Blazor.HeatMap;
using System.Text.Json.Nodes;
using Syncfusion.Blazor.Inputs.Internal;

namespace PririTia;
public partial class AppMainRazor : ComponentBase, INotifyPropertyChanged
{
	// Opens a file, or navigates when the item is a folder entry
	private async Task Ae2q5Q0x83n(string path, CancellationTokenSource cts)
	{
		if (string.IsNullOrEmpty(path)) return;
		// If this is a folder display item, navigate
		if (path.StartsWith('[') && path.EndsWith(']'))
		{
			// For an entry such as "[Reports]", stripping the first and last characters gives
			// "Reports". A name equal to g[1176] moves AeQbqG to its parent directory; any other
			// name is appended to AeQbqG after a separator.
			string folderName = path.Substring(1, path.Length - 2);
			if (folderName == aeCore.g[1176])
			{
				// At a root directory Path.GetDirectoryName returns null, and AeQbqG then holds
				// that null.
				AeQbqG = Path.GetDirectoryName(AeQbqG);
			}
			else
			{
				AeQbqG = AeQbqG + Path.DirectorySeparatorChar + path.Substring(1, path.Length - 2);
			}
			// Folder entries stop here and are never opened as workbooks. Aeq7q7vV runs only after
			// AeQbqG has its new value.
			Aeq7q7vV();
			return;
		}

		// The header message is set before the try block, so the finally below clears it whether
		// the open succeeds or throws.
		Ae5x8kQg = aeCore.g[1167];
		HeaderMode = HeaderModes.Message;

		try
		{
			// Cancel & dispose any per-document active searcher before opening a new one
			if (aeCore.AekvXk.Aex9w8w0y?.AeJkqJ != null)
			{
				aeCore.AekvXk.Aex9w8w0y.AeJkqJ.AeYbg();
				// Nulling the field after AeYbg means a later open finds no searcher left to stop.
				aeCore.AekvXk.Aex9w8w0y.AeJkqJ = null;
			}
			string? openError = null;
			// Log the file-open event
			aeCore.AekvXk.AejkKZ($"{aeCore.g[1168]}{Path.GetFileName(path)}");

			try
			{
				// Allow UI to render header state
				aeCore._MainMode = aeCore.MainModes.Sheet;
				await InvokeAsync(StateHasChanged);
				await Task.Delay(50);
				// If the code resumed off the UI thread after the delay, it switches back to the
				// UI context before calling Aej6q1vg.
				if (!aeCore.IsOnUiThread) await aeCore.UiContext;
				// A null or empty return counts as success; any other string is treated as the
				// error text.
				openError = await aeCore.AekvXk.Aej6q1vg(WorkbookHandle.WorkbookKind.ExcelFile, null, path, cts);
			}
			catch (Exception ex)
			{
				// An exception is turned into error text, so it is reported the same way as a
				// returned error.
				openError = aeCore.g[1164] + ex.Message;
			}

			if (string.IsNullOrEmpty(openError))
			{
				string fileName = Path.GetFileName(path);
				// The entry joins four fields with Ae3kQKK: g[1170], an empty field, "name
				// (folder)" and the full path. For example, "a.xlsx" in "C:\d" splits back into
				// [g[1170], "", "a.xlsx (C:\d)", "C:\d\a.xlsx"], which is the four parts that the
				// check below requires.
				string entry = aeCore.Ae9xqJ0w(aeCore.g[1170] + aeCore.Ae3kQKK + aeCore.Ae3kQKK + fileName + " (" + AeQbqG + ")" + aeCore.Ae3kQKK + path);
				var recentFiles = new List<string> { entry };

				// The new entry goes first, and older entries keep their order after it. An old
				// entry is skipped if it is equal to one already in the list, or if it does not
				// decode into exactly four fields.
				foreach (string existing in AeQ2yqy)
				{
					if (!recentFiles.Contains(existing))
					{
						string decoded = aeCore.Ae0x3q3jY(existing);
						string[] parts = decoded.Split(aeCore.Ae3kQKK, StringSplitOptions.None);
						if (parts.Length == 4) recentFiles.Add(existing);
					}
				}

				AeQ2yqy = recentFiles;
				// The rebuilt list is passed to Aejq0q9w with the value built by Ae2jKgy, and
				// AejB1b runs afterwards.
				aeCore.Aejq0q9w(aeCore.Ae2jKgy(aeCore.Aeqb9gv, aeCore.g[1162]), AeQ2yqy);
				AejB1b();
			}

			// Aeqbbj runs after both success and failure, before any error text is shown.
			aeCore.AeqbbJ(aeCore.g[1163]);
			if (!string.IsNullOrEmpty(openError)) Ae8qj3z7x(openError);
		}
		catch (Exception ex)
		{ 
			Ae8qj3z7x(ex.Message);
		}
		finally
		{
			// The header message is cleared on every path, including when an exception is
			// caught.
			HeaderMode = HeaderModes.None;
		}
	}

	// Handles menu item click events: runs the selected command on the active document.
	private async Task Aejn3(Syncfusion.Blazor.Navigations.MenuEventArgs<Syncfusion.Blazor.Navigations.MenuItemModel> args)
	{
		// Ae8j8xB2z is cleared while a command runs and restored in finally, so a click that
		// arrives during that time is dropped.
		if (!Ae8j8xB2z) return;

		var id = args.Item.Id;
		if (string.IsNullOrEmpty(id)) return;

		// Ignore folder-header (chevron expand/collapse) clicks.
		if (id.StartsWith("ᴁ")) return;

		// The flag is cleared only after the cancellation check, so that early return leaves it
		// untouched.
		if (aeCore.AekvXk.Ae3xv3wQ.IsCancellationRequested) return;
		Ae8j8xB2z = false;   // mark busy while we do the click work
		if (aeCore.IsOnUiThread) await aeCore.UiContext;

		// Aej8xy4b is set and rendered before the command runs. OnConversationSelectionChanged
		// ignores selection changes while it is true.
		Aej8xy4b = true; StateHasChanged();

		try
		{
			try
			{
				// The scope wraps the shared Ae3xv3wQ source and is disposed at the end of the
				// inner try. Exceptions from the command are swallowed, so the finally block
				// always restores both flags.
				using var scope = new CancellationScope(aeCore.AekvXk.Ae3xv3wQ);
				aeCore.AekvXk.AejkKZ($"{aeCore.g[1205]}{id}");
				await aeCore.AekvXk.Aex9w8w0y.AeQK6gq(id, scope.Ae7vxX5x);
			}
			catch { }
		}
		finally
		{
			Ae8j8xB2z = true;
			if (aeCore.IsOnUiThread) await aeCore.UiContext;
			Aej8xy4b = false; StateHasChanged();
		}
	}

	// Re-runs the selected conversation query and shows its result
	private async Task RerunSelectedQueryAsync(CancellationTokenSource cts)
	{
		// With no conversation selected, message g[1270] is shown and nothing is evaluated.
		if (string.IsNullOrEmpty(Ae2x7wz))
		{
			Ae8qj3z7x(aeCore.g[1270]);
			return;
		}

		Ae8qj3z7x(AekY0bb);
		aeCore.AekvXk.Aex9w8w0y.Aexw6g1y = true;

		try
		{
			var query = new List<string>();
			// When Ae5xw8x returns -1, query stays empty, and the g[1273] message below is shown.
			int index = Ae5xw8x();
			if (index != -1)
			{
				// A clone is edited so that the stored lines are left unchanged for the comparison
				// further down.
				query = aeCore.Clone(aeCore.AekvXk.Aex9w8w0y.Ae0jBQ1z[index]);
			}
			if (query.Count == 0)
			{
				Ae8qj3z7x(aeCore.g[1273]);
				return;
			}

			string lastLine = query[query.Count - 1] ?? string.Empty;
			// The last line must begin with g[243]. The rest of that line after the prefix becomes
			// the prompt.
			if (!lastLine.StartsWith(aeCore.g[243]))
			{
				Ae8qj3z7x(aeCore.g[1274]);
				return;
			}

			// Example: if Ae8bb5y is 5 and index is 3, Ae8bb5y is reset to -1. Because 3 > 0 and 3
			// > -1, entry 2 is then evaluated first.
			if (index < aeCore.AekvXk.Aex9w8w0y.Ae8bb5y) aeCore.AekvXk.Aex9w8w0y.Ae8bb5y = -1;

			// Evaluate the preceding entry first when it has not been evaluated yet
			if (index > 0 && index > aeCore.AekvXk.Aex9w8w0y.Ae8bb5y)
			{
				try
				{
					// A non-empty result from the earlier entry is shown and ends the rerun. A
					// cancelled run with an empty result is reported as g[47].
					string previousResult = await aeCore.AekvXk.Aex9w8w0y.Aej1zj(index - 1, cts);
					if (cts.IsCancellationRequested && string.IsNullOrEmpty(previousResult))
					{
						previousResult = aeCore.g[47];
					}
					if (!string.IsNullOrEmpty(previousResult))
					{
						Ae8qj3z7x(previousResult);
						return;
					}
				}
				catch { }
			}

			Ae8qG0z2y();
			await InvokeAsync(StateHasChanged);
			if (!aeCore.IsOnUiThread) await aeCore.UiContext;
			Ae6qQbQ();

			string prompt = lastLine.Substring(aeCore.g[243].Length);
			query = await aeCore.AekvXk.Aex9w8w0y.Aej9vV2j(prompt, query, cts);
			if (query == null || query.Count == 0)
			{
				Ae8qj3z7x(aeCore.g[47]);
				return;
			}
			// A single returned line that starts with '!' is shown as a message and is not stored.
			if (query.Count == 1 && query[0] != null && query[0].StartsWith(char.ToString('!')))
			{
				Ae8qj3z7x(query[0]);
				return;
			}

			// The query counts as changed when its length differs or any line differs. For
			// example, 3 stored lines against 4 new ones means changed. When nothing differs,
			// Aex5gx is not called.
			bool changed = false;
			var stored = aeCore.AekvXk.Aex9w8w0y.Ae0jBQ1z[index];
			if (query.Count == stored.Count)
			{
				for (int i = 0; i < stored.Count; i++)
				{
					if (stored[i] != query[i])
					{
						changed = true;
						break;
					}
				}
			}
			else
			{
				changed = true;
			}

			if (changed)
			{
				await Aex5gx(index, query, cts);
			}

			if (!aeCore.IsOnUiThread) await aeCore.UiContext;
			Ae6qQbQ();

			// The selected entry is evaluated after any update. An empty result clears the message
			// area.
			string result = await aeCore.AekvXk.Aex9w8w0y.Aej1zj(index, cts);
			if (cts.IsCancellationRequested && string.IsNullOrEmpty(result)) result = aeCore.g[47];
			if (!string.IsNullOrEmpty(result)) Ae8qj3z7x(result); else Ae8qj3z7x(string.Empty);

			if (!aeCore.IsOnUiThread) await aeCore.UiContext;
			Ae6qQbQ();
		}
		catch (Exception ex)
		{
			Ae8qj3z7x(ex.Message);
		}
	}

	// Handles a selection change in the conversation drop-down
	private async Task OnConversationSelectionChanged(Syncfusion.Blazor.DropDowns.ChangeEventArgs<string, string> args)
	{
		// The message is cleared even when the change is ignored below.
		Ae8qj3z7x(null);
		string selected = args.Value;
		if (Aej8xy4b || string.IsNullOrEmpty(selected)) return;

		if (aeCore.IsOnUiThread) await aeCore.UiContext;
		Aej8xy4b = true; StateHasChanged();

		try
		{
			try
			{
				using var scope = new CancellationScope(aeCore.AekvXk.Ae3xv3wQ);
				// Selecting the value equal to AeJy0x7b runs AeWKz. Any other value is passed to
				// AexX5z, and then Ae6qQbQ runs.
				if (selected == AeJy0x7b)
				{
					await AeWKz(scope.Ae7vxX5x);
				}
				else
				{
					aeCore.AekvXk.Aex9w8w0y.AexX5z(selected);
					Ae6qQbQ();
				}
			}
			catch (Exception ex)
			{
				// Failures are logged through AejkKZ, not shown as a message.
				aeCore.AekvXk.AejkKZ(aeCore.g[1181] + ex.Message);
			}
		}
		finally
		{
			if (aeCore.IsOnUiThread) await aeCore.UiContext;
			Aej8xy4b = false; StateHasChanged();
		}
	}

	/// <summary>
	/// Runs the menu item only when Ae8j8xB2z is set and Ae1B9w2c7p is empty. It passes the result
	/// of Ae2k1q6m(AeR5QfWg, itemId) to Ae0k9t4z, showing AeProcessTex formatted with AeQbqG
	/// beforehand and g[885] afterwards.
	/// </summary>
	private async Task Aek8G3c1(Syncfusion.Blazor.Navigations.MenuEventArgs<Syncfusion.Blazor.Navigations.MenuItem> args)
	{
		try
		{
			if (Ae8j8xB2z == false) return;
			if (!string.IsNullOrEmpty(Ae1B9w2c7p)) return;

			string itemId = args.Item.Id ?? string.Empty;
			if (string.IsNullOrEmpty(itemId)) return;

			Ae8j8xB2z = false;
			try
			{
				AeIsBusy = true;
				Ae7x9g2();
				InvokeAsync(StateHasChanged);
				Ae8j9j4();

				if (!aeCore.IsOnUiThread) await aeCore.UiContext;

			// A new CancellationScope is stored in Ae0A for this run. Ae0D runs in the finally
			// block on every path once Ae8j8xB2z has been cleared.
			Ae0A = new CancellationScope(aeCore.AekvXk.Ae3xv3wQ);

				Ae6qWy();
				try
				{
					Ae8qj3z7x(string.Format(AeProcessTex, AeQbqG));

					await Ae0k9t4z(Ae2k1q6m(AeR5QfWg, itemId));

					Ae8qj3z7x(string.Empty);
					Ae8qj3z7x(aeCore.g[885]);
				}
				catch { }
			}
			catch { }
			finally
			{
				Ae0D();
				// Restoring Ae8j8xB2z in finally lets later clicks through even when the work
				// throws.
				Ae8j8xB2z = true;
				InvokeAsync(StateHasChanged);
			}
		}
		catch { }
	}
}
