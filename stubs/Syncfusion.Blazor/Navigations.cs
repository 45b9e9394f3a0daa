// Stands in for Syncfusion.Blazor.Navigations (menu and tabs): the menu's item model and items, its field settings and
// events children, the tabs' items and events children, and the event arguments the pages take.
using Microsoft.AspNetCore.Components;

namespace Syncfusion.Blazor.Navigations
{
	public class MenuItemModel
	{
		public string Id { get; set; }

		public string Text { get; set; }
	}

	public class MenuEventArgs<T>
	{
		public T Item { get; set; }
	}

	// Tab selection: the tab chosen and the one before.
	public class SelectEventArgs
	{
		public int SelectedIndex { get; set; }

		public int PreviousIndex { get; set; }
	}

	// Toolbar click.
	public class ClickEventArgs
	{
	}

	// What menu items declared in markup are added to: the menu itself or a parent item.
	public interface IMenuItemOwner
	{
		void AddItem(MenuItem item);

		void RemoveItem(MenuItem item);
	}

	// The menu part that takes field settings and declared items.
	public abstract class SfMenuBase : ComponentBase, IMenuItemOwner
	{
		internal string IdField = "Id";
		internal string ParentIdField = "ParentId";
		internal string TextField = "Text";
		internal string ChildrenField = "Items";
		internal readonly List<MenuItem> DeclaredItems = new List<MenuItem>();

		internal void SetFields(string id, string parentId, string text, string children)
		{
			IdField = id ?? IdField;
			ParentIdField = parentId ?? ParentIdField;
			TextField = text ?? TextField;
			ChildrenField = children ?? ChildrenField;
			Refresh();
		}

		internal void Refresh() => InvokeAsync(StateHasChanged);

		public void AddItem(MenuItem item)
		{
			DeclaredItems.Add(item);
			Refresh();
		}

		public void RemoveItem(MenuItem item)
		{
			DeclaredItems.Remove(item);
			Refresh();
		}
	}

	// A menu item declared in markup (<MenuItems><MenuItem Id=".." Text=".."/></MenuItems>); its own <MenuItems> are its sub-items.
	public class MenuItem : ComponentBase, IMenuItemOwner, IDisposable
	{
		[CascadingParameter]
		IMenuItemOwner Owner { get; set; }

		[Parameter]
		public string Id { get; set; }

		[Parameter]
		public string Text { get; set; }

		[Parameter]
		public RenderFragment ChildContent { get; set; }

		internal readonly List<MenuItem> Items = new List<MenuItem>();

		internal SfMenuBase Menu => Owner as SfMenuBase ?? (Owner as MenuItem)?.Menu;

		string shownId;
		string shownText;

		protected override void OnInitialized() => Owner?.AddItem(this);

		protected override void OnParametersSet()
		{
			if (shownId == Id && shownText == Text) return;
			shownId = Id;
			shownText = Text;
			Menu?.Refresh();
		}

		protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder builder)
		{
			builder.OpenComponent<CascadingValue<IMenuItemOwner>>(0);
			builder.AddComponentParameter(1, "Value", this);
			builder.AddComponentParameter(2, "IsFixed", true);
			builder.AddComponentParameter(3, "ChildContent", ChildContent);
			builder.CloseComponent();
		}

		public void AddItem(MenuItem item)
		{
			Items.Add(item);
			Menu?.Refresh();
		}

		public void RemoveItem(MenuItem item)
		{
			Items.Remove(item);
			Menu?.Refresh();
		}

		public void Dispose() => Owner?.RemoveItem(this);
	}

	public class MenuItems : ComponentBase
	{
		[Parameter]
		public RenderFragment ChildContent { get; set; }

		protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder builder)
		{
			builder.AddContent(0, ChildContent);
		}
	}

	public class MenuFieldSettings : ComponentBase
	{
		[CascadingParameter]
		SfMenuBase Menu { get; set; }

		[Parameter]
		public string ItemId { get; set; }

		[Parameter]
		public string ParentId { get; set; }

		[Parameter]
		public string Text { get; set; }

		[Parameter]
		public string Children { get; set; }

		protected override void OnParametersSet() => Menu?.SetFields(ItemId, ParentId, Text, Children);
	}

	public class MenuEvents<TValue> : ComponentBase
	{
		[CascadingParameter]
		SfMenu<TValue> Menu { get; set; }

		[Parameter]
		public EventCallback<MenuEventArgs<TValue>> ItemSelected { get; set; }

		protected override void OnInitialized()
		{
			if (Menu != null) Menu.Events = this;
		}
	}

	// The tabs part that takes the declared tab items.
	public abstract class SfTabBase : ComponentBase
	{
		internal readonly List<TabItem> TabItemList = new List<TabItem>();

		internal abstract bool IsSelected(TabItem item);

		internal void Refresh() => InvokeAsync(StateHasChanged);
	}

	public class TabItems : ComponentBase
	{
		[Parameter]
		public RenderFragment ChildContent { get; set; }

		protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder builder)
		{
			builder.AddContent(0, ChildContent);
		}
	}

	// A tab: its header (Header, or a <TabHeader> in its ChildContent) and its ContentTemplate, shown while it is selected.
	public class TabItem : ComponentBase, IDisposable
	{
		[CascadingParameter]
		SfTabBase Tab { get; set; }

		[Parameter]
		public TabHeader Header { get; set; }

		[Parameter]
		public RenderFragment ChildContent { get; set; }

		[Parameter]
		public RenderFragment ContentTemplate { get; set; }

		internal string HeaderText;

		internal string Text => HeaderText ?? Header?.Text;

		string shownText;

		protected override void OnInitialized()
		{
			Tab?.TabItemList.Add(this);
			Tab?.Refresh();
		}

		protected override void OnParametersSet() => ShowText();

		internal void SetHeader(string text)
		{
			HeaderText = text;
			ShowText();
		}

		// The tab bar is drawn again only when a header text changed.
		void ShowText()
		{
			if (shownText == Text) return;
			shownText = Text;
			Tab?.Refresh();
		}

		protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder builder)
		{
			builder.OpenComponent<CascadingValue<TabItem>>(0);
			builder.AddComponentParameter(1, "Value", this);
			builder.AddComponentParameter(2, "IsFixed", true);
			builder.AddComponentParameter(3, "ChildContent", ChildContent);
			builder.CloseComponent();
			if (Tab != null && Tab.IsSelected(this))
			{
				builder.OpenElement(4, "div");
				builder.AddAttribute(5, "class", "e-content");
				builder.AddContent(6, ContentTemplate);
				builder.CloseElement();
			}
		}

		public void Dispose()
		{
			Tab?.TabItemList.Remove(this);
			Tab?.Refresh();
		}
	}

	public class TabHeader : ComponentBase
	{
		[CascadingParameter]
		TabItem Item { get; set; }

		[Parameter]
		public string Text { get; set; }

		protected override void OnParametersSet() => Item?.SetHeader(Text);
	}

	public class TabEvents : ComponentBase
	{
		[CascadingParameter]
		SfTab Tab { get; set; }

		[Parameter]
		public EventCallback<SelectEventArgs> Selected { get; set; }

		protected override void OnInitialized()
		{
			if (Tab != null) Tab.Events = this;
		}
	}
}
