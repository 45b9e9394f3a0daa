using CommunityToolkit.Maui.Views;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.AspNetCore.Components.WebView.Maui;
using Application = Microsoft.Maui.Controls.Application;
#if IOS || MACCATALYST
using ObjCRuntime;
#endif
using System.Threading;
using System.Threading.Tasks;

namespace PririTia
{
    public partial class PopupWindow : ContentPage
    {
        public aeCore? Core { get; set; }
        public CommandEngine? Controller { get; set; }
        public string StartUrl { get; set; }
        public List<string> Inputs { get; set; }
        public SemaphoreSlim CompletionSignal { get; set; }
        public List<string> Results { get; set; }
        public CancellationTokenSource Cancellation { get; set; }
        public PopupWindow(aeCore ae, string url, List<string> inputs, CancellationTokenSource cts)
        {
            Core = ae;
            StartUrl = url;
            Inputs = inputs;
            Cancellation = cts;
            Results = new List<string> { "!Cancelled" };
            CompletionSignal = new SemaphoreSlim(0, 1);
            InitializeComponent();

            blazorWebView1.StartPath = StartUrl;

            Loaded += OnLoaded;
        }

        public PopupWindow(CommandEngine ae, string url, List<string> inputs, CancellationTokenSource cts)
        {
            Controller = ae;
            StartUrl = url;
            Inputs = inputs;
            Cancellation = cts;
            Results = new List<string> { "!Cancelled" };
            CompletionSignal = new SemaphoreSlim(0, 1);
            InitializeComponent();

            blazorWebView1.StartPath = StartUrl;

            Loaded += OnLoaded;
        }

        private void OnLoaded(object? sender, EventArgs e)
        {
#if MACCATALYST
            var platformView = (WebKit.WKWebView)blazorWebView1.Handler!.PlatformView!;
            platformView.SetValueForKey(Foundation.NSObject.FromObject(true), new Foundation.NSString("inspectable"));
#endif
        }

        public void Finish()
        {
        }

        public async Task ReleaseAsync()
        {
            if (!aeCore.IsOnUiThread)
            {
                await aeCore.UiContext;
            }

            try
            {
                if (CompletionSignal != null && CompletionSignal.CurrentCount == 0) CompletionSignal.Release();
            }
            catch
            {
            }
        }

        ~PopupWindow()
        {
            try
            {
                if (CompletionSignal != null && CompletionSignal.CurrentCount == 0) CompletionSignal.Release();
                if (CompletionSignal != null) CompletionSignal.Dispose();
            }
            catch
            {
            }
        }

        public async Task<string> RequestAsync(List<string> items, CancellationTokenSource cts)
        {
            return await CommandEngine.AejY9kZ(items, cts);
        }

        public async Task<string> FetchAsync(CancellationTokenSource cts)
        {
            return await CommandEngine.AeJ2xKx(cts);
        }

        internal async Task<string> SubmitAsync(bool flag, CancellationTokenSource cts)
        {
            string value = await Controller!.Aeg1kJ(flag, cts);
            Finish();
            return value;
        }

        internal async Task<string> SendAsync(string text, CancellationTokenSource cts)
        {
            return await Controller!.Ae5vx0b(text, cts);
        }
    }
}
