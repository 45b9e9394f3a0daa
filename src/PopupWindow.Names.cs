/*
 * Gives PopupWindow's controller, cancellation, completion signal, results and async operations
 * second names that forward straight to the originals, adding no state or logic.
 */
using System.Threading;
using System.Threading.Tasks;

namespace PririTia
{
    // The names the popup pages and the engine use for PopupWindow's members.
    public partial class PopupWindow
    {
        internal CommandEngine AeXzxJ => Controller;
        internal CancellationTokenSource Ae7vxX5x => Cancellation;
        internal SemaphoreSlim AeJ6b7qV => CompletionSignal;
        /// <summary>
        /// Both get and set go through Results, so assigning here replaces the list the popup
        /// itself reads.
        /// </summary>
        internal List<string> Ae5j0zK4q { get => Results; set => Results = value; }
        internal Task AeQG8g8y() => ReleaseAsync();
        internal Task<string> AeJ2xKx(CancellationTokenSource cts) => FetchAsync(cts);
        internal Task<string> Aevxv(string text, CancellationTokenSource cts) => SendAsync(text, cts);
    }
}
