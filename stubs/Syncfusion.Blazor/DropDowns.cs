// Stands in for Syncfusion.Blazor.DropDowns (list box and drop-down list): the list data behind SfListBox and
// SfDropDownList with its text/value fields and item adding/removing, their field-settings and events children, and the
// event arguments the pages take.
using Microsoft.AspNetCore.Components;

namespace Syncfusion.Blazor.DropDowns
{
	// The field settings a list takes from its ListBoxFieldSettings / DropDownListFieldSettings child.
	public abstract class SfDropDownBase : ComponentBase
	{
		// The item properties shown and used as value.
		internal string TextField;
		internal string ValueField;

		internal void SetFields(string text, string value)
		{
			if (TextField == text && ValueField == value) return;
			TextField = text;
			ValueField = value;
			InvokeAsync(StateHasChanged);
		}
	}

	// The list part common to SfListBox and SfDropDownList.
	public abstract class SfDropDownBase<TItem> : SfDropDownBase
	{
		[Parameter]
		public IEnumerable<TItem> DataSource { get; set; }

		[Parameter]
		public RenderFragment ChildContent { get; set; }

		// The list once items were added or removed; until then the DataSource itself.
		List<TItem> changedList;
		IEnumerable<TItem> shownSource;

		protected IEnumerable<TItem> Items => changedList ?? DataSource ?? Enumerable.Empty<TItem>();

		protected override void OnParametersSet()
		{
			if (!ReferenceEquals(DataSource, shownSource))
			{
				if (shownSource is System.Collections.Specialized.INotifyCollectionChanged oldSource) oldSource.CollectionChanged -= OnSourceChanged;
				shownSource = DataSource;
				changedList = null;
				if (shownSource is System.Collections.Specialized.INotifyCollectionChanged newSource) newSource.CollectionChanged += OnSourceChanged;
			}
		}

		// A source the page refills in place is shown anew, as the list follows its collection's changes.
		void OnSourceChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
		{
			changedList = null;
			InvokeAsync(StateHasChanged);
		}

		public IEnumerable<TItem> GetDataList() => Items.ToList();

		public Task AddItemsAsync(IEnumerable<TItem> items, int? itemIndex = null)
		{
			List<TItem> list = changedList ??= Items.ToList();
			List<TItem> added = items?.ToList() ?? new List<TItem>();
			if (itemIndex is int index && index >= 0 && index <= list.Count) list.InsertRange(index, added);
			else list.AddRange(added);
			return InvokeAsync(StateHasChanged);
		}

		public Task RemoveItemAsync(IEnumerable<TItem> items, int? itemIndex = null)
		{
			List<TItem> list = changedList ??= Items.ToList();
			if (itemIndex is int index && index >= 0 && index < list.Count)
			{
				list.RemoveAt(index);
			}
			else
			{
				foreach (TItem item in items?.ToList() ?? new List<TItem>())
				{
					string value = ValueOf(item);
					list.RemoveAll(entry => Equals(entry, item) || ValueOf(entry) == value);
				}
			}
			return InvokeAsync(StateHasChanged);
		}

		protected string TextOf(TItem item) => FieldOf(item, TextField ?? ValueField);

		protected string ValueOf(TItem item) => FieldOf(item, ValueField ?? TextField);

		static string FieldOf(object item, string name)
		{
			if (item == null) return null;
			if (item is string || string.IsNullOrEmpty(name)) return item.ToString();
			Type type = item.GetType();
			object value = type.GetProperty(name)?.GetValue(item) ?? type.GetField(name)?.GetValue(item);
			return value?.ToString();
		}

		// A string (or strings) taken from the browser, as the bound value type.
		protected static TValue ToValue<TValue>(IReadOnlyList<string> values)
		{
			Type type = typeof(TValue);
			if (type.IsAssignableFrom(typeof(string[]))) return (TValue)(object)values.ToArray();
			if (type.IsAssignableFrom(typeof(List<string>))) return (TValue)(object)values.ToList();
			string first = values.FirstOrDefault();
			if (string.IsNullOrEmpty(first)) return default;
			if (type == typeof(string)) return (TValue)(object)first;
			Type target = Nullable.GetUnderlyingType(type) ?? type;
			return (TValue)Convert.ChangeType(first, target, System.Globalization.CultureInfo.InvariantCulture);
		}

		protected static IEnumerable<string> ValuesOf(object value)
		{
			if (value == null) return Enumerable.Empty<string>();
			if (value is string text) return new[] { text };
			if (value is System.Collections.IEnumerable list) return list.Cast<object>().Select(entry => entry?.ToString());
			return new[] { Convert.ToString(value, System.Globalization.CultureInfo.InvariantCulture) };
		}
	}

	public abstract class FieldSettingsBase : ComponentBase
	{
		[CascadingParameter]
		SfDropDownBase Parent { get; set; }

		[Parameter]
		public string Text { get; set; }

		[Parameter]
		public string Value { get; set; }

		protected override void OnParametersSet() => Parent?.SetFields(Text, Value);
	}

	public class ListBoxFieldSettings : FieldSettingsBase
	{
	}

	public class DropDownListFieldSettings : FieldSettingsBase
	{
	}

	public class ListBoxEvents<TValue, TItem> : ComponentBase
	{
		[CascadingParameter]
		SfListBox<TValue, TItem> Parent { get; set; }

		[Parameter]
		public EventCallback<ListBoxChangeEventArgs<TValue, TItem>> ValueChange { get; set; }

		protected override void OnInitialized()
		{
			if (Parent != null) Parent.Events = this;
		}
	}

	public class DropDownListEvents<TValue, TItem> : ComponentBase
	{
		[CascadingParameter]
		SfDropDownList<TValue, TItem> Parent { get; set; }

		[Parameter]
		public EventCallback<SelectEventArgs<TItem>> OnValueSelect { get; set; }

		[Parameter]
		public EventCallback<ChangeEventArgs<TValue, TItem>> ValueChange { get; set; }

		[Parameter]
		public EventCallback<ClosedEventArgs> Closed { get; set; }

		protected override void OnInitialized()
		{
			if (Parent != null) Parent.Events = this;
		}
	}

	public class SelectEventArgs<T>
	{
		public T ItemData { get; set; }

		// The selected value: the item itself.
		public T Value => ItemData;
	}

	public class ChangeEventArgs<TValue, TItem>
	{
		public TValue Value { get; set; }

		public TItem ItemData { get; set; }
	}

	public class ListBoxChangeEventArgs<TValue, TItem>
	{
		public TValue Value { get; set; }

		public IEnumerable<TItem> Items { get; set; }
	}

	public class ClosedEventArgs
	{
	}
}
