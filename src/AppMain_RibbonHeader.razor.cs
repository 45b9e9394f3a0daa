/*
 * Renders one 39px header strip in grid row 3, choosing one of three layouts on each render from
 * HeaderMode and SelectedSheet. The parent supplies every displayed value as a parameter. The
 * component reports back in two ways: it invokes Aejq3g8k with a fixed string when OK is clicked,
 * and it passes in-place editor change events to Ae7qBX. Edits to Ae9bK5v are written only to this
 * component's own parameter property, so a parent re-render that supplies Ae9bK5v again replaces
 * the edited text.
 */
using System;
using System.Linq.Expressions;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Syncfusion.Blazor.InPlaceEditor;
using Syncfusion.Blazor.Inputs;

namespace PririTia
{
    public class AppMain_RibbonHeader : ComponentBase
    {
        /// <summary>
        /// Invoked only from the SelectACell layout's OK button, always with the string
        /// "SelectACell_OK".
        /// </summary>
        [Parameter]
        public EventCallback<string> Aejq3g8k { get; set; }


        /// <summary>
        /// Handed to the in-place editor's ValueChange event in the default layout; no other layout
        /// uses it.
        /// </summary>
        [Parameter]
        public EventCallback<Syncfusion.Blazor.InPlaceEditor.ChangeEventArgs<string>> Ae7qBX { get; set; }

        /// <summary>
        /// With the default None, the default layout renders unless SelectedSheet is the
        /// step-results sheet.
        /// </summary>
        [Parameter]
        public AppMainRazor.HeaderModes HeaderMode { get; set; } = AppMainRazor.HeaderModes.None;

        [Parameter]
        public string SelectedSheet { get; set; } = null;

        [Parameter]
        public string AeXxk { get; set; } = null;

        [Parameter]
        public string Ae9bK5v { get; set; } = null;

        [Parameter]
        public string Ae5x8kQg { get; set; } = null;

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // One expression instance serves as ValueExpression for whichever input renders, and
            // both inputs bind to Ae9bK5v.
            Expression<Func<string>> valueExpression = () => Ae9bK5v;

            // Message mode and the step-results sheet can hold together; then both inner blocks
            // render inside the gold strip.
            if (HeaderMode == AppMainRazor.HeaderModes.Message || SelectedSheet == "ᴁ Step Results")
            {
                // Sequence numbers are fixed literals that Blazor uses to diff renders, so each
                // must stay unique and unchanged across branches when editing.
                builder.OpenElement(0, "div");
                builder.AddAttribute(1, "class", "ae-grid");
                builder.AddAttribute(2, "style", "grid-row:3; height:39px; gap:0; padding:0 ;margin:0; grid-template-rows:auto; grid-template-columns:150px 1fr 2fr;background-color:gold;");

                // In Message mode on any other sheet, columns 1 and 2 stay empty and only the
                // italic message in column 3 appears.
                if (SelectedSheet == "ᴁ Step Results")
                {
                    builder.OpenElement(3, "div");
                    builder.AddAttribute(4, "style", "grid-column:1;justify-self:end;align-self:center;margin:0 10px;");
                    builder.AddContent(5, AeXxk);
                    builder.CloseElement();
                    builder.AddMarkupContent(6, "\r\n            ");

                    builder.OpenElement(7, "div");
                    builder.AddAttribute(8, "style", "grid-row:1; grid-column:2;align-self:center; margin:2px;");
                    // The box is read-only, so this layout displays Ae9bK5v rather than offering
                    // it for editing.
                    builder.OpenComponent<SfTextBox>(9);
                    builder.AddComponentParameter(10, "Placeholder", "");
                    builder.AddComponentParameter(11, "Width", "100%");
                    builder.AddComponentParameter(12, "Readonly", true);
                    builder.AddComponentParameter(13, "Value", Ae9bK5v);
                    builder.AddComponentParameter(14, "ValueChanged", EventCallback.Factory.Create<string>(this, value => Ae9bK5v = value));
                    builder.AddComponentParameter(15, "ValueExpression", valueExpression);
                    builder.CloseComponent();
                    builder.CloseElement();
                }

                // Column 3 carries the parent's message text in italics. The 150px/1fr/2fr
                // template keeps it to the right of the label and box.
                if (HeaderMode == AppMainRazor.HeaderModes.Message)
                {
                    builder.OpenElement(16, "div");
                    builder.AddAttribute(17, "style", "grid-column:3;align-self:center;justify-self:center;");
                    builder.OpenElement(18, "i");
                    builder.AddContent(19, Ae5x8kQg);
                    builder.CloseElement();
                    builder.CloseElement();
                }

                builder.CloseElement();
            }
            else if (HeaderMode == AppMainRazor.HeaderModes.SelectACell)
            {
                builder.OpenElement(20, "div");
                builder.AddAttribute(21, "class", "ae-grid ae-green");
                // The outer 1fr columns absorb spare width, which centres the button in column 2
                // and the instruction text in column 3.
                builder.AddAttribute(22, "style", "grid-row:3; height:39px; gap:0; padding:0; margin:0; grid-template-rows:auto; grid-template-columns:1fr auto auto 1fr;");

                builder.OpenElement(23, "button");
                builder.AddAttribute(24, "class", "btn btn-success");
                builder.AddAttribute(25, "style", "grid-column:2;align-self:center; margin:4px 20px;");
                // The click passes no data of its own. The parent tells this OK apart only by the
                // literal string.
                builder.AddAttribute(26, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => Aejq3g8k.InvokeAsync("SelectACell_OK")));
                builder.AddMarkupContent(27, "\r\n            OK\r\n        ");
                builder.CloseElement();
                builder.AddMarkupContent(28, "\r\n        ");
                builder.AddMarkupContent(29, "<div style=\"grid-column:3;align-self:center; margin:4px;\"><b>Select a worksheet cell, then click 'OK' to continue</b></div>");

