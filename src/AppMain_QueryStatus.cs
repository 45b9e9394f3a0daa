/*
 * Renders a status strip of three controls: a red text block showing AeQ9wxw, a drop-down listing
 * the strings in Aej2q7yB with the last one selected, and a button. The drop-down's
 * background-color value and the button's class, title and disabled state come from properties
 * that are evaluated on each render. These properties read aeCore.AekvXk's two token sources and
 * its AexkJG flag, together with the Aej8xy4b parameter. Clicking the button calls
 * aeCore.AekvXk.AeJk7b7x and then aeCore.AeqbbJ. Changing the drop-down joins all messages into
 * one text and passes it to aeCore.AeQJW1g with a token source linked to Ae3xv3wQ.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.Maui.Controls;
using System.Collections.ObjectModel;
using MimeKit;
using Syncfusion.Blazor;
using Microsoft.AspNetCore.Components.Sections;
using System.IO.Compression;
using CommunityToolkit.Maui.Core;

namespace PririTia;



public class AppMain_QueryStatus : Microsoft.AspNetCore.Components.ComponentBase
{

    [Microsoft.AspNetCore.Components.Parameter]
    public bool Aej8xy4b { get; set; }
    [Microsoft.AspNetCore.Components.Parameter]
    public string? AeQ9wxw { get; set; }
    [Microsoft.AspNetCore.Components.Parameter]
    public ObservableCollection<string>? Aej2q7yB { get; set; }

    protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder)
    {
        __builder.OpenElement(0, "div");
        __builder.AddAttribute(1, "class", "ae-text-red");
        __builder.AddAttribute(2, "style", "grid-column:9;margin:1px 5px;align-self:center;");
        __builder.AddContent(3, AeQ9wxw);
        __builder.CloseElement();
        __builder.AddMarkupContent(4, "\r\n");
        __builder.OpenElement(5, "select");
        __builder.AddAttribute(6, "style", "grid-column:10;align-self:center;border:none;height:32px;line-height:32px;background-color:" + background + ";");
        __builder.AddAttribute<Microsoft.AspNetCore.Components.ChangeEventArgs>(7, "onchange", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.ChangeEventArgs>(this, Ae0q7q0gZ));

        // Every item except the last becomes a plain option, and the last is marked selected, so
        // the drop-down shows the final message. An empty list renders a select with no options.
        for (var i = 0; i < Aej2q7yB.Count; i++)
        {
            if (i < Aej2q7yB.Count - 1)
            {
                __builder.OpenElement(8, "option");
                __builder.AddAttribute(9, "style");
                __builder.AddContent(10, Aej2q7yB[i]);
                __builder.CloseElement();
            }
            else
            {
                __builder.OpenElement(11, "option");
                __builder.AddAttribute(12, "selected");
                __builder.AddAttribute(13, "style");
                __builder.AddContent(14, Aej2q7yB[i]);
                __builder.CloseElement();
            }
        }

        __builder.CloseElement();
        __builder.AddMarkupContent(15, "\r\n");
        __builder.OpenElement(16, "button");
        __builder.AddAttribute(17, "class", "btn " + bclass);
        __builder.AddAttribute(18, "style", "grid-column:11;margin: 1px 10px;width:100px;");
        __builder.AddAttribute<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(19, "onclick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, QueryStatusButton_Click));
        __builder.AddAttribute(20, "disabled", isDisabled);
        __builder.AddContent(21, btitle);
        __builder.CloseElement();
    }
    /// <summary>
    /// Checks run in order and the first match wins: a cancelled AexvYw or Ae3xv3wQ, then AexkJG or
    /// Aej8xy4b being true, then an empty list, then a last message that starts with aeCore.g[56].
    /// Anything else falls through to the same value as the empty case.
    /// </summary>
    private string background
    {
        get {
            if (aeCore.AekvXk.AexvYw != null && aeCore.AekvXk.AexvYw.IsCancellationRequested)
            {
                return aeCore.g[1237];
            }
            else if (aeCore.AekvXk.Ae3xv3wQ != null && aeCore.AekvXk.Ae3xv3wQ.IsCancellationRequested)
            {
                return aeCore.g[1237];
            }
            else if (aeCore.AekvXk.AexkJG || Aej8xy4b)
            {
                return aeCore.g[1240];
            }
            else if (Aej2q7yB.Count == 0)
            {
                return aeCore.g[4577];
            }
            else
            {
                var lastMessage = Aej2q7yB[Aej2q7yB.Count - 1];
                if (lastMessage != null && lastMessage.StartsWith(aeCore.g[56]))
                {
                    return aeCore.g[4578];
                }
            }
            return aeCore.g[4577];
        }
    }
    private string btitle
    {
        get {
            if (aeCore.AekvXk.AexvYw != null && aeCore.AekvXk.AexvYw.IsCancellationRequested)
            {
                return aeCore.g[4579];
            }
            else if (aeCore.AekvXk.Ae3xv3wQ != null && aeCore.AekvXk.Ae3xv3wQ.IsCancellationRequested)
            {
                return aeCore.g[4579];
            }
            else return aeCore.g[4580];
        }
    }
    /// <summary>
    /// Follows the same order as background but skips the message checks, so for the cancel and
    /// flag cases the button class changes together with the drop-down background.
    /// </summary>
    private string bclass
    {
        get {
            if (aeCore.AekvXk.AexvYw != null && aeCore.AekvXk.AexvYw.IsCancellationRequested)
            {
                return aeCore.g[4581];
            }
            else if (aeCore.AekvXk.Ae3xv3wQ != null && aeCore.AekvXk.Ae3xv3wQ.IsCancellationRequested)
            {
                return aeCore.g[4581];
            }
            else if (aeCore.AekvXk.AexkJG || Aej8xy4b)
            {
                return aeCore.g[4582];
            }
            else return aeCore.g[4583];
        }
    }

    /// <summary>
    /// The button is enabled only while AexkJG is true.
    /// </summary>
    private bool isDisabled
    {
        get {
            return aeCore.AekvXk.AexkJG == false;
        }
    }
    public async Task QueryStatusButton_Click(Microsoft.AspNetCore.Components.Web.MouseEventArgs args)
    {
        try
        {
            // Any exception from the stop call or the message call is swallowed here. Awaiting
            // UiContext happens only on that failure path, and only when IsOnUiThread is set.
            aeCore.AekvXk.AeJk7b7x();
            aeCore.AeqbbJ(aeCore.g[4584]);
        }
        catch (Exception)
        {
            if (aeCore.IsOnUiThread)
            {
                await aeCore.UiContext;
            }
        }
    }

    /// <summary>
    /// Bound as the select's onchange handler. args is never read, so whichever option is picked,
    /// the popup shows every message.
    /// </summary>
    public async Task Ae0q7q0gZ(Microsoft.AspNetCore.Components.ChangeEventArgs args)
    {
        // Ae3xv3wQ may be null here, as in the getters above. A
        // cancelled source skips the popup entirely.
        if (aeCore.AekvXk.Ae3xv3wQ?.IsCancellationRequested == true) return;
        // Cancelling Ae3xv3wQ also cancels this linked source, but cancelling the linked source
        // leaves Ae3xv3wQ untouched. With no Ae3xv3wQ, it is linked to CancellationToken.None, so
        // no outside source can cancel it.
        var cancellationTokenSource = CancellationTokenSource.CreateLinkedTokenSource(aeCore.AekvXk.Ae3xv3wQ?.Token ?? CancellationToken.None);
        try
        {
            string? popupText = null;
            // Each message is followed by Environment.NewLine, so "a" and "b" become "a", newline,
            // "b", newline. Appending to the initial null behaves like appending to an empty
            // string, and an empty list leaves popupText null.
            foreach (var msg in this.Aej2q7yB)
            {
                popupText += msg + Environment.NewLine;
            }
            await aeCore.AeQJW1g(popupText, cancellationTokenSource);
            if (aeCore.IsOnUiThread)
            {
                await aeCore.UiContext;
            }
        }
        finally
        {
            // Disposed in finally so the link to Ae3xv3wQ is released whether AeQJW1g completes or
            // throws.
            cancellationTokenSource.Dispose();
        }
    }
}
