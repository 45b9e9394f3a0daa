/*
 * Helpers and entry points for a webmaster-tools connector. The helpers read typed values out of
 * loosely typed argument dictionaries, pull values out of JSON text, and encode or decode URL
 * text. The public async entry points read their arguments through Core and resolve any value
 * holding Constant.EXCLAIMATION_MARK through Core.AeUnityBridge. They then pass the values to a
 * fetch routine, which returns a ResultTable, and hand back that table's objects() array. Each
 * entry point first checks the CancellationTokenSource and returns null if cancellation was
 * already requested.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Net.Http;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using static PririTia.aeConnectorWebmasterTools.Core;

using AeSEVectorClass = PririTia.ResultTable;
using JsonQuery = PririTia.JsonDecoder;
namespace PririTia.aeConnectorWebmasterTools
{
	internal partial class Connector
	{
		#region DataFrameHelpers

		/// <summary>
		/// Returns the argument as a string. A string is returned as is, a List&lt;string&gt;
		/// yields its first item or empty, a DateTime is formatted with dateFormat, and anything
		/// else goes through ToString. A missing or null entry gives string.Empty. The type checks
		/// are exact, so a subclass of List&lt;string&gt; falls through to ToString.
		/// </summary>
		internal static string GetRVectorString(Dictionary<string, object> rArgs, string argName, string dateFormat)
		{
			if(rArgs.ContainsKey(argName) && rArgs[argName] != null)
			{
				object obj = rArgs[argName];
				if(obj.GetType() == typeof(string))
					return(string)obj;
				else if(obj.GetType() == typeof(List<string>))
				{
					if(((List<string>)obj).Count > 0)
						return ((List<string>)obj)[0];
					else
						return string.Empty;
				}
				else if(obj.GetType() == typeof(DateTime))
					return ((DateTime)obj).ToString(dateFormat);
				else
					return obj.ToString();
			}
			else
				return string.Empty;
		}

		/// <summary>
		/// Wraps a single string or other value in a one-item list and returns a List&lt;string&gt;
		/// argument itself, not a copy. A missing or null entry gives a new empty list, so callers
		/// never receive null.
		/// </summary>
		internal static List<string> GetRVectorStringList(Dictionary<string, object> rArgs, string argName)
		{
			if(rArgs.ContainsKey(argName) && rArgs[argName] != null)
			{
				object obj = rArgs[argName];
				if(obj.GetType() == typeof(string))
					return new List<string>() { (string)obj };
				else if(obj.GetType() == typeof(List<string>))
					return (List<string>)obj;
				else
					return new List<string>() { obj.ToString() };
			}
			else
				return new List<string>();
		}

		/// <summary>
		/// True only when the key exists and its value is non-null, whatever its type.
		/// </summary>
		internal static bool AeIsAvailable(Dictionary<string, object> rArgs, string argName)
		{
			if(rArgs.ContainsKey(argName) && rArgs[argName] != null)
			{
				return true;
			}
			else
				return false;
		}

		/// <summary>
		/// Only a string value equal to Constant.TRUE_STRING, compared ignoring case, yields true.
		/// A boxed bool or a List&lt;string&gt; fails the "as string" cast and yields false.
		/// </summary>
		internal static bool GetRVectorBool(Dictionary<string, object> rArgs, string argName)
		{
			if(rArgs.ContainsKey(argName) && rArgs[argName] != null)
			{
				if(string.Equals(rArgs[argName] as string, Constant.TRUE_STRING, StringComparison.InvariantCultureIgnoreCase))
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Parses a string, returns the first parseable item of a List&lt;string&gt;, or unboxes an
		/// int. For example, ["x","7","9"] returns 7. Every other type, and any unparseable input,
		/// yields 0, so 0 cannot be told apart from failure.
		/// </summary>
		internal static int GetRVectorInt(Dictionary<string, object> rArgs, string argName)
		{
			if(rArgs.ContainsKey(argName) && rArgs[argName] != null)
			{
				object obj = rArgs[argName];
				if(obj.GetType() == typeof(string))
				{
					int val = 0;
					bool b = Int32.TryParse((string)obj, out val);
					if(b)
						return val;
					else
						return 0;
				}
				else if(obj.GetType() == typeof(List<string>))
				{
					foreach(string val in (List<string>)obj)
					{
						int result = 0;
						bool b = Int32.TryParse(val, out result);
						if(b)
							return result;
					}
					return 0;
				}
				else if(obj.GetType() == typeof(int))
				{
					return (int)obj;
				}
			}
			return 0;
		}

		/// <summary>
		/// Yields false only for a date in yyyy-MM-dd form that is at or after DateTime.Now. For
		/// example, a date far in the future returns false. Null, empty and unparseable text all
		/// return true.
		/// </summary>
		internal static bool AeDateValidation(string dt)
		{
			if(!string.IsNullOrEmpty(dt))
			{
				try
				{
					DateTime date = DateTime.MinValue;
					date = DateTime.ParseExact(dt, "yyyy-MM-dd", System.Globalization.CultureInfo.InvariantCulture);

					if(date >= DateTime.Now)
					{
						return false;
					}
				}
				catch
				{
				}
			}
			return true;
		}


		#endregion

		/// <summary>
		/// queryString is formatted straight into the regex pattern, so any regex metacharacters in
		/// it act as pattern syntax. The capture accepts backslash escapes but keeps them in the
		/// result. For example, key name on {"name":"a\"b"} returns a\"b with the backslash intact.
		/// </summary>
		internal static string AeExtractJsonString(string queryString, string jsonString)
		{
			var m = Regex.Match(jsonString, string.Format(@"""{0}""\s*:\s*""(?<value>[^""\\]*(\\.[^""\\]*)*)""", queryString));
			return m.Success ? m.Groups["value"].Value : string.Empty;
		}

		/// <summary>
		/// Expects JsonDecode to return a 2-row array, with names in row 0 and values in row 1.
		/// Returns the value of the first column whose name matches queryString exactly, or null
		/// when there is none.
		/// </summary>
		internal static string AeExtractJsonValue(string queryString, string jsonString)
		{
			JsonQuery json = new JsonQuery();

			object[,] sval = json.JsonDecode(jsonString, string.Empty, queryString);
			if(sval != null && sval.GetLength(0) == 2)
			{
				for(int i = 0; i < sval.GetLength(1); i++)
				{
					if(sval[0, i].ToString() == queryString)
						return sval[1, i].ToString();
				}
			}
			return null;
		}


		/// <summary>
		/// Returns null rather than an empty list when the decoded array has fewer than two rows.
		/// Null entries become null keys.
		/// </summary>
		internal static List<string> AeGetJsonKeys(string previousquery, string jsonString)
		{
			JsonQuery json = new JsonQuery();

			object[,] sval = json.JsonDecode(jsonString, previousquery);
			List<string> jsonKeys = new List<string>();

			if(sval != null && sval.GetLength(0) > 1)
			{
				for(int i = 0; i < sval.GetLength(0); i++)
				{
					jsonKeys.Add(sval[i, 0]?.ToString());
				}
				return jsonKeys;
			}

			return null;
		}

		/// <summary>
		/// Base64 of the UTF-8 bytes, made URL-safe: + becomes -, / becomes _, and padding is
		/// removed. For example, "a" gives YQ== and then YQ.
		/// </summary>
		internal static string AeURLSafeBase64Encode(string plainText)
		{
			byte[] plainTextBytes = Encoding.UTF8.GetBytes(plainText);

			return Convert.ToBase64String(plainTextBytes)
				   .Replace('+', '-').Replace('/', '_').TrimEnd('=');
		}

		internal static string UrlEncode(string value)
		{
			return UrlEncode(value, false);
		}

		/// <summary>
		/// Null or empty input yields string.Empty. After Uri.EscapeDataString, lowerCase only
		/// rewrites the sequence %2E to %2e and leaves other escapes uppercase.
		/// </summary>
		internal static string UrlEncode(string value, bool lowerCase)
		{
			if(string.IsNullOrEmpty(value))
			{
				return string.Empty;
			}

			value = Uri.EscapeDataString(value);

			if(lowerCase)
			{
				value = value.Replace("%2E", "%2e");
			}

			return value;
		}

		#region URLDecode Helpers

		/// <summary>
		/// Chars up to 0xff go in as a single raw byte, so decoded %XX values build multibyte
		/// sequences, for example %C3%A9 gives bytes C3 A9. Larger chars are encoded with e.
		/// </summary>
		internal static void AeAddByte(IList buf, char ch, Encoding e)
		{
			if(ch > 0xff)
			{
				foreach(byte b in e.GetBytes(new char[] { ch }))
					buf.Add(b);
			}
			else
				buf.Add((byte)ch);
		}

		/// <summary>
		/// Reads nDigits hex characters starting at digitPos, shifting 4 bits per digit. For
		/// example, "1F" gives 1*16+15 = 31. Any non-ASCII or non-hex character returns -1.
		/// </summary>
		internal static int getInt(string str, int digitPos, int nDigits)
		{
			int num = 0;
			for(int i = digitPos + nDigits, p = digitPos; p < i; p++)
			{
				char c = str[p];
				if(c > 0x7F)
					return -1;

				int d = getDigit((byte)c);
				if(d == -1)
					return -1;

				num = (num << 4) + d;
			}

			return num;
		}

		internal static int getDigit(byte b)
		{
			char c = (char)b;
			if(c >= '0' && c <= '9')
				return c - '0';
			else if(c >= 'a' && c <= 'f')
				return c - 'a' + 10;
			else if(c >= 'A' && c <= 'F')
				return c - 'A' + 10;
			else
				return -1;
		}

		internal static string urlDecode(string str)
		{
			return urlDecode(str, Encoding.UTF8);
		}

		/// <summary>
		/// Strings without % or + come back unchanged. Otherwise the text is collected as bytes and
		/// decoded once with e, which defaults to UTF-8 when null, so escaped multibyte sequences
		/// join correctly.
		/// </summary>
		internal static string urlDecode(string s, Encoding e)
		{
			if(s == null)
				return null;

			if(s.IndexOf('%') == -1 && s.IndexOf('+') == -1)
				return s;

			if(e == null)
				e = Encoding.UTF8;

			long len = s.Length;
			var bytes = new ArrayList();
			int xchar;
			char ch;

			for(int i = 0; i < len; i++)
			{
				ch = s[i];
				// A % needs at least two following characters and must not be followed by another
				// %. Failing that, it is kept as a literal character.
				if(ch == '%' && i + 2 < len && s[i + 1] != '%')
				{
					// The %uXXXX form needs four hex digits after the u, for example %u0041 gives
					// 'A'. If they are not hex, only the % is emitted and the loop continues at
					// the u.
					if(s[i + 1] == 'u' && i + 5 < len)
					{
						xchar = getInt(s, i + 2, 4);
						if(xchar != -1)
						{
							AeAddByte(bytes, (char)xchar, e);
							i += 5;
						}
						else
						{
							AeAddByte(bytes, '%', e);
						}
					}
					else if((xchar = getInt(s, i + 1, 2)) != -1)
					{
						AeAddByte(bytes, (char)xchar, e);
						i += 2;
					}
					else
					{
						AeAddByte(bytes, '%', e);
					}
					continue;
				}

				if(ch == '+')
					AeAddByte(bytes, ' ', e);
				else
					AeAddByte(bytes, ch, e);
			}

			// The ArrayList holds boxed bytes, so ToArray(typeof(byte)) is needed to get a byte[]
			// for GetString.
			var buf = (byte[])bytes.ToArray(typeof(byte));
			return e.GetString(buf);
		}

		#endregion

		public async Task<object> AeGetListOfCrawlingErrors(string query, CancellationTokenSource cts)
		{
			if(cts.IsCancellationRequested)
				return null;

			List<string> sites = Core.AeGetSEVector("site");
			List<string> platform = Core.AeGetSEVector("platform");
			string siteType = Core.AeGetSEString("siteType");
			string category = Core.AeGetSEString("category");

			var table = await ListOfCrawlingErrors(platform, sites, siteType, category, cts);

			object[] r = table.objects();
			return r;
		}

		public async Task<object> AeGetListOfSearchAnalytics(string query, CancellationTokenSource cts)
		{
			if(cts.IsCancellationRequested)
				return null;

			string request = Core.AeGetSEString("request");
			if(request.Contains(Constant.EXCLAIMATION_MARK))
				request = await Core.AeUnityBridge(request, cts);
			// An empty request, or one starting with Constant.NOASSIGN, is replaced by
			// Debug.Request_SearchAnalytics(). The same fallback is used in AeGetSite.
			if(string.IsNullOrEmpty(request) || request.StartsWith(Constant.NOASSIGN))
				request = Debug.Request_SearchAnalytics();

			string siteUrl = Core.AeGetSEString("siteUrl");
			if(siteUrl.Contains(Constant.EXCLAIMATION_MARK))
				siteUrl = await Core.AeUnityBridge(siteUrl, cts) ?? string.Empty;

			var url = Core.AeGetSEVector("site");
			string simulation = Core.AeGetSEString("@simulation");

			var table = await SearchAnalytics(request, siteUrl, url, simulation, cts);
			object[] r = table.objects();
			return r;
		}

		public async Task<object> AeGetListOfSitemaps(string query, CancellationTokenSource cts)
		{
			if(cts.IsCancellationRequested)
				return null;

			List<string> sites = Core.AeGetSEVector("site");
			string feedpath = Core.AeGetSEString("feedpath");
			string sitemapIndex = Core.AeGetSEString("sitemapIndex");
			string contents = Core.AeGetSEString("contents");

			bool include_detail = Core.GetRVectorBool("include_detail");

			var table = await SitemapsList(sites, feedpath, sitemapIndex, contents, include_detail, cts);
			object[] r = table.objects();
			return r;
		}

		public async Task<object> AeGetSite(string query, CancellationTokenSource cts)
		{
			if(cts.IsCancellationRequested)
				return null;

			string action = Core.AeGetSEString("action");
			string siteUrl = null;
			// Only get and delete read a request value. Other actions leave siteUrl null until
			// listAll sets it per site.
			if(action == "get" || action == "delete")
			{
				if(Core.AeIsAvailable("request"))
				{
					siteUrl = Core.AeGetSEString("request");
					if(siteUrl.Contains('!'))
						siteUrl = await Core.AeUnityBridge(siteUrl, cts);
				}
				else
					siteUrl = Core.AeGetSEString("request");

				if(string.IsNullOrEmpty(siteUrl) || siteUrl.StartsWith(Constant.NOASSIGN))
					siteUrl = Debug.Request_SearchAnalytics();
			}

			string permissionLevel = null;
			if(action == "get" || action == "delete")
			{
				permissionLevel = Core.AeGetSEString("siteUrl");
				if(Core.AeIsAvailable("siteUrl"))
				{
					if(permissionLevel.Contains(Constant.EXCLAIMATION_MARK))
						permissionLevel = await Core.AeUnityBridge(permissionLevel, cts) ?? string.Empty;
				}
				if(permissionLevel.Contains(Constant.EXCLAIMATION_MARK))
					permissionLevel = await Core.AeUnityBridge(permissionLevel, cts);
			}

			AeSEVectorClass table = new AeSEVectorClass();
			// list returns the site names as one siteUrl column, without any remote call.
			if(action == "list")
			{
				List<string> sites = Debug.AeGetListOfSites();
				table.addColumn(sites, "siteUrl");
			}
			else if(action == "listAll")
			{
				List<string> sites = Debug.AeGetListOfSites();
				// For each site, the leading NOASSIGN character is dropped, its details are
				// fetched, and a siteUrl column is filled with that site's name once per returned
				// row.
				foreach(var s in sites)
				{
					AeSEVectorClass t = new AeSEVectorClass();

					siteUrl = s;
					if(siteUrl.StartsWith(Constant.NOASSIGN))
						siteUrl = siteUrl.Substring(1);

					var url = new StringBuilder();
					url.Append(AeqGq8z).Append("get");
					url.Append(Constant.API_SITES);
					if(!string.IsNullOrEmpty(Core.AeProject))
						url.Append(Constant.PROJECT).Append(Uri.EscapeDataString(Core.AeProject));

					t = await AeGetWebmaster("get", url, siteUrl, cts);

					var listOfPermissions = new List<string>();
					for(int i = 0; i < t.Length; i++)
						listOfPermissions.Add(siteUrl);
					t.AeInsertColumnToBack(0, listOfPermissions, "siteUrl");

					// The first result replaces the empty table, so its columns define the layout.
					// Later results are appended with AeAddRows.
					if(table.Length == 0)
					{
						table = t;
					}
					else
					{
						table.AeAddRows(t);
					}
				}
			}
			else if(action == "get")
			{
				var url = new StringBuilder();
				url.Append(AeqGq8z).Append("get");
				url.Append(Constant.API_SITES);

				if(!string.IsNullOrEmpty(Core.AeProject))
					url.Append(Constant.PROJECT).Append(Uri.EscapeDataString(Core.AeProject));

				table = await AeGetWebmaster(action, url, siteUrl, cts);
			}
			else if(action == "delete")
			{
				var url = new StringBuilder();
				// delete builds its URL with Constant.ADD and the escaped permissionLevel value,
				// placed before API_PERMISSION and API_SITES.
				url.Append(AeqGq8z).Append(Constant.ADD);
				url.Append(Uri.EscapeDataString(permissionLevel));
				url.Append(Constant.API_PERMISSION);
				url.Append(Constant.API_SITES);
				if(!string.IsNullOrEmpty(Core.AeProject))
					url.Append(Constant.PROJECT).Append(Uri.EscapeDataString(Core.AeProject));

				table = await AeGetWebmaster(action, url, siteUrl, cts);
			}

			// For delete results, the lastSubmitted and lastDownloaded columns are parsed as
			// DateTime values in yyyy-MM-ddTHH:mm:ss format. The warnings, errors, submitted and
			// indexed columns are converted to doubles. Each conversion keeps the column's
			// position and name, and any column that is missing is skipped.
			if(action == "delete")
			{
				if(table.Length > 0)
				{
					int pos = table.AeGetColumnIndex("lastSubmitted");
					if(pos > -1)
					{
						List<DateTime?> lst = new List<DateTime?>(table.Length);
						lst = table.Aegsplite(pos, "yyyy-MM-ddTHH:mm:ss");
						table.Aesubsplite(pos, lst, table.colnames[pos]);
					}
					pos = table.AeGetColumnIndex("lastDownloaded");
					if(pos > -1)
					{
						List<DateTime?> lst = new List<DateTime?>(table.Length);
						lst = table.Aegsplite(pos, "yyyy-MM-ddTHH:mm:ss");
						table.Aesubsplite(pos, lst, table.colnames[pos]);
					}
					pos = table.AeGetColumnIndex("warnings");
					if(pos > -1)
					{
						List<double?> lst = new List<double?>(table.Length);
						lst = table.AeGetDoubleColumn(pos);
						table.Aesubsplite(pos, lst, table.colnames[pos]);
					}
					pos = table.AeGetColumnIndex("errors");
					if(pos > -1)
					{
						List<double?> lst = new List<double?>(table.Length);
						lst = table.AeGetDoubleColumn(pos);
						table.Aesubsplite(pos, lst, table.colnames[pos]);
					}
					pos = table.AeGetColumnIndex("submitted");
					if(pos > -1)
					{
						List<double?> lst = new List<double?>(table.Length);
						lst = table.AeGetDoubleColumn(pos);
						table.Aesubsplite(pos, lst, table.colnames[pos]);
					}
					pos = table.AeGetColumnIndex("indexed");
					if(pos > -1)
					{
						List<double?> lst = new List<double?>(table.Length);
						lst = table.AeGetDoubleColumn(pos);
						table.Aesubsplite(pos, lst, table.colnames[pos]);
					}
				}
			}
			object[] r = table.objects();
			return r;
		}

	}
}
