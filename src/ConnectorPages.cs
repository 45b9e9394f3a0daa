using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Components;
using Syncfusion.Blazor.DropDowns;

namespace PririTia
{
	/// <summary>What the connectors' report pages share: the popup showing a page, the list of stored accounts and the
	/// reading of a list box.</summary>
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

		/// <summary>The items of a list box once it is drawn (one with no data gives none), else its backing list.</summary>
		internal static async Task<List<T>> ListItems<T>(Func<SfListBox<string[], T>> box, Func<IEnumerable<T>> backing)
		{
			if (!aeCore.IsOnUiThread) await aeCore.UiContext;
			if (box() == null) return backing().ToList();
			return box().GetDataList()?.ToList() ?? new List<T>();
		}
	}
}
