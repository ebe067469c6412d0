using System;
using log4net;
using System.Linq;
using System.Net.Sockets;
using System.Threading;
using System.Timers;

namespace Medina
{
	/// <summary>
	/// Encapsulates a 'Medina'-compliant system.
	/// </summary>
	/// <remarks>
	/// <para>A MedinaSession object provides methods allowing an application to communicate with a
	/// 'Medina'-compliant broadcast machine and its peripherals, and exposes a
	/// number of Enumerations to indicate the progress of Session operations.
	/// Specifically, operations allow interrogation of the capabilities and faults
	/// of the machine and its peripherals; Configuration parameter management and
	/// interrogation of the machine Time-Of-Day.</para>
	/// </remarks>
	public partial class MedinaSession
	{
		#region Nested Enumerations

		///<summary>
		///The operation in progress
		///</summary>
		public enum Operations
		{
			None,

			QueryId,
			QueryFaults,
			QueryAll,
			ClearErrBits,

			DownloadFile,
			UploadFile,
			DeleteFile,
			CheckFileExists,
			PurgeDiags,

			GetCVs,

			TimeGet,
			TimeSet,
			TimeGetLong,
			TimeSetLong,

			StringRead,
			StringWrite,

			IPDialInRead,
			IPDialInWrite,

			Termination,

			SetCounter,

			Trending,

			OperationalState,

			RadioRiseTimeRead,
			RadioRiseTimeWrite,

			AlertRecording,
			AlertLimits,
			AlertRead,
			AlertAcknowledge,

			Filesystem,
			ValueSet,

			ResetRtu,

			// Operations the program's completion handler names that no session operation starts.
			UpdateConduitMode,
			TerminateConduitMode,
			DataExport,
			ReadRtuSettings,
			Close,
			ReadBusAndDevices,
			PingFail,
			Disconnect,
			Ping,
			RtuSettingsConfirmation,

			// Other names the program uses. Open is the query that opens the session after
			// identification (OpQueryAll); PromoteFirmware is the diagnostics upload the program
			// starts through OpFileUpload.
			Open = QueryAll,
			PromoteFirmware = UploadFile
		}

		///<summary>
		///Provides a code indicating the completion state of the operation in progress
		///</summary>
		public enum OperationCompletionState
		{
			OK,
			EPoll,
			TimedOut,
			UnexpectedResponse,
			WrongRtu,
			WrongBlockSequenceNumber,
			OpCancelled,
			Unknown,
			Disconnected,

			Failed,
			Unsupported,
			InvalidBusParms,

			// Other names of the states above, as the handlers and the program use them.
			Success = OK,
			Successful = OK,
			Returned = OK,
			Timeout = TimedOut,
			Cancelled = OpCancelled,
			Failure = Failed,
			Err = Failed
		}

		#endregion

		#region State Constants

		private enum SessionState
		{
			Disconnected,

			QueryId,
			QueryFaults,
			QueryAll,
			ClearErrBits,

			DownloadFileRead,
			DownloadFileComplete,

			UploadFileSize,
			UploadFileWrite,
			UploadFileComplete,

			DeleteFile,
			CheckFileExists,
			PurgeDiags,

			GetCVs,

			TimeGet,
			TimeSet,

			TimeGetLong,
			TimeSetLong,

			StringRead,
			StringWrite,

			IPDialInRead,
			IPDialInWrite,

			Terminate,

			SetCounter,

			Trending,

			OperationalState,

			RadioRiseTimeRead,
			RadioRiseTimeWrite,

			AlertRecordingRead,
			AlertRecordingWrite,
			AlertLimitsWrite,
			AlertRead,
			AlertBigRead,
			AlertAcknowledge,
			AlertBigAcknowledge,

			FilesystemFormatWrite,
			FilesystemFormatRead,
			FilesystemSizeWrite,
			FilesystemSizeRead,
			FilesystemEraseWrite,
			FilesystemEraseRead,

			DownloadFileListWrite,
			UploadFileListWrite,

			RtuEraseErase,
			RtuEraseConfirm,
			AlertsEraseErase,
			AlertsEraseConfirm,
			HistoryEraseErase,
			HistoryEraseConfirm,

			SetValueAnalogue,

			ValueSetRead,
			ValueSetReadRepeated,

			ResetRtu,

			// Trend states, consecutive in the order HandleMessage takes them.
			TrendCreate,
			TrendDelete,
			TrendInfo,
			TrendRead,
			TrendAcknowledge,
			TrendList,

			// Steps of the identification, fault and configuration reads (HandleStateMessage,
			// HandleAcknowledgement) and of the current values poll (HandleResponse).
			OpCtrlConfigurationRead,
			OpCtrlOSIdentWrite,
			OpCtrlScaledValueRead,
			OpCtrlUpdateCfgId,

