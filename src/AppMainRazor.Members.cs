using System.Collections.ObjectModel;
using System.ComponentModel;
using Microsoft.AspNetCore.Components;
using Syncfusion.Blazor.Popups;

namespace PririTia;

// The main page's state, its registration with the core, and the members the engine and the core reach through
// aeCore.Ae3xvwg / aeCore.MainRazor.
public partial class AppMainRazor
{
	// The header strip's layouts (AppMain_RibbonHeader).
	public enum HeaderModes
	{
		None,
		Message,
		SelectACell
	}

	[Inject]
	private SfDialogService DialogService { get; set; }

	public event PropertyChangedEventHandler PropertyChanged;

	// Every bound property reports its change; the page is drawn again, also when the change comes from work that
	// runs after an event handler has returned.
	private void OnPropertyChanged(string propertyName)
	{
		PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
		InvokeAsync(StateHasChanged);
	}

	// The backing fields of the bound properties.
	private int AeqxWv;
	private string Ae5k5ww = string.Empty;
	private string Aekb;
	private string[] Ae7q5zw = Array.Empty<string>();
	private string Ae6k2wG;
	private string[] Ae9k4y;
	private string[] Aeq2yV = Array.Empty<string>();
	private bool Ae3jZ0vX;
	private string Ae5k7gw;
	private string Ae4kgY;
	private bool AeG1yq;
	private int Ae3k5gk;
	private bool Aej5zvZ = true;
	private HeaderModes Ae0xJWg = HeaderModes.None;

	// The file browser: the folder shown and its entries.
	private string AeQbqG;
	private List<string> AeQKk7v = new List<string>();
	// Google Drive: the accounts, the folder shown, the folder's items by id, the list shown, the item picked.
	private List<string> Aexwj = new List<string>();
	private string AeKKy;
	private Dictionary<string, GoogleDrive.DriveItem> AexzJb = new Dictionary<string, GoogleDrive.DriveItem>();
	private List<Item> Ae2b3q4j = new List<Item>();
	private string AeXqb;
	private WorkbookHandle.WorkbookKind Ae9qxzY;
	// The recently opened workbooks (stored entries) and the list shown.
	private List<string> AeQ2yqy = new List<string>();
	private List<string> Aewz2k = new List<string>();
	private string AeQKwY;
	// The sheet tabs and the worksheet grid.
	private List<string> AeQXwQ = new List<string>();
	private List<string> SelectedCells = new List<string>();
	private string[,] SelectedSheetClasses;
	private string[,] SelectedSheetValues;
	private int SelectedSheetMore;
	private bool AeX8j9kx;
	private List<string> Queries = new List<string>();
	private List<string> CellRefs = new List<string>();
	// The status text and the message list of the query status.
	private string AeQ9wxw;
	private ObservableCollection<string> Aej2q7yB = new ObservableCollection<string>();
	// The process menu: its run state and scope.
	private bool AeIsBusy;
	private string Ae1B9w2c7p;
	private string AeProcessTex = "{0}";
	private CancellationScope Ae0A;
	// Not recoverable from the source: the process definitions behind the process menu's item ids.
	private Dictionary<string, string> AeR5QfWg = new Dictionary<string, string>();
	// The conversation (stored query) chosen, the text shown while it runs again, and the "new conversation" entry.
	private string Ae2x7wz;
	private string AekY0bb;
	private string AeJy0x7b;

	// Engine hand-over: the continuation of a script round trip (none in this page) and the enable flag it clears.
	internal object _jsResultContinuation;
	internal bool AexJYT_enable = true;

	// The popups are opened by the open workbook's engine.
	private CommandEngine AekvXk => aeCore.AekvXk.Aex9w8w0y;

	protected override void OnInitialized()
	{
		aeCore.RegisterUiThread();
		aeCore.Ae3xvwg = aeCore.MainRazor = this;
		AeQbqG = aeCore.AeqJ5jx;
		Aeq7q7vV();
		Ae8jBj();
		Aeqkwb();
	}

	private Task AeJk2w5b(string path, CancellationTokenSource cts) => Ae2q5Q0x83n(path, cts);

	// The header's OK in the select-a-cell layout releases the caller waiting in Aeg1kJ; any other tag is a
	// workspace button.
	private Task Ae7zKq(string tag)
	{
		if (tag == "SelectACell_OK")
		{
			AeQ8v0vQ?.TrySetResult(true);
			return Task.CompletedTask;
		}
		return Aejq3g8k(tag);
	}

