using System;
using System.Linq;

namespace Medina
{
    /// <summary>
    /// Fixed-capacity array of points that is filled in append order.
    /// </summary>
    public class PointArray<T> where T : Point
    {
        T[] _pointList;
        int _pointCounter;

        public PointArray(int num)
        {
            _pointList = new T[num];
            _pointCounter = 0;
        }

        public T[] ToArray { get { return _pointList; } }

        public T this[int i]
        {
            get
            {
                if (_pointList != null)
                    return _pointList[i];
                else
                    return default(T);
            }
            // The index is ignored. Each assignment goes into the next free slot, and writing past
            // the capacity given to the constructor throws.
            set
            {
                _pointList[_pointCounter] = value;
                _pointCounter++;
            }
        } 

        /// <summary>
        /// Counts the slots filled so far, not the capacity.
        /// </summary>
        public int Length
        {
            get { return _pointCounter; }
        }

        /// <summary>
        /// Linear search by point number that returns the first match, or null when no point has
        /// that number. It scans only the slots filled so far.
        /// </summary>
        public T Number(int num)
        {
            int x = -1;

            for (int j = 0; j < _pointCounter; j++)
            {
                if (_pointList[j].Number == num)
                {
                    x = j;
                    break;
                }
            }

            if (x >= 0)
                return _pointList[x];

            return default(T);
        }


        /// <summary>
        /// Returns a count of points physically contiguous in the array (ie numbers the
        ///  same as a previous point plus 1) which are the same PointDirection and derived
        ///  setting from the first one provided
        /// </summary>
        /// <param name="first">Lowest (first) point in the range</param>
        /// <param name="direction">PointDirection of the points we're looking for</param>
        /// <param name="derived">derived setting of the points we're looking for</param>
        /// <param name="actualFirst">actual first point in the list - not necessarily same as the one provided</param>
        public int numContiguous(int first, PointDirection direction, bool derived, out int actualFirst)
        {
            int last = -1;
            int num = 0;
            actualFirst = 0;
            T[] points = _pointList;
            // Finds the first point numbered at least `first` that has the requested direction and
            // derived setting. Slot order does not matter here.
            for (int i = 0; i < _pointCounter; i++)
			{
				if (points[i].Number >= first)
				{	if ((points[i].Direction == direction) && (points[i].Derived == derived))
					{	actualFirst = points[i].Number;
						num = 1;
						break;
					}
				}
			}

            if (num > 0)
            {
                // Repeats full scans until a pass adds nothing. Each pass looks for the next
                // number, actualFirst + num. Example: with actualFirst 10 and points 10, 11, 12
                // present, the result is 3 and the range is 10-12.
                while (last < num)
                {
                    last = num;

					for (int i = 0; i < _pointCounter; i++)
					{	if (points[i].Number == (actualFirst + num))
						{	if ((points[i].Direction == direction) && (points[i].Derived == derived))
								num++;
						}
					}
                }
            }

            return num;
        }
    }
}
