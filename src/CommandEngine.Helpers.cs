/*
 * Opens sized popup windows for named addresses and waits for their answers, and routes dotted
 * commands to connector types that are looked up by name at runtime. Ae4x2bXa turns a name into an
 * address and calls Ae5qVyv, which opens the window and waits for the popup to signal completion.
 * Ae5qVyv then restores the title, the header mode and the Aej8xy4b flag. Open popups and windows
 * are tracked in two aeCore dictionaries keyed by address, so opening an address that is already
 * open first closes the earlier popup.
 */
using System.Text.Json;
using CommunityToolkit.Maui.Storage;

namespace PririTia
{
    public partial class CommandEngine
    {
        public async Task<List<string>> Ae4x2bXa(string name, List<string> inputs, CancellationTokenSource cts)
        {
            // A cancelled call returns the given inputs unchanged, not an empty list.
            if (cts.IsCancellationRequested) return inputs;
            if (!aeCore.IsOnUiThread) await aeCore.UiContext;
            if (inputs == null) inputs = new();
            List<string> results = new();
            try
            {
                // Both branches build the same address and the same height of 800; only the width
                // differs, 1000 when the lowercased name contains g[282] and 700 otherwise.
                if (name.ToLower().Contains(aeCore.g[282]))
                {
                    var address = aeCore.g[283] + name.ToLower();
                    results = await Ae5qVyv(address, inputs, 1000, 800, cts);
                }
                else
                {
                    var address = aeCore.g[283] + name.ToLower();
                    results = await Ae5qVyv(address, inputs, 700, 800, cts);
                }
            }
            catch (Exception ex)
            {
                // Failures are logged and handed back as a one-item list starting with g[285], so
                // callers get a message instead of an exception.
                aeCore.Aeqk8y3q(aeCore.g[284], ex.ToString());
                var message = aeCore.g[285] + ex.Message;
                results.Add(message);
            }
            return results;
        }

        public async Task<List<string>> Ae7q6qXA(string command, List<string> inputs, CancellationTokenSource cts)
        {
            // As in Ae4x2bXa, cancellation returns the inputs unchanged.
            if (cts.IsCancellationRequested) return inputs;
            List<string> results = new();
            try
            {
                // The text before the first dot names the connector and the second part names the
                // method. For example "X.ᴁRun" gives the type name "aeConnectorX" and the method
                // "Run", because a leading ᴁ is stripped.
                string[] parts = command.Split('.');
                var connectorName = parts[0];
                if (connectorName == aeCore.g[287]) connectorName = aeCore.g[290];
                var connectorTypeName = "aeConnector" + connectorName;
                // The type name must pass AekvXk.Aejy1qX and be listed in aeCore.Ae7jKZ5g; each
                // failed check returns one message naming the connector.
                if (!AekvXk.Aejy1qX(connectorTypeName)) { results.Add(aeCore.g[291] + connectorName); return results; }
                if (!aeCore.Ae7jKZ5g.Contains(connectorTypeName)) { results.Add(aeCore.g[292] + connectorName); return results; }
                var methodName = parts[1];
                if (methodName.StartsWith("ᴁ")) methodName = methodName.Substring(1);
                var connectorCommand = aeCore.g[293] + methodName;
                object? result = null;
                if (aeCore.Ae7jKZ5g.Contains(connectorTypeName))
                {
                    // The type is resolved by reflection and built with this engine as its
                    // constructor argument. AeQQGW is then called dynamically, so any runtime
                    // binding error lands in the catch below.
                    var connectorType = Type.GetType(aeCore.g[294] + connectorTypeName + aeCore.g[295]);
                    if (connectorType != null)
                    {
                        dynamic connector = Activator.CreateInstance(connectorType, this);
                        result = await connector.AeQQGW(connectorCommand, inputs, cts);
                        if (result is List<string>)
                            return (List<string>)result;
                    }
                }
                // The result is null rather than an empty list when the type cannot be resolved or
                // the connector returns something other than List<string>.
                return null;
            }
            catch (Exception ex)
            {
                aeCore.Aeqk8y3q(aeCore.g[296], ex.ToString());
                var message = "!" + ex.Message;
                results = new();
                results.Add(message);
                return results;
            }
        }

