using System;
using System.Linq;

namespace Medina
{
	/// <summary>
	/// Stores all the details about a particular trend
	/// </summary>
	public class Trend
	{
		// point and type only exist for standard trends - also real time points and point trends, but not for statistic points
		private Point point;
		/// <summary>
		/// The statistic type is stored and copied but never used to pick a data store. That choice
		/// depends only on the point type.
		/// </summary>
		private TrendStatisticType type;

		// interval, date/time of first and last data entry, number of entries available on the unit
		private ushort interval;
		/// <summary>
		/// This is the unit's own count. It is set from outside and is never derived from the
		/// stored entries.
		/// </summary>
		private ushort numberAvailable;
		private DateTime firstDateTime;
		private DateTime lastDateTime;

		// and a trend data structure for analogue, counter and big data
		public TrendData<short> TrendDataAnalogue;
		public TrendData<uint> TrendDataCounter;
		public TrendData<AnalogueValue> TrendBigData;

		// hold a reference to the rtu it is connected to
		public Rtu connectedRtu;

		#region Constructor
		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="point"></param>
		/// <param name="type"></param>
		/// <param name="interval"></param>
		public Trend( Point point, TrendStatisticType type, ushort interval )
		{
			this.point = point;
			this.type = type;
			this.interval = interval;
			// MinValue marks that no entry has been added yet. The Add methods rely on it to
			// capture the first time only once.
			this.firstDateTime = DateTime.MinValue;
			this.lastDateTime = DateTime.MinValue;

			// create the appropriate data structure
			switch( point.Type )
			{
				// An analogue point gets both the short store and the AnalogueValue store, because
				// which one gets filled depends on firmware. A counter gets only its own store, so
				// the other store fields stay null.
				case Medina.PointType.Analogue:
				{
					// analogue data
					TrendDataAnalogue = new TrendData<short>();
					// big data
					TrendBigData = new TrendData<AnalogueValue>();
					break;
				}
				// Other point types, such as digital, get no store. The count properties then
				// return 0, and the Add methods for them are guarded by the point type.
				case Medina.PointType.PulseCounter:
				{
					// counter data
					TrendDataCounter = new TrendData<uint>();
					break;
				}
			}
		}
		#endregion

		#region Copy constructor
		/// <summary>
		/// Copy constructor
		/// </summary>
		/// <param name="_existing"></param>
		public Trend( Trend _existing )
		{
			point = _existing.point;
			type = _existing.type;
			interval = _existing.interval;
			firstDateTime = _existing.firstDateTime;
			lastDateTime = _existing.lastDateTime;
			numberAvailable = _existing.numberAvailable;

			// create the appropriate data structure
			if( _existing.TrendDataAnalogue != null )
			{
				// analogue data
				TrendDataAnalogue = new TrendData<short>( _existing.TrendDataAnalogue );
			}
			// Each store is copied only if it exists, so the null pattern of the source trend is
			// kept in the copy.
			if( _existing.TrendBigData != null )
			{
				// big data
				TrendBigData = new TrendData<AnalogueValue>( _existing.TrendBigData );
			}
			if( _existing.TrendDataCounter != null )
			{
				// counter data
				TrendDataCounter = new TrendData<uint>( _existing.TrendDataCounter );
			}
		}
		#endregion

		#region Accessors
		public Point Point
		{
			get { return point; }
			set { point = value; }
		}

		public string Name
		{
			get { return point.Name; }
		}

		public TrendStatisticType Type
		{
			get { return type; }
			set { type = value; }
		}

		public ushort Interval
		{
			get { return interval; }
			set { interval = value; }
		}

		public ushort NumberAvailable
		{
			get { return numberAvailable; }
			set { numberAvailable = value; }
		}

		public string NumberAvailableString
		{
			get
			{
				if( numberAvailable == 0 )
				{
					return "";
				}
				else
				{
					return numberAvailable.ToString();
				}
			}
		}

		public string DateTimeFirstString
		{
			get
			{
				// Years before 2014 show as blank. This also hides the MinValue placeholder that
				// is used before any data arrives.
				if( firstDateTime.Year < 2014 )
				{
					return "";
				}
				else
				{
					return firstDateTime.ToString( "yyyy-MM-dd HH:mm" );
				}
			}
		}

		public DateTime DateTimeFirst
		{
			get { return firstDateTime; }
			set { firstDateTime = value; }
		}

		public string DateTimeLastString
		{
			get
			{
				// Like the first time, a pre-2014 or unset last time shows as blank.
				if( lastDateTime.Year < 2014 )
				{
					return "";
				}
				else
				{
					return lastDateTime.ToString( "yyyy-MM-dd HH:mm" );
				}
			}
		}

		public DateTime DateTimeLast
		{
			get { return lastDateTime; }
			set { lastDateTime = value; }
		}

		public TrendPointType PointType
		{
			get
			{
				switch( point.Type )
				{
					case Medina.PointType.Analogue: { return TrendPointType.Analogue; }
					case Medina.PointType.Digital: { return TrendPointType.Digital; }
					case Medina.PointType.PulseCounter: { return TrendPointType.PulseCounter; }
				}
				// Every point type other than the three mapped above is reported as Unsupported,
				// and those trends are skipped on export.
				return TrendPointType.Unsupported;
			}
		}

