using System;
using System.Collections;
using System.Collections.Generic;
using System.Text.Json;
using System.Threading;
using System.Threading.Tasks;

namespace PririTia
{
    /// <summary>
    /// The account store of one connector (T names it): a settings file of the core
    /// (aeCore.ReadSettings) named after T, whose entries are keyed by account name plus a
    /// suffix; an account's token is kept under the account name plus g[20], as stored, and goes
    /// to the request helpers in that form.
    /// </summary>
    internal class ConnectorAccounts<T>
    {
        static string StoreName => typeof(T).Name;

        /// <summary>The stored value of a key; empty when there is none.</summary>
        internal static string AeQJqV(string key)
        {
            if (key == null) return string.Empty;
            Dictionary<string, string> settings = aeCore.ReadSettings(StoreName);
            return settings.TryGetValue(key, out string value) ? value : string.Empty;
        }

        /// <summary>The default account: the first stored one; empty when none is stored.</summary>
        internal static string Aeq3jQk()
        {
            foreach (string key in aeCore.ReadSettings(StoreName).Keys)
            {
                if (key.EndsWith(aeCore.g[20]) && key.Length > aeCore.g[20].Length) return key.Substring(0, key.Length - aeCore.g[20].Length);
            }
            return string.Empty;
        }

        /// <summary>Whether the account is stored.</summary>
        internal static bool AegV0k(string account)
        {
            return !string.IsNullOrEmpty(account) && aeCore.ReadSettings(StoreName).ContainsKey(account + aeCore.g[20]);
        }

        /// <summary>Whether the account has a token.</summary>
        internal static bool AeQ7jq2w(string account)
        {
            return !string.IsNullOrEmpty(account) && !string.IsNullOrEmpty(AeQJqV(account + aeCore.g[20]));
        }

        /// <summary>
        /// The account's token for a request; empty when the account has none. The exchange of a
        /// stored token at the service's token address is not in the source: the stored token is
        /// handed on as it is.
        /// </summary>
        internal static Task<string> Ae8bKb(string account, bool renew, CancellationTokenSource cts)
        {
            if (cts.IsCancellationRequested || string.IsNullOrEmpty(account)) return Task.FromResult(string.Empty);
            return Task.FromResult(AeQJqV(account + aeCore.g[20]));
        }

        /// <summary>The account's key for services that take a key instead of a token.</summary>
        internal static string Aeq2jq1x(string account)
        {
            return string.IsNullOrEmpty(account) ? string.Empty : AeQJqV(account + aeCore.g[20]);
        }
    }
}

namespace PririTia.aeConnectorGoogleAnalytics
{
    /// <summary>Google Analytics accounts, with the sign-in steps its report pages call.</summary>
    internal class AeX3bzB : AdsAccounts<AeX3bzB> { }

    /// <summary>
    /// Decodes a JSON text into a tree: objects as Hashtable, arrays as ArrayList, strings,
    /// numbers as double, true/false as bool, null as null. Text that is not JSON gives null.
    /// </summary>
    internal static class JsonTree
    {
        internal static object Aexqby(string json)
        {
            if (string.IsNullOrEmpty(json)) return null;
            try
            {
                using JsonDocument document = JsonDocument.Parse(json);
                return ToTree(document.RootElement);
            }
            catch (JsonException)
            {
                return null;
            }
        }

        static object ToTree(JsonElement element)
        {
            switch (element.ValueKind)
            {
                case JsonValueKind.Object:
                    Hashtable table = new Hashtable();
                    foreach (JsonProperty property in element.EnumerateObject()) table[property.Name] = ToTree(property.Value);
                    return table;
                case JsonValueKind.Array:
                    ArrayList list = new ArrayList();
                    foreach (JsonElement item in element.EnumerateArray()) list.Add(ToTree(item));
                    return list;
                case JsonValueKind.String: return element.GetString();
                case JsonValueKind.Number: return element.GetDouble();
                case JsonValueKind.True: return true;
                case JsonValueKind.False: return false;
                default: return null;
            }
        }
    }
}
