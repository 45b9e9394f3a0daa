/*
 * Holds the state of a Blazor page at /googleadwords/adsreports: a popup window, a cancellation
 * source, Syncfusion dropdowns and list boxes for accounts, reports, fields and columns, and text
 * for the date range, filter and sort.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.JSInterop;
using Syncfusion.Blazor.DropDowns;
using System.Text.Json;

namespace PririTia.aeConnectorGoogleAdWords {
    [Route("/googleadwords/adsreports")]
    public partial class AdsReports : ComponentBase {
        private PopupWindow popupWindow;
        private string firstText;
        private string secondText;
        private System.Threading.CancellationTokenSource cancellationSource;
        /// <summary>
        /// Accounts and reports are each held as a dropdown typed by Item with a matching Item
        /// selection, plus a list box whose value type is a string array.
        /// </summary>
        private SfDropDownList<string, Item> accountDropDown;
        private Item selectedAccount;
        private SfListBox<string[], Item> accountListBox;
        private SfDropDownList<string, Item> reportDropDown;
        private Item selectedReport;
        private SfListBox<string[], Item> reportListBox;
        private string startDate;
        private string endDate;
        /// <summary>
        /// Field and column list boxes are typed by plain strings instead of Item, and their
        /// selections are kept as string arrays.
        /// </summary>
        private SfListBox<string[], string> fieldListBox;
        private string[] selectedFields;
        private string filterText;
        private string sortText;
        private SfListBox<string[], string> columnListBox;
        private string[] selectedColumns;
        const char eql = '=';
        const string setS = "set ";
    }
}
