using System;
using System.IO;
using System.Linq;
using System.Collections.Generic;

namespace Medina
{
	public class MmimRtu : Rtu
	{
		#region Private members

		// MMIM RTUs have these points, in these numbers/ranges
		// eg $20000-20255 Alarms are digital points 0-255
		//    $22000-22207 Niches are trend digital points 0-207
		//    $24000-24599 Tags are trend analogue points 0-599

		private List<T_ReadPoint> readPoints;
		private int numAlarmPoints;
		private int numTagPoints;
		private int numNichePoints;

		/// <summary>
		/// Sort key for readPoints: Type first, then Direction, then non-derived before derived,
		/// then point number ascending. Each PointArray is filled in this order, so runs that share
		/// direction and derived setting end up next to each other.
		/// </summary>
		public class T_ReadPoint : IComparable
		{
			public string Name;
			public PointType Type;
			public int number;
			public bool derived;
			public PointDirection Direction;

			/// <summary>
			/// Assumes obj is a T_ReadPoint; any other object makes p null, and reading p.Type then
			/// throws.
			/// </summary>
			public int CompareTo(object obj)
			{
				T_ReadPoint p = obj as T_ReadPoint;

				if (p.Type < Type)
					return 1;

				if (p.Type > Type)
					return -1;

				if (p.Direction < Direction)
					return 1;
				if (p.Direction > Direction)
					return -1;

				// Among points with the same type and direction, a derived point sorts after a
				// non-derived one.
				if (p.derived != derived)
				{
					if (derived)
						return 1;
					else
						return -1;
				}


				if (p.number < number)
					return 1;
				if (p.number > number)
					return -1;

				return 0;
			}
		}
		#endregion

		public MmimRtu() : base()
		{
			initialise();
		}

		public MmimRtu(Rtu existing) : base(existing)
		{
			initialise();
		}

		internal override void ApplyConfiguration(MedMesConfigurationResponse response)
		{
			_configInfo = new RtuConfigInfo(response.ConfigInfo);
		}


		private void initialise() 
		{
			_hwType = HardwareType.MmimRack;
			_swType = SoftwareType.MMIM_SW;

			// _logicSets is a collection of logic numbers and descriptive names
			//  for which values will be read as trends. MMIM logic values are held
			//  within the data_points structures below as point number 50000 onwards
			//logicset empty
		
			// _trendStatTypes are stats the site is interested in for calculating
			//   trends.  For MMIM these can only be averages at the moment
			//   so we create an array for all the stat types we might use

			_allPoints = null;
			_trendStatTypes = new TrendStatistic[]
			{
				new TrendStatistic(TrendStatisticType.Avg),
				new TrendStatistic(TrendStatisticType.Min),
				new TrendStatistic(TrendStatisticType.Max),
				new TrendStatistic(TrendStatisticType.Sum)
			};

			// _filesystems need to be defined so that site and other files that Medina
			// wants to create can get placed onto the RTU file system
			_filesystems.Clear();
		}