			POLL_DIGITAL,
			POLL_PULSE_COUNTERS,
			POLL_ANALOGUE,
			POLL_INTEGRATEDS,
			GET_STRING,

			// Other names of the states above, as HandleStateMessage and HandleAcknowledgement
			// use them.
			OpCtrlOSIdentification = QueryId,
			OpCtrlOSFaultsRead = QueryFaults,
			OpCtrlOSFaultsAcknowledgeWrite = ClearErrBits,
			OpCtrlOperationalStateRead = OperationalState
		}

		private enum AlertReadPhase
		{
			IDLE,

			AlertRead,
			AlertAcknowledge,
			AlertComplete
		}

		#endregion

		#region Messaging

		/// <summary>
		/// Only valid while the session is in the AlertRead state; any other state is treated as a
		/// programming error and throws rather than completing the operation.
		/// </summary>
		private void HandleAlertReadResponse(MedinaMessage medinaMessageResponse)
		{

			if (currentState == SessionState.AlertRead)
			{
				if (medinaMessageResponse is MedMesAlertReadResponse)
				{
					// add the records to the Rtu instance
					MedMesAlertReadResponse medinaMessageResponseAlertRead = medinaMessageResponse as MedMesAlertReadResponse;
					currentRtu.AddAlerts(medinaMessageResponseAlertRead.Alerts);
					// The operation is completed before any follow-up request is sent, so state,
					// busy flag and timer are cleared and each block raises its own completion
					// event; the follow-up OpGetAlerts call then starts a new operation.
					CompleteOperation(OperationCompletionState.OK);
					// Computed after CompleteOperation has reset the session; the sum of
					// FirstSeries and the alert count is the series number just past this block,
					// e.g. FirstSeries 40 with 10 alerts gives 50. Convert.ToUInt16 throws
					// OverflowException if the sum exceeds 65535.
					ushort nLastReceived = Convert.ToUInt16(medinaMessageResponseAlertRead.FirstSeries + medinaMessageResponseAlertRead.Alerts.Length);

					if (medinaMessageResponseAlertRead.Further)
					{
						if (alertReadPhase == AlertReadPhase.IDLE)
							alertReadPhase = AlertReadPhase.AlertRead;// take note of the series nature of this operation, i.e. multiple records will be read
						// call this method again, until no more blocks are available
						bool b = OpGetAlerts((int)alertReadPhase, medinaMessageResponseAlertRead.Alarm, nLastReceived);

					}
					else// no more blocks
					{
						// Reaching this branch after a multi-block read resets the phase to IDLE
						// before the final call, so the last block is sent with the IDLE phase and
						// the next series starts from IDLE.
						if (alertReadPhase == AlertReadPhase.AlertRead) // a previous block exists
						{
							// but acknowledge the last record
							alertReadPhase = AlertReadPhase.IDLE;
							bool b = OpGetAlerts((int)alertReadPhase, medinaMessageResponseAlertRead.Alarm, nLastReceived);
						}
						else if (alertReadPhase == AlertReadPhase.IDLE)
						{
							// received an alarm that may or may not be the beginning, 
							// or partially through, a series of alarms
							// to make sure that the series read is completed though, send
							// an acknowledgement, upon receiving which the RTU will send
							// any remaining records of the series, without checking the
							// ACTIVE flag - very kludgy, but it works in the short term
							if (medinaMessageResponseAlertRead.Alerts.Length > 0)
							{
								// call this method to acknowledge, until no more blocks are available
								bool b = OpGetAlerts((int)alertReadPhase, medinaMessageResponseAlertRead.Alarm, nLastReceived);
							}
						}
					}
				}
				else if (medinaMessageResponse is MedMesAlertBigReadResponse)
				{
					// The big-read reply is taken as a single block: no series follow-up or
					// acknowledgement is sent from here.
					MedMesAlertBigReadResponse medinaMessageResponseAlertBigRead = medinaMessageResponse as MedMesAlertBigReadResponse;
					currentRtu.AddAlerts(medinaMessageResponseAlertBigRead.Alerts);
					CompleteOperation(OperationCompletionState.OK);
				}
				else
				{
					LogUnexpectedResponse("medinaMessageResponse", medinaMessageResponse, currentState);
				}
			}
			else
				throw new InvalidOperationException("Medina Session: Unexpected or unknown state: " + currentState.ToString() + ", in method OnMessageResponseAlertRead");
		}

