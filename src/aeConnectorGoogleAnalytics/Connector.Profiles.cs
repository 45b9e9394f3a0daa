/*
 * Reads a table from a local file under aeCore.Aeqb9gv, turns each data row into MetadataColumn
 * entries and returns them as an array. GetProfiles checks the file's shape. When that check fails
 * and a connection is given, it calls DownloadProfiles to rebuild the file from a web request. It
 * then maps columns to fields by header, renames duplicate names and expands rows that carry a
 * count into numbered copies. DownloadProfiles writes delimited text to a temp path and moves it
 * onto the path GetProfiles reads, so both must agree on that path and on separator g[150].
 * GetApps does the same mapping on a second file, and Throttle spaces calls using the shared
 * timestamp AeX7vWb.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace PririTia.aeConnectorGoogleAnalytics
{
	internal partial class Connector
	{
		internal async Task<MetadataColumn[]> GetProfiles(string connection, CancellationTokenSource cts)
		{
			// A request cancelled before any work returns null rather than an empty array.
			if( cts.IsCancellationRequested )
				return null;

			// Set when any row's Ae0v6qwX equals g[2803]; if no row does, a built-in entry with
			// that value is appended at the end.
			bool ok = false;
			var ret = new System.Collections.Generic.List<MetadataColumn>();

			try
			{
				string profilesPath = aeCore.Ae2jKgy(aeCore.Aeqb9gv, aeCore.g[2802]);

				List<List<string>> columns = new List<List<string>>();

				int rowCount = 0;
				bool invalid = false;

				// At most two passes. The first reads the existing file, and if it is invalid a
				// download is attempted. The second pass re-checks the new file. Setting retry to
				// 9 ends the loop early once the file passes.
				for( int retry = 0; retry < 2; retry++ )
				{
					invalid = false;

					if( !aeCore.AeX5y6qB( profilesPath ) )
						invalid = true;
					else
					{
						columns = aeCore.Aeg0x( profilesPath, aeCore.g[ 150 ], aeCore.g[ 1786 ], false, false );
						// The result of Aeg0x is used as a list of columns whose first entry is
						// the header and the rest are row values. Fewer than 10 columns counts as
						// a bad file.
						if( columns == null || columns.Count() < 10 )
							invalid = true;
						else
						{
							int columnLength = 0;
							// Every non-empty column must have the length of the first non-empty
							// one. A null or empty column is skipped here rather than rejected.
							for( int i = 0; i < columns.Count(); i++ )
							{
								if( columns[ i ] != null && columns[ i ].Count() > 0 )
								{
									if( columnLength == 0 )
										columnLength = columns[ i ].Count();

									if( columns[ i ].Count() != columnLength )
										invalid = true;
								}
							}

							rowCount = columns[ 0 ].Count;

							// Header plus at least one data row is required; rowCount includes the
							// header.
							if( rowCount < 2 )
								invalid = true;
							else if( !invalid )
								retry = 9; // good columns
						}
					}

					if( invalid && !string.IsNullOrEmpty( connection ) )
					{
						await DownloadProfiles( connection, cts );
					}
				}

				// A file that is still invalid after both passes returns an empty array here,
				// inside the try, so the fallback entry below is not added in that case.
				if( invalid || cts.IsCancellationRequested )
					return ret.ToArray();

				// Keyed by the entry name AeK9zxZ, so the result comes out sorted by name and only
				// the first entry per name is kept.
				var profiles = new SortedDictionary<string, MetadataColumn>();
				var names = new List<string>();

				for( int ac = 1; ac < rowCount; ac++ )
				{
					var row = new MetadataColumn();
					foreach( List<string> lst in columns )
					{
						string name = lst[ 0 ];

						// Only the g[1085] header is matched exactly; the others match by suffix,
						// and the first matching branch wins.
						if( name == aeCore.g[ 1085 ] )
						{
							row.Ae0v6qwX = lst[ ac ];

							if( lst[ ac ] == aeCore.g[ 2803 ] )
								ok = true;
						}
						else if( name.EndsWith( aeCore.g[ 165 ] ) )
							row.AeKB7bZ = lst[ ac ];
						else if( name.EndsWith( aeCore.g[ 2691 ] ) )
							row.AeX8kz5y = lst[ ac ];
						else if( name.EndsWith( aeCore.g[ 2804 ] ) )
							row.Ae1kX8v0j = lst[ ac ];
						else if( name.EndsWith( aeCore.g[ 2269 ] ) )
							row.AekZ0jG = lst[ ac ];
						else if( name.EndsWith( aeCore.g[ 2805 ] ) )
							row.AeK9zxZ = lst[ ac ];
						else if( name.EndsWith( aeCore.g[ 2547 ] ) )
							row.AejyZ7x = lst[ ac ];
						else if( name.EndsWith( aeCore.g[ 2806 ] ) )
							row.AeqBXq = lst[ ac ];
						else if( name.EndsWith( aeCore.g[ 2807 ] ) )
							row.Aeq2bxZ = lst[ ac ];
						else if( name.EndsWith( aeCore.g[ 2808 ] ) )
							row.AeqYgb = lst[ ac ];
						else if( name.EndsWith( aeCore.g[ 2809 ] ) )
							row.AeyGj = lst[ ac ];
					}

					// Names of rows whose Ae0v6qwX starts with g[2810] get the g[2811] prefix.
					if( row.Ae0v6qwX.StartsWith( aeCore.g[ 2810 ] ) )
					{
						row.AeK9zxZ = aeCore.g[ 2811 ] + row.AeK9zxZ;
					}

					// With no name given, the id is used, minus its first three characters when it
					// starts with g[2812].
					if( string.IsNullOrEmpty( row.AeK9zxZ ) )
					{
						string id = row.Ae0v6qwX;
						if( !string.IsNullOrEmpty( id ) && id.StartsWith( aeCore.g[ 2812 ] ) )
							id = id.Substring( 3 );

						row.AeK9zxZ = id;
					}

					// Rows whose AekZ0jG equals g[2813] get Ae1kX8v0j forced to g[2814] and g[117]
					// appended to the name.
					if( row.AekZ0jG == aeCore.g[ 2813 ] )
					{
						row.Ae1kX8v0j = aeCore.g[ 2814 ];
						row.AeK9zxZ += aeCore.g[ 117 ];
					}

					// Duplicate names get a number from 2 to 99. For a name X without g[117] at
					// the end this tries X2, X3 and so on. If all are taken the name is left as
					// is.
					if( names.Contains( row.AeK9zxZ ) )
					{
						string newName = row.AeK9zxZ;
						for( int i = 2; i < 100; i++ )
						{
							if( newName.EndsWith( aeCore.g[ 117 ] ) )
								newName = newName.Substring( 0, newName.Length - 1 ) + i.ToString() + aeCore.g[ 117 ];
							else
								newName = row.AeK9zxZ + i.ToString();

							if( !names.Contains( newName ) )
							{
								row.AeK9zxZ = newName;
								break;
							}
						}
					}

					names.Add( row.AeK9zxZ );

					string countText = row.AeqYgb;

					// A non-empty AeyGj overrides AeqYgb as the count.
					string dimension = row.AeyGj;
					if( !string.IsNullOrEmpty( dimension ) )
						countText = dimension;

					// A row with count text is expanded into numbered copies and is never added
					// itself. A count that is not a positive integer yields nothing for that row.
					if( !string.IsNullOrEmpty( countText ) )
					{
						int dimensionCount = 0;
						if( int.TryParse( countText, out dimensionCount ) && dimensionCount > 0 )
						{
							for( int i = 1; i <= dimensionCount; i++ )
							{
								string suffix = i.ToString();

								// Suffixes are padded so they sort in order. With a count of 150,
								// i=5 becomes g[945]+"5", i=42 becomes g[518]+"42" and i=120 stays
								// "120". With a count of 20, only i below 10 gets the g[518]
								// prefix.
								if( dimensionCount > 99 )
								{
									if( i < 10 )
										suffix = aeCore.g[ 945 ] + suffix;
									else if( i < 100 )
										suffix = aeCore.g[ 518 ] + suffix;
								}
								else if( i < 10 )
									suffix = aeCore.g[ 518 ] + suffix;

								var profile = new MetadataColumn();
								// The id takes the unpadded number, while the name and AejyZ7x
								// take the padded suffix.
								profile.Ae0v6qwX = row.Ae0v6qwX.Replace( aeCore.g[ 2815 ], i.ToString() );

								profile.AeKB7bZ = row.AeKB7bZ;
								profile.AeX8kz5y = row.AeX8kz5y;
								profile.Ae1kX8v0j = row.Ae1kX8v0j;
								profile.AekZ0jG = row.AekZ0jG;

								if( string.IsNullOrEmpty( row.AeK9zxZ ) )
									profile.AeK9zxZ = profile.Ae0v6qwX;
								else
								{
									// Placeholders g[2815], g[2816] and g[1315] are tried in that
									// order, and only the first one found is replaced.
									if( row.AeK9zxZ.Contains( aeCore.g[ 2815 ] ) )
									{
										profile.AeK9zxZ = row.AeK9zxZ.Replace( aeCore.g[ 2815 ], suffix );
									}
									else if( row.AeK9zxZ.Contains( aeCore.g[ 2816 ] ) )
									{
										profile.AeK9zxZ = row.AeK9zxZ.Replace( aeCore.g[ 2816 ], suffix );
									}
									else if( row.AeK9zxZ.Contains( aeCore.g[ 1315 ] ) )
									{
										profile.AeK9zxZ = row.AeK9zxZ.Replace( aeCore.g[ 1315 ], suffix );
									}
									else
									{ // append dimension values
										profile.AeK9zxZ = row.AeK9zxZ + aeCore.g[ 1369 ] + suffix;
									}
								}

								profile.AejyZ7x = row.AejyZ7x.Replace(aeCore.g[ 2815], suffix );

								profile.AeqBXq = row.AeqBXq;

								if( !profiles.ContainsKey( profile.AeK9zxZ ) )
									profiles.Add( profile.AeK9zxZ, profile );
							}
						}
					}
					else
					{
						// A row without a count is kept only when its id and the three fields
						// mapped from g[165], g[2691] and g[2804] are all non-empty.
						if( !string.IsNullOrEmpty( row.Ae0v6qwX ) && !string.IsNullOrEmpty( row.AeKB7bZ )
						  && !string.IsNullOrEmpty( row.AeX8kz5y ) && !string.IsNullOrEmpty( row.Ae1kX8v0j )
						  && !profiles.ContainsKey( row.AeK9zxZ ) )
						{
							profiles.Add( row.AeK9zxZ, row );
						}
					}
				}

				foreach( string key in profiles.Keys )
				{
					ret.Add( profiles[ key ] );
				}
			}
			catch( Exception )
			{
			}

			// Reached after success or after a swallowed exception; in the latter case ret may be
			// empty and holds only this entry.
			if( !ok )
			{
				var profile = new MetadataColumn();
				profile.Ae0v6qwX = aeCore.g[ 2803 ];
				profile.AeKB7bZ = aeCore.g[ 2817 ];
				profile.AeX8kz5y = aeCore.g[ 1374 ];
				profile.Ae1kX8v0j = aeCore.g[ 2045 ];
				profile.AekZ0jG = aeCore.g[ 2818 ];
				profile.AeK9zxZ = aeCore.g[ 2819 ];
				profile.AejyZ7x = aeCore.g[ 2820 ];
				profile.AeqBXq = aeCore.g[ 107 ];
				profile.Aeq2bxZ = aeCore.g[ 1778 ];

				profile.AeqYgb = aeCore.g[ 280 ];
				profile.AeyGj = aeCore.g[ 280 ];

				ret.Add( profile );
			}

			return ret.ToArray();
		}

		// used for GetProfiles
		internal async Task<string> DownloadProfiles( string connection, CancellationTokenSource cts )
		{
			if( cts.IsCancellationRequested )
				return null;

			string profilesPath = aeCore.Ae2jKgy( aeCore.Aeqb9gv, aeCore.g[ 2802 ] );
			string tempPath = aeCore.Ae2jKgy( aeCore.Aeqb9gv, aeCore.g[ 2821 ] );

			// AeXJ9wj.AeJJVZ is added to the query only when it is non-empty.
			string url = Aeg1wW + aeCore.g[ 2822 ];
			if( !string.IsNullOrEmpty( AeXJ9wj.AeJJVZ ) )
				url += aeCore.g[ 2823 ] + AeXJ9wj.AeJJVZ;

			// An empty token returns the g[2824] text; the later empty check never fires because
			// of this.
			string token = await AeX3bzB.Ae8bKb( connection, false, cts );

			if( string.IsNullOrEmpty( token ) )
				return aeCore.g[ 2824 ];

			if( cts.IsCancellationRequested || string.IsNullOrEmpty( token ) )
				return aeCore.g[ 47 ];

			string s = await aeCore.Ae8kzxX( "GET", url, token, null, "application/json", null, false, 100, cts );
			// The raw response is passed to AeJQqg before any checks, whatever its content.
			aeCore.AeJQqg( aeCore.g[ 2825 ], 0, 0, s );

			if( cts.IsCancellationRequested )
				return aeCore.g[ 47 ];

			// An empty response, or one starting with g[56], is returned unchanged as the result.
			if( !string.IsNullOrEmpty( s ) && !s.StartsWith( aeCore.g[ 56 ] ) )
			{
				var arr = SharedJsonDecoder.JsonDecode( s, aeCore.g[ 2826 ], aeCore.g[ 280 ] );

				if( arr != null )
				{
					// The separator must match the one GetProfiles passes to Aeg0x, or the written
					// file will not parse.
					string separator = aeCore.g[ 150 ];
					string delimStr = "\"";

					int rowCount = arr.GetLength( 0 );
					int colCount = arr.GetLength( 1 );

					try
					{
						var sb = new StringBuilder();

						// Row 0 of the decoded array is written as the header line. A null or
						// empty cell writes nothing between separators.
						for( int col = 0; col < colCount; col++ )
						{
							if( col > 0 )
								sb.Append( separator );

							var val = arr[ 0, col ];
							string s2 = string.Empty;
							if( val != null )
								s2 = val.ToString();

							if( !string.IsNullOrEmpty( s2 ) )
							{
								// enclose in delimeters if it contains the delimeters
								if( s2.Contains( delimStr ) || s2.Contains( separator ) || s2.Contains( '\r' ) || s2.Contains( '\n' ) )
									sb.Append( delimStr + s2.Replace( delimStr, delimStr + delimStr ) + delimStr );
								else
									sb.Append( s2 );
							}
						}

						sb.AppendLine();

						for( int row = 1; row < rowCount; row++ )
						{
							// The flag means "a field was already written"; it puts the separator
							// before every field except the first.
							bool first = false;
							for( int col = 0; col < colCount; col++ )
							{
								if( first )
									sb.Append( separator );
								else
									first = true;

								var val = arr[ row, col ];
								string s2 = string.Empty;
								if( val != null )
									s2 = val.ToString();

								if( !string.IsNullOrEmpty( s2 ) )
								{
									// enclose in delimeters if it contains the delimeters
									if( s2.Contains( delimStr ) || s2.Contains( separator ) || s2.Contains( '\r' ) || s2.Contains( '\n' ) )
										sb.Append( delimStr + s2.Replace( delimStr, delimStr + delimStr ) + delimStr );
									else
										sb.Append( s2 );
								}
							}

							sb.AppendLine();
						}

						// Writing to a temp path first means a failure part way through leaves the
						// existing profiles file in place.
						aeCore.AekZqK( tempPath, sb.ToString() );

						if( aeCore.AeX5y6qB( profilesPath ) )
							aeCore.AeXXgB( tempPath, profilesPath );
						else
							aeCore.Ae0kXXY( tempPath, profilesPath );

						// An empty string signals success; otherwise the caller gets an error text
						// or the raw response.
						s = string.Empty;
					}
					catch( Exception ex )
					{
						aeCore.Aeqk8y3q( aeCore.g[ 2827 ], ex.ToString() );
						s = aeCore.g[ 2828 ] + ex.Message;
					}
				}
			}

			return s;
		}

		private void Throttle()
		{
			// Calls are held at least 105 ms apart. If the last call was 30 ms ago the thread
			// sleeps 75 ms. An elapsed time of zero or less, or of 105 ms or more, gives no sleep.
			int delay = 100 + 5;  // +5 to cover the cost of the call and low TickCount value

			var dur = DateTime.Now - AeX7vWb;
			int elapsed = (int)dur.TotalMilliseconds;

			if( elapsed > 0 && elapsed < delay )
			{
				delay -= elapsed;
				if( delay > 0 )
					System.Threading.Thread.Sleep( delay );
			}

			// Stored after any sleep, so the next call measures from when this one finished
			// waiting.
			AeX7vWb = DateTime.Now;
		}

		// app
		internal MetadataColumn[] GetApps()
		{
			string appsPath = aeCore.Ae2jKgy( aeCore.Aeqb9gv, aeCore.g[ 2829 ] );
			if( !aeCore.AeX5y6qB( appsPath ) )
				DownloadApps();

			// Only an empty column list is checked; unlike GetProfiles, the shape of the file is
			// not validated.
			var columns = aeCore.Aeg0x( appsPath, aeCore.g[ 150 ], aeCore.g[ 1786 ], false, false );
			if( columns.Count == 0 )
				return new MetadataColumn[ 0 ];

			int rowCount = columns[ 0 ].Count;

			var ret = new List<MetadataColumn>();

			// One entry is created per data row up front, then filled column by column.
			for( int ac = 1; ac < rowCount; ac++ )
				ret.Add( new MetadataColumn() );

			foreach( List<string> lst in columns )
			{
				string name = lst[ 0 ];

				if( name == aeCore.g[ 1085 ] )
				{
					for( int i = 1; i < rowCount; i++ )
						ret[ i - 1 ].Ae0v6qwX = lst[ i ];
				}
				else if( name.EndsWith( aeCore.g[ 165 ] ) )
				{
					for( int i = 1; i < rowCount; i++ )
						ret[ i - 1 ].AeKB7bZ = lst[ i ];
				}
				else if( name.EndsWith( aeCore.g[ 2691 ] ) )
				{
					for( int i = 1; i < rowCount; i++ )
						ret[ i - 1 ].AeX8kz5y = lst[ i ];
				}
				else if( name.EndsWith( aeCore.g[ 2804 ] ) )
				{
					for( int i = 1; i < rowCount; i++ )
						ret[ i - 1 ].Ae1kX8v0j = lst[ i ];
				}
				else if( name.EndsWith( aeCore.g[ 2269 ] ) )
				{
					for( int i = 1; i < rowCount; i++ )
						ret[ i - 1 ].AekZ0jG = lst[ i ];
				}
				else if( name.EndsWith( aeCore.g[ 2805 ] ) )
				{
					for( int i = 1; i < rowCount; i++ )
						ret[ i - 1 ].AeK9zxZ = lst[ i ];
				}
				else if( name.EndsWith( aeCore.g[ 2547 ] ) )
				{
					for( int i = 1; i < rowCount; i++ )
						ret[ i - 1 ].AejyZ7x = lst[ i ];
				}
				else if( name.EndsWith( aeCore.g[ 2806 ] ) )
				{
					for( int i = 1; i < rowCount; i++ )
						ret[ i - 1 ].AeqBXq = lst[ i ];
				}
				else if( name.EndsWith( aeCore.g[ 2808 ] ) )
				{
					for( int i = 1; i < rowCount; i++ )
						ret[ i - 1 ].AeqYgb = lst[ i ];
				}
				else if( name.EndsWith( aeCore.g[ 2809 ] ) )
				{
					for( int i = 1; i < rowCount; i++ )
						ret[ i - 1 ].AeyGj = lst[ i ];
				}
			}

			var names = new List<string>();
			for( int i = 1; i < rowCount; i++ )
			{
				// Same rule as in GetProfiles. A duplicate name here gets g[1369] appended once,
				// with no numbering.
				if( ret[ i - 1 ].AekZ0jG == aeCore.g[ 2813 ] )
				{
					ret[ i - 1 ].Ae1kX8v0j = aeCore.g[ 2814 ];
					ret[ i - 1 ].AeK9zxZ += aeCore.g[ 117 ];
				}

				if( names.Contains( ret[ i - 1 ].AeK9zxZ ) )
					ret[ i - 1 ].AeK9zxZ += aeCore.g[ 1369 ];

				names.Add( ret[ i - 1 ].AeK9zxZ );
			}

			// Walks backwards so that removing the expanded row at i-1 does not shift the rows
			// still to be visited. Copies are appended at the end, beyond the indices the loop
			// still reads.
			for( int i = rowCount - 1; i >= 1; i-- )
			{
				string countText = ret[ i - 1 ].AeqYgb;
				if( !string.IsNullOrEmpty( countText ) )
				{
					int count = 0;
					if( int.TryParse( countText, out count ) && count > 0 )
					{
						for( int ad = 1; ad <= count; ad++ )
						{
							string suffix = ad.ToString();

							// Single-digit numbers get the g[518] prefix, so 7 becomes g[518]+"7"
							// while 12 stays "12". Unlike GetProfiles, the id also takes this
							// padded suffix.
							if( suffix.Length == 1 )
								suffix = aeCore.g[ 518 ] + suffix;
							var app = new MetadataColumn();

							app.Ae0v6qwX = ret[ i - 1 ].Ae0v6qwX.Replace( aeCore.g[ 2815 ], suffix );

							app.AeKB7bZ = ret[ i - 1 ].AeKB7bZ;
							app.AeX8kz5y = ret[ i - 1 ].AeX8kz5y;
							app.Ae1kX8v0j = ret[ i - 1 ].Ae1kX8v0j;
							app.AekZ0jG = ret[ i - 1 ].AekZ0jG;

							if( string.IsNullOrEmpty( ret[ i - 1 ].AeK9zxZ ) )
								app.AeK9zxZ = app.Ae0v6qwX;
							else if( ret[ i - 1 ].AeK9zxZ.Contains( aeCore.g[ 2816 ] ) )
							{
								app.AeK9zxZ = ret[ i - 1 ].AeK9zxZ.Replace( aeCore.g[ 2816 ], suffix );
							}
							else if( ret[ i - 1 ].AeK9zxZ.Contains( aeCore.g[ 1315 ] ) )
							{
								app.AeK9zxZ = ret[ i - 1 ].AeK9zxZ.Replace( aeCore.g[ 1315 ], suffix );
							}
							else
							{ // append dimension values
								app.AeK9zxZ = ret[ i - 1 ].AeK9zxZ + aeCore.g[ 1369 ] + suffix;
							}

							app.AejyZ7x = ret[ i - 1 ].AejyZ7x.Replace( aeCore.g[ 2815 ], suffix );

							app.AeqBXq = ret[ i - 1 ].AeqBXq;

							ret.Add( app );
						}

						// The template row is removed only after a positive count has produced its
						// copies.
						ret.RemoveAt( i - 1 );
					}
				}
			}

			return ret.ToArray();
		}

		// app
		internal string DownloadApps()
		{
			return null;
		}
	}
}
