using System;
using System.IO;
using Support;
using Widths = Medina.AnaloguePointWidth;

namespace Medina
{
	/// <summary>
	/// The session operations. Each one returns false when it cannot start (another operation is
	/// in progress or the connection is closed); otherwise its end is reported by
	/// OperationCompleted.
	/// </summary>
	public partial class MedinaSession
	{
		#region Identification and state

		/// <summary>
		/// Identifies the RTU, then reads its faults and its configuration.
		/// </summary>
		public bool OpQueryId()
		{
			if (!CanStartOperation(Operations.QueryId))
				return false;

			MedMesOSIdentificationPoll poll = new MedMesOSIdentificationPoll(currentRtu.GroupAddress, currentRtu.OutstationNumber, isAlternate);
			return StartOperation(Operations.QueryId, poll, SessionState.OpCtrlOSIdentification);
		}

		/// <summary>
		/// Reads the faults and the configuration of the identified RTU.
		/// </summary>
		public bool OpQueryAll()
		{
			if (!CanStartOperation(Operations.QueryAll))
				return false;

			MedMesReportInternalOSFaultsPoll poll = new MedMesReportInternalOSFaultsPoll(currentRtu.GroupAddress, currentRtu.OutstationNumber, isAlternate);
			return StartOperation(Operations.QueryAll, poll, SessionState.OpCtrlOSFaultsRead);
		}

		/// <summary>
		/// Reads the operational state into ConnectedRtu. A state write that carries no new state
		/// asks for the current one.
		/// </summary>
		public bool OpGetOperationalState()
		{
			return OpSetOperationalState(OperationalState.Request);
		}

		/// <summary>
		/// Sets the operational state; the reply carries the state the RTU is then in.
		/// </summary>
		public bool OpSetOperationalState(OperationalState state)
		{
			if (!CanStartOperation(Operations.OperationalState))
				return false;

			OperationalStateWritePoll poll = new OperationalStateWritePoll(currentRtu.GroupAddress, currentRtu.OutstationNumber, isAlternate, state);
			return StartOperation(Operations.OperationalState, poll, SessionState.OpCtrlOperationalStateRead);
		}

		/// <summary>
		/// Acknowledgement of the operational state write sent after the configuration read.
		/// </summary>
		private void HandleOperationalStateWrite(MedinaMessage message)
		{
			if (message is MedMesOperationalStateResponse)
			{
				CompleteOperation(OperationCompletionState.Success);
			}
			else
			{
				LogUnexpectedResponse("OpCtrlUpdateCfgId", message, currentState);
			}
		}

		public bool OpResetRTU()
		{
			if (!CanStartOperation(Operations.ResetRtu))
				return false;

			MedMesResetPoll poll = new MedMesResetPoll(currentRtu.GroupAddress, currentRtu.OutstationNumber, isAlternate);
			return StartOperation(Operations.ResetRtu, poll, SessionState.ResetRtu);
		}

		private void HandleReset(MedinaMessage message)
		{
			if (message is AckResponse)
			{
				CompleteOperation(OperationCompletionState.OK);
			}
			else
			{
				LogUnexpectedResponse("message", message, currentState);
			}
		}

		#endregion

		#region Time

		/// <summary>
		/// Reads the RTU time into ConnectedRtu.LastKnownTime.
		/// </summary>
		public bool OpGetTimeLong()
		{
			if (!CanStartOperation(Operations.TimeGetLong))
				return false;

			TwoByteCommandPoll poll = new TwoByteCommandPoll(currentRtu.GroupAddress, currentRtu.OutstationNumber, isAlternate);
			return StartOperation(Operations.TimeGetLong, poll, SessionState.TimeGetLong);
		}

		public bool OpSetTimeLong(DateTime time)
		{
			if (!CanStartOperation(Operations.TimeSetLong))
				return false;

			TimePoll poll = new TimePoll(currentRtu.GroupAddress, currentRtu.OutstationNumber, isAlternate, time);
			return StartOperation(Operations.TimeSetLong, poll, SessionState.TimeSetLong);
		}

