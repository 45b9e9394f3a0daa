/*
 * Declares the nullable references and state this component keeps: a popup, a result table, a
 * selected string, a busy flag and four list boxes.
 */
#nullable enable
using Microsoft.AspNetCore.Components;
using Syncfusion.Blazor.DropDowns;
using Syncfusion.Blazor.Popups;

namespace PririTia.Function
{
    public partial class QuickFunctions : ComponentBase
    {
        /// <summary>
        /// This property and the next two only forward to their named fields, so each pair shares
        /// one value.
        /// </summary>
        private PopupWindow? FunctionPopup { get => AeK3wxJ; set => AeK3wxJ = value; }
        private aeTable? ResultTable { get => AeX0zXX; set => AeX0zXX = value; }

        private string? SelectedValue { get => AeX1vWW; set => AeX1vWW = value; }

        protected bool IsBusy { get; set; }

        /// <summary>
        /// Each list box takes string[] as its data type and string as its value type.
        /// </summary>
        private SfListBox<string[], string>? FirstListBox { get; set; }
        private SfListBox<string[], string>? SecondListBox { get; set; }
        private SfListBox<string[], string>? ThirdListBox { get; set; }
        private SfListBox<string[], string>? FourthListBox { get; set; }
    }
}