	// An edit of the cell value in the header is written to the picked cell of the open workbook.
	private async Task Ae7qBX(Syncfusion.Blazor.InPlaceEditor.ChangeEventArgs<string> args)
	{
		if (aeCore.AekvXk.Aex9w8w0y?.AeJkqJ == null || string.IsNullOrEmpty(SelectedSheet) || string.IsNullOrEmpty(AeXxk)) return;
		using (CancellationScope scope = new CancellationScope(aeCore.AekvXk.Ae3xv3wQ))
		{
			await aeCore.AekvXk.Aex9w8w0y.AeJkqJ.AeLmf0w(SelectedSheet, AeXxk, args.Value, scope.Ae7vxX5x);
		}
	}

	// Status messages of the core: added to the message list, the newest last.
	internal void AejkKZ(string message)
	{
		InvokeAsync(() =>
		{
			Aej2q7yB.Add(message);
			StateHasChanged();
		});
	}

	// The status text of the query status.
	internal void Ae8qj3z7x(string message)
	{
		AeQ9wxw = message;
		InvokeAsync(StateHasChanged);
	}

	// The engine's notices that its program, selection or mode changed: the page is drawn again.
	internal Task Ae2qz1b5w() => InvokeAsync(StateHasChanged);
	internal void Ae9kkG(bool enabled) => InvokeAsync(StateHasChanged);
	internal void AeVxX() => InvokeAsync(StateHasChanged);
	internal void Ae6qQbQ() => InvokeAsync(StateHasChanged);
	internal void Aeq6bVQ() => InvokeAsync(StateHasChanged);
	internal void AeyQ() => InvokeAsync(StateHasChanged);

	// Asks the user to confirm a message.
	internal async Task<bool> Ae8j3vW3z(string message, CancellationTokenSource cts)
	{
		if (cts.IsCancellationRequested) return false;
		if (!aeCore.IsOnUiThread) await aeCore.UiContext;
		return await DialogService.ConfirmAsync(message);
	}

	// Lets the user pick a file of the given extensions (without a dot); its full path, or null.
	internal async Task<string> AejY9kZ(List<string> extensions, CancellationTokenSource cts)
	{
		if (cts.IsCancellationRequested) return null;
		if (!aeCore.IsOnUiThread) await aeCore.UiContext;
		FilePickerFileType fileType = new(new Dictionary<DevicePlatform, IEnumerable<string>>
		{ { DevicePlatform.WinUI, extensions.Select(extension => "." + extension).ToArray() },
		 { DevicePlatform.MacCatalyst, extensions.ToArray() } });
		FileResult pickedFile = await FilePicker.Default.PickAsync(new PickOptions { PickerTitle = aeCore.g[1307], FileTypes = fileType });
		return pickedFile?.FullPath;
	}

	// Shows the named sheet: it is selected and read into the current table, which the sheet view shows.
	internal async Task<bool> Ae7qjZQ(string sheetName, CancellationTokenSource cts)
	{
		int index = AeQXwQ.IndexOf(sheetName);
		if (index < 1 || aeCore.AekvXk.Aex9w8w0y?.AeJkqJ == null) return false;
		Ae3k5gk = index;
		aeTable table = await aeCore.AekvXk.Aex9w8w0y.AeJkqJ.AeG3xj(sheetName, cts);
		if (table == null) return false;
		aeCore.AekvXk.Aex9w8w0y.Ae7xW7w0w["ᴁ Current Table"] = table;
		AeXxk = null;
		Ae9bK5v = null;
		await InvokeAsync(StateHasChanged);
		return true;
	}

	// Shows the sheet of the selected tab.
	private async void Ae2k5j8k()
	{
		string sheet = SelectedSheet;
		if (string.IsNullOrEmpty(sheet) || sheet.StartsWith("ᴁ")) return;
		try
		{
			using (CancellationScope scope = new CancellationScope(aeCore.AekvXk.Ae3xv3wQ))
			{
				await Ae7qjZQ(sheet, scope.Ae7vxX5x);
			}
		}
		catch (Exception ex)
		{
			aeCore.AekvXk.AejkKZ(aeCore.g[1164] + ex.Message);
		}
	}

	// A tab was selected: the step results are drawn as the worksheet grid, a sheet is shown in the sheet view.
	private Task Aeb1zj(Syncfusion.Blazor.Navigations.SelectEventArgs args)
	{
		Ae6b9j4b = args.SelectedIndex;
		if (SelectedSheet == "ᴁ Step Results") Ae8qG0z2y();
		else Ae2k5j8k();
		return Task.CompletedTask;
	}