        public async Task<List<string>> Ae5qVyv(string url, List<string> inputs, double width, double height, CancellationTokenSource cts)
        {
            if (!aeCore.IsOnUiThread) await aeCore.UiContext;
            var previousState = aeCore.Ae3xvwg.Aej8xy4b;
            PopupWindow? popup = null;
            var previousTitle = Ae1xWvY;
            var previousHeaderMode = aeCore.Ae3xvwg.HeaderMode;
            double popupHeight = height;
            double screenHeight = DeviceDisplay.Current.MainDisplayInfo.Height;
            double density = DeviceDisplay.Current.MainDisplayInfo.Density;
            // Caps the height at 85% of the screen height in device-independent units. For
            // example, 2160 pixels at density 2 is 1080 units, giving a cap of 918, so a requested
            // 800 is kept.
            if (popupHeight > screenHeight / density * 0.85) popupHeight = screenHeight / density * 0.85;
            try
            {
                try
                {
                    // The shared result is reset here, so a failed or cancelled wait returns an
                    // empty list.
                    AejkXJ = new List<string>();
                    Ae1xWvY = aeCore.g[1304];
                    aeCore.Ae3xvwg.Aej8xy4b = true;
                    AekvXk.AejkKZ(aeCore.g[1305] + url);
                    aeCore.AeqbbJ(aeCore.g[1306] + url);
                    // Splits at the first colon only: "a:b:c" gives AeJKQ1g "a" and Aejw3zk "b:c".
                    if (url.Contains(':'))
                    {
                        aeCore.AeJKQ1g = url.Substring(0, url.IndexOf(':'));
                        aeCore.Aejw3zk = url.Substring(url.IndexOf(':') + 1);
                    }
                    else
                    {
                        aeCore.AeJKQ1g = null;
                        aeCore.Aejw3zk = url;
                    }

                    // An earlier popup for the same address is cancelled, its window is closed and
                    // both entries are removed before the new popup is registered.
                    if (aeCore.Ae8kVk8q.ContainsKey(url))
                    {
                        if (!aeCore.Ae8kVk8q[url].Ae7vxX5x.IsCancellationRequested) aeCore.Ae8kVk8q[url].Ae7vxX5x.Cancel();
                        if (Application.Current != null)
                            Application.Current.CloseWindow(aeCore.AeJWzV[url]);
                        aeCore.Ae8kVk8q.TryRemove(url, out _);
                        aeCore.AeJWzV.TryRemove(url, out _);
                    }
                    if (inputs == null) popup = new PopupWindow(this, url, new List<string>(), cts);
                    else popup = new PopupWindow(this, url, inputs, cts);
                    aeCore.Ae8kVk8q.TryAdd(url, popup);
                    Window window = new(popup);
                    // AeJ4j8qG runs when the window is destroyed. Setting equal minimum and
                    // maximum values fixes the window size.
                    window.Destroying += AeJ4j8qG;
                    window.MinimumWidth = width;
                    window.MaximumWidth = width;
                    window.MinimumHeight = popupHeight;
                    window.MaximumHeight = popupHeight;
                    aeCore.AeJWzV.TryAdd(url, window);
                    if (Application.Current != null)
                        Application.Current.OpenWindow(window);
                    await Task.Delay(250);
                    if (!aeCore.IsOnUiThread) await aeCore.UiContext;
                    MainThread.BeginInvokeOnMainThread(() => { });
                    // Waits for the popup's completion signal under the caller's token. If the
                    // token is cancelled, the exception goes to the catch, which reports g[47];
                    // other failures report g[449] plus the message.
                    await popup.AeJ6b7qV.WaitAsync(cts.Token);
                    if (!aeCore.IsOnUiThread) await aeCore.UiContext;
                    // The popup's answer is stored in the shared field that is returned at the
                    // end; it is cleared when the popup opens, so a failed or cancelled wait
                    // returns an empty list.
                    AejkXJ = popup.Ae5j0zK4q;
                }
                catch (Exception ex)
                {
                    if (cts.IsCancellationRequested)
                    {
                        if (Aej6k3qV != null) Aej6k3qV.Aevqy9z = aeCore.g[47];
                        AekvXk.AejkKZ(aeCore.g[47]);
                    }
                    else
                    {
                        if (Aej6k3qV != null) Aej6k3qV.Aevqy9z = aeCore.g[449] + ex.Message;
                        AekvXk.AejkKZ(aeCore.g[449] + ex.Message);
                    }
                }
            }
            finally
            {
                // The identity check keeps a call from closing the window of a newer call that
                // replaced its popup for the same address.
                if (!aeCore.IsOnUiThread) await aeCore.UiContext;
                // Close the Popup, unless a later call for the same address has already replaced it
                if (popup != null && aeCore.Ae8kVk8q.TryGetValue(url, out var openPopup) && openPopup == popup)
                {
                    try
                    {
                        if (Application.Current != null && aeCore.AeJWzV.ContainsKey(url)) Application.Current.CloseWindow(aeCore.AeJWzV[url]);
                        aeCore.Ae8kVk8q.TryRemove(url, out _);
                        aeCore.AeJWzV.TryRemove(url, out _);
                    }
                    catch { };
                }
                // Reset the variables.
                aeCore.Ae3xvwg.Aej8xy4b = previousState;
                Ae1xWvY = previousTitle;
                aeCore.Ae3xvwg.HeaderMode = previousHeaderMode;
            }
            return AejkXJ;
        }

        /// <summary>
        /// On the "ᴁ Step Results" sheet this calls Ae8qG0z2y and returns false. Otherwise it
        /// passes the text before the first '!' of AeJkqJ.AejJXW to Ae7qjZQ and returns that
        /// outcome. It returns false when there is no value.
        /// </summary>
        public async Task<bool> Ae7xvsYf(CancellationTokenSource cts)
        {
            if (cts.IsCancellationRequested) return false;
            if (this.SelectedSheet == "ᴁ Step Results") { Ae8qG0z2y(); }
            else
            {
                if (!aeCore.IsOnUiThread) await aeCore.UiContext;
                if (this.AeJkqJ?.AejJXW != null)
                {
                    string[] parts = this.AeJkqJ.AejJXW.Split('!');
                    bool succeeded = await Ae7qjZQ(parts[0], cts);
                    return succeeded;
                }
            }
            return false;
        }

        public async Task<string> Aey9f125Qm(CancellationTokenSource cts)
        {
            // Returns the chosen folder path, or an empty string when picking does not succeed.
            var pickResult = await FolderPicker.PickAsync(cts.Token);
            return pickResult.IsSuccessful ? pickResult.Folder.Path : "";
        }
    }
}