		public override void ProcessPoints()
		{
			// For MMIM Racks we should be able to read the point config from
			// the rack in its entirety, then work out the layout.
			// we then need to create our own point structure, and know how
			// to read/write it at the RTU end.
			//
			FileInfo configPointsFile = new FileInfo(Path.GetTempPath() + "\\configPoints.txt");
			// An empty file leaves the existing point tables as they are. If the file does not
			// exist, Length throws here, outside the try below.
			if (configPointsFile.Length > 0)
			{	numTagPoints = 0;
				numAlarmPoints = 0;
				numNichePoints = 0;
				char[] splitters = new char[1];
				splitters[0] = ',';
				try
				{
					// The list capacity comes from a first pass over the file that counts its
					// lines, so the file is read twice.
					readPoints = new List<T_ReadPoint>(System.IO.File.ReadLines(Path.GetTempPath() + "\\configPoints.txt").Count());

					StreamReader myReader = new StreamReader(Path.GetTempPath() + "\\configPoints.txt");

					char[] splitChars = new char[3];
					splitChars[0] = ',';
					splitChars[1] = '\n';
					splitChars[2] = '\r';

					string textLine;
					char[] splitter = splitChars;
					while ((textLine = myReader.ReadLine()) != null)
					{
						// Each line must have at least five comma-separated items, otherwise
						// indexing throws and the catch below abandons the whole load. Items[4]
						// also needs at least two characters.
						string[] items = textLine.Split(splitter);

						// items array contains:
						//   0 - numberString with hex number
                        //   1 - point Name
                        //   2 - point Class
						//   3 - point Type ("$2" long/floats, "$5" digital, "$7" alarms)
						//   4 - point Direction, Read/Read_Write

						T_ReadPoint readPoint = new T_ReadPoint();

						// Point name

						readPoint.Name = items[1];

						// Point Type
						
						if (items[3].StartsWith ("$2"))
						{	readPoint.Type = PointType.Analogue;
							numTagPoints++;
						}
						else if (items[3].StartsWith ("$5"))
						{	readPoint.Type = PointType.Digital;
							numAlarmPoints++;
						}
                        else if (items[3].StartsWith("$7"))
                        {
                            // A point whose type matches none of these prefixes keeps the enum's
                            // default Type and adds to no counter. The switch below places it only
                            // if that default is one of the three handled types.
                            readPoint.Type = PointType.PulseCounter;
                            numNichePoints++;
                        }

						// The first character of items[4] holds the derived flag, 'D'. The second
						// character is 'R' for read-only; anything else there gives ReadWrite.
						readPoint.derived = items[4].Substring (0, 1).Contains ('D');

						if (items[4].Substring (1, 1).Contains ('R'))
							readPoint.Direction = PointDirection.Read;
						else
							readPoint.Direction = PointDirection.ReadWrite;


						// Point number (inside text until white space)

						readPoint.number = Convert.ToInt32 (items[0].Trim (splitters), 16);

						readPoints.Add (readPoint);
					}

					// If an exception is thrown earlier, this Close is skipped and the reader
					// stays open.
					myReader.Close();

					// MMIM Rack

					_allPoints = new Point[numAlarmPoints + numNichePoints + numTagPoints];

					int i = 0;
					// Only analogue and pulse counter points are trended; digital alarms go into
					// _allPoints alone.
					_trendPoints = new Point[numNichePoints + numTagPoints];
					int trendIndex = 0;

					// Create the point arrays that know their own sizes
					_digitalPoints = new PointArray<DigitalPoint> (numAlarmPoints);
					_pulseCounterPoints = new PointArray<PulseCounterPoint>(numNichePoints);
					_analoguePoints = new PointArray<AnaloguePoint> (numTagPoints);

					// process the points into the correct PointArray
					readPoints.Sort();

					// Despite their names, aNum indexes pulse counters and lNum indexes analogues.
					// Each PointArray setter appends at its own counter, so these indexes only
					// need to stay in step with that counter.
					int dNum = 0, aNum = 0, lNum = 0;
					foreach (T_ReadPoint point in readPoints)
					{	switch (point.Type)	
						{
							case PointType.Digital: 
								_digitalPoints[dNum] = new DigitalPoint (point.number, point.derived, point.Name, point.Name, 
									point.Name, 255, PointNature.Alarm, point.Direction);
								_allPoints[i++] = _digitalPoints[dNum];
								dNum++;
								break;
							case PointType.Analogue: 
								_analoguePoints[lNum] = new AnaloguePoint (point.number, point.derived, point.Name, point.Name, 
									point.Name, _analogueWidth, 0, PointNature.Undefined, point.Direction);
								_allPoints[i++] = _analoguePoints[lNum]; 
								_trendPoints[trendIndex++] = _analoguePoints[lNum]; 
								lNum++;
								break;
							case PointType.PulseCounter: 
								_pulseCounterPoints[aNum] = new PulseCounterPoint (point.number, point.derived, point.Name, point.Name,
									point.Name, 0, PointNature.Undefined);
								_allPoints[i++] = _pulseCounterPoints[aNum]; 
								_trendPoints[trendIndex++] = _pulseCounterPoints[aNum]; 
								aNum++;
								break;
						}
					}

					ShoppingList allShopping = new ShoppingList();

					if (numAlarmPoints > 0)
					{	_digitalShoppingList = new ShoppingList();
						findContiguous<DigitalPoint> (_digitalPoints, PointType.Digital, _digitalShoppingList, allShopping);
					}
					if (numNichePoints > 0)
					{	_pulseCounterShoppingList = new ShoppingList();
						findContiguous<PulseCounterPoint> (_pulseCounterPoints, PointType.PulseCounter, _pulseCounterShoppingList, allShopping);
					}
					if (numTagPoints > 0)
					{	_analogueShoppingList = new ShoppingList();
						findContiguous<AnaloguePoint> (_analoguePoints, PointType.Analogue, _analogueShoppingList, allShopping);
					}

					// Five slots are allocated, but only slot 0 is filled, with the combined list
					// of every range.
					_shoppingLists = new ShoppingList[5];
					_shoppingListIndex = 0;
					_shoppingLists [_shoppingListIndex] = allShopping;
				}
				catch
				{
					// Any failure in parsing or building is only written to the console. The
					// fields assigned before the failure stay partly built.
					Console.WriteLine ("Failure in ProcessPoints while processing config points file");
				}
			}
		} 