		private void HandleTimeLong(MedinaMessage message)
		{
			if (currentState == SessionState.TimeGetLong && message is TimeSetResponse)
			{
				currentRtu.LastKnownTime = new Time(((TimeSetResponse)message).Timestamp);
				CompleteOperation(OperationCompletionState.OK);
			}
			else if (currentState == SessionState.TimeSetLong && message is TimeSetAckResponse)
			{
				CompleteOperation(OperationCompletionState.OK);
			}
			else
			{
				LogUnexpectedResponse("message", message, currentState);
			}
		}

		#endregion

		#region Current values

		/// <summary>
		/// Reads digitals, then counters and analogues, and strings when asked for.
		/// </summary>
		/// <param name="needToReadStrings">Read the strings after the values.</param>
		/// <param name="analoguePrecision">Ask for floating point values in the big analogue read.</param>
		public bool OpGetCVs(bool needToReadStrings, bool analoguePrecision)
		{
			if (!CanStartOperation(Operations.GetCVs))
				return false;

			needToReadStrings_ = needToReadStrings;
			analoguePrecision_ = analoguePrecision;
			MedMesCVsReadDigitalInputsPoll poll = new MedMesCVsReadDigitalInputsPoll(currentRtu.GroupAddress, currentRtu.OutstationNumber, isAlternate, currentRtu.DigitalShoppingList, false);
			return StartOperation(Operations.GetCVs, poll, SessionState.POLL_DIGITAL);
		}

		/// <summary>
		/// The digital reply goes on to the counters and analogues, so a digital read is the start
		/// of the whole current values poll.
		/// </summary>
		public bool OpGetDIs()
		{
			return OpGetCVs(false, false);
		}

		/// <summary>
		/// Reads the analogues alone.
		/// </summary>
		public bool OpGetAIs()
		{
			if (!CanStartOperation(Operations.GetCVs))
				return false;

			needToReadStrings_ = false;
			MedinaMessage poll;
			if (currentRtu.AnalogueWidth == Widths.NARROW)
			{
				poll = new MedMesCVsReadAnalogueInputsPoll(currentRtu.GroupAddress, currentRtu.OutstationNumber, isAlternate, currentRtu.AnalogueShoppingList, false);
			}
			else
			{
				poll = createBigAnaloguePoll_(analoguePrecision_);
			}
			return StartOperation(Operations.GetCVs, poll, SessionState.POLL_ANALOGUE);
		}

		/// <summary>
		/// The analogue step of the current values poll for narrow analogues.
		/// </summary>
		private void startNextPollOperation_()
		{
			MedMesCVsReadAnalogueInputsPoll request = new MedMesCVsReadAnalogueInputsPoll(currentRtu.GroupAddress, currentRtu.OutstationNumber, isAlternate, currentRtu.AnalogueShoppingList, false);
			currentState = SessionState.POLL_ANALOGUE;
			conveyMessage(request, verbose: true);
		}

		private MedMesBigCVsReadAnalogueInputsPoll createBigAnaloguePoll_(bool floatingPoint)
		{
			return new MedMesBigCVsReadAnalogueInputsPoll(currentRtu.GroupAddress, currentRtu.OutstationNumber, isAlternate, floatingPoint, currentRtu.AnalogueShoppingList);
		}

		#endregion

		#region Trends

		public bool OpTrendCreate(TrendPointType pointType, byte pointNumber, TrendStatisticType statType, ushort timeBase, DateTime align)
		{
			if (!CanStartOperation(Operations.Trending))
				return false;

			MedMesTrendCreatePoll poll = new MedMesTrendCreatePoll(currentRtu.GroupAddress, currentRtu.OutstationNumber, isAlternate, pointType, pointNumber, statType, timeBase, align);
			return StartOperation(Operations.Trending, poll, SessionState.TrendCreate);
		}

