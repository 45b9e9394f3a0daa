// Stands in for Syncfusion.Blazor.InPlaceEditor: the editor's template and events children, its enums and the change
// event arguments.
using Microsoft.AspNetCore.Components;

namespace Syncfusion.Blazor.InPlaceEditor
{
	public enum RenderMode
	{
		Inline,
		Popup,
	}

	public enum EditableType
	{
		Click,
		DblClick,
	}

	public enum InputType
	{
		Text,
	}

	public class ChangeEventArgs<TValue>
	{
		public TValue Value { get; set; }

		public TValue PreviousValue { get; set; }
	}

	// The part of SfInPlaceEditor that its template asks whether to show.
	public abstract class SfInPlaceEditorBase : ComponentBase
	{
		internal bool HasTemplate;

		internal bool Editing;

		internal void AddTemplate()
		{
			if (HasTemplate) return;
			HasTemplate = true;
			InvokeAsync(StateHasChanged);
		}
	}

	// The editor shown while editing, in place of a plain text box.
	public class InPlaceEditorTemplate : ComponentBase
	{
		[CascadingParameter]
		SfInPlaceEditorBase Editor { get; set; }

		[Parameter]
		public RenderFragment ChildContent { get; set; }

		protected override void OnInitialized() => Editor?.AddTemplate();

		protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder builder)
		{
			if (Editor != null && Editor.Editing) builder.AddContent(0, ChildContent);
		}
	}

	public class InPlaceEditorEvents<TValue> : ComponentBase
	{
		[CascadingParameter]
		SfInPlaceEditor<TValue> Editor { get; set; }

		[Parameter]
		public EventCallback<ChangeEventArgs<TValue>> ValueChange { get; set; }

		protected override void OnInitialized()
		{
			if (Editor != null) Editor.Events = this;
		}
	}
}
