using System;
using System.IO;
using System.Timers;
using log4net;
using Support;

namespace Medina
{
	/// <summary>
	/// The session core: its state, the connection it talks through, and the send, receive,
	/// retry and timeout paths that carry each operation's polls and hand the replies to the
	/// response handlers.
	/// </summary>
	public partial class MedinaSession
	{
		#region Constants

		/// <summary>
		/// Time in milliseconds the RTU is given to answer a poll.
		/// </summary>
		private const double ResponseTimeout = 5000;

		/// <summary>
		/// Number of times a poll is sent, the first one included, while PollRetry is set, before
		/// the operation completes as TimedOut.
		/// </summary>
		private const int MaximumAttempts = 3;

		#endregion

		#region Fields

		private readonly ILog log = LogManager.GetLogger(typeof(MedinaSession));

		/// <summary>
		/// Serialises the receive path and the timeout, which both run on pool threads.
		/// </summary>
		private readonly object syncRoot = new object();

		private IRtuConnection connection;
		private MedinaAgentType agentType;
		private LowLevel lowLevel;
		private DoubleLinkedListArray<BufferEntry> lastDecodedBuffer;

		private Rtu currentRtu;
		private bool isAlternate;

		private SessionState currentState;
		private Operations currentOperation;
		private Operations lastOperation;
		private Operations lastSuccessfulOperation;
		private bool isBusy;
		private bool pollRetry;

		private MedinaMessage lastMessage;
		private Timer timeoutTimer;
		private int attemptCount;
		private int lastErrorCode;

		private EventHandler<OperationCompletedEventArgs> operationCompleted;
		private EventHandler<OperationProgressEventArgs> operationProgress;

		// File transfers
		private BinaryReader reader;
		private BinaryWriter writer;
		private uint fileLength;
		private uint fileTransferred;
		private ushort fileBlockSize;
		private byte fileBlockSequence;
		private int fileBlockLength;

		// Current values poll
		private bool needToReadStrings_;
		private bool analoguePrecision_;
		private byte stringCounter_;

		// Alerts, value set, filesystem and trend walks
		private AlertReadPhase alertReadPhase;
		private int valueSetMode;
		private int valueSetRepeatsDefault;
		private int ValueSetRepeats;
		private bool isFormatted;
		private string filesystemName;
		private ulong filesystemSize;
		private ulong filesystemFree;
		private bool isErased;
		private int trendListIndex;
		private int trendReadIndex;

		#endregion

		#region Constructor

		/// <summary>
		/// Creates a session over an open connection. The session starts idle, with an RTU that is
		/// known only by address 0/0 until an identification or configuration read fills it in.
		/// </summary>
		/// <param name="connection">The transport the polls are written to and the replies read from.</param>
		/// <param name="agentType">The side this session plays; replies are decoded for it.</param>
		public MedinaSession(IRtuConnection connection, MedinaAgentType agentType)
		{
			this.connection = connection;
			this.agentType = agentType;
			this.lowLevel = new LowLevel();
			this.currentRtu = new ConfiguredRtu();
			this.currentState = SessionState.Disconnected;
			this.currentOperation = Operations.None;
			this.lastOperation = Operations.None;
			this.lastSuccessfulOperation = Operations.None;
			this.alertReadPhase = AlertReadPhase.IDLE;
			// No trend walk is running.
			this.trendListIndex = -1;
			this.trendReadIndex = -1;

			connection.ReceivedData += new EventHandler<ReceivedDataEventArgs>(Connection_ReceivedData);
			connection.ConnectionClosed += new EventHandler(Connection_ConnectionClosed);
		}

		#endregion

		#region Events and Properties

		/// <summary>
		/// Raised once for every operation, when it completes, times out, fails or is refused.
		/// </summary>
		public event EventHandler<OperationCompletedEventArgs> OperationCompleted
		{
			add { operationCompleted += value; }
			remove { operationCompleted -= value; }
		}

		/// <summary>
		/// Raised while a file transfer moves its blocks.
		/// </summary>
		public event EventHandler<OperationProgressEventArgs> OperationProgress
		{
			add { operationProgress += value; }
			remove { operationProgress -= value; }
		}

		/// <summary>
		/// The RTU this session talks to, as far as the replies so far describe it.
		/// </summary>
		public Rtu ConnectedRtu
		{
			get { return currentRtu; }
		}

		public bool IsConnected
		{
			get { return connection.IsConnectionOpen(); }
		}

		public bool OperationInProgress
		{
			get { return isBusy; }
		}

		/// <summary>
		/// When set, a poll that gets no reply in time is sent again before the operation times out.
		/// </summary>
		public bool PollRetry
		{
			get { return pollRetry; }
			set { pollRetry = value; }
		}

