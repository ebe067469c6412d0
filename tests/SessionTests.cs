using System;
using System.Collections.Generic;
using System.IO;
using Medina;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The session and its serial transport, on the paths that run without an RTU and without the
    /// hidden data: every message reads hidden constants when it is built, so no test sends one.
    /// </summary>
    public class SessionTests
    {
        private static string MissingPort()
        {
            return OperatingSystem.IsWindows() ? "COM250" : "/dev/ttyS-no-such-port";
        }

        private class OpenConnection : IRtuConnection
        {
            public event EventHandler ConnectionClosed { add { } remove { } }
            public event EventHandler<ReceivedDataEventArgs> ReceivedData;
            public bool IsConnectionOpen() { return true; }
            public int SendData(byte[] data) { return 0; }
            public void CloseConnection() { }
            public void Receive(byte[] bytes) { ReceivedData(this, new ReceivedDataEventArgs { MessageContent = bytes }); }
        }

        [Fact]
        public void ReceivedFrameReachesTheMessageDecoder()
        {
            OpenConnection connection = new OpenConnection();
            new MedinaSession(connection, MedinaAgentType.Console);

            // Decode stops at the hidden data, so reaching it shows as its exception.
            Exception e = Record.Exception(() => connection.Receive(LowLevel.EncodeData(new byte[] { 0x41, 0x42, 0x43 })));
            Assert.Contains("MedinaMessage.Decode", e?.StackTrace);
        }

        [Fact]
        public void SerialConnectionOnMissingPortIsClosedAndRefusesWrites()
        {
            SerialConnection connection = new SerialConnection(MissingPort());
            int closed = 0;
            connection.ConnectionClosed += (s, e) => closed++;

            Assert.False(connection.IsConnectionOpen());
            Assert.True(connection.SendData(new byte[] { 1, 2, 3 }) < 0);

            connection.CloseConnection();
            Assert.Equal(1, closed);
        }

        [Fact]
        public void OperationOverClosedConnectionCompletesAsDisconnected()
        {
            // Joined as the program joins them: a serial connection, then a session over it.
            SerialConnection connection = new SerialConnection(MissingPort());
            MedinaSession session = new MedinaSession(connection, MedinaAgentType.Console);
            List<OperationCompletedEventArgs> completed = new List<OperationCompletedEventArgs>();
            session.OperationCompleted += (s, e) => completed.Add(e);
            string local = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString() + ".txt");

            Assert.False(session.OpQueryId());
            Assert.False(session.OpFileUpload(local, "PCC.TXT", ushort.MaxValue));

            Assert.Equal(2, completed.Count);
            Assert.Equal(MedinaSession.Operations.QueryId, completed[0].Operation);
            Assert.Equal(MedinaSession.OperationCompletionState.Disconnected, completed[0].CompletionState);
            Assert.Equal(MedinaSession.Operations.UploadFile, completed[1].Operation);
            Assert.Equal(MedinaSession.OperationCompletionState.Disconnected, completed[1].CompletionState);
            Assert.False(session.OperationInProgress);
            Assert.False(session.IsConnected);
            // A refused upload leaves no local file behind.
            Assert.False(File.Exists(local));
        }
    }
}
