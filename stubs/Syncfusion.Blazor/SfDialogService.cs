// Stands in for Syncfusion.Blazor.Popups.SfDialogService: prompt and confirm dialogs shown by the page's SfDialogProvider.
namespace Syncfusion.Blazor.Popups
{
	public class SfDialogService
	{
		// A dialog waiting for its answer: the text typed (prompt) and the button pressed.
		internal sealed class Request
		{
			public string Title;
			public string Content;
			public bool IsPrompt;
			public string Input = "";
			public TaskCompletionSource<string> Answer = new TaskCompletionSource<string>(TaskCreationOptions.RunContinuationsAsynchronously);
		}

		readonly List<Request> requests = new List<Request>();

		internal event Action Changed;

		// The dialog shown now: the first one asked for.
		internal Request Current
		{
			get
			{
				lock (requests) return requests.FirstOrDefault();
			}
		}

		// The text entered on OK; null on Cancel.
		public Task<string> PromptAsync(string content, string title = null)
		{
			return Ask(new Request { Content = content, Title = title, IsPrompt = true });
		}

		// True on OK, false on Cancel.
		public async Task<bool> ConfirmAsync(string content, string title = null)
		{
			return await Ask(new Request { Content = content, Title = title }) != null;
		}

		Task<string> Ask(Request request)
		{
			lock (requests) requests.Add(request);
			Changed?.Invoke();
			return request.Answer.Task;
		}

		internal void Close(Request request, bool ok)
		{
			lock (requests) requests.Remove(request);
			request.Answer.TrySetResult(ok ? request.Input ?? "" : null);
			Changed?.Invoke();
		}
	}
}
