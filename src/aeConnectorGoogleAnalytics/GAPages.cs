using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace PririTia.aeConnectorGoogleAnalytics
{
	/// <summary>The pickers' lists the Google Analytics report pages share, read from the connector's loaded state.</summary>
	internal static class GAPages
	{
		/// <summary>Loads the account's summaries (a refusal goes to refused) and gives their accounts.</summary>
		internal static async Task<List<Item>> AccountsAsync(string account, Action<string> refused, CancellationTokenSource cts)
		{
			string error = await Connector.Ae3vqz8x.Ae0qz3xY(account, cts);
			if (!string.IsNullOrEmpty(error)) refused(error);
			return Connector.Ae3vqz8x.Aeq8w4wZ.Select(summary => new Item(summary.Ae3k0vK5b, summary.AeXxyv)).ToList();
		}

		/// <summary>The properties of an account of the loaded summaries.</summary>
		internal static List<Item> Properties(string account)
		{
			AccountSummary summary = Connector.Ae3vqz8x.Aeq8w4wZ.FirstOrDefault(entry => entry.Ae3k0vK5b == account);
			return summary == null ? new List<Item>() : summary.Ae4j1qyk.Select(property => new Item(property.AekK6kq, property.AeXxyv)).ToList();
		}

		/// <summary>The current property's fields (key, display name).</summary>
		internal static List<Item> Fields() => Connector.Ae3vqz8x.AeXZ7jY.Select(field => new Item(field.Key, string.IsNullOrEmpty(field.Value?.AeVZw7z) ? field.Key : field.Value.AeVZw7z)).ToList();

		/// <summary>The service's columns (id, display name).</summary>
		internal static List<Item> Columns(MetadataColumn[] columns) => (columns ?? new MetadataColumn[0]).Select(column => new Item(column.Ae0v6qwX, string.IsNullOrEmpty(column.AeK9zxZ) ? column.Ae0v6qwX : column.AeK9zxZ)).ToList();
	}
}
