/*
 * Holds sixteen outstation status flags, encoded as two bytes: a software byte and a hardware
 * byte, with each of the eight bits in each byte mapping to one flag. The two-byte constructor
 * decodes the bytes bit by bit. GetSoftwareByte and GetHardwareByte re-encode them with the same
 * masks, so decoding and then encoding returns the original pair. Flags can also be changed one at
 * a time through the properties. ErrorCount, ErrorsExist, ToStringShort and ToString are computed
 * from the flags at the moment they are called, since no other state or cached result is kept.
 */
namespace Medina
{
	using System.Text;
	using log4net;
	using log4net.Config;

	/// <summary>
	/// A mutable set of status flags, one field per bit of the software and hardware bytes, with
	/// counting, encoding and text summaries built from those fields.
	/// </summary>
	public class ErrorBits
	{
		#region Private Member Vars

		/// <summary>
		/// The eight fields from here down to m_bOutstationRaisedAttention are the software byte,
		/// in bit order from 0x01 up to 0x80.
		/// </summary>
		private bool m_bInstemStateChangeFail;
		private bool m_bAlarmsPresentInOutstation;
		private bool m_bSequenceAutomaticallyRestarted;
		private bool m_bSequenceRunningHalted;
		private bool m_bBroadcastTimeFault;
		private bool m_bSequenceTakingTooLong;
		private bool m_bTrendEventAlarmDataOverflow;
		private bool m_bOutstationRaisedAttention;
		/// <summary>
		/// The eight fields from here down to m_bOutstationResetFirstBit are the hardware byte, in
		/// bit order from 0x01 up to 0x80.
		/// </summary>
		private bool m_bMm3mSequenceFull;
		private bool m_bMm3mCodeDownloadRequired;
		private bool m_bInstemOutstationScannerTaskFail;
		private bool m_bHighCallInFailureRate;
		private bool m_bAnalogueReferenceVoltageDrifted;
		private bool m_bInstemHardwareFailure;
		private bool m_bOutstationResetSecondBit;
		private bool m_bOutstationResetFirstBit;

		#endregion

		#region Interface Methods

		/// <summary>
		/// Starts with every flag clear, so both bytes encode to 0, ErrorCount is 0, ErrorsExist is
		/// false and ToStringShort returns "NONE".
		/// </summary>
		public ErrorBits()
		{
			m_bInstemStateChangeFail = false;
			m_bAlarmsPresentInOutstation = false;
			m_bSequenceAutomaticallyRestarted = false;
			m_bSequenceRunningHalted = false;
			m_bBroadcastTimeFault = false;
			m_bSequenceTakingTooLong = false;
			m_bTrendEventAlarmDataOverflow = false;
			m_bOutstationRaisedAttention = false;
			m_bMm3mSequenceFull = false;
			m_bMm3mCodeDownloadRequired = false;
			m_bInstemOutstationScannerTaskFail = false;
			m_bHighCallInFailureRate = false;
			m_bAnalogueReferenceVoltageDrifted = false;
			m_bInstemHardwareFailure = false;
			m_bOutstationResetSecondBit = false;
			m_bOutstationResetFirstBit = false;
		}

		/// <summary>
		/// Each mask is an int, so the byte is widened before the AND, and a result above zero
		/// means that bit is set. For example, sw = 0x05 sets InstemStateChangeFail (0x01) and
		/// SequenceAutomaticallyRestarted (0x04), and hw = 0xC0 sets both outstation reset flags.
		/// All eight bits of each byte are read, so no input value is ignored.
		/// </summary>
		public ErrorBits(byte sw, byte hw)
		{
			m_bInstemStateChangeFail = ((sw & 0x0001) > 0);
			m_bAlarmsPresentInOutstation = ((sw & 0x0002) > 0);
			m_bSequenceAutomaticallyRestarted = ((sw & 0x0004) > 0);
			m_bSequenceRunningHalted = ((sw & 0x0008) > 0);
			m_bBroadcastTimeFault = ((sw & 0x0010) > 0);
			m_bSequenceTakingTooLong = ((sw & 0x0020) > 0);
			m_bTrendEventAlarmDataOverflow = ((sw & 0x0040) > 0);
			m_bOutstationRaisedAttention = ((sw & 0x0080) > 0);
			m_bMm3mSequenceFull = ((hw & 0x0001) > 0);
			m_bMm3mCodeDownloadRequired = ((hw & 0x0002) > 0);
			m_bInstemOutstationScannerTaskFail = ((hw & 0x0004) > 0);
			m_bHighCallInFailureRate = ((hw & 0x0008) > 0);
			m_bAnalogueReferenceVoltageDrifted = ((hw & 0x0010) > 0);
			m_bInstemHardwareFailure = ((hw & 0x0020) > 0);
			m_bOutstationResetSecondBit = ((hw & 0x0040) > 0);
			m_bOutstationResetFirstBit = ((hw & 0x0080) > 0);
		}

