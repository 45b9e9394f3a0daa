using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace PririTia
{
	// The core's state and the members its callers use under other names.
	public partial class aeCore : INotifyPropertyChanged
	{
		public event PropertyChangedEventHandler PropertyChanged;

		void OnPropertyChanged(string name)
		{
			PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
		}

		// The instance under its readable name.
		internal static aeCore Current => AekvXk;

		// The main page (it registers itself when it initialises).
		internal static AppMainRazor Ae3xvwg { get => MainRazor; set => MainRazor = value; }
		internal static MainModes _MainMode;

		// UI thread: readable twins.
		internal static bool IsOnMainThread => IsOnUiThread;
		internal static bool aeIsUiThread => IsOnUiThread;
		internal static UiThreadAwaitable MainThreadContext => UiContext;
		internal static UiThreadAwaitable aeUiContext => UiContext;

		// Folders under the root, set by start-up: default root, my files, settings, config,
		// debug responses, cache.
		internal static string AeqJ5jx;
		internal static string AeqJ5j;
		internal static string Aeqb9gv;
		internal static string AeqBvg;
		internal static string AeQ2zQ4w;
		internal static string Ae4j3z5jy;
		internal static string AeQwK3v;

		// Separators; the date format the readers default to.
		internal const string Separator = Ae3kQKK;
		internal const string aeNewLine = Ae3kQKK;
		internal const string NameSeparator = Ae3kQKK;
		internal const string Aej2gQj = "yyyy-MM-dd";

		// HTTP methods and body types.
		internal const string GET = "GET";
		internal const string PUT = "PUT";
		internal const string AeVkWX = "POST";
		internal const string Ae5kwG8j = "DELETE";
		internal const string AevKQ1x = "HEAD";
		internal const string AeJ3jVK = "application/json";
		internal const string AeqJYv = "application/x-www-form-urlencoded";

		// Answers of the confirm prompt.
		internal const string OK = "OK";
		internal const string Ae5kwy1v = "Cancel";

		// Shared HTTP client, OAuth callback listener, popup registries, connectors, licences.
		internal static HttpClient AeXj6gZ;
		internal static HttpListener Aej8wZq;
		internal static ConcurrentDictionary<string, PopupWindow> Ae8kVk8q = new ConcurrentDictionary<string, PopupWindow>();
		internal static ConcurrentDictionary<string, Window> AeJWzV = new ConcurrentDictionary<string, Window>();
		internal static List<string> Ae7jKZ5g = new List<string>();
		internal static List<LicenseEntry> Aej9bZK = new List<LicenseEntry>();

		// Licence and account state: product ids, connector prefix, version, stored key/token/expiry,
		// the "absent" marker, the config key names they are kept under.
		internal static string Aej6w4xq = "PririTia";
		internal static string AeK8v3vX = "PririTia Lite";
		internal const string Aexxqw = "aeConnector";
		internal static string AeJ0j1vv = typeof(aeCore).Assembly.GetName().Version?.ToString();
		internal static string Ae5xjgJ;
		internal static string AeXgzZ;
		internal static string Ae2kJ6jq;
		internal static string AeKVxG;
		internal const string AeXz8gy = "None";
		internal const string AeXYBz = "Key";
		internal const string AekB5wG = "Licence";
		internal const string Ae0kG1j6x = "Expiry";
		internal const string AeKvQ1y = "LicenceKey";
		internal static string AeQK2z2v;
		// Not shown by the source (only hidden-table keys around them): left unset.
		internal static string Ae2jjWZ;
		internal static string AeJ0q0zx;
		internal static string Ae0j9qZk;
		internal static string AeJQZ6v;
		internal static string AeKW6xZ;
		internal static string Ae0kwx4b;

		// Debug output and error events; page-view counter and session.
		internal static bool Ae9x5bWq;
		internal static int AexJ4gk;
		internal static string Ae0x2xzZ;

		// Popup address split, help-page suffix, and the engine's session flags.
		internal static string AeJKQ1g;
		internal static string Aejw3zk;
		internal static string AeKV8jY = string.Empty;
		internal static string AeExv8;
		internal static string AexXv0P;
		internal static bool Aex3ez;
		internal static Random Ae5xaA9O = new Random();
		// Google Analytics sign-in and notice texts: not shown by the source.
		internal static string aeli;
		internal static string aews;
		internal static string aewj;
		internal static string ae9q2YwN5;
		internal static string aewD;
		// The JSON decoder: a fresh one for each use (a decoder holds its state while it runs).
		internal static JsonDecoder SharedJsonDecoder => new JsonDecoder();
		internal static View MapRenderer;

		// Instance state: token sources (shared, current query, shutdown), active product, earliest
		// connector expiry, the open engine, the connectors menu.
		internal CancellationTokenSource Ae3xv3wQ;
		internal CancellationTokenSource AexvYw;
		internal CancellationTokenSource AeKVx3y;
		internal string Ae0k8wJw;
		internal string AejzXW;
		internal string Aej8kQB;
		internal bool Ae6jjjw;
		internal bool AexkJG;
		internal CommandEngine Aex9w8w0y;
		internal List<CustomMenuItem> Aeq8gJq = new List<CustomMenuItem>();

		// Status messages go to the main page's status list.
		internal void AejkKZ(string message)
		{
			if (message == null) return;
			MainRazor?.AejkKZ(message);
		}
		internal void Aejkg8(string message) => AejkKZ(message);
		internal void Aeqk8bj4j(string message) => AejkKZ(message);
		internal void Aequ4jz(string message) => AejkKZ(message);
		internal void ShowStatus(string message) => AejkKZ(message);
		internal static readonly Progress aeProgress = new Progress();
		internal class Progress
		{
			internal void aeShowMessage(string message) => AekvXk?.AejkKZ(message);
		}
		// Licence messages: shown when there is one (null clears).
		internal void Ae5jQG5b(string message) => AejkKZ(message);

		// Main page refresh and state-change notices.
		internal Task Ae2qz1b5w() => MainRazor?.Ae2qz1b5w() ?? Task.CompletedTask;
		internal Task AevkY() => Ae2qz1b5w();
		internal void Ae3q8zB3g() => _ = Ae2qz1b5w();
		internal void AeG3xy() => Ae3q8zB3g();
		internal void Ae8q2kg6z() => OnPropertyChanged(nameof(AeKVxG));
		internal void AeGxb() => OnPropertyChanged(nameof(Aej8kQB));
		// Not shown by the source: left without effect.
		internal void Ae4qq7gb() { }
		internal void Aeb6xb() { }
		internal void AeX0bWG() { }
		internal Task AeBb3k(string value, CancellationToken token) => Task.CompletedTask;
		internal string AeXkq8x(string name) => null;
		internal static string Aeqt2b3(string command) => command;
		internal static string Aes3(string command) => command;
		internal static string CleanText(string text) => text;
		internal static string AegX1j(string path) => path;
		// Save-path dialog: the path of the file to write (a missing extension is added); null when none is given.
		internal static async Task<string> Ae3kQ2x(string extension)
		{
			FileResult file = await FilePicker.Default.PickAsync(new PickOptions { PickerTitle = "Save as" });
			if (file == null) return null;
			return file.FullPath.EndsWith(extension, StringComparison.OrdinalIgnoreCase) ? file.FullPath : file.FullPath + extension;
		}
		internal static Task<string> AeVxW(CommandEngine engine, aeTable table, string first, string second, string dateFormat, CancellationTokenSource cts) => Task.FromResult(g[492]);

		// A query run: begin and end mark it running; stop cancels it.
		internal static void Ae4xzbz()
		{
			if (AekvXk == null) return;
			AekvXk.AexvYw = new CancellationTokenSource();
			AekvXk.AexkJG = true;
		}
		internal static void AeJK0v2x()
		{
			if (AekvXk != null) AekvXk.AexkJG = false;
		}
		internal void AeJk7b7x()
		{
			AexvYw?.Cancel();
		}

		// The core licence is checked with the server like a connector's, with the stored licence.
		internal Task<string> AeQKVJ(string product, string accessKey, string clientKey, bool storeExpiry, CancellationTokenSource cts) => AeyGK(product, AeJ0j1vv, clientKey, accessKey, Ae2kJ6jq, storeExpiry, cts);

		// Opens an address in the browser.
		internal static void AexKYW(string url)
		{
			try
			{
				_ = Browser.Default.OpenAsync(url, BrowserLaunchMode.External);
			}
			catch
			{
			}
		}

		// Error results: a one-cell table (column g[496]) whose text starts with '!', as the engine reads them.
		static string ErrorText(string message) => message != null && message.StartsWith('!') ? message : "!" + message;
		internal static ResultTable Ae6q2w9zZ(string message) => new ResultTable(new object[,] { { g[496] }, { ErrorText(message) } }, true);
		internal static aeTable AeJ8vqk(string message)
		{
			aeTable table = new aeTable();
			table.addColumn(new[] { ErrorText(message) }, g[496]);
			return table;
		}
		internal static aeTable Error(string message) => AeJ8vqk(message);
		internal static aeTable aeErrorObject(string message) => AeJ8vqk(message);
		internal static void LogError(string source, string error) => Aeqk8y3q(source, error);

		internal static List<T> Clone<T>(List<T> list) => list == null ? null : new List<T>(list);
		// Macro blocks are copied block by block (the workbook's copy), so edits to the copy never reach the store.
		internal static List<List<string>> Clone(List<List<string>> blocks) => blocks?.Clone();
		// Days back to the last given weekday (0 when the date is one).
		internal static int DaysSince(DateTime date, DayOfWeek day) => ((int)date.DayOfWeek - (int)day + 7) % 7;
		internal static int Ae8jV0x9y(string letters) => ColumnTable.LettersToNumber(letters);

		// File helpers under the names their callers use.
		internal static string Ae2jKgy(string folder, string fileName) => CombinePath(folder, fileName);
		internal static bool AeX5y6qB(string path) => FileExists(path);
		internal static bool AexyQv(string path) => DeleteFile(path);
		internal static List<string> Ae9jj0w2g(string path) => ReadAllLines(path);
		internal static bool Aejq0q9w(string path, List<string> lines) => WriteAllLines(path, lines);
		internal static bool AekZqK(string path, string content) => WriteAllText(path, content);
		internal static bool Ae0kXXY(string source, string destination) => MoveFile(source, destination);
		internal static bool AeXXgB(string source, string destination) => ReplaceFile(source, destination);
		internal static bool AeKxXb(string source, string destination) => CopyFile(source, destination);
		internal static DateTime AeQYg5q(string path) => GetCreationTime(path);
		internal static bool Aeqyg9x(string path, DateTime time) => SetCreationTime(path, time);
		internal static DateTime AeQbj1k(string path) => GetLastWriteTime(path);
		internal static DateTime AeqkKy(string path) => GetLastAccessTime(path);
		internal static long Ae8xXG8j(string path) => GetFileLength(path);
		internal static string Ae9qYg2j(string path) => GetFileName(path);
		internal static bool Ae6qX9z9w(string path, string text) => AppendText(path, text);
		internal static bool AppendToFile(string path, string text) => AppendText(path, text);
		internal static List<List<string>> Ae9jv(StreamReader reader, string separator, string dateFormat, bool hasHeaders, bool trimValues) => ParseDelimited(reader, separator, dateFormat, hasHeaders, trimValues);
		internal static List<List<string>> Ae9qQ7y(StreamReader reader) => ParseLogLines(reader);
		internal static List<List<string>> AeGK(StreamReader reader, List<int> columnStarts, string dateFormat, bool hasHeaders, bool trimValues) => ParseFixedWidth(reader, columnStarts, dateFormat, hasHeaders, trimValues);
		internal static List<List<string>> Aeg0x(string path, string separator, string dateFormat, bool hasHeaders, bool trimValues) => ReadDelimitedFile(path, separator, dateFormat, hasHeaders, trimValues);
		internal static List<List<string>> Aeyq2j(string path) => ReadCsvFile(path);
		internal static bool AeJQqg(string endpoint, int page, int next, string content) => WriteDebugResponse(endpoint, page, next, content);
		internal static string Ae0x3q3jY(string text) => DecryptString(text);
		internal static string Ae9xqJ0w(string text) => EncryptString(text);
		internal static string Aek9zgW(string name, string json) => GetJsonStringValue(name, json);

		// HTTP, OAuth callback and clipboard under the names their callers use.
		internal static Task<string> Ae8kzxX(string method, string url, string token, NameValueCollection headers, string contentType, string body, bool compress, int timeoutSeconds, CancellationTokenSource cts) => SendRequestAsync(method, url, token, headers, contentType, body, compress, timeoutSeconds, cts);
		internal static Task<HttpRequestResult> AexQkB(string method, string url, string token, NameValueCollection headers, string contentType, string body, bool compress, int timeoutSeconds, CancellationTokenSource cts) => SendRequestForResultAsync(method, url, token, headers, contentType, body, compress, timeoutSeconds, cts);
		internal static string AeQ7g2yj() => StartCallbackListener();
		internal static Task<NameValueCollection> AebQb(CancellationTokenSource cts) => WaitForCallbackAsync(cts);
		internal static void AeqGy5q() => AbortCallbackListener();
		internal static Task AeQJW1g(string text, CancellationTokenSource cts) => SetClipboardTextAsync(text, cts);
		// A GET with the bearer token; the reply text.
		internal static Task<string> aeib(string url, string token, CancellationTokenSource cts) => Ae8kzxX(GET, url, token, null, null, null, false, 100, cts);
	}
}