	// A Google account was picked: its Drive folders and spreadsheets are listed from the top folder.
	private async Task Aebj7k(string account)
	{
		AeyZ = account;
		if (string.IsNullOrEmpty(account)) return;
		using (CancellationScope scope = new CancellationScope(aeCore.AekvXk.Ae3xv3wQ))
		{
			AexzJb = await GoogleDrive.AeQQb1v(account, scope.Ae7vxX5x);
		}
		AeKKy = GoogleDrive.Ae3jwzg;
		Aeb1qq = null;
		Ae8vXQ();
	}

	// The folder the workspaces live in.
	private string Aek3kV() => aeCore.AeqJ5jx;

	// Switches the engine to the given mode, as the engine itself does.
	private async Task Ae5q2gkg(CommandEngine.RunMode mode)
	{
		aeCore.AekvXk.Aex9w8w0y.Aexyz7x = mode;
		await aeCore.AekvXk.Aex9w8w0y.AeVv5j(mode == CommandEngine.RunMode.Macro);
		await aeCore.AekvXk.Ae2qz1b5w();
	}

	// Ends the engine's session: its run state, tables and position are reset.
	private Task Ae3j(object sender, CancellationTokenSource cts)
	{
		aeCore.AekvXk.Aex9w8w0y.Clear();
		return Task.CompletedTask;
	}

	// A new conversation: the engine's selected program is cleared.
	private Task AeWKz(CancellationTokenSource cts)
	{
		aeCore.AekvXk.Aex9w8w0y.AexX5z(null);
		Ae6qQbQ();
		return Task.CompletedTask;
	}

	// The changed query replaces the stored one at its index.
	private Task Aex5gx(int index, List<string> query, CancellationTokenSource cts)
	{
		aeCore.AekvXk.Aex9w8w0y.Ae0jBQ1z[index] = query;
		return Task.CompletedTask;
	}

	// The process run: its definition by item id, run through the engine under the run's scope; the end releases
	// the scope.
	private string Ae2k1q6m(Dictionary<string, string> definitions, string itemId) => definitions.TryGetValue(itemId, out string definition) ? definition : itemId;

	private async Task Ae0k9t4z(string definition)
	{
		string err = await aeCore.AekvXk.Aex9w8w0y.AeQK6gq(definition, Ae0A.Ae7vxX5x);
		if (!string.IsNullOrEmpty(err)) Ae8qj3z7x(err);
	}

	private void Ae0D()
	{
		Ae0A?.Dispose();
		Ae0A = null;
		AeIsBusy = false;
	}

	// Not recoverable from the source: steps of the process run with no visible purpose.
	private void Ae7x9g2() { }
	private void Ae8j9j4() { }
	private void Ae6qWy() { }

	// Not recoverable from the source: which stored query is the selected one (none: the code's own "no query"
	// message follows).
	private int Ae5xw8x() => -1;
	internal int Ae5kkw() => -1;

	// Not recoverable from the source: answers given to the engine when nothing is there to ask.
	internal Task<Dictionary<string, string>> Ae1vx3y(WorkbookHandle.WorkbookKind kind, string id, CancellationTokenSource cts) => Task.FromResult(new Dictionary<string, string>());
	internal Task<string> AeJX0b0x(string value) => Task.FromResult<string>(null);
	internal Task<string> AeJ2xKx(CancellationTokenSource cts) => Task.FromResult(string.Empty);

	// Google Drive for the Drive list. The Drive service is not part of this program's build: the listing is empty
	// and the changes answer with a failure.
	internal static class GoogleDrive
	{
		// A Drive item: a folder (its kind holds the folder type) or a spreadsheet.
		internal class DriveItem
		{
			internal string Id;
			internal string Name;
			internal string FullName;
			internal string Parent;
			internal string AeKxg5w = string.Empty;
		}

		// The top folder's id.
		internal static string Ae3jwzg = "root";

		internal static Task<Dictionary<string, DriveItem>> AeQQb1v(string account, CancellationTokenSource cts) => Task.FromResult(new Dictionary<string, DriveItem>());

		// Adds a sheet to a spreadsheet: empty on success, else the failure.
		internal static Task<string> AeX2gZG(string account, string spreadsheet, string sheetName, CancellationTokenSource cts) => Task.FromResult("!Google Drive is not available");

		// Makes a spreadsheet in a folder: its code, or a failure starting with '!'.
		internal static Task<string> Ae5q4yXb(string account, string folder, string name, CancellationTokenSource cts) => Task.FromResult("!Google Drive is not available");
	}
}
