// Stands in for the Syncfusion.Drawing library, which is not served here. The program imports the namespace
// but uses none of its types.
namespace Syncfusion.Drawing
{
    internal static class NamespacePlaceholder
    {
    }
}
