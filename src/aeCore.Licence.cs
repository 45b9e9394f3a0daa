/*
 * Keeps licence and telemetry state for the partial class aeCore and adds static helpers used
 * around it. Page views are built as hand-made JSON and error reports as a form-encoded body, and
 * both are posted through Ae8kzxX under a token linked to AekvXk.Ae3xv3wQ. Licence entries live in
 * the shared list Aej9bZK: Aew7gG inserts or updates them, the lookups read them, Aejy1qX checks
 * their encoded licence strings, and AeyGK fetches new ones online and saves them through AeqqYb
 * into a key=value file. The string table g supplies most literals. The remaining statics parse
 * email addresses, ISO-style week numbers, spreadsheet cell references and dash- or dot-separated
 * date stamps.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Globalization;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace PririTia
{
	public partial class aeCore : System.ComponentModel.INotifyPropertyChanged
	{
		/// <summary>
		/// Fire-and-forget page-view report. Because it is async void, callers cannot await it or
		/// see its errors. Every exception is swallowed by the empty catch.
		/// </summary>
		internal static async void AeqbbJ(string page) // PageView
		{
			// Yields at once, so the caller goes on before any of the work below runs.
			await Task.Delay(1);

			try
			{
				if (AekvXk?.Ae3xv3wQ == null || string.IsNullOrEmpty(page))
				{
					return;
				}
				if (AekvXk.Ae3xv3wQ.IsCancellationRequested)
				{
					return;
				}
				// Returns early while the string table g holds fewer than 10 entries.
				if (g.Count < 10)
				{
					return;
				}

				string clientId = aeCore.Ae5xjgJ;
				if (string.IsNullOrEmpty(clientId))
				{
					// Falls back to g[142] when no client key has been set, so the payload always
					// carries some id.
					clientId = g[142];
				}

				string urlPart1 = g[147];
				string urlPart2 = g[148];

				// Drops the first character when the page starts with g[58], which is also the
				// separator used for page_title below.
				if (page.StartsWith(g[58]))
				{
					page = page.Substring(1);
				}

				// Cuts the page off at the first Ae3kQKK, keeping only the part before it.
				if (page.Contains(Ae3kQKK))
				{
					page = page.Substring(0, page.IndexOf(Ae3kQKK));
				}

				DateTime epoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
				// A tick is 100 ns, so ticks / 10 gives microseconds since the Unix epoch. One
				// second is 10,000,000 ticks, which becomes 1,000,000.
				long timestamp = DateTime.UtcNow.Subtract(epoch).Ticks / 10;

				// The session id is set once and then reused by every later call. For a
				// sixteen-digit microsecond count, its first ten digits are the whole seconds.
				if (Ae0x2xzZ == null)
				{
					Ae0x2xzZ = timestamp.ToString().Substring(0, 10);
				}

				// Values are appended as they are, with no JSON escaping. The outer structure
				// pieces come from g[149] through g[152].
				StringBuilder json = new StringBuilder();
				json.Append(g[149]);
				json.Append("\"client_id\":\"");
				// The same client id fills client_id, user_id and license_key.
				json.Append(clientId);
				json.Append("\",");
				json.Append("\"user_id\":\"");
				json.Append(clientId);
				json.Append("\",");
				json.Append("\"timestamp_micros\":");
				json.Append(timestamp.ToString());
				json.Append(g[150]);
				json.Append("\"events\":[{");
				json.Append("\"name\":\"page_view\",");
				json.Append("\"params\":{");
				json.Append("\"session_id\":\"");
				json.Append(Ae0x2xzZ);
				json.Append("\",");
				json.Append("\"license_key\":\"");
				json.Append(clientId);
				json.Append("\",");

				json.Append("\"page_location\":\"//aeappmac/");
				json.Append(page);
				json.Append("\",");
				json.Append("\"page_title\":\"");

				// page_title is the last segment after the final g[58]. A page "a/b/c" with
				// separator "/" gives "c".
				if (page.Contains(g[58]))
				{
					json.Append(page.Substring(page.LastIndexOf(g[58]) + 1));
				}
				else
				{
					json.Append(page);
				}
				json.Append("\",");
				json.Append("\"app_name\":\"");
				json.Append(Aej6w4xq);
				json.Append("\",");
				json.Append("\"app_version\":\"");
				json.Append(AeJ0j1vv);
				json.Append("\",");
				json.Append("\"os_version\":\"");
				json.Append(Environment.OSVersion.VersionString);
				json.Append("\",");
				json.Append("\"page_count\":\"");
				// Sends the counter's value before the increment, so the first page view reports
				// 0.
				json.Append(AexJ4gk.ToString());
				json.Append("\",");
				AexJ4gk++;
				json.Append(g[151]);
				json.Append(g[152]);
				json.Append(g[151]);

				string url = g[153] + urlPart1 + g[154] + urlPart2;

				if (!AekvXk.Ae3xv3wQ.IsCancellationRequested)
				{
					// A linked source lets the shared token abort this request. The using block
					// disposes it after the await.
					using (CancellationTokenSource cts = CancellationTokenSource.CreateLinkedTokenSource(AekvXk.Ae3xv3wQ.Token))
					{
						await Ae8kzxX(aeCore.AeVkWX, url, null, null, aeCore.AeJ3jVK, json.ToString(), false, 15, cts);
					}
				}
			}
			catch
			{
			}
		}

		/// <summary>
		/// Fire-and-forget error report that only runs while Ae9x5bWq is true. Both source and err
		/// must be non-empty.
		/// </summary>
		internal static async void Aeqk8y3q(string source, string err) // SendEvent
		{
			await Task.Delay(1);

			try
			{
				if (!aeCore.Ae9x5bWq)
				{
					return;
				}
				if (!(AekvXk?.Ae3xv3wQ != null && !string.IsNullOrEmpty(source)) || string.IsNullOrEmpty(err))
				{
					return;
				}
				if (AekvXk.Ae3xv3wQ.IsCancellationRequested)
				{
					return;
				}

				// Every reported error also records a page view, named from the lower-cased source
				// plus g[155].
				aeCore.AeqbbJ(source.ToLower() + g[155]);

				// NameValueCollection keeps keys in insertion order, so the body fields keep the
				// order in which they are added.
				NameValueCollection fields = new NameValueCollection();

				fields.Add(g[156], DateTime.Now.ToString(g[157]));
				fields.Add(g[158], Environment.Is64BitProcess.ToString());
				fields.Add(g[159], Environment.OSVersion.Version.Major.ToString());
				fields.Add(g[160], Environment.OSVersion.Version.Minor.ToString());
				fields.Add(g[161], Environment.Is64BitOperatingSystem.ToString());
				fields.Add(g[162], CultureInfo.CurrentCulture.Name);
				fields.Add(g[163], AeJ0j1vv);
				fields.Add(g[164], AeXgzZ);
				fields.Add(g[165], g[166] + source);
				fields.Add(g[46], err);

				System.Text.StringBuilder body = new StringBuilder();
				// Builds a form body of key=value pairs joined by '&'. Only the values go through
				// UrlEncode, and the keys are used as they are.
				foreach (string key in fields.Keys)
				{
					if (body.Length > 0) body.Append('&');
					body.Append(key + "=" + UrlEncode(fields[key], false));
				}

				if (!AekvXk.Ae3xv3wQ.IsCancellationRequested)
				{
					using (CancellationTokenSource cts = CancellationTokenSource.CreateLinkedTokenSource(aeCore.AekvXk.Ae3xv3wQ.Token))
					{
						// ConfigureAwait(false) lets the continuation run without the caller's
						// synchronization context.
						await Ae8kzxX(
										aeCore.AeVkWX,
										g[167] + g[168],
										null, null,
										aeCore.AeqJYv,
										body.ToString(),
										false, 15, cts).ConfigureAwait(false);
					}
				}
			}
			catch
			{
			}
		}

		// Config
		internal static bool AeqqYb(string key, string value) // SetValue
		{
			// Sets one key in the config file found through Ae2jKgy, rewriting the whole file.
			string configPath = Ae2jKgy(AeQ2zQ4w, g[169]);

			List<string> lines = new List<string>();
			List<string> parameters = Ae9jj0w2g(configPath);
			bool bFound = false;

			// Blank lines are dropped from the rewrite. Each line starting with key= is replaced
			// by the new pair, or removed when value is empty. Every other line is kept in its
			// order.
			foreach (string parameter in parameters)
			{
				if (string.IsNullOrWhiteSpace(parameter))
				{
				}
				else if (parameter.StartsWith(key + "="))
				{
					if (!string.IsNullOrEmpty(value))
					{
						lines.Add(key + "=" + value);
					}
					// If the key appears twice, each occurrence becomes its own new line, so
					// duplicates stay duplicated.
					bFound = true;
				}
				else
				{
					lines.Add(parameter);
				}
			}

			// An absent key is appended even when value is empty, which writes "key=".
			if (!bFound)
			{
				lines.Add(key + "=" + value);
			}

			// After a successful write the file is read back. A stored value that differs from the
			// requested one makes the method return false.
			bool bOK = Aejq0q9w(configPath, lines);
			if (bOK)
			{
				// verify
				parameters = Ae9jj0w2g(configPath);

				foreach (string parameter in parameters)
				{
					if (string.IsNullOrWhiteSpace(parameter))
					{
					}
					else if (parameter.StartsWith(key + "="))
					{
						if (!string.IsNullOrEmpty(value))
						{
							// Compares against the text after the first '='. The line "k=a=b"
							// yields "a=b".
							if (value != parameter.Substring(parameter.IndexOf('=') + 1))
							{
								return false;
							}
						}
					}
				}
			}
			return bOK;
		}

		/// <summary>
		/// Inserts or updates the entry for a product in Aej9bZK. Null arguments leave the existing
		/// fields unchanged. The six extras are used only when a new entry is created.
		/// </summary>
		internal static void Aew7gG(string product, string version, string description, string licenseKey, string license, string expiry, string extra1, string extra2, string extra3, string extra4, string extra5, string extra6)
		{
			bool bFound = false;
			try
			{
				foreach (LicenseEntry ai in Aej9bZK)
				{
					if (ai.Product == product)
					{
						bFound = true;
						if (!(version == null))
						{
							ai.Version = version;
						}

						if (!(description == null))
						{
							ai.Description = description;
						}

						if (!(licenseKey == null))
						{
							ai.LicenseKey = licenseKey;
						}

						if (!(license == null))
						{
							ai.License = license;
						}

						if (!(expiry == null))
						{
							ai.Expiry = expiry;
						}
						// Stops at the first entry whose Product matches, so later duplicates are
						// never updated.
						break;
					}
				}
			}
			catch
			{
			}

			// An exception while enumerating leaves bFound false, so a new entry is then added.
			if (!bFound)
			{
				Aej9bZK.Add(new LicenseEntry(product, version, description, licenseKey, license, expiry, extra1, extra2, extra3, extra4, extra5, extra6));
			}
		}

		/// <summary>
		/// Returns the first entry whose Product equals the given name, or null if none matches.
		/// </summary>
		internal LicenseEntry AeQ7zJ3j(string product) // GetLicence
		{
			try
			{
				foreach (LicenseEntry ab in aeCore.Aej9bZK)
				{
					if (ab.Product == product)
					{
						return ab;
					}
				}
			}
			catch
			{
			}
			return null;
		}

		/// <summary>
		/// Produces one row per entry that has a licence key: product, g[170], key, g[171], expiry
		/// and a trailing space. The list is empty when there are no such entries.
		/// </summary>
		internal static List<string> AeJZ() // GetLicences
		{
			List<string> candidates = new List<string>();
			try
			{
				if (aeCore.Aej9bZK != null && Aej9bZK.Count > 0)
				{
					foreach (LicenseEntry ab in Aej9bZK)
					{
						if (!string.IsNullOrEmpty(ab.LicenseKey))
						{
							string row = ab.Product + g[170];
							row = row + ab.LicenseKey + g[171];
							row = row + ab.Expiry + " ";
							candidates.Add(row);
						}
					}
				}
			}
			catch
			{
			}
			return candidates;
		}

		/// <summary>
		/// Returns the expiry of the first matching entry. With no match it returns AeXz8gy, the
		/// value that other methods compare expiry against to treat a licence as unusable.
		/// </summary>
		internal string Aeqqk5b(string product) // GetExpiry
		{
			try
			{
				foreach (LicenseEntry ab in Aej9bZK)
				{
					if (ab.Product == product)
					{
						return ab.Expiry;
					}
				}
			}
			catch
			{
			}
			return AeXz8gy;
		}

		internal string AeQZJ0q(string product) // GetLicenceF
		{
			try
			{
				foreach (LicenseEntry ab in Aej9bZK)
				{
					if (ab.Product == product)
					{
						return ab.License;
					}
				}
			}
			catch
			{
			}
			return null;
		}

		internal string Ae2yzW(string product) // GetLicenceKey
		{
			try
			{
				foreach (LicenseEntry ab in Aej9bZK)
				{
					if (ab.Product == product)
					{
						return ab.LicenseKey;
					}
				}
			}
			catch
			{
			}
			return null;
		}

		/// <summary>
		/// Validates the core licence first, then scans the entries whose Product contains Aexxqw.
		/// It raises expiry notices and builds AeQK2z2v and AejzXW. It does nothing while Ae0kwx4b
		/// is empty.
		/// </summary>
		internal void AeJ2qyY()
		{
			if (string.IsNullOrEmpty(aeCore.Ae0kwx4b))
			{
				return;
			}

			if (Aejy1qX(aeCore.Aej6w4xq))
			{
				bool parsed;
				DateTime expiryDate;
				parsed = DateTime.TryParse(aeCore.AeKVxG, out expiryDate);
				if (parsed)
				{
					Ae0k8wJw = aeCore.Aej6w4xq;

					// Whole days from today to the expiry date. Any value under 31 raises the
					// notice, including days already past. An expiry 10 days away gives 10.
					int daysLeft = (expiryDate - DateTime.Today).Days;
					if (daysLeft < 31)
					{
						if (Aex9w8w0y != null)
						{
							AejkKZ(g[172] + AeKVxG + " " + g[173]);
						}
					}
				}
			}
			else if (Aejy1qX(aeCore.AeK8v3vX))
			{
				bool parsed;
				DateTime expiryDate;
				parsed = DateTime.TryParse(aeCore.AeKVxG, out expiryDate);
				if (parsed)
				{
					Ae0k8wJw = aeCore.AeK8v3vX;

					int daysLeft = (expiryDate - DateTime.Today).Days;
					if (daysLeft < 31)
					{
						if (Aex9w8w0y != null)
						{
							AejkKZ(g[172] + AeKVxG + " " + g[173]);
						}
					}
				}
			}

			// Resets the list of valid products and seeds the earliest expiry with the core
			// expiry, before any entries are merged in.
			aeCore.AeQK2z2v = null;
			AejzXW = aeCore.AeKVxG;

			if (string.IsNullOrEmpty(Aej8kQB))
			{
				try
				{
					List<Item> removeItems = new List<Item>();
					foreach (LicenseEntry ab in aeCore.Aej9bZK)
					{
						// Only entries containing Aexxqw are checked, and those also containing
						// g[174] are skipped.
						if (!ab.Product.Contains(aeCore.Aexxqw))
						{
							continue;
						}
						string product = ab.Product;
						string expiry = ab.Expiry;

						if (!product.Contains(g[174]))
						{
							if (!string.IsNullOrEmpty(ab.LicenseKey))
							{
								// A sentinel expiry or an expired date puts the entry into
								// removeItems. Only the expired case also raises a notice.
								if (expiry == aeCore.AeXz8gy)
								{
									removeItems.Add(new Item(ab.Product, g[175] + " " + ab.LicenseKey + " " + ab.Description));
								}
								else if (AejGQQ(expiry))
								{
									removeItems.Add(new Item(ab.Product, g[175] + " " + ab.LicenseKey + " " + ab.Description));
									AejkKZ(g[176] + ab.Expiry + " " + ab.Description);
								}
								else if (Aejy1qX(ab.Product))
								{
									bool parsed;
									DateTime expiryDate;
									parsed = DateTime.TryParse(ab.Expiry, out expiryDate);
									if (parsed)
									{
										int daysLeft = (expiryDate - DateTime.Today).Days;
										if (daysLeft < 31)
										{
											AejkKZ(g[172] + ab.Expiry + " " + ab.Description);
										}
									}

									// Builds a comma-separated list of valid product names with
									// Aexxqw removed. With prefix "P", the entries "PFoo" and
									// "PBar" give "Foo,Bar".
									if (AeQK2z2v == null)
									{
										AeQK2z2v = product.Replace(aeCore.Aexxqw, string.Empty);
									}
									else
									{
										AeQK2z2v = AeQK2z2v + "," + product.Replace(aeCore.Aexxqw, string.Empty);
									}

									try
									{
										// Keeps AejzXW at the earliest expiry seen. A date that
										// fails to parse leaves it unchanged.
										if (DateTime.Parse(expiry) < DateTime.Parse(AejzXW))
										{
											AejzXW = expiry;
										}
									}
									catch {}
								}
							}
						}
					}
				}
				catch
				{
				}
			}
		}

		/// <param name="product">Product name</param>
		internal bool Aejy1qX(string product)
		{
			// Returns true only when the product's decoded licence has exactly six 'ᴁ'-separated
			// fields that match. Field 0 must equal the product, field 1 the version, field 2 the
			// key, field 3 must not be expired, and field 4 must equal Ae2jjWZ. Field 5 is never
			// checked.
			try
			{
				if (string.IsNullOrEmpty(product))
				{
					return false;
				}
				// Core products use the global licence, expiry and keys. Either AeXgzZ or Ae5xjgJ
				// is accepted as the key.
				if (product == aeCore.Aej6w4xq || product == aeCore.AeK8v3vX) // core
				{
					string license = aeCore.Ae2kJ6jq;
					string expiry = aeCore.AeKVxG;
					string licenseKey = aeCore.AeXgzZ;
					string clientKey = aeCore.Ae5xjgJ;

					if (string.IsNullOrEmpty(license) || expiry == aeCore.AeXz8gy)
					{
						Ae5jQG5b(g[177]);
						return false;
					}

					// message is replaced at each check that passes, so the text reported through
					// Ae5jQG5b names the first check that failed. Success reports null.
					string message = g[178] + product;

					string decoded = Ae0x3q3jY(license);
					if (!string.IsNullOrEmpty(decoded))
					{
						message = g[179] + product;
						string[] parts = decoded.Split('ᴁ', StringSplitOptions.None);
						if (parts != null)
						{
							if (parts.Length == 6)
							{
								message = g[180];
								if (parts[0] == product)
								{
									message = g[181];
									if (parts[2] == licenseKey || parts[2] == clientKey)
									{
										message = g[182];
										if (!AejGQQ(parts[3])) // #Expiry
										{
											message = g[183];

											if (parts[4] == aeCore.Ae2jjWZ)
											{
												message = g[184];

												if (parts[1] == aeCore.AeJ0j1vv)
												{
													Ae5jQG5b(null);
													return true;
												}
											}
										}
									}
								}
							}
						}
					}
					Ae5jQG5b(message);
					return false;
				}
				else if (product.StartsWith(aeCore.Aexxqw)) // "aeConnector"
				{
					LicenseEntry ab = AeQ7zJ3j(product);
					if (ab == null)
					{
						return false;
					}

					string license = ab.License;
					string expiry = ab.Expiry;
					string licenseKey = ab.LicenseKey;
					string version = ab.Version;

					if (expiry == aeCore.AeXz8gy)
					{
						return false;
					}

					string decoded = Ae0x3q3jY(license);
					if (!string.IsNullOrEmpty(decoded))
					{
						string[] parts = decoded.Split('ᴁ', StringSplitOptions.None);
						if (parts != null && parts.Length == 6)
						{
							if (parts[0] == product)
							{
								if (parts[2] == licenseKey)
								{
									if (!AejGQQ(parts[3])) // #Expiry
									{
										if (parts[4] == Ae2jjWZ)
										{
											if (parts[1] == version)
											{
												return true;
											}
										}
									}
								}
							}
						}
					}
					return false;
				}
			}
			catch (Exception ex)
			{
				// Any exception is reported as an error event and the method returns false. A
				// product that is neither core nor prefixed also reaches false.
				Aeqk8y3q(g[185], ex.Message);
			}
			return false;
		}

		/// <summary>
		/// Revalidates a licence online. For the product stored in AekvXk.Ae0k8wJw it calls AeQKVJ.
		/// For other products it calls AeyGK with the first matching entry. Success means the reply
		/// starts with g[186].
		/// </summary>
		internal async Task<bool> Ae9qKzb(string product, CancellationTokenSource cts)
		{
			if (cts.IsCancellationRequested)
			{
				return false;
			}
			if (string.IsNullOrEmpty(aeCore.Ae5xjgJ))
			{
				return false;
			}
			string clientKey = aeCore.Ae5xjgJ;

			if (product == AekvXk.Ae0k8wJw)
			{
				string InvokeError = await AeQKVJ(product, aeCore.AeKW6xZ, clientKey, true, cts).ConfigureAwait(false);
				AejkKZ(InvokeError);
				if (!string.IsNullOrEmpty(InvokeError) && InvokeError.StartsWith(g[186]))
				{
					return true;
				}

				Ae5jQG5b(g[187] + product + " " + InvokeError);
				return false;
			}

			// Only the first entry with this product is tried. A sentinel expiry or an empty key
			// ends the search without a request.
			foreach (LicenseEntry ab in Aej9bZK)
			{
				if (ab.Product == product)
				{
					if (ab.Expiry == aeCore.AeXz8gy)
					{
						break;
					}

					if (string.IsNullOrEmpty(ab.LicenseKey))
					{
						break;
					}

					// Sends the core version AeJ0j1vv rather than the entry's own Version.
					string InvokeError = await AeyGK(product, aeCore.AeJ0j1vv, ab.LicenseKey, aeCore.AeKW6xZ, ab.License, true, cts).ConfigureAwait(false);
					AejkKZ(InvokeError);
					if (!string.IsNullOrEmpty(InvokeError) && InvokeError.StartsWith(g[186]))
					{
						return true;
					}
					break;
				}
			}
			return false;
		}

		/// <summary>
		/// Requests a licence by GET and turns the reply into a status string. A decodable licence
		/// is also saved to the config file and the entry list.
		/// </summary>
		internal async Task<string> AeyGK(string product, string version, string licenseKey, string accessKey, string license, bool storeExpiry, CancellationTokenSource cts)
		{
			if (cts.IsCancellationRequested)
			{
				return null;
			}
			try
			{
				string productName = product.Replace(aeCore.Aexxqw, string.Empty);
				NameValueCollection query = new NameValueCollection();
				
				query.Add(g[188], aeCore.Ae2jjWZ);
				query.Add(g[189], aeCore.AeJ0q0zx);
				query.Add(g[190], aeCore.Ae0j9qZk);
				query.Add(g[191], aeCore.AeJQZ6v);
				query.Add(g[192], product);
				query.Add(g[163], version);
				query.Add(g[164], licenseKey);
				query.Add(g[32], accessKey);
				query.Add(g[193], license);

				string url = g[167] + g[194];
				System.Text.StringBuilder queryString = new StringBuilder();
				
				// Joins the encoded pairs with g[195]. The query starts with g[112], or with
				// g[195] when the URL already contains g[112].
				foreach (string key in query.Keys)
				{
					if (queryString.Length > 0) queryString.Append(g[195]);
					queryString.Append(key + "=" + UrlEncode(query[key]));
				}
				if (queryString.Length > 0)
				{
					if (url.Contains(g[112]))
					{
						url = url + g[195] + queryString.ToString();
					}
					else
					{
						url = url + g[112] + queryString.ToString();
					}
				}

				string response = await Ae8kzxX(aeCore.GET, url, null, null, null, null, false, 100, cts).ConfigureAwait(false);
				// check for cancellation
				if (cts.IsCancellationRequested)
				{
					// Cancellation during the request returns g[47], even if a response arrived.
					return g[47];
				}

				// An empty response or one starting with g[196] is reported as g[197].
				if (string.IsNullOrEmpty(response) || response.StartsWith(g[196]))
				{
					return g[197];
				}

				if (response.Contains(g[198]))
				{
					// The licence string is everything after the first '=' in the response.
					string parameter = response.Substring(response.IndexOf('=') + 1);
					string decoded = Ae0x3q3jY(parameter);
					if (!string.IsNullOrEmpty(decoded))
					{
						string[] parts = decoded.Split('ᴁ', StringSplitOptions.None);
						if (parts != null && parts.Length == 6)
						{
							string licensedProduct = parts[0];
							string licensedVersion = parts[1];
							string licensedKey = parts[2];
							string licensedExpiry = parts[3];

							// Saves key, licence and expiry under productName plus a suffix. Only
							// the first save's failure returns g[199], and the results of the
							// later two are ignored.
							bool bOk = aeCore.AeqqYb(productName + aeCore.AeXYBz, licensedKey);
							if (!bOk) return g[199];
							bOk = aeCore.AeqqYb(productName + aeCore.AekB5wG, parameter);
							bOk = aeCore.AeqqYb(productName + aeCore.Ae0kG1j6x, licensedExpiry);
							// The entry is keyed by the product decoded from the licence, which
							// need not equal the product requested.
							Aew7gG(licensedProduct, licensedVersion, null, licensedKey, parameter, licensedExpiry, null, null, null, null, null, null);
							if (licensedExpiry == aeCore.AeXz8gy)
							{
								// A licence whose expiry equals the sentinel is stored but
								// reported as g[200].
								return g[200];
							}
							aeCore.AeqbbJ(g[201] + licensedProduct.ToLower());
							return g[202] + licensedKey + g[203] + licensedExpiry;
						}
					}

					// Returned when the reply contains g[198] but does not decode to six fields.
					return g[204];
				}
				else
				{
					// Any other reply, when storeExpiry is set, records the sentinel expiry in
					// both the file and the entry. The raw response is then returned.
					if (storeExpiry)
					{
						bool bOk = aeCore.AeqqYb(productName + aeCore.Ae0kG1j6x, aeCore.AeXz8gy); // Expiry
						if (!bOk) return g[199];
						Aew7gG(product, null, null, null, null, AeXz8gy, null, null, null, null, null, null);
					}
				}
				return response;
			}
			catch
			{
			}
			// Any exception ends here with g[205].
			return g[205];
		}

		#region static methods

		public static bool AeXQ6bX(string email) // IsEmailOk
		{
			if (email == null) return false;

			string[] parts = email.Trim().Split('@', StringSplitOptions.None);
			if (parts.Length != 2) return false;

			string[] domainParts = parts[1].Trim().Split('.', StringSplitOptions.None);
			if (domainParts.Length < 2) return false;

			if (parts[0].Trim().Length < 2) return false;
			if (domainParts[0].Trim().Length < 2) return false;
			if (domainParts[1].Trim().Length < 2) return false;
			return true;
		}

		/// <summary>
		/// Gives the day's position counted from firstDay. Adding 7 keeps the value non-negative
		/// before the modulo: a Sunday with a Monday start gives (0 - 1 + 7) % 7 = 6.
		/// </summary>
		internal static int Ae2kWQg(DateTime dt, DayOfWeek firstDay) // GetDayInCalendar
		{
			// DayOfWeek
			return (((int)dt.DayOfWeek - (int)firstDay) + 7) % 7;
		}

		/// <summary>
		/// Selects value, first adding it to items when no element equals it.
		/// </summary>
		internal static void Aeqx5vX(string value, ref System.Collections.ObjectModel.ObservableCollection<string> items, ref string selected)
		{
			bool bExists = false;
			for (int i = 0; i < items.Count; i++)
			{
				if (items[i] == value)
				{
					bExists = true;
					selected = value;
					break;
				}
			}
			if (!bExists)
			{
				items.Add(value);
				selected = value;
			}
		}

		/// <summary>
		/// A value counts as not expired only if it has exactly 10 characters and parses, under the
		/// current culture, to today or later. An expiry of today gives 0 days and is not expired.
		/// </summary>
		internal static bool AejGQQ(string expiry) // Expired
		{
			if (string.IsNullOrWhiteSpace(expiry) || !(expiry.Length == 10))
			{
				return true;
			}

			DateTime dt = DateTime.MinValue;
			bool parsed = DateTime.TryParse(expiry, out dt);
			if (parsed)
			{
				int days = (dt - DateTime.Today).Days;

				if (!(days < 0))
				{
					return false;
				}
			}
			return true;
		}

		/// <summary>
		/// Letters and digits are gathered wherever they occur, and '$' and other characters are
		/// ignored. "$B$12" gives the letters "B" and the digits "12", so row is 12. Both col and
		/// row are clamped to at least 1.
		/// </summary>
		internal static void AeQj5wk(string cellReference, out int col, out int row)
		{
			if (string.IsNullOrEmpty(cellReference))
			{
				col = 1;
				row = 1;
			}
			else
			{
				string letters = string.Empty;
				string digits = string.Empty;
				string upper = cellReference.ToUpper();
				foreach (char c in upper)
				{
					if (c == '$')
					{
						continue;
					}

					if (Char.IsLetter(c)) letters += c.ToString();
					else
					if (Char.IsDigit(c)) digits += c.ToString();
				}
				col = Ae8jV0x9y(letters);
				if (col < 1) col = 1;

				if (!int.TryParse(digits, out row) || row < 1) row = 1;
			}
		}

		/// <summary>
		/// Returns true only when newest is strictly later than previous. Equal values, missing
		/// parts or other separators return false, and missing parts end in the empty catch.
		/// </summary>
		internal static bool Aej6vXq(string newest, string previous)
		{
			if (string.IsNullOrEmpty(newest))
			{
				return false;
			}
			if (string.IsNullOrEmpty(previous))
			{
				return true;
			}

			if (newest.Contains(Char.ToString('-')))
			{
				try
				{
					int newYear = 0;
					int newMonth = 0;
					int newDay = 0;
					// In the dash form, part 0 is skipped and parts 1 to 3 are year, month and
					// day. "a-7-2-9" against "a-7-1-30" returns true because month 2 is greater
					// than 1. A part that fails to parse counts as 0.
					string[] newParts = newest.Split('-', StringSplitOptions.None);
					int.TryParse(newParts[1], out newYear);  // Year of newest cell
					int.TryParse(newParts[2], out newMonth);  // Month
					int.TryParse(newParts[3], out newDay); // Day
					int prevYear = 0;
					int prevMonth = 0;
					int prevDay = 0;
					string[] prevParts = previous.Split('-', StringSplitOptions.None);
					int.TryParse(prevParts[1], out prevYear); // Year of previous
					int.TryParse(prevParts[2], out prevMonth); // Month
					int.TryParse(prevParts[3], out prevDay); // Day
					if (newYear > prevYear || (newYear == prevYear && newMonth > prevMonth) || (newYear == prevYear && newMonth == prevMonth && newDay > prevDay))
					{
						return true;
					}
				}
				catch
				{
				}
			}
			else
			if (newest.Contains(Char.ToString('.')))
			{
				try
				{
					int newYear = 0;
					int newMonth = 0;
					int newDay = 0;
					int newHour = 0;
					// In the dot form, parts 0 to 3 are year, month, day and hour, and hour breaks
					// ties.
					string[] newParts = newest.Split('.', StringSplitOptions.None);
					int.TryParse(newParts[0], out newYear);  // Year of newest cell
					int.TryParse(newParts[1], out newMonth);  // Month
					int.TryParse(newParts[2], out newDay); // Day
					int.TryParse(newParts[3], out newHour); // Hour
					int prevYear = 0;
					int prevMonth = 0;
					int prevDay = 0;
					int prevHour = 0;
					string[] prevParts = previous.Split('.', StringSplitOptions.None);
					int.TryParse(prevParts[0], out prevYear); // Year of previous
					int.TryParse(prevParts[1], out prevMonth); // Month
					int.TryParse(prevParts[2], out prevDay); // Day
					int.TryParse(prevParts[3], out prevHour); // Hour
					if (newYear > prevYear || (newYear == prevYear && newMonth > prevMonth) || (newYear == prevYear && newMonth == prevMonth 
								&& newDay > prevDay) || (newYear == prevYear && newMonth == prevMonth && newDay == prevDay && newHour > prevHour))
					{
						return true;
					}
				}
				catch
				{
				}
			}
			return false;
		}

		/// <summary>
		/// True when a dash-separated value has a part 1, read as the year, greater than 10.
		/// "a-24-1-1" gives true, and a value with no dash gives false.
		/// </summary>
		internal static bool AekZkX(string value)
		{
			if (string.IsNullOrEmpty(value))
			{
				return false;
			}

			if (value.Contains(Char.ToString('-')))
			{
				try
				{
					int year = 0;
					int month = 0;
					int day = 0;
					string[] parts = value.Split('-', StringSplitOptions.None);
					int.TryParse(parts[1], out year);  // Year of newest cell
					int.TryParse(parts[2], out month);  // Month
					int.TryParse(parts[3], out day); // Day
					if (year > 10)
					{
						return true;
					}
				}
				catch
				{
				}
			}
			return false;
		}

		/// <summary>
		/// Checks a sheet-qualified address. A '!' at index 0 or no '!' at all fails. The text
		/// after the first '!' must pass AeXkXq, so "Sheet1!A1" passes and "!A1" fails.
		/// </summary>
		internal static bool Ae4q1wQ7z(string value)
		{
			if (string.IsNullOrEmpty(value)) return false;
			if (value.IndexOf('!') < 1) return false; // Must be > 0 // From "Sheet1"!A1
			if ((value.IndexOf('!') + 1) > value.Length) return false;
			if (!AeXkXq(value.Substring(value.IndexOf('!') + 1))) return false;
			return true;
		}

		/// <summary>
		/// Accepts letters followed by digits, ignoring '$'. A digit is allowed only after one to
		/// three letters, and at most 8 digits may appear. "AB12" passes, while "ABCD1", "1A" and
		/// "AB" fail.
		/// </summary>
		internal static bool AeXkXq(string address)
		{
			Int32 letterCount = 0;
			Int32 digitCount = 0;

			foreach (char c in address)
			{
				if (c == '$')
				{
					continue;
				}
				if (Char.IsLetter(c) && digitCount == 0) letterCount++;
				else
				if (Char.IsDigit(c) && letterCount > 0 && letterCount < 4 && digitCount < 8) digitCount++;
				else
					return false;
			}
			if (digitCount == 0) return false;
			return true;
		}

		/// <summary>
		/// Returns the Monday of the given ISO-style week. The value named jan4 is really the
		/// Thursday of the Sunday-start week containing 1 January, since DayOfWeek counts Sunday as
		/// 0.
		/// </summary>
		internal static DateTime Ae2qGv8v(int year, int week) // DateOfMonday
		{
			DateTime jan1 = new DateTime(year, 1, 1);
			var offset = 4 - (int)jan1.DayOfWeek;
			DateTime jan4 = jan1.AddDays(offset); // jan4
			Calendar calendar = CultureInfo.CurrentCulture.Calendar;
			int w = calendar.GetWeekOfYear(jan4, CalendarWeekRule.FirstFourDayWeek, DayOfWeek.Monday);
			int n = week;
			// If that Thursday lies in week 1, the count shifts down by one, so week 1 becomes the
			// Thursday minus 3 days, a Monday. Otherwise it falls in the previous year's last
			// week, and week 1 becomes the Monday after it.
			if (!(w > 1))
			{
				n--;
			}
			return jan4.AddDays(n * 7).AddDays(-3);
		}

		/// <summary>
		/// Moving Monday to Wednesday forward three days is the usual adjustment that makes this
		/// calendar call match ISO 8601 week numbers near the turn of the year.
		/// </summary>
		internal static int Aex3yXq(DateTime value) // GetWeekOfYear
		{
			DayOfWeek day = System.Globalization.CultureInfo.InvariantCulture.Calendar.GetDayOfWeek(value);
			if (day >= DayOfWeek.Monday && day <= DayOfWeek.Wednesday)
			{
				value = value.AddDays(3);
			}
			return System.Globalization.CultureInfo.InvariantCulture.Calendar.GetWeekOfYear(value, System.Globalization.CalendarWeekRule.FirstFourDayWeek, DayOfWeek.Monday);
		}

		internal static int AeJ4qX2z(DateTime value) // YearWeekSort
		{
			// Counts the days since Monday, despite its name, so weekone is the Monday of value's
			// week and mid is that week's Thursday.
			int jan1weekday = (int)value.DayOfWeek - 1;
			if (jan1weekday < 0) jan1weekday += 7;

			DateTime weekone = value.AddDays(-jan1weekday);
			DateTime mid = weekone.AddDays(3);

			CalendarWeekRule cwr = CalendarWeekRule.FirstFourDayWeek;
			DayOfWeek dow = DayOfWeek.Monday;

			int weeknum = System.Globalization.CultureInfo.InvariantCulture.Calendar.GetWeekOfYear(mid, cwr, dow);
			int year = value.Year;

			// Week 1 takes the Thursday's year and weeks above 51 take the Monday's year, so days
			// near the turn of the year sort with their week. Week 7 of year 1000 gives 100007.
			if (weeknum == 1)
			{
				year = mid.Year;
			}
			if (weeknum > 51)
			{
				year = weekone.Year;
			}
			return 100 * year + weeknum;
		}

		/// <summary>
		/// Returns null for null. Otherwise it returns the first type whose culture-dependent parse
		/// succeeds, tried in the order double, DateTime, bool, then string. "1" becomes double
		/// because double is tried first.
		/// </summary>
		private static Type Ae5xBjz(object o) // DetermineColumnType
		{
			Type dataType = typeof(string);
			if (o == null)
			{
				return null;
			}
			else
			{
				bool bOk = false;
				double dbl;

				bOk = double.TryParse(o.ToString(), out dbl);
				if (bOk) dataType = typeof(double);
				else
				{
					DateTime dt;
					bOk = DateTime.TryParse(o.ToString(), out dt);
					if (bOk) dataType = typeof(DateTime);
					else
					{
						bool bn;
						bOk = bool.TryParse(o.ToString(), out bn);
						if (bOk) dataType = typeof(bool);
					}
				}
				return dataType;
			}
		}

		#endregion
	}
}