		/// <summary>
		/// Each setter changes only its own flag, and the byte getters, counts and strings pick up
		/// the change on their next call.
		/// </summary>
		public bool InstemStateChangeFail { get { return m_bInstemStateChangeFail; } set { m_bInstemStateChangeFail = value; } }
		public bool AlarmsPresentInOutstation { get { return m_bAlarmsPresentInOutstation; } set { m_bAlarmsPresentInOutstation = value; } }
		public bool SequenceAutomaticallyRestarted { get { return m_bSequenceAutomaticallyRestarted; } set { m_bSequenceAutomaticallyRestarted = value; } }
		public bool SequenceRunningHalted { get { return m_bSequenceRunningHalted; } set { m_bSequenceRunningHalted = value; } }
		public bool BroadcastTimeFault { get { return m_bBroadcastTimeFault; } set { m_bBroadcastTimeFault = value; } }
		public bool SequenceTakingTooLong { get { return m_bSequenceTakingTooLong; } set { m_bSequenceTakingTooLong = value; } }
		public bool TrendEventAlarmDataOverflow { get { return m_bTrendEventAlarmDataOverflow; } set { m_bTrendEventAlarmDataOverflow = value; } }
		public bool OutstationRaisedAttention { get { return m_bOutstationRaisedAttention; } set { m_bOutstationRaisedAttention = value; } }
		public bool Mm3mSequenceFull { get { return m_bMm3mSequenceFull; } set { m_bMm3mSequenceFull = value; } }
		public bool Mm3mCodeDownloadRequired { get { return m_bMm3mCodeDownloadRequired; } set { m_bMm3mCodeDownloadRequired = value; } }
		public bool InstemOutstationScannerTaskFail { get { return m_bInstemOutstationScannerTaskFail; } set { m_bInstemOutstationScannerTaskFail = value; } }
		public bool HighCallInFailureRate { get { return m_bHighCallInFailureRate; } set { m_bHighCallInFailureRate = value; } }
		public bool AnalogueReferenceVoltageDrifted { get { return m_bAnalogueReferenceVoltageDrifted; } set { m_bAnalogueReferenceVoltageDrifted = value; } }
		public bool InstemHardwareFailure { get { return m_bInstemHardwareFailure; } set { m_bInstemHardwareFailure = value; } }
		/// <summary>
		/// This flag is bit 0x40 of the hardware byte, while OutstationResetFirstBit below is the
		/// higher bit 0x80.
		/// </summary>
		public bool OutstationResetSecondBit { get { return m_bOutstationResetSecondBit; } set { m_bOutstationResetSecondBit = value; } }
		public bool OutstationResetFirstBit { get { return m_bOutstationResetFirstBit; } set { m_bOutstationResetFirstBit = value; } }

		/// <summary>
		/// Tests all sixteen flags and adds one for each that is set, so the result is between 0
		/// and 16. With the bytes 0x05 and 0xC0 from the constructor example, the count is 4.
		/// </summary>
		public int ErrorCount
		{
			get
			{
				int nCount = 0;

				if (m_bInstemStateChangeFail == true) ++nCount;
				if (m_bAlarmsPresentInOutstation == true) ++nCount;
				if (m_bSequenceAutomaticallyRestarted == true) ++nCount;
				if (m_bSequenceRunningHalted == true) ++nCount;
				if (m_bBroadcastTimeFault == true) ++nCount;
				if (m_bSequenceTakingTooLong == true) ++nCount;
				if (m_bTrendEventAlarmDataOverflow == true) ++nCount;
				if (m_bOutstationRaisedAttention == true) ++nCount;
				if (m_bMm3mSequenceFull == true) ++nCount;
				if (m_bMm3mCodeDownloadRequired == true) ++nCount;
				if (m_bInstemOutstationScannerTaskFail == true) ++nCount;
				if (m_bHighCallInFailureRate == true) ++nCount;
				if (m_bAnalogueReferenceVoltageDrifted == true) ++nCount;
				if (m_bInstemHardwareFailure == true) ++nCount;
				if (m_bOutstationResetSecondBit == true) ++nCount;
				if (m_bOutstationResetFirstBit == true) ++nCount;

				return nCount;
			}
		}
		
