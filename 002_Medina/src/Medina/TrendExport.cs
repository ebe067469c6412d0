using System;
using System.IO;

namespace Medina
{
	/// <summary>
	/// Takes a TrendList and makes a CSV file from it
	/// </summary>
	public class TrendExport
	{
		#region Constructor
		/// <summary>
		/// Constructor
		/// </summary>
		public TrendExport()
		{
		}
		#endregion

		#region Export
		/// <summary>
		/// Exports the specified file name to create the CSV file
		/// </summary>
		/// <param name="filename">The file name.</param>
		/// <param name="trendLists">The trend lists.</param>
		/// <param name="serial">The serial.</param>
		/// <param name="writeLocalTime">if set to <c>true</c> [write local time].</param>
		/// <param name="firmwareVersion"></param>
		/// <returns></returns>
		public bool Export( string filename, TrendLists trendLists, string serial, bool writeLocalTime, int firmwareVersion )
		{
			bool returnValue = false;

			if( filename == null )
			{
				throw new ArgumentNullException("filename cannot be null.", "filename");
			}

			// Path.GetDirectoryName returns an empty string for a bare file name, and
			// Directory.Exists is false for that, so a file name with no directory part is
			// rejected here too.
			if (!Directory.Exists(Path.GetDirectoryName(filename)))
			{
				throw new ArgumentNullException("Directory does not exist.", "filename");
			}

			using( StreamWriter sw = new StreamWriter( filename ) )
			{
				sw.WriteLine("Serial,Point,Interval,DateTime,Value,ScaledValue");

				// go through the trend lists
				foreach( Trend t in trendLists.TrendListArray )
				{
					// depending on the type of point turns out the data is stored differently
					switch( t.PointType )
					{
						case TrendPointType.Analogue:
						{
							// We must check firmware and logger memory size as we resize arrays - We cant use App.logger.GetLoggerMemorySize() as it redirects to main device in case of orange loggers.
							if (firmwareVersion >= (int)FirmwareVersion.LOG_COMS_FIRMWARE_BIG_TREND_START_INDEX)
							{
								// Units at or above this firmware level are read from the
								// AnalogueValue store. Older units are read from the short store,
								// so only one of the two analogue stores is ever written per
								// trend.
								foreach (TrendDataEntry<AnalogueValue> trendDataEntry in t.TrendBigData.TrendDataArray)
								{
									// Only entries held on the unit are exported. Entries that are
									// not OnUnit are skipped, so a trend where none are held
									// writes no rows at all.
									if (trendDataEntry.OnUnit)
									{
										if( writeLocalTime == true )
										{
											// ToLocalTime treats a time whose Kind is Unspecified
											// as UTC, so the written hour is shifted by the
											// machine's offset unless the time already has Kind
											// Local.
											DateTime converted = trendDataEntry.Time.ToLocalTime();
											sw.WriteLine( "{0},{1},{2},{3},{4},{5}", serial, t.Point.Name, t.Interval.ToString(), converted.ToString( "yyyy-MM-dd HH:mm:ss" ), trendDataEntry.Value.ToString(), trendDataEntry.ScaledValueString );
										}
										else
										{
											sw.WriteLine( "{0},{1},{2},{3},{4},{5}", serial, t.Point.Name, t.Interval.ToString(), trendDataEntry.Time.ToString( "yyyy-MM-dd HH:mm:ss" ), trendDataEntry.Value.ToString(), trendDataEntry.ScaledValueString );
										}
									}
								}
							}
							else
							{
								// we are running old firmware so use the short trend data
								foreach (TrendDataEntry<short> trendDataEntryShort in t.TrendDataAnalogue.TrendDataArray)
								{
									if (trendDataEntryShort.OnUnit)
									{
										if( writeLocalTime == true )
										{
											DateTime converted = trendDataEntryShort.Time.ToLocalTime();
											sw.WriteLine( "{0},{1},{2},{3},{4},{5}", serial, t.Point.Name, t.Interval.ToString(), converted.ToString( "yyyy-MM-dd HH:mm:ss" ), trendDataEntryShort.Value.ToString(), trendDataEntryShort.ScaledValueString );
										}
										else
										{
											sw.WriteLine( "{0},{1},{2},{3},{4},{5}", serial, t.Point.Name, t.Interval.ToString(), trendDataEntryShort.Time.ToString( "yyyy-MM-dd HH:mm:ss" ), trendDataEntryShort.Value.ToString(), trendDataEntryShort.ScaledValueString );
										}
									}
								}
							}
							break;
						}

						// Digital and unsupported points have no case in this switch, so they
						// produce no rows.
						case TrendPointType.PulseCounter:
						{
							foreach( TrendDataEntry<uint> trendDataEntry in t.TrendDataCounter.TrendDataArray )
							{
								if (trendDataEntry.OnUnit)
								{
									if( writeLocalTime == true )
									{
										DateTime converted = trendDataEntry.Time.ToLocalTime();
										sw.WriteLine( "{0},{1},{2},{3},{4},{5}", serial, t.Point.Name, t.Interval.ToString(), converted.ToString( "yyyy-MM-dd HH:mm:ss" ), trendDataEntry.Value.ToString(), trendDataEntry.ScaledValueString );
									}
									else
									{
										sw.WriteLine( "{0},{1},{2},{3},{4},{5}", serial, t.Point.Name, t.Interval.ToString(), trendDataEntry.Time.ToString( "yyyy-MM-dd HH:mm:ss" ), trendDataEntry.Value.ToString(), trendDataEntry.ScaledValueString );
									}
								}
							}
							break;
						}
					}
				}
				// The using block disposes the writer as well, so this early Close only makes sure
				// the data is flushed before the existence check below.
				sw.Close();

				// An empty trend list still leaves a header-only file, so this returns true in
				// that case too.
				if( File.Exists( filename ) == true )
				{
					returnValue = true;
				}
			}

			return returnValue;
		}
		#endregion
	}
}
