using System.Collections.Generic;

namespace PririTia
{
	/// <summary>
	/// The plug-in members every connector added here shares: the host it was created by, the lines its page was
	/// opened with, and its name (its namespace without the common prefix). TConnector is the connector.
	/// </summary>
	internal class ConnectorPlugin<TConnector>
	{
		protected ConnectorPlugin() { }

		protected ConnectorPlugin(CommandEngine host)
		{
			AeXJ9wj = host;
		}

		public static CommandEngine AeXJ9wj { get; set; } = null;

		/// <summary>The lines the page was opened with (a saved query).</summary>
		internal static List<string> AeQwWX { get; set; } = new List<string>();

		public static string AeJB0zv => typeof(TConnector).Namespace.Replace(aeCore.g[294], string.Empty);

		public string AeJW3k8g() { return AeJB0zv; }
	}
}