		/// <summary>
		/// Tests every flag without stopping early, and returns true if at least one is set. The
		/// result therefore always matches ErrorCount &gt; 0.
		/// </summary>
		public bool ErrorsExist
		{
			get
			{
				bool bErrorsExist = false;

				if (m_bInstemStateChangeFail == true) bErrorsExist = true;
				if (m_bAlarmsPresentInOutstation == true) bErrorsExist = true;
				if (m_bSequenceAutomaticallyRestarted == true) bErrorsExist = true;
				if (m_bSequenceRunningHalted == true) bErrorsExist = true;
				if (m_bBroadcastTimeFault == true) bErrorsExist = true;
				if (m_bSequenceTakingTooLong == true) bErrorsExist = true;
				if (m_bTrendEventAlarmDataOverflow == true) bErrorsExist = true;
				if (m_bOutstationRaisedAttention == true) bErrorsExist = true;
				if (m_bMm3mSequenceFull == true) bErrorsExist = true;
				if (m_bMm3mCodeDownloadRequired == true) bErrorsExist = true;
				if (m_bInstemOutstationScannerTaskFail == true) bErrorsExist = true;
				if (m_bHighCallInFailureRate == true) bErrorsExist = true;
				if (m_bAnalogueReferenceVoltageDrifted == true) bErrorsExist = true;
				if (m_bInstemHardwareFailure == true) bErrorsExist = true;
				if (m_bOutstationResetSecondBit == true) bErrorsExist = true;
				if (m_bOutstationResetFirstBit == true) bErrorsExist = true;

				return bErrorsExist;
			}
		}

		/// <summary>
		/// Rebuilds the software byte by adding the mask of each set flag. The masks are distinct
		/// powers of two, so adding them gives the same result as a bitwise OR, and the largest
		/// possible sum is 0xFF, which fits in a byte. The compound += converts the int result back
		/// to byte without an explicit cast. For example, if only AlarmsPresentInOutstation and
		/// OutstationRaisedAttention are set, the result is 0x02 + 0x80 = 0x82.
		/// </summary>
		public byte GetSoftwareByte()
		{
			byte volt = 0x0000;

			if (m_bInstemStateChangeFail == true) volt += 0x0001;
			if (m_bAlarmsPresentInOutstation == true) volt += 0x0002;
			if (m_bSequenceAutomaticallyRestarted == true) volt += 0x0004;
			if (m_bSequenceRunningHalted == true) volt += 0x0008;
			if (m_bBroadcastTimeFault == true) volt += 0x0010;
			if (m_bSequenceTakingTooLong == true) volt += 0x0020;
			if (m_bTrendEventAlarmDataOverflow == true) volt += 0x0040;
			if (m_bOutstationRaisedAttention == true) volt += 0x0080;

			return volt;
		}

		/// <summary>
		/// Rebuilds the hardware byte in the same way, using the same masks as the constructor's hw
		/// decoding, so GetHardwareByte on an object built from (sw, hw) returns hw.
		/// </summary>
		public byte GetHardwareByte()
		{
			byte volt = 0x0000;

			if (m_bMm3mSequenceFull == true) volt += 0x0001;
			if (m_bMm3mCodeDownloadRequired == true) volt += 0x0002;
			if (m_bInstemOutstationScannerTaskFail == true) volt += 0x0004;
			if (m_bHighCallInFailureRate == true) volt += 0x0008;
			if (m_bAnalogueReferenceVoltageDrifted == true) volt += 0x0010;
			if (m_bInstemHardwareFailure == true) volt += 0x0020;
			if (m_bOutstationResetSecondBit == true) volt += 0x0040;
			if (m_bOutstationResetFirstBit == true) volt += 0x0080;

			return volt;
		}

		/// <summary>
		/// Gives a one-line summary with one upper-case token per set flag, software flags first
		/// and then hardware flags, in bit order from low to high. For example, sw = 0x05 with hw =
		/// 0 gives "BROKEN_STATE_CHANGE RESTARTED_AUTO".
		/// </summary>
		public string ToStringShort()
		{
			StringBuilder sb = new StringBuilder();

			// Every token is appended with a trailing space as the separator, which leaves one
			// extra space after the last token.
			if (m_bInstemStateChangeFail == true) sb.Append("BROKEN_STATE_CHANGE ");
			if (m_bAlarmsPresentInOutstation == true) sb.Append("ALARMS_PRESENT ");
			if (m_bSequenceAutomaticallyRestarted == true) sb.Append("RESTARTED_AUTO ");
			if (m_bSequenceRunningHalted == true) sb.Append("RUN_HALTED ");
			if (m_bBroadcastTimeFault == true) sb.Append("BAD_BROADCAST_TIME ");
			if (m_bSequenceTakingTooLong == true) sb.Append("RUNNING_TOO_LONG ");
			if (m_bTrendEventAlarmDataOverflow == true) sb.Append("TREND_EVENT_ALARM_OVERFLOW ");
			if (m_bOutstationRaisedAttention == true) sb.Append("OS_ATTENTION ");
			if (m_bMm3mSequenceFull == true) sb.Append("MM3_SEQ_FULL ");
			if (m_bMm3mCodeDownloadRequired == true) sb.Append("MM3_CODE_DOWNLOAD_REQUIRED ");
			if (m_bInstemOutstationScannerTaskFail == true) sb.Append("INSTEM_SCAN_TASK_FAIL ");
			if (m_bHighCallInFailureRate == true) sb.Append("HIGH_CALLIN_FAIL_RATE ");
			if (m_bAnalogueReferenceVoltageDrifted == true) sb.Append("VREF_DRIFTED ");
			if (m_bInstemHardwareFailure == true) sb.Append("HARDWARE_FAULT ");
			if (m_bOutstationResetSecondBit == true) sb.Append("OS_RESET_SECOND_BIT ");
			if (m_bOutstationResetFirstBit == true) sb.Append("OS_RESET_FIRST_BIT ");

			// An empty builder means no flag was set, so "NONE" is returned. Otherwise the one
			// trailing space is removed so the result has no spaces at either end.
			if (sb.Length == 0)
			{
				sb.Append("NONE");
			}
			else
			{
				sb.Remove(sb.Length - 1, 1);
			}

			return sb.ToString();
		}

