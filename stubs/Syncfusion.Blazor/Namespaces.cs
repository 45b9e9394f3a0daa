// Stands in for Syncfusion.Blazor namespaces the program imports without using anything from them (grids, charts,
// calendars and the like); an internal placeholder keeps each namespace.
namespace Syncfusion.Blazor.Calendars { static class NamespacePlaceholder { } }
namespace Syncfusion.Blazor.Cards { static class NamespacePlaceholder { } }
namespace Syncfusion.Blazor.Carousel { static class NamespacePlaceholder { } }
namespace Syncfusion.Blazor.Charts { static class NamespacePlaceholder { } }
namespace Syncfusion.Blazor.Data { static class NamespacePlaceholder { } }
namespace Syncfusion.Blazor.Grids { static class NamespacePlaceholder { } }
namespace Syncfusion.Blazor.HeatMap { static class NamespacePlaceholder { } }
namespace Syncfusion.Blazor.Inputs.Internal { static class NamespacePlaceholder { } }
namespace Syncfusion.Blazor.Kanban { static class NamespacePlaceholder { } }
namespace Syncfusion.Blazor.Layouts { static class NamespacePlaceholder { } }
namespace Syncfusion.Blazor.Notifications { static class NamespacePlaceholder { } }
namespace Syncfusion.Blazor.SplitButtons { static class NamespacePlaceholder { } }
namespace Syncfusion.Blazor.Spreadsheet { static class NamespacePlaceholder { } }
namespace Syncfusion.Blazor.TreeGrid { static class NamespacePlaceholder { } }