		/// <summary>
		/// Reads the list of trends from its first entry; further pages follow from the replies.
		/// </summary>
		public bool OpTrendList()
		{
			if (!CanStartOperation(Operations.Trending))
				return false;

			MedMesTrendListPoll poll = new MedMesTrendListPoll(currentRtu.GroupAddress, currentRtu.OutstationNumber, isAlternate, 0);
			return StartOperation(Operations.Trending, poll, SessionState.TrendList);
		}

		public bool OpTrendInfo(TrendPointType pointType, byte pointNumber, TrendStatisticType statType, ushort timeBase)
		{
			if (!CanStartOperation(Operations.Trending))
				return false;

			MedMesTrendInfoPoll poll = new MedMesTrendInfoPoll(currentRtu.GroupAddress, currentRtu.OutstationNumber, isAlternate, pointType, pointNumber, statType, timeBase);
			return StartOperation(Operations.Trending, poll, SessionState.TrendInfo);
		}

		public bool OpTrendRead(TrendIdentifier id, DateTime first)
		{
			if (!CanStartOperation(Operations.Trending))
				return false;

			MedMesTrendReadPoll poll = new MedMesTrendReadPoll(currentRtu.GroupAddress, currentRtu.OutstationNumber, isAlternate, id, first);
			return StartOperation(Operations.Trending, poll, SessionState.TrendRead);
		}

		public bool OpTrendRead(TrendPointType pointType, byte pointNumber, TrendStatisticType statType, ushort timeBase, DateTime first)
		{
			return OpTrendRead(new TrendIdentifier(pointType, pointNumber, statType, timeBase), first);
		}

		public bool OpTrendReadBig(TrendIdentifier id, DateTime first)
		{
			if (!CanStartOperation(Operations.Trending))
				return false;

			MedMesTrendBigReadPoll poll = new MedMesTrendBigReadPoll(currentRtu.GroupAddress, currentRtu.OutstationNumber, isAlternate, id, first);
			return StartOperation(Operations.Trending, poll, SessionState.TrendRead);
		}

		public bool OpTrendReadBig(TrendPointType pointType, byte pointNumber, TrendStatisticType statType, ushort timeBase, DateTime first)
		{
			return OpTrendReadBig(new TrendIdentifier(pointType, pointNumber, statType, timeBase), first);
		}

		#endregion

		#region Alerts and values

		/// <summary>
		/// Reads the next block of alerts. No alert read poll exists in this code base, so nothing
		/// can be sent: the operation completes as Unsupported.
		/// </summary>
		public bool OpGetAlerts(int phase, bool alarm, ushort series)
		{
			if (!CanStartOperation(Operations.AlertRead))
				return false;

			currentOperation = Operations.AlertRead;
			CompleteOperation(OperationCompletionState.Unsupported);
			return false;
		}

		/// <summary>
		/// Sets analogue alert recording after the alert limits. No poll for it exists in this code
		/// base, so nothing can be sent: the operation completes as Unsupported.
		/// </summary>
		public bool OpSetAnalogueRecording()
		{
			if (!CanStartOperation(Operations.AlertRecording))
				return false;

			currentOperation = Operations.AlertRecording;
			CompleteOperation(OperationCompletionState.Unsupported);
			return false;
		}

		/// <summary>
		/// Writes a control value to an analogue point. A repeated write is sent again on each
		/// acknowledgement while ValueSetRepeats lasts, with the control value chosen by the mode.
		/// </summary>
		public bool OpSetValueAnalogue(int pointNumber, ushort control, bool repeated, ushort mode)
		{
			if (!CanStartOperation(Operations.ValueSet))
				return false;

			valueSetMode = mode;
			PointValueWritePoll<ushort> poll = new PointValueWritePoll<ushort>(currentRtu.GroupAddress, currentRtu.OutstationNumber, isAlternate, currentRtu.Analogues[pointNumber], control);
			return StartOperation(Operations.ValueSet, poll, repeated ? SessionState.ValueSetReadRepeated : SessionState.ValueSetRead);
		}