		/// <summary>
		/// The software version of the RTU, from its configuration.
		/// </summary>
		private int MedinaSwVer
		{
			get { return currentRtu.FirmwareVersionShort; }
		}

		public ApplicationConstants ApplicationConstants
		{
			get { return Medina.ApplicationConstants.Default; }
		}

		#endregion

		#region Sending

		/// <summary>
		/// An operation starts only when none is in progress and the connection is open. On a closed
		/// connection the operation completes at once as Disconnected.
		/// </summary>
		private bool CanStartOperation(Operations operation)
		{
			if (isBusy)
			{
				log.Warn("Operation " + operation.ToString() + " not started, " + currentOperation.ToString() + " is in progress.");
				return false;
			}

			if (!connection.IsConnectionOpen())
			{
				log.Warn("Operation " + operation.ToString() + " not started, the connection is closed.");
				currentOperation = operation;
				CompleteOperation(OperationCompletionState.Disconnected);
				return false;
			}

			return true;
		}

		/// <summary>
		/// Starts an operation with its first poll. The reply is handled in the given state.
		/// </summary>
		private bool StartOperation(Operations operation, MedinaMessage message, SessionState state)
		{
			currentOperation = operation;
			currentState = state;
			isBusy = true;
			return SendMessage(message, true);
		}

		/// <summary>
		/// Sends the next poll of the operation in progress and waits for its reply.
		/// </summary>
		private bool SendMessage(MedinaMessage message, bool verbose)
		{
			if (verbose)
			{
				log.Debug("Sending " + message.ToString());
			}

			lastMessage = message;
			attemptCount = 0;
			return Transmit();
		}

		/// <summary>
		/// SendMessage under the names the response handlers call it by.
		/// </summary>
		private void OpenStateTransition(MedinaMessage message, bool verbose)
		{
			SendMessage(message, verbose);
		}

		private void conveyMessage(MedinaMessage request, bool verbose)
		{
			SendMessage(request, verbose);
		}

		/// <summary>
		/// Frames the last poll, writes it to the connection and starts the response timer. A write
		/// the connection refuses ends the operation as Disconnected, a poll whose code is not known
		/// as Unsupported.
		/// </summary>
		private bool Transmit()
		{
			attemptCount++;
			try
			{
				lastErrorCode = connection.SendData(LowLevel.EncodeData(lastMessage.Encode()));
			}
			catch (NotSupportedException)
			{
				CompleteOperation(OperationCompletionState.Unsupported);
				return false;
			}

			if (lastErrorCode < 0)
			{
				log.Error("Sending " + lastMessage.MessageName + " failed (" + lastErrorCode + ").");
				CompleteOperation(OperationCompletionState.Disconnected);
				return false;
			}

			if (timeoutTimer == null)
			{
				timeoutTimer = new Timer(ResponseTimeout);
				timeoutTimer.AutoReset = false;
				timeoutTimer.Elapsed += new ElapsedEventHandler(TimeoutTimer_Elapsed);
			}

			timeoutTimer.Stop();
			timeoutTimer.Start();
			return true;
		}

		private void TimeoutTimer_Elapsed(object sender, ElapsedEventArgs e)
		{
			lock (syncRoot)
			{
				// A timer that CompleteOperation has already dropped may still fire once.
				if (sender != timeoutTimer || !isBusy)
				{
					return;
				}

				if (pollRetry && attemptCount < MaximumAttempts)
				{
					log.Warn("No response to " + lastMessage.MessageName + ", sending it again.");
					Transmit();
				}
				else
				{
					CompleteOperation(OperationCompletionState.TimedOut);
				}
			}
		}

		#endregion

		#region Receiving

		/// <summary>
		/// Runs the received bytes through the frame decoder. Each new frame is decoded into a
		/// message and handed to the handler of the current state.
		/// </summary>
		private void Connection_ReceivedData(object sender, ReceivedDataEventArgs e)
		{
			lock (syncRoot)
			{
				DoubleLinkedListArray<BufferEntry> buffer = GetBufferFromBytes(e.MessageContent);

				while (buffer.Count > 0)
				{
					if (lowLevel.DecodeData(buffer) == DecodeReturnValue.SOD)
					{
						// SOD is also reported between frames, with the last frame still in the
						// buffer, so only a buffer not seen before is a new frame.
						DoubleLinkedListArray<BufferEntry> decoded = lowLevel.LastDecodedDataBuffer;
						if (decoded != null && decoded != lastDecodedBuffer && decoded.Count > 0)
						{
							lastDecodedBuffer = decoded;
							HandleFrame(GetBytesFromBuffer(decoded));
						}
					}
				}
			}
		}

