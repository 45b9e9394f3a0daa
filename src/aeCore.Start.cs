using System.Net.Http;
using System.Runtime.CompilerServices;

namespace PririTia
{
	// Core start-up: the string table, the singleton, the folders root and the UI-thread context.
	public partial class aeCore
	{
		// The program's own strings. Their texts are not in the source: start-up fills each index with a placeholder.
		public static List<string> g = new List<string>();
		public static List<string> Strings => g;
		public static List<string> strings => g;
		internal const int StringTableSize = 6747;

		public static aeCore AekvXk;

		static readonly object startLock = new object();
		static readonly TaskCompletionSource startUp = new TaskCompletionSource(TaskCreationOptions.RunContinuationsAsynchronously);
		static SynchronizationContext uiSynchronizationContext;
		bool initialized;

		public aeCore()
		{
		}

		// The folder everything the program keeps on disk lives under: $PRIRITIA_HOME, else ~/PririTia.
		internal static string RootFolder
		{
			get
			{
				string home = Environment.GetEnvironmentVariable("PRIRITIA_HOME");
				if (string.IsNullOrEmpty(home))
				{
					home = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), "PririTia");
				}
				return home;
			}
		}

		// Idempotent: the first call fills the core, later calls return at once.
		public void Initialize()
		{
			lock (startLock)
			{
				if (initialized)
				{
					return;
				}
				if (g.Count < StringTableSize)
				{
					List<string> table = new List<string>(StringTableSize);
					for (int i = 0; i < StringTableSize; i++)
					{
						table.Add("~" + i + "~");
					}
					g = table;
				}
				Directory.CreateDirectory(RootFolder);
				AeqJ5jx = RootFolder;
				AeqJ5j = Path.Combine(RootFolder, "Files");
				Aeqb9gv = Path.Combine(RootFolder, "Settings");
				AeqBvg = Aeqb9gv;
				AeQ2zQ4w = Path.Combine(RootFolder, "Config");
				Ae4j3z5jy = Path.Combine(RootFolder, "Debug");
				AeQwK3v = Path.Combine(RootFolder, "Cache");
				foreach (string folder in new[] { AeqJ5j, Aeqb9gv, AeQ2zQ4w, Ae4j3z5jy, AeQwK3v })
				{
					Directory.CreateDirectory(folder);
				}
				AeXj6gZ ??= new HttpClient(new HttpRequestExtensions.TimeoutHandler(new SocketsHttpHandler())) { Timeout = Timeout.InfiniteTimeSpan };
				Ae3xv3wQ = new CancellationTokenSource();
				AexvYw = new CancellationTokenSource();
				AeKVx3y = new CancellationTokenSource();
				Ae7jKZ5g.Clear();
				Ae7jKZ5g.AddRange(new[] { "aeConnectorGoogleAnalytics", "aeConnectorGoogleBigQuery", "aeConnectorGoogleBusinessProfile", "aeConnectorWebmasterTools", "aeConnectorBingWebmaster", "aeConnectorLinkedInAds", "aeConnectorBingAds", "aeConnectorFacebookAds", "aeConnectorGoogleAdWords" });
				Ae8kVk8q.Clear();
				AeJWzV.Clear();
				LoadLicence();
				BuildConnectorsMenu();
				initialized = true;
			}
			startUp.TrySetResult();
		}

		// The account key, licence and expiry the sign-in stored in the config file.
		void LoadLicence()
		{
			foreach (string line in Ae9jj0w2g(Ae2jKgy(AeQ2zQ4w, g[169])))
			{
				int at = line.IndexOf('=');
				if (at < 1) continue;
				string key = line.Substring(0, at);
				string value = line.Substring(at + 1);
				if (key == AeXYBz) Ae5xjgJ = value;
				else if (key == AekB5wG) Ae2kJ6jq = value;
				else if (key == Ae0kG1j6x) AeKVxG = value;
				else if (key == AeKvQ1y) AeXgzZ = value;
			}
			AeJ2qyY();
		}

		// The main page calls this when it initialises: its renderer's context is the UI thread from then on.
		internal static void RegisterUiThread()
		{
			uiSynchronizationContext = SynchronizationContext.Current;
		}

		// True when the current thread is the UI thread: the main page's, or that of another page's renderer (a popup's).
		public static bool IsOnUiThread => uiSynchronizationContext != null && SynchronizationContext.Current != null
			&& (SynchronizationContext.Current == uiSynchronizationContext || SynchronizationContext.Current.GetType().Name == "RendererSynchronizationContext");

		// Awaitable: waits for start-up, then resumes on the UI thread (at once when already there).
		public static UiThreadAwaitable UiContext => new UiThreadAwaitable();

		public readonly struct UiThreadAwaitable
		{
			public UiThreadAwaiter GetAwaiter() => new UiThreadAwaiter();
		}

		public readonly struct UiThreadAwaiter : INotifyCompletion
		{
			public bool IsCompleted => startUp.Task.IsCompleted && (uiSynchronizationContext == null || IsOnUiThread);

			public void OnCompleted(Action continuation)
			{
				startUp.Task.ContinueWith(_ =>
				{
					SynchronizationContext context = uiSynchronizationContext;
					if (context == null)
					{
						continuation();
					}
					else
					{
						context.Post(state => ((Action)state)(), continuation);
					}
				}, TaskScheduler.Default);
			}

			public void GetResult()
			{
			}
		}
	}
}
