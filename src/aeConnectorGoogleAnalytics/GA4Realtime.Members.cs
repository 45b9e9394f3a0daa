using Syncfusion.Blazor.DropDowns;

namespace PririTia.aeConnectorGoogleAnalytics
{
    /// <summary>The state of the realtime picker page that its handlers in GA4Realtime.cs read and set.</summary>
    public partial class GA4Realtime
    {
        /// <summary>An action is running.</summary>
        bool IsBusy;
        /// <summary>The message line; an error is written into it only while it is not null.</summary>
        string AeJX7g1z;
        /// <summary>The message line's text while an action starts.</summary>
        static readonly string AexxYQ = string.Empty;
        /// <summary>The popup window showing this page.</summary>
        internal PopupWindow AeK3wxJ { get; set; }
        /// <summary>The kind of field list shown (compared with g[5510]/g[5512]).</summary>
        string AeYzk;
        /// <summary>The summary lines of the chosen fields.</summary>
        SfListBox<string[], string> AeW3vg;
        /// <summary>The field list the summary lines refer to.</summary>
        SfListBox<string[], string> Aej5ww;
        /// <summary>The text after the summary word of a summary line.</summary>
        string Ae6q5gJ;
        /// <summary>The selected summary lines.</summary>
        List<string> Ae6qzvz = new List<string>();
        /// <summary>The chosen fields.</summary>
        string[] Ae5x7jV;
        /// <summary>The fields shown when no field list is set.</summary>
        string[] Aex2w1w = new string[0];
        /// <summary>The typed property text, the chosen key, the property found for it, and the account's property id.</summary>
        string AeJjX3z;
        string AeG5bK;
        string AeJWZ9z;
        string AeQ9zG8b;
        /// <summary>Set while a property list is loading; selections are ignored then.</summary>
        string AeJvZW;
        /// <summary>A sign-in is running: Cancel ends it through Ae2gwq and AexvyY.</summary>
        bool AeqjBv;
        Dictionary<string, string> Ae2gwq = new Dictionary<string, string>();
        CancellationTokenSource AexvyY;
        /// <summary>The page's name in the help address.</summary>
        string Aevk0qK = nameof(GA4Realtime);
        /// <summary>The lines the page hands back to the engine.</summary>
        List<string> Ae3xWgj = new List<string>();

        /// <summary>The page's lines, built by InitConfig.</summary>
        Task<bool> Aeq1g9q0k() => InitConfig();
    }
}