		#endregion

		#region Files

		/// <summary>
		/// Reads a file from the RTU into a local file, block by block.
		/// </summary>
		/// <param name="localFileSpec">The local file written.</param>
		/// <param name="remoteFileSpec">The file read on the RTU.</param>
		/// <param name="blockSize">The largest block asked for; the RTU may send smaller ones.</param>
		public bool OpFileUpload(string localFileSpec, string remoteFileSpec, ushort blockSize)
		{
			if (!CanStartOperation(Operations.UploadFile))
				return false;

			MedMesFileReadPoll poll = new MedMesFileReadPoll(currentRtu.GroupAddress, currentRtu.OutstationNumber, isAlternate, blockSize, remoteFileSpec);
			writer = new BinaryWriter(File.Create(localFileSpec));
			fileLength = 0;
			fileTransferred = 0;
			fileBlockSequence = 1;
			currentRtu.InFileRead = false;
			return StartOperation(Operations.UploadFile, poll, SessionState.UploadFileSize);
		}

		/// <summary>
		/// The read reply gives the file length; the blocks follow until all of it is read, then
		/// the remote file is closed.
		/// </summary>
		private void HandleFileUpload(MedinaMessage message)
		{
			if (currentState == SessionState.UploadFileSize && message is MedMesFileReadResponse)
			{
				fileLength = ((MedMesFileReadResponse)message).FileLength;
				if (fileLength == 0)
				{
					currentState = SessionState.UploadFileComplete;
					SendMessage(new MedMesFileClosePoll(currentRtu.GroupAddress, currentRtu.OutstationNumber, isAlternate), true);
					return;
				}
				currentRtu.InFileRead = true;
				currentState = SessionState.UploadFileWrite;
				SendMessage(new MedMesFileReadBlockPoll(currentRtu.GroupAddress, currentRtu.OutstationNumber, isAlternate, fileBlockSequence), true);
			}
			else if (currentState == SessionState.UploadFileWrite && message is MedMesFileReadBlockResponse)
			{
				byte[] data = ((MedMesFileReadBlockResponse)message).Data;
				writer.Write(data);
				fileTransferred += (uint)data.Length;
				RaiseOperationProgress(Operations.UploadFile, (int)fileTransferred, (int)fileLength, "Block " + fileBlockSequence);
				if (fileTransferred >= fileLength)
				{
					currentRtu.InFileRead = false;
					currentState = SessionState.UploadFileComplete;
					SendMessage(new MedMesFileClosePoll(currentRtu.GroupAddress, currentRtu.OutstationNumber, isAlternate), true);
					return;
				}
				fileBlockSequence++;
				SendMessage(new MedMesFileReadBlockPoll(currentRtu.GroupAddress, currentRtu.OutstationNumber, isAlternate, fileBlockSequence), true);
			}
			else if (currentState == SessionState.UploadFileComplete && message is MedMesFileAcknowledgeResponse)
			{
				CompleteOperation(OperationCompletionState.OK);
			}
			else
			{
				LogUnexpectedResponse("message", message, currentState);
			}
		}

		/// <summary>
		/// Writes a local file to the RTU, block by block.
		/// </summary>
		/// <param name="localFileSpec">The local file read.</param>
		/// <param name="remoteFileSpec">The file written on the RTU.</param>
		/// <param name="blockSize">The largest block offered; the RTU answers with the size it takes.</param>
		public bool OpFileDownload(string localFileSpec, string remoteFileSpec, ushort blockSize)
		{
			if (!CanStartOperation(Operations.DownloadFile))
				return false;

			fileLength = (uint)new FileInfo(localFileSpec).Length;
			MedMesFileWritePoll poll = new MedMesFileWritePoll(currentRtu.GroupAddress, currentRtu.OutstationNumber, isAlternate, remoteFileSpec, fileLength, blockSize, 0);
			reader = new BinaryReader(File.OpenRead(localFileSpec));
			fileTransferred = 0;
			fileBlockSequence = 1;
			currentRtu.InFileWrite = false;
			return StartOperation(Operations.DownloadFile, poll, SessionState.DownloadFileRead);
		}