		private void HandleAlertAcknowledgeResponse(MedinaMessage medinaMessageResponse)
		{

			// Big acknowledgements are the only acknowledgement state handled here; a reply
			// arriving in any other state throws.
			if (currentState == SessionState.AlertBigAcknowledge)
			{
				if (medinaMessageResponse is MedMesAlertBigAcknowledgeResponse)
				{
					// acknowledged individually, no need to react here
					CompleteOperation(OperationCompletionState.OK);
				}
				else
				{
					LogUnexpectedResponse("medinaMessageResponse", medinaMessageResponse, currentState);
				}
			}
			else
				throw new InvalidOperationException("Medina Session: Unexpected or unknown state: " + currentState.ToString() + ", in method OnMessageResponseAlertBigAcknowledge");
		}

		private void HandleValueSetResponse(MedinaMessage message)
		{

			if (currentState == SessionState.ValueSetRead)
			{
				if (message is MedMesValueSetResponse)
				{
					this.CompleteOperation(OperationCompletionState.OK);
				}
				else
				{
					LogUnexpectedResponse("message", message, currentState);
				}
			}
			else if (currentState == SessionState.ValueSetReadRepeated)
			{
				if (message is MedMesValueSetResponse)
				{
					//sleep for a while, to add a pause between values set
					Thread.Sleep(Lookups.ConstantResources.ReadInt32(18123));

					this.CompleteOperation(OperationCompletionState.OK);

					// The counter is decremented only after completion, so an unexpected reply in
					// the repeated state leaves the counter unchanged and stops the repetition.
					this.ValueSetRepeats--;

					// check if more are required
					if (this.ValueSetRepeats > 0)
					{
						// valueSetMode selects the control word: zero picks the alternative
						// constant, any other mode keeps the first one.
						ushort control = (ushort)Lookups.ConstantResources.ReadInt32(18139);

						if (this.valueSetMode == 0)
							control = (ushort)Lookups.ConstantResources.ReadInt32(18143);

						// re-send appropriate message
						bool b = OpSetValueAnalogue(Lookups.ConstantResources.ReadInt32(18147), control, Lookups.ConstantResources.ReadInt32(18151) != 0, (ushort)Lookups.ConstantResources.ReadInt32(18155));
					}
					else
						this.ValueSetRepeats = this.valueSetRepeatsDefault;

				}
				else
				{
					LogUnexpectedResponse("message", message, currentState);
				}
			}
			else
				throw new InvalidOperationException("Medina Session: Unexpected or unknown state: " + currentState.ToString() + ", in method OnMessageResponseValueSet");
		}

		private void HandleFilesystemResponse(MedinaMessage medinaMessageResponse)
		{

			if (currentState == SessionState.FilesystemFormatRead)
			{
				if (medinaMessageResponse is MedMesFilesystemFormatResponse)
				{
					// Only the reply matching the current read state updates the cached filesystem
					// fields; a mismatched reply leaves the previous values in place.
					isFormatted = (((MedMesFilesystemFormatResponse)medinaMessageResponse)).Exists;
					CompleteOperation(OperationCompletionState.OK);
				}
				else
				{
					LogUnexpectedResponse("medinaMessageResponse", medinaMessageResponse, currentState);
				}
			}
			else if (currentState == SessionState.FilesystemSizeRead)
			{
				if (medinaMessageResponse is MedMesFilesystemSizeResponse)
				{
					MedMesFilesystemSizeResponse medinaMessageResponseFilesystemSize = medinaMessageResponse as MedMesFilesystemSizeResponse;
					filesystemName = medinaMessageResponseFilesystemSize.Name;
					filesystemSize = medinaMessageResponseFilesystemSize.Size;
					filesystemFree = medinaMessageResponseFilesystemSize.Free;
					CompleteOperation(OperationCompletionState.OK);
				}
				else
				{
					LogUnexpectedResponse("medinaMessageResponse", medinaMessageResponse, currentState);
				}
			}
			else if (currentState == SessionState.FilesystemEraseRead)
			{
				if (medinaMessageResponse is MedMesFilesystemEraseResponse)
				{
					this.isErased = ((MedMesFilesystemEraseResponse)medinaMessageResponse).Erased;
					CompleteOperation(OperationCompletionState.OK);
				}
				else
				{
					LogUnexpectedResponse("medinaMessageResponse", medinaMessageResponse, currentState);
				}
			}
			else
				throw new InvalidOperationException("Medina Session: Unexpected or unknown state: " + currentState.ToString() + ", in method OnMessageResponseFilesystem");
		}

		public static byte[] GetBytesFromBuffer(DoubleLinkedListArray<BufferEntry> beBuf)
		{
			if (beBuf == null)
			{
				throw new ArgumentNullException("beBuf");
			}

			// An empty buffer is rejected because a buffer built from an empty byte array still
			// holds one forced entry, so a genuinely empty buffer is not expected here.
			if (beBuf.Count == 0)
			{
				throw new ArgumentException("Buffer specified is empty", "beBuf");
			}

			// build a byte array from the item of the buffer
			byte[] byteData = new Byte[beBuf.Count];

			for (int i = 0; i < beBuf.Count; i++)
			{
				byteData[i] = beBuf[i].data;
			}

			return byteData;
		}

