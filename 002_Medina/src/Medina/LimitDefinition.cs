/*
 * Holds the six alarm limits of one point as 32-bit integers or floats, along with which limits
 * are enabled, which are in alarm, value and time deadbands, and a send state. The constructor
 * allocates only the array for the chosen format and leaves the enable flags unset, so
 * SetEnabledMap has to run before either GetLimitValue method. The string properties format each
 * field for display and mark limits in alarm with a bullet.
 */
using System;
using Medina;

namespace Medina
{
	public struct LimitDefinition
	{
		public Point point;

		public LimitFormat format;

		public int[] LimitsInt;

		public float[] LimitsFloat;

		/// <summary>
		/// Null until SetEnabledMap runs; slot n holds the flag for the LimitIndex whose integer
		/// value is n.
		/// </summary>
		private bool[] LimitEnabledFlagArray;

		/// <summary>
		/// One bit per limit: UR 0x20, LL 0x10, L 0x08, H 0x04, HH 0x02, OR 0x01. SetAlarmMap
		/// builds it and Alarm reads it.
		/// </summary>
		public byte alarmMap;

		public uint DeadbandInt;

		public float DeadbandFloat;

		public ushort TimeDeadbandRaise;

		public ushort TimeDeadbandClear;

		public SendState Sent;

		public bool IsFloat
		{
			get
			{
				return format == LimitFormat.format_float;
			}
			set
			{
				// Only the format tag changes; LimitsInt and LimitsFloat are not reallocated here.
				format = (value ? LimitFormat.format_float : LimitFormat.format_int32);
			}
		}

		public string Type
		{
			get
			{
				if (!IsFloat)
				{
					return "int32";
				}
				return "float";
			}
		}

		public LimitDefinition(Point pointNew, bool floating)
		{
			point = pointNew;
			format = ((!floating) ? LimitFormat.format_int32 : LimitFormat.format_float);
			if (floating)
			{
				LimitsFloat = new float[6];
				LimitsInt = null;
				DeadbandFloat = 0f;
				DeadbandInt = 0u;
			}
			else
			{
				LimitsFloat = null;
				LimitsInt = new int[6];
				DeadbandFloat = 0f;
				DeadbandInt = 0u;
			}
			alarmMap = 0;
			TimeDeadbandRaise = 0;
			TimeDeadbandClear = 0;
			Sent = SendState.unsent;
			LimitEnabledFlagArray = null;
		}

		public bool Alarm(LimitIndex li)
		{
			switch (li)
			{
				case LimitIndex.UR:
					return (alarmMap & 0x20) != 0;
				case LimitIndex.LL:
					return (alarmMap & 0x10) != 0;
				case LimitIndex.L:
					return (alarmMap & 8) != 0;
				case LimitIndex.H:
					return (alarmMap & 4) != 0;
				case LimitIndex.HH:
					return (alarmMap & 2) != 0;
				case LimitIndex.OR:
					return (alarmMap & 1) != 0;
				default:
					return false;
			}
		}

		public void SetEnabledMap(bool UR, bool LL, bool L, bool H, bool HH, bool OR)
		{
			LimitEnabledFlagArray = new bool[6];
			LimitEnabledFlagArray[0] = UR;
			LimitEnabledFlagArray[1] = LL;
			LimitEnabledFlagArray[2] = L;
			LimitEnabledFlagArray[3] = H;
			LimitEnabledFlagArray[4] = HH;
			LimitEnabledFlagArray[5] = OR;
		}

		public void SetAlarmMap(bool UR, bool LL, bool L, bool H, bool HH, bool OR)
		{
			// Cleared first so that bits from an earlier call never survive. Example: with only H
			// and HH true, the map is 0x04 | 0x02 = 0x06.
			alarmMap = 0;
			if (UR)
			{
				alarmMap |= 0x20;
			}
			if (LL)
			{
				alarmMap |= 0x10;
			}
			if (L)
			{
				alarmMap |= 8;
			}
			if (H)
			{
				alarmMap |= 4;
			}
			if (HH)
			{
				alarmMap |= 2;
			}
			if (OR)
			{
				alarmMap |= 1;
			}
		}

		public int GetLimitValueInt(LimitIndex index)
		{
			if (LimitEnabledFlagArray[(int)index])
			{
				return LimitsInt[(int)index];
			}
			// A disabled OR returns int.MaxValue and a disabled UR returns int.MinValue, the
			// extremes of the range; the four inner limits return 0.
			switch (index)
			{
				case LimitIndex.OR:
					return int.MaxValue;
				case LimitIndex.UR:
					return int.MinValue;
				default:
					return 0;
			}
		}

		public float GetLimitValueFloat(LimitIndex index)
		{
			if (LimitEnabledFlagArray[(int)index])
			{
				return LimitsFloat[(int)index];
			}
			switch (index)
			{
				case LimitIndex.OR:
					// These are float.MaxValue and its negative, matching the integer extremes.
					return 3.40282347E+38f;
				case LimitIndex.UR:
					return -3.40282347E+38f;
				default:
					return 0f;
			}
		}

		private string GetLimit(LimitIndex index)
		{
			if (IsFloat)
			{
				// Reads whichever array the format selects. For example, an int limit of 40 shows
				// as "40•" while in alarm and as "40" otherwise.
				return LimitsFloat[(int)index] + (Alarm(index) ? "\u2022" : "");
			}
			return LimitsInt[(int)index] + (Alarm(index) ? "\u2022" : "");
		}

		public string Underrange
		{
			get
			{
				return GetLimit(LimitIndex.UR);
			}
		}

		public string LowLow
		{
			get
			{
				return GetLimit(LimitIndex.LL);
			}
		}

		public string Low
		{
			get
			{
				return GetLimit(LimitIndex.L);
			}
		}

		public string High
		{
			get
			{
				return GetLimit(LimitIndex.H);
			}
		}

		public string HighHigh
		{
			get
			{
				return GetLimit(LimitIndex.HH);
			}
		}

		public string Overrange
		{
			get
			{
				return GetLimit(LimitIndex.OR);
			}
		}

		public string Deadband
		{
			get
			{
				if (!IsFloat)
				{
					return DeadbandInt.ToString();
				}
				return DeadbandFloat.ToString();
			}
		}

		public string Raise
		{
			get
			{
				return TimeDeadbandRaise.ToString();
			}
		}

		public string Clear
		{
			get
			{
				return TimeDeadbandClear.ToString();
			}
		}

		public string PointString
		{
			get
			{
				return point.Name;
			}
		}

		public string SendStateString
		{
			get
			{
				switch (Sent)
				{
					case SendState.unsent:
						return "unsent";
					case SendState.sending:
						return "sending";
					case SendState.sent:
						return "sent";
					default:
						return "unknown";
				}
			}
		}
	}
}