		/// <summary>
		/// Total number of entries retrieved, whether OnUnit or not, but not including resets
		/// </summary>
		public int NumberRetrieved
		{
			get
			{
				switch( point.Type )
				{
					case Medina.PointType.Analogue:
					{
						// older firmware on Orange units uses the short format
						if((connectedRtu as PointOrange3gRtu) != null)
						{
							// Only Orange units below this firmware level count the short store.
							// Every other analogue trend counts the AnalogueValue store, whatever
							// its firmware.
							if (connectedRtu.FirmwareVersionShort < (int)FirmwareVersion.LOG_COMS_FIRMWARE_SHORT_TRENDS_START_INDEX) return TrendDataAnalogue.Count;

						}
						// This choice is made from the unit's firmware, while the export chooses
						// from a firmware number passed in by the caller, so the two can read
						// different stores if those values differ.
						return TrendBigData.Count;
					}

					case Medina.PointType.PulseCounter:
					{
						return TrendDataCounter.Count;
					}
				}
				return 0;
			}
		}

		/// <summary>
		/// Total number of entries retrieved after the initial ack of time of month [essentially total - totCountRetrieved], omitting resets
		/// </summary>
		public int NumberRetrievedAfterAck
		{
			get
			{
				switch (point.Type)
				{
					case Medina.PointType.Analogue:
					{
						// older firmware on Orange units uses the short format
						if( ( connectedRtu as PointOrange3gRtu ) != null )
						{
							// This uses the same store choice as NumberRetrieved, but it counts
							// only the entries flagged OnUnit.
							if( connectedRtu.FirmwareVersionShort < (int)FirmwareVersion.LOG_COMS_FIRMWARE_SHORT_TRENDS_START_INDEX) return ( from dataEntries in TrendDataAnalogue.TrendDataArray where dataEntries.OnUnit select dataEntries ).Count();
						}

						return ( from dataEntries in TrendBigData.TrendDataArray where dataEntries.OnUnit select dataEntries ).Count();
					}

					case Medina.PointType.PulseCounter:
					{
						return ( from dataEntries in TrendDataCounter.TrendDataArray where dataEntries.OnUnit select dataEntries ).Count();
					}
				}
				return 0;
			}
		}

		/// <summary>
		/// String version of NumberRetrieved. Suppresses 0
		/// </summary>
		public string NumberRetrievedString
		{
			get
			{
				int n = NumberRetrieved;
				if( n == 0 )
				{
					return "";
				}
				else
				{
					return n.ToString();
				}
			}
		}

		/// <summary>
		/// String version of NumberRetrievedAfterAck. Suppresses 0
		/// </summary>
		public string NumberRetrievedAfterAckString
		{
			get
			{
				int n = NumberRetrievedAfterAck;
				if( n == 0 )
				{
					return "";
				}
				else
				{
					return n.ToString();
				}
			}
		}
		#endregion

		#region Trend data addition
		/// <summary>
		/// Adds an array of TrendDataEntries to the TrendDataAnalogue. 
		/// </summary>
		/// <param name="data">The data being added</param>
		public void AddTrendDataAnalogue( TrendDataEntry<short>[] data )
		{
			// special case for old analogues
			if( point.Type == Medina.PointType.Analogue )
			{
				foreach( TrendDataEntry<short> tdei in data )
				{
					// add the data
					TrendDataAnalogue.Add( tdei );

					// The first entry ever added sets the first time. Later entries only move the
					// last time, so the range relies on entries being added in time order.
					if( firstDateTime == DateTime.MinValue ) firstDateTime = tdei.Time;
					lastDateTime = tdei.Time;
				}
			}
		}

		/// <summary>
		/// Adds an array of TrendDataEntries to the TrendBigData. 
		/// </summary>
		/// <param name="data">The data being added</param>
		public void AddTrendBigData( TrendDataEntry<AnalogueValue>[] data )
		{
			// There is no point type check here, unlike the other two Add methods. On a counter
			// trend this store is null and the Add call would throw.
			foreach( TrendDataEntry<AnalogueValue> tdei in data )
			{
				// add the data
				TrendBigData.Add( tdei );

				// The first and last times are shared across all three stores, so whichever store
				// receives data first sets the first time.
				if( firstDateTime == DateTime.MinValue ) firstDateTime = tdei.Time;
				lastDateTime = tdei.Time;
			}
		}

		/// <summary>
		/// Adds an array of TrendDataEntries to the TrendDataCounter. 
		/// </summary>
		/// <param name="data">The data being added</param>
		public void AddTrendDataCounter( TrendDataEntry<uint>[] data )
		{
			if( point.Type == Medina.PointType.PulseCounter )
			{
				foreach( TrendDataEntry<uint> tdei in data )
				{
					// add the data
					TrendDataCounter.Add( tdei );

					if( firstDateTime == DateTime.MinValue ) firstDateTime = tdei.Time;
					lastDateTime = tdei.Time;
				}
			}
		}
		#endregion
	}
}
