using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Components;
using Syncfusion.Blazor.DropDowns;

namespace PririTia.Function
{
    // The page's state, its popup, its first load, and the steps the buttons and pickers run.
    public partial class QuickFunctions : ComponentBase, INotifyPropertyChanged
    {
        [Inject]
        private NavigationManager Navigation { get; set; }

        public event PropertyChangedEventHandler PropertyChanged;

        // Every bound property reports its change; the page is drawn again, also when the change comes from work that
        // runs after an event handler has returned.
        private void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
            InvokeAsync(StateHasChanged);
        }

        // The status text while nothing is wrong.
        internal static string AexxYQ = string.Empty;

        // The backing fields of the bound properties.
        private string AeJzb5x = AexxYQ;
        private bool AeJ3w3qq;
        private bool AeXw9gG;
        private bool AeX4xZJ;
        private bool AeKJ7j9w;
        private bool AexV8gv;
        private bool AeQvV0k;
        private bool AeBVz;
        private bool AeVvw;
        private bool Ae1y4kv;
        private string Aejj5v;
        private string AeQX9y;
        private string Ae7jW8z9y;
        private string Ae1kQ9k;
        private string Ae0qxj;
        private string Ae8jyY;
        private string AejW7q;
        private string Ae6j8j8k;
        private string AeQxWW;
        private string Aex1zx5v;
        private string[] AeqkQ;
        private string[] Ae4yky;
        private string[] AeWv7w;
        private string[] Ae0q7zG2w;
        private string AexV2bq;

        // The lists the pickers and list boxes show.
        private ObservableCollection<string> AejQ0ky = new ObservableCollection<string>();
        private ObservableCollection<string> Ae9qZ7zW = new ObservableCollection<string>();
        private ObservableCollection<string> Aew8g0k = new ObservableCollection<string>();
        private ObservableCollection<string> AeqJ4gg = new ObservableCollection<string>();
        private ObservableCollection<string> AeJyj8b = new ObservableCollection<string>();
        private ObservableCollection<string> Ae8wZB = new ObservableCollection<string>();

        // The query's script lists, copied from the engine's query at first load and back on OK.
        private List<string> Aevj9b0x = new List<string>();
        private List<string> Ae1kvB0j = new List<string>();
        private List<string> Ae2k3gX2j = new List<string>();
        private List<string> Ae6v7vQ7v = new List<string>();
        private List<string> top = new List<string>();
        private List<string> Aejv4g5w = new List<string>();
        private List<string> AejKZQ = new List<string>();
        private string Ae0vQ8bG;

        // The choices read from and written into those lists.
        private Dictionary<int, string> Ae0qy2zX;
        private string AeVjy;
        private string Ae6qw7bJ;
        private int Ae0q5kg7k;
        private bool AeqZzQ;
        private string Ae2j9qyg;
        private string AexVz5b;
        private string Aeq3w7b5k;
        private string AeJJZV;
        private string AeBwG;
        private string Aeqw4b5x;

        // The column names of the table the function produced (kept in AeX0zXX at first load).
        private List<string> AeqJ2x0b => AeX0zXX == null ? new List<string>() : AeX0zXX.Aejk8zw.OrderBy(column => column.Key).Select(column => column.Value).ToList();
        private List<string> Ae5qXy3q => AeqJ2x0b;

        // The four list boxes.
        private SfListBox<string[], string> AeqW9w2w => FirstListBox;
        private SfListBox<string[], string> AeJzkX => SecondListBox;
        private SfListBox<string[], string> Aejk9qW => ThirdListBox;
        private SfListBox<string[], string> AeB9bv => FourthListBox;

        // The popup this page runs in is registered under the address the engine opened it with.
        protected override async Task OnInitializedAsync()
        {
            aeCore.Ae8kVk8q.TryGetValue("/" + Navigation.ToBaseRelativePath(Navigation.Uri), out AeK3wxJ);
            await Aeq4p240(true);
        }

        // Builds the sort, top and write-back lines from the page's choices.
        private async Task Aeq1g9q0k()
        {
            await AeQ4jYB();
            AejJ5vG();
            Ae8jj9b8z();
        }

        // The preview: the table goes back to what the function produced, the choices are read from the lines, and the
        // sort, top and sort-block lines run on it. The first error is kept for the query and thrown, so the caller
        // shows it and OK does not close the page.
        private async Task Ae2gq7w()
        {
            if (!aeCore.IsOnUiThread)
                await aeCore.UiContext;
            CommandEngine engine = AeK3wxJ.AeXzxJ;
            if (AeX0zXX != null)
                engine.Aej2v0bJ(AeX0zXX, engine.Ae7xW7w0w["ᴁ Current Table"]);
            Aej4xXQ();
            Ae9jVk6j();
            Ae1jVKx();
            AeYQ8y();
            string error = await AeQby0w();
            if (string.IsNullOrEmpty(error))
                error = AejyBW();
            if (string.IsNullOrEmpty(error))
                error = Ae9wXJ();
            Ae0vQ8bG = error;
            if (!string.IsNullOrEmpty(error))
                throw new InvalidOperationException(error);
        }

        // The list getters: the list box's items once it is drawn, else the list it was given.
        private async Task<List<string>> Ae9qzX9w()
        {
            if (!aeCore.IsOnUiThread)
                await aeCore.UiContext;
            List<string> items = new List<string>();
            if (AeJzkX != null)
                items = AeJzkX.GetDataList()?.ToList() ?? new List<string>();
            return items;
        }

        private async Task<List<string>> Ae8qXq6b()
        {
            if (!aeCore.IsOnUiThread)
                await aeCore.UiContext;
            List<string> items = AeJyj8b.ToList();
            if (Aejk9qW != null)
                items = Aejk9qW.GetDataList()?.ToList() ?? new List<string>();
            return items;
        }

        private async Task<List<string>> Ae8qGw()
        {
            if (!aeCore.IsOnUiThread)
                await aeCore.UiContext;
            List<string> items = Ae8wZB.ToList();
            if (AeB9bv != null)
                items = AeB9bv.GetDataList()?.ToList() ?? new List<string>();
            return items;
        }

        // The buttons' steps that stand in the files under other names.
        private Task Aeqk7b(CancellationTokenSource cts) => AddCriteria(cts);
        private Task AeQQ2qG() => Ae6q1qQw();
        private Task Ae2kjv() => RefreshColumnList();
        private Task AeYv1g(CancellationTokenSource cts) => Ae8qG00w(cts);
        private Task Aeg6gx(bool AeX3g8j1x, CancellationTokenSource cts) => Ae1g8h(AeX3g8j1x, cts);
        private Task Aeb2y6y() => Ae4hh7o();

        // Not in the source: the column and criteria lines, and the g[6724] / g[6725] steps.
        private Task Ae6w6yV() => Task.FromException(new NotSupportedException());
        private Task AeGGQ() => Task.FromException(new NotSupportedException());
        private Task Ae5by9b() => Task.FromException(new NotSupportedException());
        private Task AevZB() => Task.FromException(new NotSupportedException());
    }
}