		/// <summary>
		/// Writes a local file to the calibration constants file on the RTU.
		/// </summary>
		public bool OpFileDownload(string localFileSpec)
		{
			return OpFileDownload(localFileSpec, PointCommon.PointConfiguration.TargetCVCGCPath, ushort.MaxValue);
		}

		/// <summary>
		/// The write reply gives the block size the RTU takes; each block is acknowledged with its
		/// sequence number until the whole file is written, then the remote file is closed.
		/// </summary>
		private void HandleFileDownload(MedinaMessage message)
		{
			if (currentState == SessionState.DownloadFileRead && message is MedMesFileWriteResponse)
			{
				MedMesFileWriteResponse response = (MedMesFileWriteResponse)message;
				if (response.Status != FileStatus.Success)
				{
					log.Warn("File write refused: " + response.Status.ToString());
					CompleteOperation(OperationCompletionState.EPoll);
					return;
				}
				fileBlockSize = response.BlockSize;
				currentRtu.InFileWrite = true;
				SendNextFileBlock();
			}
			else if (currentState == SessionState.DownloadFileRead && message is MedMesFileWriteBlockResponse)
			{
				if (((MedMesFileWriteBlockResponse)message).SequenceNumber != fileBlockSequence)
				{
					CompleteOperation(OperationCompletionState.WrongBlockSequenceNumber);
					return;
				}
				fileTransferred += (uint)fileBlockLength;
				RaiseOperationProgress(Operations.DownloadFile, (int)fileTransferred, (int)fileLength, "Block " + fileBlockSequence);
				fileBlockSequence++;
				SendNextFileBlock();
			}
			else if (currentState == SessionState.DownloadFileComplete && message is MedMesFileAcknowledgeResponse)
			{
				CompleteOperation(OperationCompletionState.OK);
			}
			else
			{
				LogUnexpectedResponse("message", message, currentState);
			}
		}

		/// <summary>
		/// Sends the next block of the local file, or closes the remote file once all is written.
		/// </summary>
		private void SendNextFileBlock()
		{
			if (fileTransferred >= fileLength)
			{
				currentRtu.InFileWrite = false;
				currentState = SessionState.DownloadFileComplete;
				SendMessage(new MedMesFileClosePoll(currentRtu.GroupAddress, currentRtu.OutstationNumber, isAlternate), true);
				return;
			}
			byte[] data = reader.ReadBytes((int)Math.Min(fileBlockSize, fileLength - fileTransferred));
			fileBlockLength = data.Length;
			SendMessage(new MedMesFileWriteBlockPoll(currentRtu.GroupAddress, currentRtu.OutstationNumber, isAlternate, fileBlockSequence, data), true);
		}

		/// <summary>
		/// Asks whether a file exists on the RTU; the answer is in ConnectedRtu.FileExists.
		/// </summary>
		public bool OpFileExists(string remoteFileSpec)
		{
			if (!CanStartOperation(Operations.CheckFileExists))
				return false;

			currentRtu.FileExsistsName = remoteFileSpec;
			currentRtu.InFileExists = true;
			MedMesFileExistsPoll poll = new MedMesFileExistsPoll(currentRtu.GroupAddress, currentRtu.OutstationNumber, isAlternate, remoteFileSpec);
			return StartOperation(Operations.CheckFileExists, poll, SessionState.CheckFileExists);
		}

		private void HandleFileExists(MedinaMessage message)
		{
			if (message is MedMesFileExistsResponse)
			{
				currentRtu.FileExists = ((MedMesFileExistsResponse)message).Exists;
				CompleteOperation(OperationCompletionState.OK);
			}
			else
			{
				LogUnexpectedResponse("message", message, currentState);
			}
		}

		#endregion
	}
}
