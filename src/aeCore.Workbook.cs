namespace PririTia
{
	public partial class aeCore
	{
		// Opens a workbook (a workbook file at path, or the Google spreadsheet path reached with account id) with its own
		// command engine, which becomes the current one. Returns null, or the message of the failed step.
		internal async Task<string> Aej6q1vg(WorkbookHandle.WorkbookKind kind, string id, string path, CancellationTokenSource cts)
		{
			if (cts.IsCancellationRequested) return g[47];
			Aex9w8w0y = new CommandEngine(this, kind, id, path);
			string err = await Aex9w8w0y.AeKZX4g(cts);
			if (!string.IsNullOrEmpty(err)) return err;
			return await Aex9w8w0y.AeJkqJ.Ae5qWq4w(cts);
		}
	}
}
