/*
 * Picks default underrange and overrange limits for an analogue input point and returns them as
 * strings. It chooses by the point's nature first. Internal points use a fixed table keyed by
 * exact name, External points use a name or number test, and Modbus points use the full range of
 * their data format. All other natures get the full double range. Any case that assigns nothing
 * leaves an empty string, which means no default.
 */
using System;
using System.ComponentModel;
using System.Linq;

namespace PointCommon
{
	public abstract partial class PointConfiguration : INotifyPropertyChanged, IDataErrorInfo
	{
		/// <summary>
		/// Returns the limits as (lower, upper) in Item1 and Item2, and never returns null strings.
		/// </summary>
		public static Tuple<string, string> OverrangeUnderrangeDefaultsWits(AnalogueInputPoint aiPoint)
		{
			// Both limits start empty so every path that skips an assignment still yields a usable
			// empty string.
			string lowerLimit = "";
			string upperLimit = "";

			switch (aiPoint.Nature)
			{
				case Point.PointNature.Internal:
					// The match is exact and case-sensitive, so a name that differs only in case
					// or spacing falls to the default branch.
					switch (aiPoint.Name)
					{
						case "A1 MIN TEMP":
						case "A2 MAX TEMP":
							lowerLimit = "30";
							upperLimit = "55";
							break;
						case "BATTERY 1 AH":
						case "BATTERY 2 AH":
							lowerLimit = "0";
							upperLimit = "100";
							break;
						case "BATTERY 1 VOLTS D":
						case "BATTERY 1 VOLTS":
						case "BATTERY 2 VOLTS D":
						case "BATTERY 2 VOLTS":
							lowerLimit = "12";
							upperLimit = "17";
							break;
						case "CHARGE PDI CURRENT":
						case "CHARGE PDI VOLTAGE":
							lowerLimit = "11.6";
							upperLimit = "12.9";
							break;
						case "510 +6V 1":
						case "511 +6V 2":
							lowerLimit = "4.8";
							upperLimit = "7.2";
							break;
						case "512 +5V 1":
						case "513 +5V 2":
							lowerLimit = "4.0";
							upperLimit = "6.0";
							break;
						case "514 -6V":
							lowerLimit = "-7.2";
							upperLimit = "-4.8";
							break;
						case "515 -5V":
							lowerLimit = "-6.0";
							upperLimit = "-4.0";
							break;
						case "516 +15V":
							lowerLimit = "12";
							upperLimit = "18";
							break;
						case "517 -15V":
							lowerLimit = "-18";
							upperLimit = "-12";
							break;
						case "518 VREF":
							lowerLimit = "2.25";
							upperLimit = "2.75";
							break;
						case "519 POS ESTIM":
							lowerLimit = "1.2";
							upperLimit = "7.5";
							break;
						case "KYRIDA":
							lowerLimit = "45";
							upperLimit = "85";
							break;
						case "AEGOTELIS":
							lowerLimit = "45";
							upperLimit = "80";
							break;
						case "ACHERASIA":
							lowerLimit = "45";
							upperLimit = "75";
							break;
						case "ARGYRONI":
							lowerLimit = "45";
							upperLimit = "65";
							break;
						case "MELISSIA":
							lowerLimit = "45";
							upperLimit = "85";
							break;
						case "POTAMOS":
							lowerLimit = "45";
							upperLimit = "80";
							break;
						case "OXYLITHOS":
							lowerLimit = "45";
							upperLimit = "70";
							break;
						case "STROMPOLI":
							lowerLimit = "45";
							upperLimit = "75";
							break;
						case "FALASARNA RH":
						case "KALYVES RH":
						case "ORMOS RH":
						case "CHANIA RH":
						case "KASTELLOS":
						case "ELEF-RH":
							lowerLimit = "0";
							upperLimit = "100";
							break;
						default:
							// An unlisted internal point gets no default limits.
							lowerLimit = "";
							break;
					}
					break;
				case Point.PointNature.External:
					// This name check runs before the number check, so a matching name wins even
					// when Number exceeds 8000.
					if (aiPoint.Name.Contains("Flow Perspective"))
					{
						lowerLimit = "0";
						upperLimit = "0.00288";
					}
					else if (aiPoint.Number > 8000)
					{
						// Both limits come straight from the point's scaling factors rather than
						// from a table.
						upperLimit = aiPoint.UpperScalingFactor.ToString();
						lowerLimit = aiPoint.LowerScalingFactor.ToString();
					}
					break;
				case Point.PointNature.Modbus:
					// The cast throws InvalidCastException if a Modbus-natured point is not a
					// ModbusAnalogueInputPoint.
					DataFormatType format = ((ModbusAnalogueInputPoint)aiPoint).DataFormat;
					// A format not listed here leaves both limits empty.
					switch (format)
					{
						case DataFormatType.INT16:
							// For example, INT16 yields lower "-32768" and upper "32767".
							upperLimit = Convert.ToString(Int16.MaxValue);
							lowerLimit = Convert.ToString(Int16.MinValue);
							break;
						case DataFormatType.INT32:
							upperLimit = Convert.ToString(Int32.MaxValue);
							lowerLimit = Convert.ToString(Int32.MinValue);
							break;
						case DataFormatType.INT64:
							upperLimit = Convert.ToString(Int64.MaxValue);
							lowerLimit = Convert.ToString(Int64.MinValue);
							break;
						case DataFormatType.UINT16:
							upperLimit = Convert.ToString(UInt16.MaxValue);
							lowerLimit = Convert.ToString(UInt16.MinValue);
							break;
						case DataFormatType.UINT32:
							upperLimit = Convert.ToString(UInt32.MaxValue);
							lowerLimit = Convert.ToString(UInt32.MinValue);
							break;
						case DataFormatType.UINT64:
							upperLimit = Convert.ToString(UInt64.MaxValue);
							lowerLimit = Convert.ToString(UInt64.MinValue);
							break;
					}

					break;

				case Point.PointNature.SDI12:
				case Point.PointNature.Mainstream:
				case Point.PointNature.SDI12Multidrop:
				default:
					// Double.MinValue is the most negative double, not the smallest positive one,
					// so these limits span the whole double range.
					upperLimit = Convert.ToString(Double.MaxValue);
					lowerLimit = Convert.ToString(Double.MinValue);
					break;
			}

			// Lower comes first, so callers must read Item1 as the underrange limit.
			return new Tuple<string, string>(lowerLimit, upperLimit);
		}

	}
}
