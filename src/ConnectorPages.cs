using System.Collections.Generic;
using System.Linq;
using Microsoft.AspNetCore.Components;

namespace PririTia
{
	/// <summary>What the connectors' report pages share: the popup showing a page and the list of stored accounts.</summary>
	internal static class ConnectorPages
	{
		/// <summary>The popup window showing the page at the current address.</summary>
		internal static PopupWindow PopupOf(NavigationManager navigation)
		{
			string path = navigation.ToBaseRelativePath(navigation.Uri).Split('?')[0];
			return aeCore.Ae8kVk8q.FirstOrDefault(popup => popup.Key.TrimStart('/') == path).Value;
		}

		/// <summary>The stored accounts as the account picker lists them: the default account, or none.</summary>
		internal static List<string> AccountList(string account) => string.IsNullOrEmpty(account) ? new List<string>() : new List<string> { account };
	}
}
