/*
 * Turns raw values into fixed text through exact-match tables, one table per key type. An entry
 * added with the long, double or float overload goes only into the matching table, so a key added
 * as a long is not found by the double or float lookup. A missing key gives the text "lookup
 * error" rather than an exception.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Medina
{
    public class PointScalingLookup : IPointScaling
    {
        Dictionary<long, string> _inputToOutputInt;
        Dictionary<double, string> _inputToOutputDouble;
        Dictionary<float, string> _inputToOutputFloat;

        public PointScalingLookup()
        {
            _inputToOutputInt = new Dictionary<long, string>();
            _inputToOutputDouble = new Dictionary<double, string>();
            _inputToOutputFloat = new Dictionary<float, string>();
        }


        public void AddEntry(long key, string value)
        {
            // Duplicates are refused before Add is called, so the table is left unchanged when the
            // ArgumentException is thrown.
            if (_inputToOutputInt.ContainsKey(key))
            {
                throw new ArgumentException("Duplicate key. Scaling dictionary not entered", "Attempt to add same key more than once");
            }

            _inputToOutputInt.Add(key, value);


        }
        public void AddEntry(double key, string value)
        {
            // Double keys match only on exact equality, so 0.1 + 0.2 does not find an entry added
            // under 0.3.
            if (_inputToOutputDouble.ContainsKey(key))
            {
                throw new ArgumentException("Duplicate key. Scaling dictionary not entered", "Attempt to add same key more than once");
            }

            _inputToOutputDouble.Add(key, value);


        }
        public void AddEntry(float key, string value)
        {
            if (_inputToOutputFloat.ContainsKey(key))
            {
                throw new ArgumentException("Duplicate key. Scaling dictionary not entered", "Attempt to add same key more than once");
            }

            _inputToOutputFloat.Add(key, value);


        }

        /// <summary>
        /// The lowest and highest raw value the table has text for.
        /// </summary>
        public int LowerRawScaling { get { return _inputToOutputInt.Count == 0 ? 0 : (int)_inputToOutputInt.Keys.Min(); } }
        /// <summary>
        /// Both bounds come from the long table only, so entries added through the double or float
        /// overloads do not widen them; an empty long table gives 0 for both.
        /// </summary>
        public int UpperRawScaling { get { return _inputToOutputInt.Count == 0 ? 0 : (int)_inputToOutputInt.Keys.Max(); } }

        public string GetScaledValueString(long value)
        {
            // With 0 mapped to "Open" and 1 mapped to "Closed", 1 returns "Closed" and 2 returns
            // "lookup error".
            if (_inputToOutputInt.ContainsKey(value))
            {
                return (_inputToOutputInt[value]);
            }

            return "lookup error";
        }

        public string GetScaledValueString(double value)
        {
            if (_inputToOutputDouble.ContainsKey(value))
            {
                return (_inputToOutputDouble[value]);
            }

            return "lookup error";
        }

        public string GetScaledValueString(float value)
        {
            if (_inputToOutputFloat.ContainsKey(value))
            {
                return (_inputToOutputFloat[value]);
            }

            return "lookup error";
        }
    }
}
