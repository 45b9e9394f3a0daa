// Stands in for the Syncfusion.Office library, which is not served here. The program imports the namespace
// but uses none of its types.
namespace Syncfusion.Office
{
    internal static class NamespacePlaceholder
    {
    }
}
