using System.IO.Compression;
using System.Net.Sockets;
using System.Text.Json;
using CommunityToolkit.Maui.Storage;
using Syncfusion.XlsIO;
using System;
using Syncfusion.Pdf;
using Syncfusion.Pdf.Grid;
using System.Threading.Tasks;

namespace PririTia
{
    public partial class CommandEngine
    {

        /// <summary>
        /// Lets the user pick a folder and returns its path ending in a backslash, or null
        /// </summary>
        public async Task<string> Aei4f1a(System.Threading.CancellationTokenSource cts)
        {
            // An already cancelled source returns null without waiting on the core.
            if (cts.IsCancellationRequested) return null;
            if (!aeCore.IsOnUiThread) await aeCore.UiContext;
            string folderPath = null;
            var pickResult = await FolderPicker.Default.PickAsync(cts.Token);
            // A cancelled or failed pick leaves the result null.
            if (pickResult.IsSuccessful)
            {
                folderPath = pickResult.Folder.Path;
                // Adds the separator only when missing, so callers can append a file name
                // directly; "C:\Exports" becomes "C:\Exports\".
                if (!folderPath.EndsWith(Char.ToString('\\'))) folderPath += "\\";
            }
            return folderPath;
        }

        /// <summary>
        /// Waits until the core is ready and returns null
        /// </summary>
        public async Task<string> Ae3afrn(string AeX4jYX)
        {
            if (!aeCore.IsOnUiThread) await aeCore.UiContext;
            return null;
        }
    }
}
