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
				initialized = true;
			}
			startUp.TrySetResult();
		}

		// The main page calls this when it initialises: its renderer's context is the UI thread from then on.
		internal static void RegisterUiThread()
		{
			uiSynchronizationContext = SynchronizationContext.Current;
		}

		// True when the current thread is the UI thread.
		public static bool AeXQv4g => uiSynchronizationContext != null && SynchronizationContext.Current == uiSynchronizationContext;

		// Awaitable: waits for start-up, then resumes on the UI thread (at once when already there).
		public static UiThreadAwaitable Ae1xvgw => new UiThreadAwaitable();

		public readonly struct UiThreadAwaitable
		{
			public UiThreadAwaiter GetAwaiter() => new UiThreadAwaiter();
		}

		public readonly struct UiThreadAwaiter : INotifyCompletion
		{
			public bool IsCompleted => startUp.Task.IsCompleted && (uiSynchronizationContext == null || AeXQv4g);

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
