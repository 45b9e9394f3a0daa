/*
 * Declares two enums whose members take their values from CommandEngine.AggregateFunction and
 * CommandEngine.TimeInterval. aeTable.Members casts engine arguments to them before calling the
 * merge and axis-label code.
 */
namespace PririTia
{
	// Readable names of the engine enums (CommandEngine.Enums.cs) used by aeTable.Merge.cs and aeTable.ColumnConvert.cs: same values, so a cast joins them.
	public static class aeAggregation
	{
		/// <summary>
		/// Each value is set explicitly, so the order of declaration does not matter. An engine
		/// value with no counterpart here still casts, but it becomes an unnamed AggregateType
		/// value.
		/// </summary>
		public enum AggregateType
		{
			Concatenate = CommandEngine.AggregateFunction.Ae9v7x9gZ,
			FirstValue = CommandEngine.AggregateFunction.Aek7g1z2w,
			First = CommandEngine.AggregateFunction.Ae5j3bW7k,
			FirstNonZero = CommandEngine.AggregateFunction.AeJWB9y,
			LastValue = CommandEngine.AggregateFunction.AevQV2w,
			Last = CommandEngine.AggregateFunction.Ae9jwbG,
			LastNonZero = CommandEngine.AggregateFunction.Aex1qZw,
			Longest = CommandEngine.AggregateFunction.AeKX9q0j,
			Shortest = CommandEngine.AggregateFunction.Ae4xggY,
			Sum = CommandEngine.AggregateFunction.Aevxg2g,
			Average = CommandEngine.AggregateFunction.Aek2xzg,
			Count = CommandEngine.AggregateFunction.AekGzb,
			CountValues = CommandEngine.AggregateFunction.Aejbwx,
			CountDistinct = CommandEngine.AggregateFunction.Ae0x5q2zk,
			Median = CommandEngine.AggregateFunction.Aekb1x9j,
			LowerQuartile = CommandEngine.AggregateFunction.Ae9vX3gB,
			UpperQuartile = CommandEngine.AggregateFunction.AevxgY,
			Minimum = CommandEngine.AggregateFunction.AekX6qb,
			Maximum = CommandEngine.AggregateFunction.Aek0xQv,
			Earliest = CommandEngine.AggregateFunction.Ae5xgWK,
			Latest = CommandEngine.AggregateFunction.AeKbj2g
		}
	}

	public static class aeTime
	{
		/// <summary>
		/// The two week members map to separate engine values, so a cast keeps the caller's choice
		/// of week start.
		/// </summary>
		public enum aeXTimeIntervalType
		{
			aeXMins = CommandEngine.TimeInterval.AeKxQy,
			aeXHours = CommandEngine.TimeInterval.AeK1g8zG,
			aeXDays = CommandEngine.TimeInterval.AevQvY,
			aeXWeeksSunStart = CommandEngine.TimeInterval.Aek2g3jz,
			aeXWeeksMonStart = CommandEngine.TimeInterval.Ae9xGW3b,
			aeXMonths = CommandEngine.TimeInterval.AeK5b2xX,
			aeXQuarters = CommandEngine.TimeInterval.AexgG3b,
			aeXYears = CommandEngine.TimeInterval.Ae3k2gjK
		}
	}
}
