/*
 * Part of aeCore that covers shutdown, downloads, readers that turn a local file or http(s) URL
 * into rows of strings, small hashing and encoding helpers, clipboard wrappers and building the
 * connectors menu. The three readers share one shape: an empty path gives no rows, a path starting
 * with "http" is fetched through AeXj6gZ with a time limit linked to the caller's token and
 * gunzipped when the response says so, and anything else is opened as a local file. Reader
 * failures do not throw; they come back as a single row whose first cell is "Error" and whose
 * second is the message. Callers pass a CancellationTokenSource that is checked before, and in
 * places after, the slow steps.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net.Http;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.Maui.Controls;
using Microsoft.Maui.ApplicationModel.DataTransfer;
using static System.Environment;
namespace PririTia {
	public partial class aeCore : INotifyPropertyChanged {
		/// <summary>
		/// Static, so every aeCore instance sees the same value; Aeq9bVY checks it for null before
		/// use.
		/// </summary>
		internal static AppMainRazor MainRazor {set;get;}
		/// <summary>
		/// Cancels AeKVx3y before disposing it, so work holding its token sees the cancellation
		/// before the source goes away.
		/// </summary>
		internal void Closing(){
			try{
				AeKVx3y.Cancel();
				AeKVx3y.Dispose();
				// Windows are closed before the collections that hold them are cleared; any
				// exception in this block is swallowed so that AeX0bWG and the collections below
				// still run.
				foreach(Window w in AeJWzV.Values){
					Application.Current?.CloseWindow(w);
				}
				Ae8kVk8q.Clear();
				AeJWzV.Clear();
			}catch{
			}
			AeX0bWG();
			// Collecting twice around finalizer waits lets objects that are freed only once a
			// finalizer has run be reclaimed in the second pass.
			global::System.GC.Collect(global::System.GC.MaxGeneration);
			global::System.GC.WaitForPendingFinalizers();
			global::System.GC.Collect(global::System.GC.MaxGeneration);
			global::System.GC.WaitForPendingFinalizers();
		}
		/// <summary>
		/// Errors are swallowed and nothing is returned, so the caller cannot tell whether the file
		/// was written.
		/// </summary>
		internal static async Task DownloadFileAsync(string url,string filePath,CancellationTokenSource cts){
			if (cts.IsCancellationRequested)
				return;
			try
			{
				// The body is first written under filePath plus ".lock", and only then is Ae0kXXY
				// given the lock file and the target.
				string lockFile = filePath + ".lo" + "ck";
				HttpRequestResult reply = await AexQkB(aeCore.GET, url, null,null,null,null,false,100,cts).ConfigureAwait(false);
				if (cts.IsCancellationRequested || !reply.IsSuccessStatusCode)
					return;
				// The whole response body is passed as a single list entry.
				Aejq0q9w(lockFile, new List<string>(){reply.Content});
				if(AeX5y6qB(filePath))AexyQv(filePath);
				Ae0kXXY(lockFile, filePath); 
				
				// Runs only when every earlier step succeeded, since any throw jumps to the empty
				// catch.
				Aeqyg9x(filePath, System.DateTime.Now);
			}
			catch
			{
				//ignored
			}
		}
		/// <summary>
		/// Returns the full path of the saved file on success, or the exception message on any
		/// failure, so the result is a string in both cases.
		/// </summary>
		internal static async Task<string> DownloadSqliteDriverAsync(string fileName){
			try{
				string folder = Ae7jxz2b();
				string targetName = fileName;
				// Picks a name not yet in the folder: if "driver.jar" exists it tries "driver
				// (1).jar", then "driver (2).jar", and so on until one is free.
				if(AeX5y6qB(Path.Combine(folder,fileName))){
					string name = Path.GetFileNameWithoutExtension(fileName);
					string ext = Path.GetExtension(targetName);
					int i = 1;
					targetName = name + " (" + i.ToString() + ")" + ext;
					while(AeX5y6qB(Path.Combine(folder,targetName))){
						i++;
						targetName = name + " (" + i.ToString() + ")" + ext;
					}
				}
				using Stream s = await AeXj6gZ.GetStreamAsync(@"https://github.com/example-user/priritia-ksi/raw/main/sqlite/SQLiteJDBCDriverConnection53/"+ fileName);
				// CreateNew throws if the file appeared since the name was chosen; the catch then
				// returns that message.
				using var fs = new FileStream(Path.Combine(folder, targetName), FileMode.CreateNew);
				await s.CopyToAsync(fs);
				return Path.Combine(folder, targetName);
			}
			catch(Exception ex){
				return ex.Message;
			}
		}
		public static string Ae7jxz2b(){
			string a = Environment.GetFolderPath(SpecialFolder.UserProfile);
			// Builds the profile path plus ".", ".", "sqlitejdbc"; on a Unix profile "/home/u"
			// this gives "/home/u/././sqlitejdbc", which names the same folder as
			// "/home/u/sqlitejdbc".
			return Path.Combine(a, "."+Path.DirectorySeparatorChar+"."+Path.DirectorySeparatorChar+"sqlitejdbc");
		}
		internal static async Task<List<List<string>>> ReadDelimitedAsync(string path, string delimiter, string format,bool firstFlag,bool secondFlag,CancellationTokenSource cts)
		{
			var rows = new List<List<string>>();
			var delimiterChars = delimiter?.ToCharArray();
			int delimiterCount = delimiterChars.Length;
			// Blank or null path returns an empty list, not an error row.
			if (string.IsNullOrWhiteSpace(path)) return rows;
			// The prefix test matches both http and https URLs.
			if(path.StartsWith(@"ht"+@"tp"))
			{
				int timeoutSeconds = 600000;
				using CancellationTokenSource linkedCts = CancellationTokenSource.CreateLinkedTokenSource(cts.Token);
				linkedCts.CancelAfter(TimeSpan.FromSeconds(timeoutSeconds));
				var ae = new HttpRequestResult();
				// Turning off canonicalization keeps escaped characters in the path and query as
				// given.
				var uri = new Uri(path, new UriCreationOptions { DangerousDisablePathAndQueryCanonicalization = true });
				try
				{
					var request = new HttpRequestMessage(HttpMethod.Get, uri);
					// Sets the User-Agent header to the text "gzip".
					request.Headers.Add("Use"+"r-Age"+"nt","gz"+"ip");
					HttpResponseMessage response = await AeXj6gZ.SendAsync(request,linkedCts.Token).ConfigureAwait(false);
					// A cancelled request returns whatever rows exist so far, which here is an
					// empty list.
					if (linkedCts.IsCancellationRequested)
					{
						return rows;
					}
					ae.IsSuccessStatusCode = response.IsSuccessStatusCode;
					ae.StatusCode = (int)response.StatusCode;
					ae.ReasonPhrase = response.ReasonPhrase;
					// Decompresses only when the Content-Encoding header lists gzip; otherwise the
					// body is read as text.
					if (response.Content.Headers.ContentEncoding.Any(x => x == "gz"+"ip"))
					{
						using (Stream x = await response.Content.ReadAsStreamAsync())
						using (Stream y = new GZipStream(x, CompressionMode.Decompress))
						using (StreamReader sr = new StreamReader(y))
						{
							rows = Ae9jv(sr, delimiter, format, firstFlag, secondFlag);
						}
					}
					else
					{
						using (Stream x = await response.Content.ReadAsStreamAsync())
						using (StreamReader sr = new StreamReader(x))
						{
							rows = Ae9jv(sr, delimiter, format, firstFlag, secondFlag);
						}
					}
				}
				catch (TimeoutException)
				{
					// The error row reports the configured timeoutSeconds value.
					List<string> li = new() { "Er"+"ror", "Requ"+"est Timed "+"out aft"+"er "+timeoutSeconds.ToString()+" seco"+"nds" };
					rows.Add(li);//Timeout
				}
				catch (HttpRequestException e)
				{
					// Prefers the inner exception's message because it usually holds the network
					// cause.
					List<string> li = new() { "Er"+"ror", e.InnerException?.Message ?? e.Message };
					rows.Add(li);//Other Error
				}
				catch(Exception e)
				{
					List<string> li = new() { "Er"+"ror", e.Message };
					rows.Add(li);//Other Error
				}
			}
			else{
				try{
					// Non-URL paths are read from disk; a missing file or bad path ends in the
					// catch below as an error row.
					using (var sr = new StreamReader(path))
					{
						rows = Ae9jv(sr, delimiter, format, firstFlag, secondFlag);
					}
				}
				catch (Exception add)
				{
					List<string> li = new() { "Er"+"ror", add.Message };
					rows.Add(li);
				}
			};
			return rows;
		}
		/// <summary>
		/// Same fetch and error handling as ReadDelimitedAsync, but every source is handed to
		/// Ae9qQ7y with no delimiter, format or flags.
		/// </summary>
		internal static async Task<List<List<string>>> ReadTextAsync(string path,CancellationTokenSource cts)
		{
			var rows = new List<List<string>>();
			if (string.IsNullOrWhiteSpace(path)) return rows;
			if(path.StartsWith(@"ht"+@"tp"))
			{
				int timeoutSeconds = 600000;
				using CancellationTokenSource linkedCts = CancellationTokenSource.CreateLinkedTokenSource(cts.Token);
				linkedCts.CancelAfter(TimeSpan.FromSeconds(timeoutSeconds));
				var ae = new HttpRequestResult();
				var uri = new Uri(path, new UriCreationOptions { DangerousDisablePathAndQueryCanonicalization = true });
				try
				{
					var request = new HttpRequestMessage(HttpMethod.Get, uri);
					request.Headers.Add("Use"+"r-Age"+"nt","gz"+"ip");
					HttpResponseMessage response = await AeXj6gZ.SendAsync(request,linkedCts.Token).ConfigureAwait(false);
					if (linkedCts.IsCancellationRequested)
					{
						return rows;
					}
					ae.IsSuccessStatusCode = response.IsSuccessStatusCode;
					ae.StatusCode = (int)response.StatusCode;
					ae.ReasonPhrase = response.ReasonPhrase;
					if (response.Content.Headers.ContentEncoding.Any(x => x == "gz"+"ip"))
					{
						using (Stream x = await response.Content.ReadAsStreamAsync())
						using (Stream y = new GZipStream(x, CompressionMode.Decompress))
						using (StreamReader sr = new StreamReader(y))
						{
							rows = Ae9qQ7y(sr);
						}
					}
					else
					{
						using (Stream x = await response.Content.ReadAsStreamAsync())
						using (StreamReader sr = new StreamReader(x))
						{
							rows = Ae9qQ7y(sr);
						}
					}
				}
				catch (TimeoutException)
				{
					List<string> li = new() { "Er"+"ror", "Requ"+"est Timed "+"out aft"+"er "+timeoutSeconds.ToString()+" seco"+"nds" };
					rows.Add(li);//Timeout
				}
				catch (HttpRequestException e)
				{
					List<string> li = new() { "Er"+"ror", e.InnerException?.Message ?? e.Message };
					rows.Add(li);//Other Error
				}
				catch(Exception e)
				{
					List<string> li = new() { "Er"+"ror", e.Message };
					rows.Add(li);//Other Error
				}
			}
			else{
				try{
					using (var sr = new StreamReader(path))
					{
						rows = Ae9qQ7y(sr);
					}
				}
				catch (Exception sc)
				{
					List<string> li = new() { "Er"+"ror", sc.Message };
					rows.Add(li);
				}
			};
			return rows;
		}
		/// <summary>
		/// Returns a MemoryStream holding the text as written by a default StreamWriter, positioned
		/// at 0 so a reader starts at the first byte.
		/// </summary>
		public static Stream AeQZ6xk(string s)
		{
			var stream = new MemoryStream();
			var b = new StreamWriter(stream);
			b.Write(s);
			// The writer is flushed but not disposed, because disposing it would also close the
			// stream being returned.
			b.Flush();
			stream.Position = 0;
			return stream;
		}
		/// <summary>
		/// Same fetch and error handling as ReadDelimitedAsync; the rows come from AeGK, which is
		/// given the column widths.
		/// </summary>
		internal static async Task<List<List<string>>> ReadFixedWidthAsync(string path, List<int> columnWidths, string format,bool firstFlag,bool secondFlag,CancellationTokenSource cts){
			var rows = new List<List<string>>();
			if (string.IsNullOrWhiteSpace(path)) return rows;
			if(path.StartsWith(@"ht"+@"tp"))
			{
				int timeoutSeconds = 600000;
				using (CancellationTokenSource linkedCts = CancellationTokenSource.CreateLinkedTokenSource(cts.Token))
				{
					linkedCts.CancelAfter(TimeSpan.FromSeconds(timeoutSeconds));
					var ae = new HttpRequestResult();
					var uri = new Uri(path, new UriCreationOptions { DangerousDisablePathAndQueryCanonicalization = true });
					try
					{
						var request = new HttpRequestMessage(HttpMethod.Get, uri);
						request.Headers.Add("Use"+"r-Age"+"nt","gz"+"ip");
						HttpResponseMessage response = await AeXj6gZ.SendAsync(request,linkedCts.Token).ConfigureAwait(false);
						if (linkedCts.IsCancellationRequested)
						{
							return rows;
						}
						ae.IsSuccessStatusCode = response.IsSuccessStatusCode;
						ae.StatusCode = (int)response.StatusCode;
						ae.ReasonPhrase = response.ReasonPhrase;
						if (response.Content.Headers.ContentEncoding.Any(x => x == "gz"+"ip"))
						{
							using (Stream x = await response.Content.ReadAsStreamAsync())
							using (Stream y = new GZipStream(x, CompressionMode.Decompress))
							using (StreamReader sr = new StreamReader(y))
							{
								rows = AeGK(sr, columnWidths, format,firstFlag,secondFlag);
							}
						}
						else
						{
							using (Stream x = await response.Content.ReadAsStreamAsync())
							using (StreamReader sr = new StreamReader(x))
							{
								rows = AeGK(sr, columnWidths, format,firstFlag,secondFlag);
							}
						}
					}
					catch (TimeoutException)
					{
						List<string> li = new() { "Er"+"ror", "Requ"+"est Timed "+"out aft"+"er "+timeoutSeconds.ToString()+" seco"+"nds" };
						rows.Add(li);//Timeout
					}
					catch (HttpRequestException e)
					{
						List<string> li = new() { "Er"+"ror", e.InnerException?.Message ?? e.Message };
						rows.Add(li);//Other Error
					}
					catch(Exception e)
					{
						List<string> li = new() { "Er"+"ror", e.Message };
						rows.Add(li);//Other Error
					}
				}
			}
			else{
				try{
					using (var sr = new StreamReader(path))
					{
						rows = AeGK(sr, columnWidths, format,firstFlag,secondFlag);
					}
				}
				catch (Exception sc)
				{
					List<string> li = new() { "Er"+"ror", sc.Message };
					rows.Add(li);
				}
			};
			return rows;
		}
		/// <summary>
		/// Returns true only when the status was a success, at least 1000 bytes were written and
		/// the file exists afterwards.
		/// </summary>
		internal static async Task<bool> DownloadBinaryAsync(string url,string filePath,CancellationTokenSource cts)
		{
			int timeoutSeconds = 600000;
			using(CancellationTokenSource linkedCts = CancellationTokenSource.CreateLinkedTokenSource(cts.Token))
			{
				linkedCts.CancelAfter(TimeSpan.FromSeconds(timeoutSeconds));
				var ae = new HttpRequestResult();
				var uri = new Uri(url, new UriCreationOptions { DangerousDisablePathAndQueryCanonicalization = true });
				// Deleting first means an old copy at filePath never remains after a later attempt
				// fails.
				if(File.Exists(filePath))File.Delete(filePath);
				int totalBytes = 0;
				try
				{
					var request = new HttpRequestMessage(HttpMethod.Get, uri);
					request.Headers.Add("Use"+"r-Age"+"nt","gz"+"ip");
					HttpResponseMessage response = await AeXj6gZ.SendAsync(request,linkedCts.Token).ConfigureAwait(false);
					if (linkedCts.IsCancellationRequested)
					{
						return false;
					}
					ae.IsSuccessStatusCode = response.IsSuccessStatusCode;
					ae.StatusCode = (int)response.StatusCode;
					ae.ReasonPhrase = response.ReasonPhrase;
					// A non-success status returns false before any file is created.
					if (!response.IsSuccessStatusCode)
					{
						return false;
					}
					if (response.Content.Headers.ContentEncoding.Any(x => x == "gz"+"ip"))
					{
						using Stream x = await response.Content.ReadAsStreamAsync();
						using Stream y = new GZipStream(x, CompressionMode.Decompress);
						using Stream s = File.Create(filePath);
						// Copies in 1 KB blocks until Read returns 0; the final write of 0 bytes
						// has no effect.
						byte[] buffer = new byte[1024];
						int numBytesToRead;
						do
						{
							numBytesToRead = y.Read(buffer, 0, buffer.Length);
							s.Write(buffer, 0, numBytesToRead);
							// Counts bytes written to disk, which for gzip responses means the
							// decompressed size.
							totalBytes += numBytesToRead;
						}while(numBytesToRead > 0);
					}
					else
					{
						using Stream x = await response.Content.ReadAsStreamAsync();
						using Stream s = File.Create(filePath);
						byte[] buffer = new byte[1024];
						int numBytesToRead;
						do
						{
							numBytesToRead = x.Read(buffer, 0, buffer.Length);
							s.Write(buffer, 0, numBytesToRead);
							totalBytes += numBytesToRead;
						}while(numBytesToRead > 0);
					}
				}
				catch
				{
					// A failure part way through leaves an incomplete file.
					return false;
				}
				// A body under 1000 bytes counts as failure, e.g. a 512-byte reply returns false
				// even though that file stays on disk.
				if(totalBytes < 1000)return false;
				if(File.Exists(filePath))return true;else return false;
			}
		}
		/// <summary>
		/// length is the number of random bytes, not characters: 32 bytes give 44 Base64
		/// characters, one of them "=", so 43 remain after encoding.
		/// </summary>
		internal static string GenerateRandomString(uint length)
		{
			RandomNumberGenerator rng = RandomNumberGenerator.Create();
			byte[] bytes = new byte[length];
			// GetNonZeroBytes never yields a 0 byte, so each byte takes one of 255 values.
			rng.GetNonZeroBytes(bytes);
			return Base64UrlEncode(bytes);
		}
		internal static byte[] Sha256(string text)
		{
			// ASCII encoding turns every non-ASCII character into "?", so texts that differ only
			// in such characters hash the same.
			byte[] bytes = Encoding.ASCII.GetBytes(text);
			SHA256 shA256 = SHA256.Create();
			return shA256.ComputeHash(bytes);
		}
		/// <summary>
		/// Turns Base64 into URL-safe form: bytes FB FF give "+/8=" and then "-_8".
		/// </summary>
		internal static string Base64UrlEncode(byte[] bytes){
			string encoded = Convert.ToBase64String(bytes);
			encoded = encoded.Replace("+" ,char.ToString('-'));
			encoded = encoded.Replace('/', '_');
			encoded = encoded.Replace(char.ToString('='), string.Empty);
			return encoded;
		}
		internal void UpdateSharedValue(string value)
		{
			// Ae3q8zB3g is also called by UpdateFlag, so a change through either method reaches
			// it.
			AeKVxG = value;
			Ae8q2kg6z();
			Ae3q8zB3g();
		}
		internal void UpdateValue(string value)
		{
			Aej8kQB = value;
			AeGxb();
		}
		internal void UpdateFlag(bool value)
		{
			Ae6jjjw = value;
			Ae3q8zB3g();
		}
		/// <summary>
		/// Rebuilds Aeq8gJq from scratch as a flat list whose ParentId values form the tree under a
		/// root item with Id "Connectors".
		/// </summary>
		private void BuildConnectorsMenu(){
			Aeq8gJq.Clear();
			CustomMenuItem c = new CustomMenuItem();
			c.ParentId = null;
			c.Id = @"Connect"+"ors";c.Text = @"Conne"+"ctors";
			Aeq8gJq.Add(c);
			// Each name in Ae7jKZ5g is looked up as the type PririTia.<name>.Connector; a name
			// with no such type is skipped without any log.
			foreach(string extName in Ae7jKZ5g){
				try{
					Type extType = Type.GetType("PririTia"+"."+extName+"."+"Connector");
					if(extType != null){
						// Activator needs a parameterless constructor; the three calls below are
						// bound at run time, so a missing member throws and is logged by the
						// catch.
						dynamic extObj = Activator.CreateInstance(extType);
						string extRibbonId = extObj.AeJW3k8g();
						string extConnDriversId = extRibbonId.Replace(Aexxqw, string.Empty);
						string extRibbonString = extObj.AeQB2z9x();
						NameValueCollection extaeAddinCats = extObj.Ae2qg4jj();
						// Aew7gG runs before the null check, so it is called even for an extension
						// that returns no categories.
						Aew7gG(extRibbonId, AeJ0j1vv, extRibbonString, null, null, null, null, null, null, null, null, null);
						if(extaeAddinCats == null)continue;
						CustomMenuItem extRibbon = new CustomMenuItem();
						extRibbon.ParentId = @"Connect"+"ors";
						extRibbon.Id = @"Conne"+"ctors."+extRibbonId;
						extRibbon.Text = extRibbonString;
						Aeq8gJq.Add(extRibbon);
						// One child per category key, shown with the key as its text: if
						// extConnDriversId is "D", "Accounts" mapped to "acc" gets Id
						// "D.Connectors.acc", while "Files" mapped to "f" gets "D.f".
						foreach(string extaeConnectorCatDetail in extaeAddinCats.Keys){
						CustomMenuItem extConnDrivers = new CustomMenuItem();
						extConnDrivers.ParentId = @"Conn"+"ectors."+extRibbonId;
							if(extaeConnectorCatDetail == @"Acc"+"ounts")extConnDrivers.Id = extConnDriversId + @".Connec"+"tors."+extaeAddinCats[extaeConnectorCatDetail];
							else extConnDrivers.Id = extConnDriversId + @"."+ extaeAddinCats[extaeConnectorCatDetail];
							extConnDrivers.Text = extaeConnectorCatDetail;
							Aeq8gJq.Add(extConnDrivers);
						}
					}
				}
				catch(Exception ex){AeJQqg(@"Build"+"Conne"+"ctors"+"Ribbon", 0,0, extName+ex.Message);}
			}
		}
		/// <summary>
		/// Returns aeCore.OK only when MainRazor is set and its call returns true; otherwise
		/// returns aeCore.Ae5kwy1v.
		/// </summary>
		public async Task<string> Aeq9bVY(string msg, CancellationTokenSource cts){
			if(MainRazor != null){
				bool ok = await MainRazor.Ae8j3vW3z(msg,cts);
				if(ok)return aeCore.OK;
			}
			return aeCore.Ae5kwy1v;
		}
		internal static void DoEvents(){
		}
		internal static bool ClipboardHasText(){
			return Clipboard.Default.HasText;
		}
		/// <summary>
		/// Cancellation is checked once, before the clipboard call; the call itself is not given
		/// the token.
		/// </summary>
		internal static async System.Threading.Tasks.Task SetClipboardTextAsync(string text,CancellationTokenSource cts){
			if (cts.IsCancellationRequested) return;
			await Clipboard.Default.SetTextAsync(text);
		}
		internal static async System.Threading.Tasks.Task<string> GetClipboardTextAsync(CancellationTokenSource cts){
			// A cancelled call returns null, the same value a caller may get from an empty
			// clipboard.
			if (cts.IsCancellationRequested) return null;
			return await Clipboard.Default.GetTextAsync();
		}
		internal static async System.Threading.Tasks.Task ClearClipboardAsync(CancellationTokenSource cts){
			if (cts.IsCancellationRequested) return;
			// Clears by setting null text rather than by a separate clear call.
			await Clipboard.Default.SetTextAsync(null);
		}
		internal async Task CheckForUpdateAsync(bool force,CancellationTokenSource cts){
			string installerPath = Ae2jKgy(AeQ2zQ4w, "NorraVio.appinstaller");
			DateTime lastChecked = AeQYg5q(installerPath);
			// DateTime.Today is midnight, so a check made at any time yesterday or earlier
			// triggers a download, while force skips the date test.
			if(force || lastChecked < DateTime.Today){
				await DownloadFileAsync(@"https://www.vendor.example/downloads/NorraVio.appinstaller",installerPath, cts);
				// Runs after the download whether or not it worked, since DownloadFileAsync
				// swallows its errors.
				Aeqyg9x(installerPath, DateTime.Now);
			}
		}
		/// <summary>
		/// Ae4qq7gb and Aeb6xb run synchronously in that order before Ae2qz1b5w is awaited.
		/// </summary>
		internal async Task RefreshAsync(string value){
			Ae4qq7gb();
			Aeb6xb();
			await Ae2qz1b5w();
		}
	}
}
