namespace PririTia
{
	// Readable names of the engine enums (Ae4k1jXK.Enums.cs) used by aeTable.Merge.cs and aeTable.ColumnConvert.cs: same values, so a cast joins them.
	public static class aeAggregation
	{
		public enum AggregateType
		{
			Concatenate = Ae4k1jXK.AeJKkB.Ae9v7x9gZ,
			FirstValue = Ae4k1jXK.AeJKkB.Aek7g1z2w,
			First = Ae4k1jXK.AeJKkB.Ae5j3bW7k,
			FirstNonZero = Ae4k1jXK.AeJKkB.AeJWB9y,
			LastValue = Ae4k1jXK.AeJKkB.AevQV2w,
			Last = Ae4k1jXK.AeJKkB.Ae9jwbG,
			LastNonZero = Ae4k1jXK.AeJKkB.Aex1qZw,
			Longest = Ae4k1jXK.AeJKkB.AeKX9q0j,
			Shortest = Ae4k1jXK.AeJKkB.Ae4xggY,
			Sum = Ae4k1jXK.AeJKkB.Aevxg2g,
			Average = Ae4k1jXK.AeJKkB.Aek2xzg,
			Count = Ae4k1jXK.AeJKkB.AekGzb,
			CountValues = Ae4k1jXK.AeJKkB.Aejbwx,
			CountDistinct = Ae4k1jXK.AeJKkB.Ae0x5q2zk,
			Median = Ae4k1jXK.AeJKkB.Aekb1x9j,
			LowerQuartile = Ae4k1jXK.AeJKkB.Ae9vX3gB,
			UpperQuartile = Ae4k1jXK.AeJKkB.AevxgY,
			Minimum = Ae4k1jXK.AeJKkB.AekX6qb,
			Maximum = Ae4k1jXK.AeJKkB.Aek0xQv,
			Earliest = Ae4k1jXK.AeJKkB.Ae5xgWK,
			Latest = Ae4k1jXK.AeJKkB.AeKbj2g
		}
	}

	public static class aeTime_aex2
	{
		public enum aeXTimeIntervalType
		{
			aeXMins = Ae4k1jXK.Ae5gj1k.AeKxQy,
			aeXHours = Ae4k1jXK.Ae5gj1k.AeK1g8zG,
			aeXDays = Ae4k1jXK.Ae5gj1k.AevQvY,
			aeXWeeksSunStart = Ae4k1jXK.Ae5gj1k.Aek2g3jz,
			aeXWeeksMonStart = Ae4k1jXK.Ae5gj1k.Ae9xGW3b,
			aeXMonths = Ae4k1jXK.Ae5gj1k.AeK5b2xX,
			aeXQuarters = Ae4k1jXK.Ae5gj1k.AexgG3b,
			aeXYears = Ae4k1jXK.Ae5gj1k.Ae3k2gjK
		}
	}
}
