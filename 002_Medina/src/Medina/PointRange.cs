using System;
using System.Text;
namespace Medina
{
    /// <summary>
    /// This class presents a range of Medina points as often used in point request messages, and
    /// help building up the content for those messages.
    /// These ranges are always zero-based.
    /// </summary>
    public class PointRange
    {
        /// <summary>
        /// Indexes are zero-based and inclusive; the constructor guarantees 0 &lt;= first &lt;=
        /// last.
        /// </summary>
        private PointType _pointType;
        private int _firstIndex;
        private int _lastIndex;
        private bool _derived;
        /// <summary>
        /// Constructor, requireds the upper and lower indexes of the range.
        /// </summary>
        /// <param name="pointType">Type of Medina points in this range.</param>
        /// <param name="first">Index of first point in range.</param>
        /// <param name="last">Index of last point in range.</param>
        /// <param name="derived">Bool flag to indicate derived points (true) or real points (false).</param>
        public PointRange(PointType pointType, int first, int last, bool derived = false)
        {
            // Checks run in order first, last, then ordering, so a range such as (-1, -1) reports
            // the problem with first.
            if (first < 0)
                throw new ArgumentOutOfRangeException("first", "Cannot be less than 0. first=" + first.ToString() + "!");
            if (last < 0)
                throw new ArgumentOutOfRangeException("last", "Cannot be less than 0. Last=" + last.ToString() + "!");
            // Equal first and last is allowed and describes a single point, e.g. (5, 5).
            if (last < first)
                throw new ArgumentException("Last cannot be less than first. last=" + last.ToString() + ", first=" + first.ToString() + ".", "last");
            _lastIndex = last;
            _firstIndex = first;
            _pointType = pointType;
            _derived = derived;
        }
        /// <summary>
        /// Property to point type in this range.
        /// </summary>
        public PointType PointType { get { return _pointType; } }
        /// <summary>
        /// Property to derived bit in this range.
        /// </summary>
        public bool Derived { get { return _derived; } }
        /// <summary>
        /// Property to index of first point in this range.
        /// </summary>
        public int FirstIndex { get { return _firstIndex; } }
        /// <summary>
        /// Property to index of last point in this range.
        /// </summary>
        public int LastIndex { get { return _lastIndex; } }
        /// <summary>
        /// ToString override.
        /// </summary>
        /// <returns>ToString string.</returns>
        public override string ToString()
        {
            StringBuilder strb = new StringBuilder();

            // The derived flag is not included in the text, so a real range and a derived range
            // with the same bounds print identically.
            strb.AppendFormat("PointType={0}, First={1}, Last={2}", _pointType, _firstIndex, _lastIndex);

            return strb.ToString();
        }
    }
}
