#nullable enable
using PririTia.Data.Core.DBs;
using PririTia.Notification;
using Microsoft.AspNetCore.Components;
using Syncfusion.Blazor.DropDowns;
using Syncfusion.Blazor.Popups;

namespace PririTia.Function
{
    [Microsoft.AspNetCore.Components.Route("/function/quickfunctions")]
    public partial class QuickFunctions : ComponentBase
    {
        /// <summary>
        /// These references are nullable and may be null until set, so check them before use.
        /// </summary>
        private PopupWindow? FunctionPopup { get; set; }
        private aeTable? ResultTable { get; set; }

        private string? SelectedValue { get; set; }

        protected bool IsBusy { get; set; }

        /// <summary>
        /// Each list box's generic types are the selected values (string array) and the item type
        /// (string), so a selection can hold several strings.
        /// </summary>
        private SfListBox<string[], string>? FirstListBox { get; set; }
        private SfListBox<string[], string>? SecondListBox { get; set; }
        private SfListBox<string[], string>? ThirdListBox { get; set; }
        private SfListBox<string[], string>? FourthListBox { get; set; }
    }
}
