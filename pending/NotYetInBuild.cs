// Stand-ins for members that files not yet in this build declare (aeCore.2-5.cs, the engine parts, the JSON decoder),
// as far as the table files and Ae4k1JXk.17.cs call them. src/PririTia.csproj compiles this file only while those
// files are left out; the real members replace it. Each one throws.
using System.Collections.Specialized;

namespace PririTia
{
	public partial class aeCore
	{
		internal static string UrlEncode(string value) => throw new NotSupportedException();
		public static bool AeXQ6bX(string email) => throw new NotSupportedException();
		internal static DateTime Ae2qGv8v(int year, int week) => throw new NotSupportedException();
		internal static int Aex3yXq(DateTime value) => throw new NotSupportedException();
		internal static int AeJ4qX2z(DateTime value) => throw new NotSupportedException();
		internal static Task<List<List<string>>> ReadDelimitedAsync(string path, string delimiter, string format, bool firstFlag, bool secondFlag, CancellationTokenSource cts) => throw new NotSupportedException();
		internal static Task<List<List<string>>> ReadTextAsync(string path, CancellationTokenSource cts) => throw new NotSupportedException();
		internal static Task<List<List<string>>> ReadFixedWidthAsync(string path, List<int> columnWidths, string format, bool firstFlag, bool secondFlag, CancellationTokenSource cts) => throw new NotSupportedException();
		internal static Task<string> SendRequestAsync(string method, string url, string token, NameValueCollection headers, string contentType, string body, bool compress, int timeoutSeconds, CancellationTokenSource cts) => throw new NotSupportedException();
		internal static Aekw3vx AeKV0xv => throw new NotSupportedException();
	}

	public class Aekw3vx
	{
		public object[,] JsonDecode(string json, string node) => throw new NotSupportedException();
	}

	public partial class Ae4k1jXK
	{
		internal List<List<string>> Ae0jBQ1z => throw new NotSupportedException();
		internal void Clear() => throw new NotSupportedException();
		internal void AeQ3q7wJ(string value) => throw new NotSupportedException();
		internal Task<string> AeYQG(CancellationTokenSource cts) => throw new NotSupportedException();
		internal void Ae8qj3z7x(string value) => throw new NotSupportedException();
		public static AeJj0g9w AeQ2wz2x(string value) => throw new NotSupportedException();
		public static AeJ0jgy Aeq4wZj(string value) => throw new NotSupportedException();
		public static AeJ3bgB AeJ3qJw(string value) => throw new NotSupportedException();
	}
}
