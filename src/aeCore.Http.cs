/*
 * Collects static helpers for three jobs: writing local files, sending HTTP requests, and handling
 * an OAuth2 browser login through a local HttpListener. The file helpers cover debug dumps, plain
 * and retrying appends, single-entry zipped CSV files, and a key=value settings file that is
 * rewritten whenever reading it had to normalise keys. The request helpers share the client
 * AeXj6gZ; one returns a single string that mixes body, error and status text, the other returns
 * an HttpRequestResult. The listener helpers share the static field Aej8wZq, so
 * StartCallbackListener must run before WaitForCallbackAsync, and AbortCallbackListener ends a
 * pending wait. The rest parses expiry stamps, pulls values out of JSON, and does Base64URL and
 * percent encoding and decoding.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;

namespace PririTia
{
    public partial class aeCore : INotifyPropertyChanged
    {
        /// <summary>
        /// Saves a response body to a text file only while Ae9x5bWq is set, and returns false when
        /// the flag is off or writing throws. Example: endpoint "api/orders?x=1", page 2, next 3
        /// drops the query, turns '/' into '-', and ends up as "api-orders-2.3.txt" under
        /// Ae4j3z5jy. A page or next of zero or less adds no suffix.
        /// </summary>
        internal static bool WriteDebugResponse(string endpoint, int page, int next, string content)
        {
            if (Ae9x5bWq)
            {
                try
                {
                    // Cutting off the query keeps '?' out of the file name, which Windows does not
                    // allow, so calls that differ only in query share one file.
                    if (endpoint.Contains('?')) endpoint = endpoint.Substring(0, endpoint.IndexOf('?'));
                    string filePath = Path.Combine(Ae4j3z5jy, endpoint.Replace('/', '-'));
                    if (page > 0) filePath += "-" + page;
                    if (next > 0) filePath += "." + next;
                    filePath += ".txt";
                    AekZqK(filePath, content);
                    return true;
                }
                catch
                {
                }
            }

            return false;
        }
        /// <summary>
        /// Returns false for a null or empty path or when the write throws. The added newline makes
        /// each call add exactly one line.
        /// </summary>
        internal static bool AppendText(string filePath, string text)
        {
            if (!string.IsNullOrEmpty(filePath))
            {
                try
                {
                    File.AppendAllText(filePath, text + Environment.NewLine, Encoding.UTF8);
                    return true;
                }
                catch
                {
                }
            }

            return false;
        }
        /// <summary>
        /// Same contract as AppendText but for a batch, each list item becoming one line.
        /// </summary>
        internal static bool AppendLines(string filePath, List<string> lines)
        {
            if (!string.IsNullOrEmpty(filePath))
            {
                try
                {
                    File.AppendAllLines(filePath, lines, Encoding.UTF8);
                    return true;
                }
                catch
                {
                }
            }

            return false;
        }
        /// <summary>
        /// Opens the file with FileShare.None, so a writer that collides with another holder gets
        /// an IOException and waits instead of interleaving output. Exceptions other than
        /// IOException are not caught and reach the caller.
        /// </summary>
        internal static bool AppendLineWithRetry(string filePath, string line)
        {
            bool w = false;
            var maxAttempts = 20;
            var read = false;

            // The read flag only ends the loop; w alone records whether the line was written.
            while (!read)
            {
                try
                {
                    using (FileStream csv = File.Open(filePath, FileMode.Append, FileAccess.Write, FileShare.None))
                    {
                        StreamWriter writer = new StreamWriter(csv);
                        writer.WriteLine(line);
                        read = true;
                        w = true;
                        writer.Close();
                        csv.Close();
                    }
                }
                catch (IOException)
                {
                    // The counter starts at 20 and the loop gives up only once it drops below
                    // zero, so there are at most 21 tries with 20 pauses of 233 ms between them,
                    // about 4.7 seconds in all.
                    maxAttempts--;
                    if (maxAttempts < 0)
                    {
                        read = true;
                        break;
                    }

                    Thread.Sleep(233);
                }
            }

            return w;
        }
        /// <summary>
        /// Builds the archive path from folder and name with Ae2jKgy and writes text into one entry
        /// named name plus ".csv". FileMode.Create replaces any archive already at that path.
        /// Exceptions are swallowed, and an empty name writes nothing.
        /// </summary>
        internal static bool WriteZipText(string folder, string name, string text)
        {
            if (!string.IsNullOrEmpty(name))
            {
                string zipPath = Ae2jKgy(folder, name);
                try
                {
                    using (FileStream zip = new FileStream(zipPath, FileMode.Create))
                    {
                        using (ZipArchive arch = new ZipArchive(zip, ZipArchiveMode.Update))
                        {
                            ZipArchiveEntry csv = arch.CreateEntry(name + ".csv");

                            using (StreamWriter writer = new StreamWriter(csv.Open()))
                            {
                                writer.Write(text);
                            }
                        }
                    }
                }
                catch (Exception)
                {
                }
            }

            return false;
        }
        /// <summary>
        /// Same archive layout as WriteZipText, but each list item is written as its own line
        /// inside the single CSV entry.
        /// </summary>
        internal static bool WriteZipLines(string folder, string name, List<string> lines)
        {
            if (!string.IsNullOrEmpty(name))
            {
                string zipPath = Ae2jKgy(folder, name);
                try
                {
                    using (FileStream zip = new FileStream(zipPath, FileMode.Create))
                    {
                        using (ZipArchive arch = new ZipArchive(zip, ZipArchiveMode.Update))
                        {
                            ZipArchiveEntry csv = arch.CreateEntry(name + ".csv");

                            using (StreamWriter writer = new StreamWriter(csv.Open()))
                            {
                                foreach (var item in lines)
                                {
                                    writer.WriteLine(item);
                                }
                            }
                        }
                    }
                }
                catch (Exception)
                {
                }
            }

            return false;
        }
        /// <summary>
        /// Reads name under the folder Aeqb9gv as key=value lines. If Aeqb9gv is empty it returns
        /// an empty dictionary, and the same happens when the file is absent.
        /// </summary>
        internal static Dictionary<string, string> ReadSettings(string name)
        {
            Dictionary<string, string> settings = new Dictionary<string, string>();
            if (string.IsNullOrEmpty(Aeqb9gv)) return settings;

            bool changed = false;
            if (AeX5y6qB(Ae2jKgy(Aeqb9gv, name)))
            {
                List<string> lines = Ae9jj0w2g(Ae2jKgy(Aeqb9gv, name));
                foreach (string line in lines)
                {
                    if (!string.IsNullOrEmpty(line) && line.IndexOf('=') > -1)
                    {
                        // The split uses the first '=', so "a=1=2" gives key "a" and value "1=2".
                        string key = line.Substring(0, line.IndexOf('='));
                        // Empty keys and keys beginning with g[115] get the prefix g[116], and the
                        // change is recorded so the file is rewritten.
                        if (string.IsNullOrEmpty(key) || key.StartsWith(g[115]))
                        {
                            key = g[116] + key;
                            changed = true;
                        }
                        string value = line.Substring(line.IndexOf('=') + 1);
                        // Duplicate keys are made unique by appending g[117] as many times as
                        // needed. With two lines "a=1" and "a=2", the second is stored as "a"
                        // followed by g[117], and both values are kept.
                        while (settings.ContainsKey(key))
                        {
                            key += g[117];
                            changed = true;
                        }
                        settings.Add(key, value);
                    }
                    else
                        changed = true;
                }
                // Writing back here persists dropped lines, prefixed keys and renamed duplicates,
                // so the next read finds nothing to change.
                if (changed) SaveSettings(name, settings);
            }
            return settings;
        }
        /// <summary>
        /// Writes one key=value line per entry in dictionary enumeration order and returns the
        /// result of Aejq0q9w. When Aeqb9gv is empty it writes nothing and returns false.
        /// </summary>
        internal static bool SaveSettings(string name, Dictionary<string, string> settings)
        {
            if (!string.IsNullOrEmpty(Aeqb9gv))
            {
                List<string> lines = new List<string>();
                foreach (string key in settings.Keys)
                {
                    lines.Add(key + "=" + settings[key]);
                }

                return Aejq0q9w(Ae2jKgy(Aeqb9gv, name), lines);
            }
            return false;
        }
        /// <summary>
        /// Sends one request and reduces the outcome to a string. It returns null if cancellation
        /// was requested before the start, "" if it was requested by the end, the body on a success
        /// status, the exception text when an exception was caught, and otherwise "HTTP code
        /// reason" followed by Ae3kQKK and a condensed body.
        /// </summary>
        internal static async Task<string> SendRequestAsync(string method, string url, string token, NameValueCollection headers, string contentType, string body, bool compress, int timeoutSeconds, CancellationTokenSource cts)
        {
            if (cts.IsCancellationRequested) return null;
            compress = false;
            HttpRequestResult result = new HttpRequestResult();
            // Turning off path and query canonicalization keeps escaped characters in the URL
            // exactly as the caller wrote them instead of letting Uri unescape them.
            var uri = new Uri(url, new UriCreationOptions { DangerousDisablePathAndQueryCanonicalization = true });

            try
            {
                HttpMethod httpMethod;
                // Method names are matched case-insensitively against the known constants, and any
                // other name becomes a custom upper-case HttpMethod.
                if (method.Equals(GET, StringComparison.OrdinalIgnoreCase)) httpMethod = HttpMethod.Get;
                else if (method.Equals(Ae5kwG8j, StringComparison.OrdinalIgnoreCase)) httpMethod = HttpMethod.Delete;
                else if (method.Equals(AevKQ1x, StringComparison.OrdinalIgnoreCase)) httpMethod = HttpMethod.Head;
                else if (method.Equals(AeVkWX, StringComparison.OrdinalIgnoreCase)) httpMethod = HttpMethod.Post;
                else if (method.Equals(PUT, StringComparison.OrdinalIgnoreCase)) httpMethod = HttpMethod.Put;
                else httpMethod = new HttpMethod(method.ToUpper());

                using var request = new HttpRequestMessage(httpMethod, uri);
                HttpRequestExtensions.Ae5xwxw(request, TimeSpan.FromSeconds(timeoutSeconds));

                if (headers != null && headers.Count > 0)
                {
                    for (int i = 0; i < headers.Count; i++)
                    {
                        // request.Headers accepts only request headers, so passing a content
                        // header such as Content-Type throws here and the caller gets the
                        // "Exception: " text.
                        request.Headers.Add(headers.GetKey(i), headers.Get(i));
                    }
                }

                if (!String.IsNullOrEmpty(token))
                {
                    // The token goes through Ae0x3q3jY before the "bearer " scheme is put in front
                    // of it.
                    request.Headers.Add("Authorization", "bearer " + Ae0x3q3jY(token));
                }

                //Add Compression Header
                if (compress)
                {
                    request.Headers.Add("Accept-Encoding", "gzip");
                }

                //Add Body
                if (!string.IsNullOrEmpty(body))
                    request.Content = new StringContent(body, Encoding.UTF8, contentType);

                // With ResponseHeadersRead the call returns once the headers arrive, and the body
                // is read further down while the response is still in scope.
                using var response = await AeXj6gZ.SendAsync(request, HttpCompletionOption.ResponseHeadersRead, cts.Token);

                if (cts.IsCancellationRequested)
                {
                    result.IsSuccessStatusCode = false;
                    result.Content = "";
                }
                else
                {
                    result.IsSuccessStatusCode = response.IsSuccessStatusCode;
                    result.StatusCode = (int)response.StatusCode;
                    result.ReasonPhrase = response.ReasonPhrase;
                    if (response.Content != null)
                    {
                        if (compress && response.Content.Headers.ContentEncoding.Any(x => x == "gzip"))
                        {
                            using (var compressedStream = await response.Content.ReadAsStreamAsync().ConfigureAwait(false))
                            using (var decompressedStream = new GZipStream(compressedStream, CompressionMode.Decompress))
                            using (var decompressedReader = new StreamReader(decompressedStream))
                            {
                                result.Content = decompressedReader.ReadToEnd();
                            }
                        }
                        else
                            result.Content = await response.Content.ReadAsStringAsync().ConfigureAwait(false);
                    }
                }
            }
            catch (TimeoutException)
            {
                result.IsSuccessStatusCode = false;
                result.ExceptionMessage = "Timed Out - " + timeoutSeconds.ToString() + " seconds";
            }
            catch (HttpRequestException e)
            {
                result.IsSuccessStatusCode = false;
                // Only the inner exception's message is used, so an HttpRequestException with no
                // inner exception produces just "Exception: ".
                result.ExceptionMessage = "Exception: " + e.InnerException?.Message;
            }
            catch (Exception e)
            {
                result.IsSuccessStatusCode = false;
                result.ExceptionMessage = "Exception: " + e.Message;
            }

            // A cancellation that surfaced as an exception was recorded above as an error, but
            // this check turns it into "" so callers see cancellation the same way every time.
            if (cts.IsCancellationRequested)
            {
                return "";
            }
            if (result.IsSuccessStatusCode)
            {
                return result.Content;
            }
            if (!string.IsNullOrEmpty(result.ExceptionMessage))
            {
                return result.ExceptionMessage;
            }

            // Line breaks become spaces, carriage returns are dropped, and runs of spaces collapse
            // to one, so the error fits on one line.
            string error = result.Content.Replace('\n', ' ').Replace("\r", string.Empty);
            while (error.Contains(new string(' ', 2)))
                error = error.Replace(new string(' ', 2), ' '.ToString());
            // Bodies longer than 610 characters keep their first and last 300 characters around "
            // ...   ". Example: a 1000-character body becomes 300 + 9 + 300 = 609 characters,
            // while a 605-character body stays whole.
            if (error.Length > 610)
                error = error.Substring(0, 300) + "   ...   " + error.Substring(error.Length - 300);
            string status = "HTTP " + result.StatusCode + " " + result.ReasonPhrase + Ae3kQKK;
            return status + error;
        }
        /// <summary>
        /// Builds the request the same way as SendRequestAsync but hands back the HttpRequestResult
        /// itself. If cancellation was requested before the start, the result is a fresh object
        /// with its default values.
        /// </summary>
        internal static async Task<HttpRequestResult> SendRequestForResultAsync(string method, string url, string token, NameValueCollection headers, string contentType, string body, bool compress, int timeoutSeconds, CancellationTokenSource cts)
        {
            compress = false;
            HttpRequestResult result = new HttpRequestResult();
            if (cts.IsCancellationRequested) return result;
            var uri = new Uri(url, new UriCreationOptions { DangerousDisablePathAndQueryCanonicalization = true });

            try
            {
                HttpMethod httpMethod;
                if (method.Equals(GET, StringComparison.OrdinalIgnoreCase)) httpMethod = HttpMethod.Get;
                else if (method.Equals(Ae5kwG8j, StringComparison.OrdinalIgnoreCase)) httpMethod = HttpMethod.Delete;
                else if (method.Equals(AevKQ1x, StringComparison.OrdinalIgnoreCase)) httpMethod = HttpMethod.Head;
                else if (method.Equals(AeVkWX, StringComparison.OrdinalIgnoreCase)) httpMethod = HttpMethod.Post;
                else if (method.Equals(PUT, StringComparison.OrdinalIgnoreCase)) httpMethod = HttpMethod.Put;
                else httpMethod = new HttpMethod(method.ToUpper());

                using var request = new HttpRequestMessage(httpMethod, uri);
                HttpRequestExtensions.Ae5xwxw(request, TimeSpan.FromSeconds(timeoutSeconds));

                if (headers != null && headers.Count > 0)
                {
                    for (int i = 0; i < headers.Count; i++)
                    {
                        request.Headers.Add(headers.GetKey(i), headers.Get(i));
                    }
                }

                if (!String.IsNullOrEmpty(token))
                {
                    request.Headers.Add("Authorization", "bearer " + Ae0x3q3jY(token));
                }

                //Add Compression Header
                if (compress)
                {
                    request.Headers.Add("Accept-Encoding", "gzip");
                }

                //Add Body
                if (!string.IsNullOrEmpty(body))
                    request.Content = new StringContent(body, Encoding.UTF8, contentType);

                // No HttpCompletionOption is passed here, unlike SendRequestAsync.
                using var response = await ((HttpMessageInvoker)AeXj6gZ).SendAsync(request, cts.Token);

                if (cts.IsCancellationRequested)
                {
                    result.IsSuccessStatusCode = false;
                    result.Content = "";
                }
                else
                {
                    result.IsSuccessStatusCode = response.IsSuccessStatusCode;
                    result.StatusCode = (int)response.StatusCode;
                    result.ReasonPhrase = response.ReasonPhrase;


                    if (compress && response.Content.Headers.ContentEncoding.Any(x => x == "gzip"))
                    {
                        using (var compressedStream = await response.Content.ReadAsStreamAsync().ConfigureAwait(false))
                        using (var decompressedStream = new GZipStream(compressedStream, CompressionMode.Decompress))
                        using (var decompressedReader = new StreamReader(decompressedStream))
                        {
                            result.Content = decompressedReader.ReadToEnd();
                        }
                    }
                    else
                        result.Content = await response.Content.ReadAsStringAsync().ConfigureAwait(false);

                }
            }
            catch (TimeoutException)
            {
                result.IsSuccessStatusCode = false;
                result.ExceptionMessage = "Timed Out - " + timeoutSeconds.ToString() + " seconds";
            }
            catch (HttpRequestException e)
            {
                result.IsSuccessStatusCode = false;
                result.ExceptionMessage = "Exception: " + e.InnerException?.Message;
            }
            catch (Exception e)
            {
                result.IsSuccessStatusCode = false;
                result.ExceptionMessage = "Exception: " + e.Message;
            }

            // Cancellation overrides whatever was recorded: callers can recognise it by a false
            // success flag together with an empty ExceptionMessage.
            if (cts.IsCancellationRequested)
            {
                result.IsSuccessStatusCode = false;
                result.ExceptionMessage = "";
            }

            return result;
        }
        /// <summary>
        /// Posts a form the caller has already built and returns the response body whatever its
        /// status. It returns null if cancellation was requested before the start, "" if it was
        /// requested after the response, and "Exception: " text on failure.
        /// </summary>
        internal static async Task<string> PostMultipartAsync(string url, NameValueCollection headers, MultipartFormDataContent formContent, CancellationTokenSource cts)
        {
            if (cts.IsCancellationRequested) return null;

            var uri = new Uri(url, new UriCreationOptions { DangerousDisablePathAndQueryCanonicalization = true });

            try
            {
                var request = new HttpRequestMessage(HttpMethod.Post, uri);

                request.Content = formContent;

                if (headers != null && headers.Count > 0)
                {
                    for (int i = 0; i < headers.Count; i++)
                    {
                        request.Headers.Add(headers.GetKey(i), headers.Get(i));
                    }
                }

                using var response = await AeXj6gZ.SendAsync(request, cts.Token).ConfigureAwait(false);
                if (cts.IsCancellationRequested) return "";
                return await response.Content.ReadAsStringAsync().ConfigureAwait(false);
            }
            catch (HttpRequestException e)
            {
                return "Exception: " + e.InnerException?.Message;
            }
            catch (Exception e)
            {
                return "Exception: " + e.Message;
            }
        }
        /// <summary>
        /// Downloads a zip to filePath plus ".zip", extracts its .txt entry to filePath plus
        /// ".txt", reads the lines, then deletes both files. On any exception it returns an empty
        /// list, and the temporary files may stay behind.
        /// </summary>
        internal static async Task<List<string>> DownloadZippedLinesAsync(string url, string filePath, CancellationTokenSource cts)
        {
            if (cts.IsCancellationRequested) return new List<string>();
            try
            {
                // Leftovers must go first: FileMode.CreateNew and ExtractToFile without overwrite
                // both throw when the target file already exists.
                if (AeX5y6qB(filePath + ".zip")) AexyQv(filePath + ".zip");
                if (AeX5y6qB(filePath + ".txt")) AexyQv(filePath + ".txt");

                var uri = new Uri(url);

                //Download file
                var response = await AeXj6gZ.GetAsync(uri);
                using (var fs = new FileStream(filePath + ".zip", FileMode.CreateNew))
                {
                    await response.Content.CopyToAsync(fs);
                }
                using (var archive = ZipFile.OpenRead(filePath + ".zip"))
                {
                    foreach (var entry in archive.Entries)
                    {

                        // Every .txt entry is extracted to the same path. With more than one, the
                        // second extraction finds the file already there and throws, and the
                        // method returns an empty list.
                        if (entry.FullName.EndsWith(".txt", StringComparison.OrdinalIgnoreCase))
                        {

                            entry.ExtractToFile(filePath + ".txt");
                        }
                    }
                }
                List<string> lines = Ae9jj0w2g(filePath + ".txt");

                if (AeX5y6qB(filePath + ".zip")) AexyQv(filePath + ".zip");
                if (AeX5y6qB(filePath + ".txt")) AexyQv(filePath + ".txt");

                return lines;
            }
            catch
            {
            }

            return new List<string>();
        }
        /// <summary>
        /// Replaces any previous listener with a new one on prefix g[131] and returns g[132] once
        /// it is listening. If the platform lacks HttpListener, or creating or starting it fails,
        /// it shows the reason under the title "OAuth2 Browser Login" and returns null.
        /// </summary>
        internal static string StartCallbackListener()
        {
            string message = "Not supported on Device!";
            if (!HttpListener.IsSupported)
            {
                Aeqk8y3q("OAuth2 Browser Login", message);
                return null;
            }

            message = "Error Creating";
            try
            {
                if (Aej8wZq != null)
                {
                    // Aborting the old instance releases its prefix, so the new listener can
                    // register the same one.
                    Aej8wZq.Abort();
                }

                Aej8wZq = new HttpListener();
                Aej8wZq.Prefixes.Add(g[131]);
                Aej8wZq.Start();


                if (Aej8wZq.IsListening)
                    return g[132];
                else
                    Aej8wZq.Stop();
            }
            catch (Exception e)
            {
                message = e.Message;
            }
            Aeqk8y3q("OAuth2 Browser Login", message);
            return null;
        }
        /// <summary>
        /// Binding to port 0 on the loopback address makes the operating system pick an unused
        /// port, which is read back before the listener is stopped.
        /// </summary>
        private static int GetFreePort()
        {
            var l = new TcpListener(System.Net.IPAddress.Loopback, 0);
            l.Start();
            int port = ((System.Net.IPEndPoint)l.LocalEndpoint).Port;
            l.Stop();
            return port;
        }
        /// <summary>
        /// Waits for the first request to the listener started by StartCallbackListener and returns
        /// its query string, where the browser login puts its parameters. It returns an empty
        /// collection if cancelled while waiting, and null on failure, for example when the
        /// listener was aborted and the context task faults when its Result is read.
        /// </summary>
        internal static async Task<NameValueCollection> WaitForCallbackAsync(CancellationTokenSource cts)
        {
            if (cts.IsCancellationRequested) return null;

            try
            {
                Task<HttpListenerContext> context = Aej8wZq.GetContextAsync();
                // Task.Delay with an infinite timeout finishes only when the token is cancelled,
                // so this race ends early only on cancellation.
                if (await Task.WhenAny(context, Task.Delay(Timeout.Infinite, cts.Token)) != context)
                {
                    return new NameValueCollection();
                }



                HttpListenerContext thiscontext = context.Result;

                // The query is taken before the response is sent, so it is still available after
                // the listener shuts down.
                NameValueCollection queryCollection = thiscontext.Request.QueryString;

                //Create a response to send
                HttpListenerResponse response = thiscontext.Response;

                string responseString = string.Format("<html> Close this Browser and Return to PririTia.</html>");

                byte[] buffer = System.Text.Encoding.UTF8.GetBytes(responseString);
                // Get a response stream and write the response to it.
                response.ContentLength64 = buffer.Length;
                System.IO.Stream output = response.OutputStream;

                // The page write is not awaited. The continuation closes the stream and then stops
                // and closes the listener, while the method has already returned the query to its
                // caller.
                var writeTask = output.WriteAsync(buffer, 0, buffer.Length).ContinueWith((task) =>
                {
                    try
                    {
                        output.Close();
                        Task.Delay(250);
                        Aej8wZq.Stop();
                        Aej8wZq.Close();
                    }
                    catch
                    {

                    }
                }
            );

                return queryCollection;
            }
            catch
            {
            }

            return null;
        }
        /// <summary>
        /// Aborting drops pending requests; a WaitForCallbackAsync still running then ends with
        /// null.
        /// </summary>
        internal static void AbortCallbackListener()
        {
            if (Aej8wZq != null)
            {
                Aej8wZq.Abort();
            }
        }
        /// <summary>
        /// Returns false only when the text parses exactly with format g[63] in the invariant
        /// culture and the result is not earlier than the local current time. Empty or unparsable
        /// text counts as expired.
        /// </summary>
        internal static bool IsExpired(string expiryText)
        {
            if (!string.IsNullOrEmpty(expiryText))
            {
                try
                {
                    var expiry = DateTime.MinValue;
                    expiry = DateTime.ParseExact(expiryText, g[63], CultureInfo.InvariantCulture);
                    if (expiry >= DateTime.Now)
                    {
                        return false;
                    }
                }
                catch { }
            }
            return true;
        }
        /// <summary>
        /// Puts name into the pattern g[138] and returns the capture group g[139] from the first
        /// match, or an empty string when nothing matches. name is inserted into the pattern as it
        /// is, not escaped.
        /// </summary>
        internal static string GetJsonStringValue(string name, string json)
        {
            Match m = Regex.Match(json, string.Format(g[138], name));
            return m.Success ? m.Groups[g[139]].Value : string.Empty;
        }
        /// <summary>
        /// Treats the decoder's two-row result as names in row 0 and values in row 1, and returns
        /// the value in the first column whose name matches exactly. Any other shape, or no match,
        /// gives null.
        /// </summary>
        internal static string GetJsonValue(string name, string json)
        {
            object[,] q = SharedJsonDecoder.JsonDecode(json, string.Empty, name);
            if (q != null && q.GetLength(0) == 2)
            {
                for (int i = 0; i < q.GetLength(1); i++)
                {
                    if (q[0, i].ToString() == name) return q[1, i].ToString();
                }
            }
            return null;
        }
        /// <summary>
        /// Collects the first column of each decoded row, converted to strings and keeping nulls.
        /// It needs more than one row, so an empty or single-row result gives null rather than a
        /// list.
        /// </summary>
        internal static List<string> GetJsonList(string name, string json)
        {
            object[,] q = SharedJsonDecoder.JsonDecode(json, name);
            List<string> l = new List<string>();
            if (q != null && q.GetLength(0) > 1)
            {
                for (int i = 0; i < q.GetLength(0); i++)
                {
                    l.Add(q[i, 0]?.ToString());
                }
                return l;
            }
            return null;
        }
        //Base64URL
        internal static string Base64UrlEncode(string s)
        {
            // Encodes the UTF-8 bytes, then swaps '+' and '/' for '-' and '_' and trims the
            // padding. Example: "hi?" gives "aGk/" and then "aGk_", and "a" gives "YQ==" and then
            // "YQ".
            byte[] input = Encoding.UTF8.GetBytes(s);
            // Special "url-safe" base64 encode.
            return Convert.ToBase64String(input)
                .Replace('+', '-')
                .Replace('/', '_')
                .TrimEnd('=')
                ;
        }
        internal static string UrlEncode(string value)
        {
            return UrlEncode(value, false);
        }
        /// <summary>
        /// Null or empty input gives an empty string. EscapeDataString escapes everything outside
        /// the unreserved set, and spaceAsPlus switches spaces to form style: "a b&amp;c" becomes
        /// "a%20b%26c", or "a+b%26c" with the flag.
        /// </summary>
        internal static string UrlEncode(string value, bool spaceAsPlus)
        {
            if (string.IsNullOrEmpty(value))
            {
                return string.Empty;
            }
            value = Uri.EscapeDataString(value);
            if (spaceAsPlus)
            {
                value = value.Replace("%20", "+");
            }
            return value;
        }
        /// <summary>
        /// Characters above 255 are encoded with e. Those from 0 to 255 are added as one raw byte,
        /// so decoded %XX bytes stay raw until UrlDecode turns the whole buffer into text at once,
        /// which lets multi-byte sequences such as "%C3%A9" come back as one UTF-8 character.
        /// </summary>
        internal static void WriteCharBytes(IList buf, char ch, Encoding e)
        {
            if (ch > 255)
            {
                foreach (byte b in e.GetBytes(new char[] { ch }))
                    buf.Add(b);
            }
            else
                buf.Add((byte)ch);
        }
        /// <summary>
        /// Reads length hex digits starting at offset and returns -1 on any non-ASCII or non-hex
        /// character. The caller must make sure the range is inside the string. Example: "1F" gives
        /// 1, then (1 &lt;&lt; 4) + 15 = 31.
        /// </summary>
        internal static int ParseHexNumber(string str, int offset, int length)
        {
            int num = 0;
            int num2 = length + offset;
            for (int i = offset; i < num2; i++)
            {
                char c = str[i];
                if ((int)c > 127)
                {
                    return -1;
                }
                int num3 = HexDigitValue((byte)c);
                if (num3 == -1)
                {
                    return -1;
                }
                num = (num << 4) + num3;
            }
            return num;
        }
        internal static int HexDigitValue(byte b)
        {
            char c = (char)b;
            if (c >= '0' && c <= '9')
            {
                return c - '0';
            }
            if (c >= 'a' && c <= 'f')
            {
                // '\n' is 10, so 'a' to 'f' map to 10 to 15; for example 'c' gives 2 + 10 = 12.
                return c - 'a' + '\n';
            }
            if (c >= 'A' && c <= 'F')
            {
                return c - 'A' + '\n';
            }
            return -1;
        }
        internal static string UrlDecode(string str)
        {
            return UrlDecode(str, Encoding.UTF8);
        }
        /// <summary>
        /// A null string gives null, and a string with neither '%' nor '+' comes back unchanged.
        /// Otherwise characters go into a byte list that is decoded with e at the end, and a null e
        /// falls back to UTF-8.
        /// </summary>
        internal static string UrlDecode(string s, Encoding e)
        {
            if (s == null)
                return null;

            if (s.IndexOf('%') == -1 && s.IndexOf('+') == -1)
                return s;

            if (e == null)
                e = Encoding.UTF8;

            long len = s.Length;
            var bytes = new ArrayList();
            {
                int num;
                for (var i = 0; i < len; i++)
                {
                    var ch = s[i];
                    // A '%' is decoded only when at least two characters follow it and the next
                    // one is not '%', so "%%" and a '%' near the end are kept as literal
                    // characters.
                    if (ch == '%' && i + 2 < len && s[i + 1] != '%')
                    {
                        // The %uXXXX form needs all four digits inside the string. Example:
                        // "%u4E2D" parses to 0x4E2D, which is encoded with e into its UTF-8 bytes
                        // E4 B8 AD. If the digits are too short, the two-digit branch reads 'u',
                        // fails, and keeps '%'.
                        if (s[i + 1] == 'u' && i + 5 < len)
                        {
                            num = ParseHexNumber(s, i + 2, 4);
                            if (num == -1)
                            {
                                WriteCharBytes(bytes, '%', e);
                            }
                            else
                            {
                                WriteCharBytes(bytes, (char)num, e);
                                // Adding 5 here, plus the loop's own step, moves past the 'u' and
                                // the four digits; the two-digit case adds 2 for the same reason.
                                i += 5;
                            }
                        }
                        else if ((num = ParseHexNumber(s, i + 1, 2)) == -1)
                        {
                            // After a failed parse only the '%' is written, and the characters
                            // after it are then handled normally, so "%zz" decodes to "%zz".
                            WriteCharBytes(bytes, '%', e);
                        }
                        else
                        {
                            WriteCharBytes(bytes, (char)num, e);
                            i += 2;
                        }
                    }
                    else if (ch == '+')
                    {
                        // '+' means a space, as in form encoding; a literal plus must arrive as
                        // "%2B".
                        WriteCharBytes(bytes, ' ', e);
                    }
                    else
                    {
                        WriteCharBytes(bytes, ch, e);
                    }
                }
            }
            var buffer = (byte[])bytes.ToArray(typeof(byte));
            return e.GetString(buffer);
        }
    }
}