		private void HandleFrame(byte[] frame)
		{
			MedinaMessage message = MedinaMessage.Decode(frame, agentType, currentRtu);

			// A frame that does not decode is dropped; the poll is sent again or times out.
			if (message is MedMesDecodeError)
			{
				log.Warn("Frame dropped: " + message.ToString());
				return;
			}

			if (!isBusy)
			{
				log.Warn("Message received with no operation in progress: " + message.ToString());
				return;
			}

			HandleOperationMessage(message);
		}

		/// <summary>
		/// Hands a reply to the handler of the current state.
		/// </summary>
		private void HandleOperationMessage(MedinaMessage message)
		{
			switch (currentState)
			{
				case SessionState.OpCtrlOSIdentification:
				case SessionState.OpCtrlOSFaultsRead:
				case SessionState.OpCtrlConfigurationRead:
				case SessionState.OpCtrlOperationalStateRead:
				case SessionState.OpCtrlScaledValueRead:
					HandleStateMessage(message);
					break;
				case SessionState.OpCtrlOSIdentWrite:
				case SessionState.OpCtrlOSFaultsAcknowledgeWrite:
					HandleAcknowledgement(message);
					break;
				case SessionState.OpCtrlUpdateCfgId:
					HandleOperationalStateWrite(message);
					break;
				case SessionState.POLL_DIGITAL:
				case SessionState.POLL_PULSE_COUNTERS:
				case SessionState.POLL_ANALOGUE:
				case SessionState.POLL_INTEGRATEDS:
				case SessionState.GET_STRING:
					HandleResponse(message);
					break;
				case SessionState.TrendCreate:
				case SessionState.TrendDelete:
				case SessionState.TrendInfo:
				case SessionState.TrendRead:
				case SessionState.TrendAcknowledge:
				case SessionState.TrendList:
					HandleMessage(message);
					break;
				case SessionState.RadioRiseTimeRead:
					HandleRadioRiseTime(message);
					break;
				case SessionState.AlertRecordingWrite:
					HandleAlertRecording(message);
					break;
				case SessionState.AlertLimitsWrite:
					HandleAlertLimits(message);
					break;
				case SessionState.AlertAcknowledge:
					HandleAlertAcknowledge(message);
					break;
				case SessionState.AlertRead:
					HandleAlertReadResponse(message);
					break;
				case SessionState.AlertBigAcknowledge:
					HandleAlertAcknowledgeResponse(message);
					break;
				case SessionState.ValueSetRead:
				case SessionState.ValueSetReadRepeated:
					HandleValueSetResponse(message);
					break;
				case SessionState.FilesystemFormatRead:
				case SessionState.FilesystemSizeRead:
				case SessionState.FilesystemEraseRead:
					HandleFilesystemResponse(message);
					break;
				case SessionState.UploadFileSize:
				case SessionState.UploadFileWrite:
				case SessionState.UploadFileComplete:
					HandleFileUpload(message);
					break;
				case SessionState.DownloadFileRead:
				case SessionState.DownloadFileComplete:
					HandleFileDownload(message);
					break;
				case SessionState.CheckFileExists:
					HandleFileExists(message);
					break;
				case SessionState.TimeGetLong:
				case SessionState.TimeSetLong:
					HandleTimeLong(message);
					break;
				case SessionState.ResetRtu:
					HandleReset(message);
					break;
				default:
					LogUnexpectedResponse("message", message, currentState);
					break;
			}
		}

		/// <summary>
		/// A closed connection ends the operation in progress.
		/// </summary>
		private void Connection_ConnectionClosed(object sender, EventArgs e)
		{
			lock (syncRoot)
			{
				if (isBusy)
				{
					CompleteOperation(OperationCompletionState.Disconnected);
				}
			}
		}

		#endregion

		/// <summary>
		/// Raises OperationProgress with a count of units done out of a total.
		/// </summary>
		private void RaiseOperationProgress(Operations operation, int current, int total, string text)
		{
			OperationProgressEventArgs e = new OperationProgressEventArgs()
			{
				Operation = operation,
				PercentComplete = total == 0 ? 100 : (int)((long)current * 100 / total),
				Message = text,
				Current = current,
				Total = total
			};

			if (this.operationProgress != null)
			{
				this.operationProgress(this, e);
			}
		}
	}

	/// <summary>
	/// Remote file names and request values the program uses with the session's file operations.
	/// </summary>
	public class ApplicationConstants
	{
		internal static readonly ApplicationConstants Default = new ApplicationConstants();

		public string PointTxtDefaultDest { get { return "POINT.TXT"; } }
		public string PointCsvDefaultDest { get { return "POINT.CSV"; } }
		public string PointFwDefaultDest { get { return "POINTFW.TXT"; } }
		public string PointSwDefaultDest { get { return "POINTSW.TXT"; } }

		/// <summary>
		/// Passed as the block size of a diagnostics upload: the largest, as for the other uploads.
		/// </summary>
		public ushort PointRequestRetryAmount { get { return ushort.MaxValue; } }
	}
}