                builder.CloseElement();
            }
            else
            {
                // Covers None and every mode other than Message and SelectACell, unless the
                // step-results sheet is selected.
                builder.OpenElement(30, "div");
                builder.AddAttribute(31, "class", "ae-grid");
                builder.AddAttribute(32, "style", "grid-row:3; height:39px; gap:0; padding:0 ;margin:0; grid-template-rows:auto; grid-template-columns:150px 2fr 2fr;background-color:gainsboro;");

                builder.OpenElement(33, "div");
                builder.AddAttribute(34, "style", "grid-column:1;justify-self:end;align-self:center;margin:0 10px;");
                builder.AddContent(35, AeXxk);
                builder.CloseElement();
                builder.AddMarkupContent(36, "\r\n        ");

                builder.OpenElement(37, "div");
                builder.AddAttribute(38, "style", "grid-row:1; grid-column:2;align-self:center; margin:2px;background-color:white;");
                // The editor turns editable on a click, shows no Save/Cancel buttons, and submits
                // on Enter.
                builder.OpenComponent<SfInPlaceEditor<string>>(39);
                builder.AddComponentParameter(40, "Mode", Syncfusion.Blazor.InPlaceEditor.RenderMode.Inline);
                builder.AddComponentParameter(41, "EditableOn", EditableType.Click);
                builder.AddComponentParameter(42, "Type", Syncfusion.Blazor.InPlaceEditor.InputType.Text);
                builder.AddComponentParameter(43, "ShowButtons", false);
                builder.AddComponentParameter(44, "SubmitOnEnter", true);
                builder.AddComponentParameter(45, "EmptyText", "");
                builder.AddComponentParameter(46, "Value", Ae9bK5v);
                builder.AddComponentParameter(47, "ValueChanged", EventCallback.Factory.Create<string>(this, value => Ae9bK5v = value));
                builder.AddComponentParameter(48, "ValueExpression", valueExpression);
                // The template replaces the editor's own input with a plain text input that binds
                // two-way to Ae9bK5v.
                builder.AddAttribute(49, "ChildContent", (RenderFragment)(editorBuilder =>
                {
                    editorBuilder.OpenComponent<InPlaceEditorTemplate>(50);
                    editorBuilder.AddAttribute(51, "ChildContent", (RenderFragment)(templateBuilder =>
                    {
                        templateBuilder.OpenElement(52, "input");
                        templateBuilder.AddAttribute(53, "type", "text");
                        templateBuilder.AddAttribute(54, "style", "width:100%;");
                        templateBuilder.AddAttribute(55, "value", BindConverter.FormatValue(Ae9bK5v));
                        // onchange fires when the browser commits the value, on blur or Enter, not
                        // on each keystroke. The binder then parses the value and assigns it to
                        // Ae9bK5v.
                        templateBuilder.AddAttribute(56, "onchange", EventCallback.Factory.CreateBinder(this, value => Ae9bK5v = value, Ae9bK5v));
                        // Marks value as an attribute the browser can change, so the renderer's
                        // diff compares against the live input value and does not skip the update.
                        templateBuilder.SetUpdatesAttributeName("value");
                        templateBuilder.CloseElement();
                    }));
                    editorBuilder.CloseComponent();
                    editorBuilder.AddMarkupContent(57, "\r\n                ");
                    editorBuilder.OpenComponent<InPlaceEditorEvents<string>>(58);
                    // Editor value changes go to the parent through Ae7qBX. The parent learns of
                    // edits only through this path, because the local assignment never reaches it.
                    editorBuilder.AddComponentParameter(59, "ValueChange", EventCallback.Factory.Create<Syncfusion.Blazor.InPlaceEditor.ChangeEventArgs<string>>(this, Ae7qBX));
                    editorBuilder.CloseComponent();
                }));
                builder.CloseComponent();
                builder.CloseElement();

                builder.CloseElement();
            }
        }
    }
}