		/// <summary>
		/// Splits one point array into ranges of consecutive numbers that share direction and
		/// derived setting. Each range is added to the per-type list sl and to allShopping. Passes
		/// run in this order: Read non-derived, then Read derived, then ReadWrite non-derived, then
		/// ReadWrite derived. Each pass restarts from number 0 and moves past the last range it found.
		/// </summary>
		private void findContiguous<T>(PointArray<T> points, PointType type, ShoppingList sl, ShoppingList allShopping) where T : Point
		{	int subsumed = 0;
			int actualFirst, nextFirst	= -1;
			PointDirection nextDirection = PointDirection.Read;
			bool nextDerived = false;

			// Stops once every point has been placed in a range. While points remain, the inner
			// loop has to keep finding ranges.
			while (subsumed < points.Length)
			{	int numCon = points.numContiguous (nextFirst + 1, nextDirection, nextDerived, out actualFirst);
				// When the current pass finds nothing more, move to the next direction/derived
				// combination and rescan from the start. After the ReadWrite derived pass
				// there is nothing left to try, so the loop breaks.
				while (numCon == 0)
				{	if ((nextDirection == PointDirection.Read) && (nextDerived == false))
					{	nextDerived = true;
						nextFirst = -1;
					}
					else if ((nextDirection == PointDirection.Read) && (nextDerived))
					{	nextDirection = PointDirection.ReadWrite;
						nextDerived = false;
						nextFirst = -1;
					}
					else if ((nextDirection == PointDirection.ReadWrite) && (nextDerived == false))
					{	nextDerived = true;
						nextFirst = -1;
					}
					else
						break;

					numCon = points.numContiguous (nextFirst + 1, nextDirection, nextDerived, out actualFirst);
				}

				if (numCon > 0)
				{	nextFirst = actualFirst + numCon - 1;
					PointRange pr = new PointRange (type, actualFirst, actualFirst + numCon - 1, nextDerived);
					subsumed += numCon;

					// Medina cannot currently read derived PointDirections
					if ((nextDirection != PointDirection.Derived) && (nextDirection != PointDirection.DerivedCopy))
					{	
						sl.PointRanges.Add (pr);
						allShopping.PointRanges.Add(pr);
					}
				}
			}
		}
	}
}