		public static DoubleLinkedListArray<BufferEntry> GetBufferFromBytes(byte[] byteBuf)
		{
			// Uses local time; callers needing a specific or comparable timestamp should use the
			// overload taking a time.
			return GetBufferFromBytes(byteBuf, DateTime.Now);
		}

		public static DoubleLinkedListArray<BufferEntry> GetBufferFromBytes(byte[] byteBuf, DateTime time)
		{
			if (byteBuf == null)
			{
				throw new ArgumentNullException("byteBuf");
			}

			DoubleLinkedListArray<BufferEntry> beBuffer = new DoubleLinkedListArray<BufferEntry>();
			BufferEntry beEntry;

			// An empty array still yields one entry carrying only the timestamp, so the returned
			// buffer is never empty and always records the time.
			if (byteBuf.Length == 0)
			{
				// put in a single entry forced
				beEntry = new BufferEntry(time);
				beBuffer.Add(beEntry);
			}
			else
			{
				//Set up the buffer
				for (int i = 0; i < byteBuf.Length; i++)
				{
					beEntry = new BufferEntry(byteBuf[i], time);
					beBuffer.Add(beEntry);
				}
			}

			return beBuffer;
		}

		private void LogUnexpectedResponse(string nameOfMessageVariable, MedinaMessage medinaMessageResponse, SessionState session_state)
		{
			// log unexpected response, type and state
			log.Warn("Session received unexpected response in method OnMessageResponse, variable name: '" + nameOfMessageVariable
				+ "', message: '" + medinaMessageResponse.ToString()
				+ "', state: " + session_state.ToString());

			// An error reply from the unit is reported as EPoll rather than UnexpectedResponse,
			// letting callers tell a refused request from a protocol mismatch.
			if (medinaMessageResponse is MedMesErrorResponse)
			{
				CompleteOperation(OperationCompletionState.EPoll);
				return;
			}

			CompleteOperation(OperationCompletionState.UnexpectedResponse);
		}
		#endregion

		/// <summary>
		/// Performs the operation completion, posting the completion event.
		/// </summary>
		/// <param name="operationCompletionState">The state of operation completion.</param>
		private void CompleteOperation(OperationCompletionState operationCompletionState)
		{
			// Stop any timer
			if (timeoutTimer != null)
			{
				// The timer is stopped and dropped first so a timeout cannot fire and complete the
				// same operation a second time.
				if (timeoutTimer.Enabled)
				{
					timeoutTimer.Stop();
				}

				timeoutTimer = null;
			}

			// Ready an event arguments object.
			OperationCompletedEventArgs e = new OperationCompletedEventArgs()
			{
				Operation = currentOperation,
				CompletionState = operationCompletionState
			};


			log.Info("Operation=" + currentOperation.ToString()
				+ ",OperationCompletionState=" + operationCompletionState.ToString()
				+ ",nTotalRecordsForCellGroup=" + attemptCount + ",nRecordIndicesRead=" + lastErrorCode);

			// Grab the operation in progress, which will change the instant
			//	a new operation is allowed.
			this.lastOperation = currentOperation;

			// Record the last successful operation, which is not the same
			//	as terminate operations.
			if (operationCompletionState == OperationCompletionState.OK)
			{
				this.lastSuccessfulOperation = currentOperation;
			}

			// State, operation and busy flag are reset before the completion event is raised, so a
			// handler may start a new operation from inside the event.
			this.currentState = SessionState.Disconnected;
			this.currentOperation = Operations.None;
			this.isBusy = false;

			// if file transfers, close the file
			if (reader != null)
			{
				reader.Close();
				reader = null;
			}

			if (writer != null)
			{
				writer.Close();
				writer = null;
			}

			// Return to Idle
			currentRtu.InFileRead = false;
			currentRtu.InFileWrite = false;
			currentRtu.InFileExists = false;

			if (this.operationCompleted != null)
			{
				this.operationCompleted(this, e);
			}
		}

		/// <summary>
		/// Raises the OperationProgressEvent, containing text describing the nature of
		///	a status report generated by such an operation.
		/// </summary>
		/// <param name="operation">The operation generating the report.</param>
		/// <param name="percentComplete">The operation's current progress.</param>
		/// <param name="text">The text describing the event.</param>
		private void RaiseOperationProgress(Operations operation, int percentComplete, string text)
		{
			// Ready an event arguments object.
			OperationProgressEventArgs e = new OperationProgressEventArgs()
			{
				Operation = operation,
				PercentComplete = percentComplete,
				Message = text
			};

			// The handler delegate is checked for null because no subscriber may be attached.
			if (this.operationProgress != null)
			{
				this.operationProgress(this, e);
			}
		}
	}
}
