namespace PririTia.aeConnectorBingWebmaster
{
    /// <summary>Bing Webmaster accounts (an API key per account).</summary>
    internal class AeX3b9zk : ConnectorAccounts<AeX3b9zk> { }

    /// <summary>The JSON tree decoder under the name this connector calls it by.</summary>
    internal static class Json
    {
        internal static object JsonDecode(string json) => PririTia.aeConnectorGoogleAnalytics.JsonTree.Aexqby(json);
    }
}

namespace PririTia.aeConnectorBingWebmaster
{
    /// <summary>Reads the service's JSON replies: the rows under a data node, and one value.</summary>
    internal static class BingWebmasterJson
    {
        /// <summary>The rows under the first of the nodes as a table (header row first); flatten is the column selection.</summary>
        internal static object[,] AeXQbb(string json, string flatten, System.Collections.Generic.List<string> nodes)
        {
            return new JsonDecoder().JsonDecode(json, nodes != null && nodes.Count > 0 ? nodes[0] : null, flatten);
        }

        /// <summary>The value of a key in the reply; null when it is not there.</summary>
        internal static string AejvX5j(string json, string key) => aeCore.GetJsonValue(key, json);
    }
}
