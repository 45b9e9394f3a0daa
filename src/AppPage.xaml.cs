using CommunityToolkit.Maui.Core;
using CommunityToolkit.Maui.Views;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.AspNetCore.Components.WebView.Maui;
using CommunityToolkit.Maui.Alerts;

namespace PririTia
{
    public partial class AppPage : ContentPage
    {
        public AppPage()
        {
            InitializeComponent();
            // The root component starts on the home view instead of the router's default path.
            rootComponent.Parameters = new Dictionary<string, object?>{{ "url", "/mainpage" }};
            Loaded += OnLoaded;
        }

        private void OnLoaded(object? sender, EventArgs e)
        {
            // Any stale helper window is closed and cleared before this page is used.
            if (aeCore.AekvXk != null)
            {
                aeCore.AekvXk.Initialize();
                if (aeCore.AekvXk.Aex9w8w0y?.AeJkqJ != null) { aeCore.AekvXk.Aex9w8w0y.AeJkqJ.AeYbg(); aeCore.AekvXk.Aex9w8w0y.AeJkqJ = null; }
                if (aeCore.AekvXk.Aex9w8w0y != null) { aeCore.AekvXk.Aex9w8w0y = null; }
            }

#if MACCATALYST
            // The handler and platform view exist only after Loaded, so this cannot run in the
            // constructor.
            var platformView = (WebKit.WKWebView)blazorWebView1.Handler!.PlatformView!;
            // Makes the WKWebView inspectable with Safari's Web Inspector.
            platformView.SetValueForKey(Foundation.NSObject.FromObject(true), new Foundation.NSString("inspectable"));
#endif
        }
    }
}