		/// <summary>   
		/// Provides a string representation of this object.
		/// </summary>   
		/// <returns>A string representation of this object.</returns>   
		public override string ToString()
		{
			// Gives a long-form description, one sentence per set flag, in the same order as
			// ToStringShort.
			StringBuilder sb = new StringBuilder();
			
			// AppendLine adds a line terminator after each description, so the result ends with a
			// newline. Multiple flags produce multiple lines.
			if (m_bInstemStateChangeFail == true) sb.AppendLine("Instem Outstation software reports that it has been unable to change state (eg to .test state)");
			if (m_bAlarmsPresentInOutstation == true) sb.AppendLine("Instem Outstation believes that one or more alarm conditions are present within the Site");
			if (m_bSequenceAutomaticallyRestarted == true) sb.AppendLine("Instem Outstation Software has detected that the MM3m Sequence Code was not running.  It has automatically restarted the .run script");
			if (m_bSequenceRunningHalted == true) sb.AppendLine("Instem Outstation Software has stopped the MM3m Sequence Code (eg due to command from user in StationMonitor, change to TEST state, or failure to load code).");
			if (m_bBroadcastTimeFault == true) sb.AppendLine("Instem Outstation Software has detected that its system time has drifted excessively from broadcast UTC time");
			if (m_bSequenceTakingTooLong == true) sb.AppendLine("Instem Outstation Software has detected that the MM3m Sequence code has been running unexpectedly long");
			if (m_bTrendEventAlarmDataOverflow == true) sb.AppendLine("Instem Outstation Software has detected that the current Trend Event Alarm Log file has exceeded its configured maximum size and rolled over.");
			if (m_bOutstationRaisedAttention == true) sb.AppendLine("A NeuS Outstation has reported a software failure code to Instem Outstation Scanner within the Site");
			if (m_bMm3mSequenceFull == true) sb.AppendLine("The MM3m Sequence was not loaded due to the sequence size being larger than available MM3m RAM disk space.");
			if (m_bMm3mCodeDownloadRequired == true) sb.AppendLine("Instem Outstation Software has detected that the version of the MM3m Sequence code in the MM3m's compact flash RAM disk does not correspond with the version in the Instem RAM disk");
			if (m_bInstemOutstationScannerTaskFail == true) sb.AppendLine("Instem Outstation Scanner software has detected that it is unable to run the Scanner task (scanning NeuS Outstations within the Site for failures, faults, alarms, observation values etc)");
			if (m_bHighCallInFailureRate == true) sb.AppendLine("Instem Outstation Software has detected that the call-in failure rate in the last day exceeds its maximum failure threshold.");
			if (m_bAnalogueReferenceVoltageDrifted == true) sb.AppendLine("Instem Outstation Software has detected that the MM3m Analogue Reference Voltage (Vref) has drifted.  This impacts sequences that perform analogue reads and results in corrupt data being reported for the duration of the reference voltage drift period.");
			if (m_bInstemHardwareFailure == true) sb.AppendLine("Instem Outstation Software has detected a hardware failure");
			if (m_bOutstationResetSecondBit == true) sb.AppendLine("An NeuS Oustation within the Site has been detected as Reset by Instem Outstation Scanner - information bit 2 only.");
			if (m_bOutstationResetFirstBit == true) sb.AppendLine("An NeuS Oustation within the Site has been detected as Reset by Instem Outstation Scanner - information bit 1 only.");
			// When no flag is set, "NONE" is written as a line, so this result also ends with a
			// newline, unlike the "NONE" returned by ToStringShort.
			if (sb.Length == 0) sb.AppendLine("NONE");

			return sb.ToString();
		}

		#endregion
	}
}
