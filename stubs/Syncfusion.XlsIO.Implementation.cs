// Stands in for Syncfusion.XlsIO.Implementation (part of the Syncfusion.XlsIO library, which is not served
// here). The program imports these namespaces but uses none of their types.
namespace Syncfusion.XlsIO.Implementation
{
    internal static class NamespacePlaceholder
    {
    }
}

namespace Syncfusion.XlsIO.Implementation.PivotAnalysis
{
    internal static class NamespacePlaceholder
    {
    }
}
