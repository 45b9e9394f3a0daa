/*
 * Declares the option enums nested in CommandEngine and one async method that runs a command
 * string. The method moves onto the UI context, calls Clear and AeQ3q7wJ, and stops with an error
 * string if Ae0jBQ1z is then empty. Otherwise it awaits AeYQG, swaps in fallback strings from
 * aeCore.g, passes the text to Ae8qj3z7x and returns it.
 */
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Shapes;
using Microsoft.Maui.Graphics;
using Microsoft.Maui.Layouts;
using Microsoft.Maui.Storage;
using System;
using System.Collections.Concurrent;
using System.IO.Compression;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Net.Mail;
using System.Net.NetworkInformation;
using System.Net.Security;
using System.Net.Sockets;
using System.Net.WebSockets;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Security.Cryptography;
using System.Security.Principal;
using System.Text.Json;
using System.Threading;
using System.Threading.Tasks;
using System.Timers;
using static PririTia.CommandEngine.RunMode;
using ReflectionFieldInfo = System.Reflection.FieldInfo;
using ReflectionMethodInfo = System.Reflection.MethodInfo;
using VisualState = Microsoft.Maui.Controls.VisualState;

namespace PririTia
{
	public partial class CommandEngine
	{
		/// <summary>
		/// None is listed first, so an unset RunMode field holds None (value 0).
		/// </summary>
		public enum RunMode
		{
			None,
			Interactive,
			Query,
			Macro
		}

		/// <summary>
		/// Every enum below starts with AeVQBK at value 0, so default or an unset field yields it;
		/// values follow declaration order, so reordering members changes stored numbers.
		/// </summary>
		public enum TimeInterval
		{
			AeVQBK,
			AeKxQy,
			AeK1g8zG,
			AevQvY,
			Aek2g3jz,
			Ae9xGW3b,
			AeK5b2xX,
			AexgG3b,
			Ae3k2gjK
		}

		public enum Ae7xyGJ
		{
			AeVQBK,
			Aev6xGQ,
			AeVq5yq,
			Ae0kX6qZ,
			Ae8kGq3z,
			AeKxJK,
			Ae1vqyX
		}

		public enum ColumnConversion
		{
			AeVQBK,
			Ae0x3yzV,
			AexQq1b,
			AexY4zk,
			Aexqqk,
			AeJ8bgz,
			AeXQqx,
			Ae7xBgV,
			Aex9qz7v,
			AeXbG3k
		}

		public enum NumberRuleOperator
		{
			AeVQBK,
			Ae7kB8jY,
			Ae8xXwv,
			AeJ0w6bW,
			AeQQV0x,
			AexY5zZ,
			AeQb5qb
		}

		public enum DateRuleOperator
		{
			AeVQBK,
			Ae7kB8jY,
			Ae8xXwv,
			Ae4k5bjV,
			AeKgzV,
			Ae1jQZG,
			Aejjwx,
			Ae8jKg8z,
			AeK1xQQ
		}

		public enum AggregateFunction
		{
			AeVQBK,
			Ae9v7x9gZ,
			Aek7g1z2w,
			Ae5j3bW7k,
			AeJWB9y,
			AevQV2w,
			Ae9jwbG,
			Aex1qZw,
			AeKX9q0j,
			Ae4xggY,
			Aevxg2g,
			Aek2xzg,
			AekGzb,
			Aejbwx,
			Ae0x5q2zk,
			Aekb1x9j,
			Ae9vX3gB,
			AevxgY,
			AekX6qb,
			Aek0xQv,
			Ae5xgWK,
			AeKbj2g
		}

		public enum TextRuleOperator
		{
			AeVQBK,
			Ae7kB8jY,
			Aexq3zx,
			AexbgY,
			AeXG4wx,
			AeXg4wV,
			Ae4xQz6b,
			AeJqQ8z,
			AeJKW3w,
			Aej5bwJ,
			Ae2jb1wv,
			AeJ8kW5g,
			AeqbQv,
			Ae8xXwv,
			AejJWV,
			Ae5jb9w6g,
			AeJWyq,
			Ae6j1w1y8j,
			Ae5j9jwb,
			Ae5qk5kX,
			Ae1qYWW,
			Ae6qgvz,
			Aeq0gvQ,
			Ae9j5bwy,
			Ae4q4gvj,
			AeQ0ywY,
			AeqQV2k,
			Ae8qYWg,
			Ae4q2zJb
		}

		public enum RelativeDate
		{
			AeVQBK,
			Ae6kGQ9g,
			AeXy6qk,
			AeXG7gg,
			AeXq9qy,
			AexYZB,
			Ae0x7qq4w,
			Ae6kZzz,
			Aexgwy,
			Aex2q3zy,
			Ae8x7bgG,
			AeXqzG,
			AeXgwW
		}

		public enum ColumnOperation
		{
			AeVQBK,
			AeV0xwg,
			Aex4ggw,
			AeXQqV,
			AeX2ggJ,
			AeK0bjb,
			AexbG7b,
			Ae4kbjW,
			AeXbgW,
			Aek2xzg,
			AekGzb,
			AekX6qb,
			Aek0xQv,
			Aevxg2g
		}

		public async Task<string> AeKZB8j(string commandText, CancellationTokenSource cts)
		{
			// This check comes before the UI switch, so an already-cancelled token returns null
			// without calling Clear.
			if (cts.IsCancellationRequested)
			{
				return null;
			}
			// The calls below expect the UI context; awaiting UiContext resumes there when called
			// from another thread.
			if (!aeCore.IsOnUiThread)
			{
				await aeCore.UiContext;
			}
			Clear();
			AeQ3q7wJ(commandText);
			if (Ae0jBQ1z.Count == 0)
			{
				// The message is the g[402] string with the command text appended.
				return aeCore.g[402] + commandText;
			}
			string text = await AeYQG(cts);
			// A cancelled run with null or empty text yields g[47]; non-empty text is kept even
			// when cancelled.
			if (cts.IsCancellationRequested && string.IsNullOrEmpty(text))
			{
				text = aeCore.g[47];
			}
			// Null text reaches here only without cancellation; Ae8qj3z7x then gets g[276], but
			// the method still returns null.
			Ae8qj3z7x(text ?? aeCore.g[276]);
			return text;
		}
	}
}
