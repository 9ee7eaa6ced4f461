/*
 * Drives Form1's internal peer server and its client objects end to end over loopback TCP,
 * checking the text frames each side sends, written as NAME{##}fields## with the fields split by
 * '/'. WithServer opens the form with the hub, starts the server through button1_Click and stops
 * it afterwards. Peer is a raw TCP client whose reader thread collects every byte as text, and
 * Joined walks it through the WELCOME_MSG and NICK_SEND handshake. The server updates the form
 * from socket threads, so waits go through FormHarness.PumpUntil; the last test has no form and
 * spins on the client's private flag instead.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using Parsifal.GUI;
using RadioHub;
using torveRio;
using Xunit;

namespace Parsifal.Tests
{
    /// <summary>
    /// Feedback to the hub, the internal peer server and the peer client objects, and the
    /// rules of the server's protocol reactions and of its disconnect path.
    /// </summary>
    public class NetworkTests
    {
        #region Through Form1
        /// <summary>
        /// The first frame a peer gets is WELCOME_MSG. A text without the frame markers only adds
        /// an ERRORE FORM1 log line, and the same connection still answers a later NICK_SEND with
        /// the playlist up to PLAYLIST_ITEM_LAST.
        /// </summary>
        [Fact]
        public void PeerGetsWelcomeThenPlaylistLastAndMalformedFrameIsOnlyLogged()
        {
            WithServer(delegate (Form1 aForm)
            {
                Assert.Equal("STOP Server", FormHarness.Field<Button>(aForm, "button1").Text);
                using (Peer lPeer = new Peer())
                {
                    Assert.True(lPeer.WaitFor("WELCOME_MSG{##}"), lPeer.Text);
                    // The log length is taken before sending, so the Substring check sees only
                    // lines written after this point.
                    int lLog = FormHarness.LogText().Length;
                    lPeer.Send("ciao a tutti");
                    Assert.True(FormHarness.PumpUntil(delegate { return FormHarness.LogText().Substring(lLog).Contains("ERRORE FORM1"); }));
                    lPeer.Send("NICK_SEND{##}anna/127.0.0.1##");
                    Assert.True(lPeer.WaitFor("PLAYLIST_ITEM_LAST{##}"), lPeer.Text);
                }
            });
        }

        /// <summary>
        /// Form1's own client side (parser, sender and event manager) is connected as a peer to its
        /// own server, so the rows and peer changes come back through those objects.
        /// </summary>
        [Fact]
        public void PeerOfForm1ClientObjectsGetsThePlaylistAsParserEvents()
        {
            WithServer(delegate (Form1 aForm)
            {
                dxListboxEx lList = FormHarness.Field<dxListboxEx>(aForm, "dxListboxEx1");
                AddRow(aForm, "Queen", "Bohemian");
                AddRow(aForm, "AC/DC", "Highway");
                protocolParserClient lParser = FormHarness.Field<protocolParserClient>(aForm, "iPClient");
                ManageSendDataClient lSender = FormHarness.Field<ManageSendDataClient>(aForm, "iManageSendDataClient");
                ManageParserClientEvent lEvents = FormHarness.Field<ManageParserClientEvent>(aForm, "iManageClientEvent");
                List<string> lGot = new List<string>();
                Socket lServer = null;
                // The socket delivered with the welcome is this client's connection to the server;
                // every later send in the test goes through it.
                lParser._OnWelcomeNick += delegate (Socket aRemote, string aMsg, eProtocolClientEvent aRes) { lServer = aRemote; };
                lParser._OnPlaylistItem += delegate (PlaylistItem aItem, Socket aRemote, eProtocolClientEvent aRes) { lock (lGot) lGot.Add(aItem.Artist + "|" + aItem.Song + "|" + aItem.Duration + "|" + aItem.NickServer); };
                lParser._OnPlaylistItemLast += delegate (Socket aRemote, eProtocolClientEvent aRes) { lock (lGot) lGot.Add("LAST"); };

                dxTCPClient lClient = new dxTCPClient();
                // Received text is handed to Form1's client event manager, which raises the parser
                // events subscribed above.
                lClient._OnReceivedDataEvent += delegate (Socket aRemote, string aData) { lEvents.SendDataToParserClient(aData, aRemote); };
                lClient.Initialize_socket("127.0.0.1", dxTCPServer.SERVER_PORT);
                try
                {
                    Assert.True(FormHarness.PumpUntil(delegate { return lServer != null; }));
                    // NICK_SEND makes the server send both rows and then the end marker, which the
                    // handler records as LAST.
                    lSender.SendNickSend(lServer, "bruno", "127.0.0.1");
                    Assert.True(FormHarness.PumpUntil(delegate { lock (lGot) return lGot.Contains("LAST"); }));
                    // A slash in the artist arrives as the look-alike division slash, the other fields whole.
                    lock (lGot) Assert.Equal(new[] { "Queen|Bohemian|3.00 min|local", "AC\u2215DC|Highway|3.00 min|local", "LAST" }, lGot);

                    // Two songs of one artist with a slash from the peer: each keeps its own row,
                    // and removing the second removes that one.
                    PlaylistItem[] lItems = new PlaylistItem[2];
                    string[] lSongs = { "Thunderstruck", "Back In Black" };
                    for (int i = 0; i < 2; i++)
                    {
                        lItems[i] = new PlaylistItem();
                        lItems[i].Artist = "AC/DC";
                        lItems[i].Song = lSongs[i];
                        lItems[i].Duration = "4.00 min";
                        lItems[i].NickServer = "bruno";
                        lSender.SendPlaylistItemAdd(lServer, lItems[i]);
                        // The delegate runs within this iteration, so i still has its current
                        // value; two rows already exist, hence i + 3.
                        Assert.True(FormHarness.PumpUntil(delegate { return lList.Items.Count == i + 3; }));
                    }
                    dxListBoxItem lRow = (dxListBoxItem)lList.Items[2];
                    Assert.Equal("Thunderstruck / in streaming da bruno", lRow.FirstText + " / " + lRow.ThirdText);
                    // Both peer items share the artist, so the removal has to pick the row by
                    // song; only Thunderstruck remains at row 2.
                    lSender.SendPLaylistItemRem(lServer, lItems[1]);
                    Assert.True(FormHarness.PumpUntil(delegate { return lList.Items.Count == 3; }));
                    Assert.Equal("Thunderstruck", ((dxListBoxItem)lList.Items[2]).FirstText);
                }
                finally
                {
                    // The client is closed even when an assertion fails, so no connection to the
                    // server is left open.
                    lClient.Close();
                }
            });
        }

        /// <summary>
        /// The hub writes each comment it receives to MAIL_FILE. Once the hub is stopped, sending
        /// shows the failure message, writes nothing and returns the comment button to its starting
        /// caption.
        /// </summary>
        [Fact]
        public void CommentGoesToTheHubAndAFailedCallShowsTheWarning()
        {
            // Starting without a mail file means the Contains checks see only this test's
            // comments.
            File.Delete(RadioHubServer.MAIL_FILE);
            RadioHubServer lHub = new RadioHubServer();
            lHub.Start(RadioHubServer.DEFAULT_PREFIX);
            try
            {
                FormHarness.OnForm("SOUNDCARD", delegate (Form1 aForm)
                {
                    FormHarness.Click(aForm, "button6_Click_2");
                    Assert.StartsWith("Il tuo commento è stato inviato", SendComment(aForm, "anna@mail.it", "Bella radio"));
                    Assert.Contains("anna@mail.it" + Environment.NewLine + "Bella radio", File.ReadAllText(RadioHubServer.MAIL_FILE));

                    lHub.Stop();
                    // With the hub down, the call fails and the form's message box says so.
                    Assert.StartsWith("Non è stato possibile spedire il commento.", SendComment(aForm, "bruno@mail.it", "Di nuovo"));
                    Assert.DoesNotContain("bruno@mail.it", File.ReadAllText(RadioHubServer.MAIL_FILE));
                    Assert.Equal("Invia un commento", FormHarness.Field<Button>(aForm, "button7").Text);
                });
            }
            finally
            {
                // Stops the hub also when an assertion inside the form body fails.
                lHub.Stop();
            }
        }
        #endregion

        #region Rules of the reactions and of the disconnect path
        /// <summary>
        /// A NICK_SEND gets every playlist row in order and then PLAYLIST_ITEM_LAST, and
        /// SONG_ACTIVE follows only when an item is active. The peer is stored under its nick as
        /// Connected, with the address taken from the frame.
        /// </summary>
        [Fact]
        public void NickSend_MarksThePeerAndSendsItemsInOrderThenLastThenTheSongOnAir()
        {
            WithServer(delegate (Form1 aForm)
            {
                AddRow(aForm, "Queen", "Bohemian");
                PlaylistItem lSecond = AddRow(aForm, "Abba", "Waterloo");
                using (Peer lPeer = new Peer())
                {
                    Assert.True(lPeer.WaitFor("WELCOME_MSG{##}"));
                    lPeer.Send("NICK_SEND{##}anna/10.0.0.7##");
                    Assert.True(lPeer.WaitFor("PLAYLIST_ITEM_LAST{##}"), lPeer.Text);
                    // Extra pumping gives a wrongly sent SONG_ACTIVE time to arrive before its
                    // absence is checked.
                    FormHarness.Pump(600);
                    string lText = lPeer.Text;
                    int lFirst = lText.IndexOf("PLAYLIST_ITEM{##}Queen/Bohemian/3.00 min/local##");
                    int lNext = lText.IndexOf("PLAYLIST_ITEM{##}Abba/Waterloo/3.00 min/local##");
                    Assert.True(lFirst >= 0 && lNext > lFirst && lText.IndexOf("PLAYLIST_ITEM_LAST{##}") > lNext, lText);
                    Assert.DoesNotContain("SONG_ACTIVE", lText);

                    ClientPlus lClient = FormHarness.Field<ClientPlusCollection>(aForm, "iClientPlusCollection").GetClientPlusFromNick("anna");
                    Assert.Equal(ClientPlus.ClientState.Connected, lClient.State);
                    // The address is the one written in the frame, not the loopback endpoint the
                    // peer really uses.
                    Assert.Equal("10.0.0.7", lClient.Address);

                    // Marking the second row active and repeating NICK_SEND makes the server
                    // resend the list and then the song on air.
                    lSecond.isActive = true;
                    lPeer.Send("NICK_SEND{##}anna/10.0.0.7##");
                    Assert.True(lPeer.WaitFor("SONG_ACTIVE{##}Abba/Waterloo/3.00 min/local##"), lPeer.Text);
                    // The text now holds two end markers, and the last of them must come before
                    // the first SONG_ACTIVE.
                    Assert.True(lPeer.Text.LastIndexOf("PLAYLIST_ITEM_LAST{##}") < lPeer.Text.IndexOf("SONG_ACTIVE"));
                }
            });
        }

        /// <summary>
        /// The sender gets MSG_SEND_REC and then its own message. Another joined peer gets the
        /// message without the acknowledgement, and a peer that never sent NICK_SEND gets nothing.
        /// </summary>
        [Fact]
        public void MsgSend_IsAcknowledgedAndGoesToEveryConnectedPeerOnly()
        {
            WithServer(delegate (Form1 aForm)
            {
                using (Peer lAnna = Joined("anna"))
                using (Peer lBruno = Joined("bruno"))
                using (Peer lNoNick = new Peer())
                {
                    Assert.True(lNoNick.WaitFor("WELCOME_MSG{##}"));
                    lAnna.Send("MSG_SEND{##}anna/ciao##");
                    Assert.True(lAnna.WaitFor("MSG_SEND{##}anna/ciao##"), lAnna.Text);
                    Assert.True(lAnna.Text.IndexOf("MSG_SEND_REC{##}") < lAnna.Text.IndexOf("MSG_SEND{##}anna/ciao##"), lAnna.Text);
                    Assert.True(lBruno.WaitFor("MSG_SEND{##}anna/ciao##"), lBruno.Text);
                    Assert.DoesNotContain("MSG_SEND_REC", lBruno.Text);
                    // Pumping gives a wrong delivery to the peer without a nick time to show up.
                    FormHarness.Pump(200);
                    Assert.DoesNotContain("MSG_SEND", lNoNick.Text);
                }
            });
        }

        /// <summary>
        /// Item frames from one peer change Form1's rows and go to every other joined peer, while
        /// the sender only gets the _REC acknowledgement.
        /// </summary>
        [Fact]
        public void ItemAddAndRemoveFromAPeer_ChangeTheRowsAndGoToTheOtherPeersOnly()
        {
            WithServer(delegate (Form1 aForm)
            {
                dxListboxEx lList = FormHarness.Field<dxListboxEx>(aForm, "dxListboxEx1");
                using (Peer lAnna = Joined("anna"))
                using (Peer lBruno = Joined("bruno"))
                {
                    lAnna.Send("PLAYLIST_ITEM_ADD{##}Queen/Bohemian/5.55 min/anna##");
                    Assert.True(lAnna.WaitFor("PLAYLIST_ITEM_ADD_REC{##}"), lAnna.Text);
                    Assert.True(lBruno.WaitFor("PLAYLIST_ITEM_ADD{##}Queen/Bohemian/5.55 min/anna##"), lBruno.Text);
                    Assert.True(FormHarness.PumpUntil(delegate { return lList.Items.Count == 1; }));
                    dxListBoxItem lRow = (dxListBoxItem)lList.Items[0];
                    // The row shows the song, the artist and the nick from the frame's last field.
                    Assert.Equal("Bohemian / Queen / in streaming da anna", lRow.FirstText + " / " + lRow.SecondText + " / " + lRow.ThirdText);

                    // An item that is not in the playlist removes nothing, but is still passed on.
                    lAnna.Send("PLAYLIST_ITEM_REM{##}Nessuno/Niente/1.00 min/anna##");
                    Assert.True(lBruno.WaitFor("PLAYLIST_ITEM_REM{##}Nessuno/Niente/1.00 min/anna##"), lBruno.Text);
                    FormHarness.Pump(300);
                    Assert.Equal(1, lList.Items.Count);

                    lAnna.Send("PLAYLIST_ITEM_REM{##}Queen/Bohemian/5.55 min/anna##");
                    // The shorter prefix does not match the earlier Nessuno frame that lBruno
                    // already holds.
                    Assert.True(lBruno.WaitFor("PLAYLIST_ITEM_REM{##}Queen/Bohemian"), lBruno.Text);
                    Assert.True(FormHarness.PumpUntil(delegate { return lList.Items.Count == 0; }));
                    Assert.Contains("PLAYLIST_ITEM_REM_REC{##}", lAnna.Text);
                    // The sender never gets its own ADD or REM frame back.
                    Assert.DoesNotContain("PLAYLIST_ITEM_ADD{##}", lAnna.Text);
                    Assert.DoesNotContain("PLAYLIST_ITEM_REM{##}", lAnna.Text);
                }
            });
        }

        /// <summary>
        /// _SendAllConnectTo passes over a null entry and still reaches the socket after it. A send
        /// to a peer that reset its connection shows up as a log line rather than as an exception
        /// in this test.
        /// </summary>
        [Fact]
        public void SendDataServer_SkipsANullSlotAndLogsASendThatFailsOnThePeersSide()
        {
            WithServer(delegate (Form1 aForm)
            {
                ManageSendDataServer lSender = FormHarness.Field<ManageSendDataServer>(aForm, "iManageSendData");
                using (Peer lAnna = Joined("anna"))
                {
                    // The server-side socket for anna is looked up in the peer collection by nick.
                    Socket lAnnaSocket = FormHarness.Field<ClientPlusCollection>(aForm, "iClientPlusCollection").GetClientPlusFromNick("anna").Socket;
                    lSender._SendAllConnectTo(new Socket[] { null, lAnnaSocket }, "10.0.0.9");
                    Assert.True(lAnna.WaitFor("CONNECT_TO{##}10.0.0.9##"), lAnna.Text);
                }

                // A peer that reset its connection: the send starts, then fails on the pool thread.
                TcpListener lListener = new TcpListener(IPAddress.Loopback, 0);
                // A listener on a free port yields a connected socket pair the server never knew
                // of; stopping the listener leaves the accepted socket open.
                lListener.Start();
                TcpClient lGone = new TcpClient();
                lGone.Connect(IPAddress.Loopback, ((IPEndPoint)lListener.LocalEndpoint).Port);
                Socket lRemote = lListener.AcceptSocket();
                lListener.Stop();
                // Linger on with a zero timeout makes Close reset the connection instead of
                // shutting it down normally.
                lGone.LingerState = new LingerOption(true, 0);
                lGone.Close();
                // The pause lets the reset reach lRemote before the send starts.
                Thread.Sleep(200);
                int lLog = FormHarness.LogText().Length;
                lSender.SendWelcomeMessage("ciao", lRemote);
                // The failure is logged from the pool thread, so the form loop is pumped until the
                // line appears.
                Assert.True(FormHarness.PumpUntil(delegate { return FormHarness.LogText().Substring(lLog).Contains("MANAGE ASYNC SENDING DATA :: invio non riuscito"); }));
                lRemote.Close();
            });
        }

        /// <summary>
        /// A peer that closes its connection is removed from the collection and logged. Stopping
        /// the server with button1_Click closes the remaining peer and removes it as well.
        /// </summary>
        [Fact]
        public void Disconnect_APeerThatClosesOrAServerThatStopsDropsThePeer()
        {
            WithServer(delegate (Form1 aForm)
            {
                ClientPlusCollection lPeers = FormHarness.Field<ClientPlusCollection>(aForm, "iClientPlusCollection");
                using (Peer lBruno = Joined("bruno"))
                {
                    int lLog = FormHarness.LogText().Length;
                    // Joins anna and closes her connection at once.
                    Joined("anna").Dispose();
                    Assert.True(FormHarness.PumpUntil(delegate { return lPeers.GetClientPlusFromNick("anna") == null; }));
                    Assert.Contains("DX TCP SERVER :: client disconnesso", FormHarness.LogText().Substring(lLog));

                    // The broadcast no longer meets the closed peer.
                    lBruno.Send("MSG_SEND{##}bruno/ci sei?##");
                    // bruno still gets his own message back after the broadcast has gone past the
                    // closed peer.
                    Assert.True(lBruno.WaitFor("MSG_SEND{##}bruno/ci sei?##"), lBruno.Text);

                    // Because this stops the server, WithServer's finally skips its own click,
                    // since the state is no longer started.
                    FormHarness.Click(aForm, "button1_Click");
                    Assert.Equal("START Server", FormHarness.Field<Button>(aForm, "button1").Text);
                    Assert.True(FormHarness.PumpUntil(delegate { return lBruno.Closed && lPeers.GetClientPlusFromNick("bruno") == null; }));
                }
            });
        }

        /// <summary>
        /// No form is involved. dxTCPClient's private isConnectedToServer flag is polled with
        /// SpinWait; it is set once the connection is accepted and cleared after the server side
        /// resets it.
        /// </summary>
        [Fact]
        public void PeerClient_AConnectionResetByTheServerLeavesTheClientNotConnected()
        {
            TcpListener lListener = new TcpListener(IPAddress.Loopback, 0);
            lListener.Start();
            try
            {
                dxTCPClient lClient = new dxTCPClient();
                lClient.Initialize_socket("127.0.0.1", ((IPEndPoint)lListener.LocalEndpoint).Port);
                using (Socket lServer = lListener.AcceptSocket())
                {
                    Assert.True(SpinWait.SpinUntil(delegate { return FormHarness.Field<bool>(lClient, "isConnectedToServer"); }, 5000));
                    // Zero linger makes the disposal of the accepted socket at the end of the
                    // using block send a reset to the client.
                    lServer.LingerState = new LingerOption(true, 0);
                }
                Assert.True(SpinWait.SpinUntil(delegate { return !FormHarness.Field<bool>(lClient, "isConnectedToServer"); }, 5000));
            }
            finally
            {
                lListener.Stop();
            }
        }
        #endregion

        #region Helpers
        /// <summary>
        /// Opens Form1 with the hub up (Form1_Load reads getIP), starts the internal server through
        /// the hidden button1's handler, runs aBody and stops the server if it is still running.
        /// </summary>
        private static void WithServer(Action<Form1> aBody)
        {
            FormHarness.OnFormWithHub("SOUNDCARD", delegate (Form1 aForm)
            {
                dxTCPServer lServer = FormHarness.Field<dxTCPServer>(aForm, "iServer");
                FormHarness.Click(aForm, "button1_Click");
                // button1_Click must leave the server started before the body runs.
                Assert.Equal(dxTCPServer.eDX_SERVER_STATE.eDX_SERVER_STARTED, lServer.State);
                try
                {
                    aBody(aForm);
                }
                finally
                {
                    // The click is skipped when the body has already stopped the server, as the
                    // disconnect test does, because the same handler also starts it.
                    if (lServer.State == dxTCPServer.eDX_SERVER_STATE.eDX_SERVER_STARTED) FormHarness.Click(aForm, "button1_Click");
                }
            });
        }

        /// <summary>
        /// A row as a peer's item comes in: through Form1's playlist server.
        /// </summary>
        private static PlaylistItem AddRow(Form1 aForm, string aArtist, string aSong)
        {
            // The fields become the frame text peers see, e.g. Queen/Bohemian/3.00 min/local. The
            // item is returned so a test can mark it active.
            PlaylistItem lItem = new PlaylistItem();
            lItem.Type = PlaylistItem.PLI_TYPE.PLI_EXTERN;
            lItem.Artist = aArtist;
            lItem.Song = aSong;
            lItem.Duration = "3.00 min";
            lItem.NickServer = "local";
            FormHarness.Field<ManagePlaylistServer>(aForm, "iManagePlaylistServer").AddPlaylistItem(lItem);
            return lItem;
        }

        /// <summary>
        /// Returns only after PLAYLIST_ITEM_LAST, by which point the server has taken the nick, so
        /// the peer can be looked up by it.
        /// </summary>
        private static Peer Joined(string aNick)
        {
            Peer lPeer = new Peer();
            Assert.True(lPeer.WaitFor("WELCOME_MSG{##}"));
            lPeer.Send("NICK_SEND{##}" + aNick + "/127.0.0.1##");
            Assert.True(lPeer.WaitFor("PLAYLIST_ITEM_LAST{##}"), lPeer.Text);
            return lPeer;
        }

        /// <summary>
        /// Clicks "Invia un commento" and "Invia ..." with the given mail and comment, closes the
        /// message box that follows and returns its text.
        /// </summary>
        private static string SendComment(Form1 aForm, string aMail, string aComment)
        {
            // The first click opens the comment fields. The second sends the comment and shows a
            // modal message box, so Click does not return until that box is closed.
            FormHarness.Click(aForm, "button7_Click");
            FormHarness.Field<TextBox>(aForm, "txtMail").Text = aMail;
            FormHarness.Field<TextBox>(aForm, "txtComment").Text = aComment;
            string lText = null;
            // A Windows Forms timer ticks inside that modal loop. It is started before the second
            // click, finds the box by type name, reads its private msgbox_text and closes it.
            System.Windows.Forms.Timer lTimer = new System.Windows.Forms.Timer();
            lTimer.Interval = 100;
            lTimer.Tick += delegate
            {
                Form lBox = null;
                foreach (Form lForm in Application.OpenForms)
                {
                    if (lForm.GetType().Name == "MessageBoxForm") lBox = lForm;
                }
                // When no box is open yet, the timer waits for the next tick 100 ms later.
                if (lBox == null) return;
                lTimer.Stop();
                lText = FormHarness.Field<string>(lBox, "msgbox_text");
                lBox.Close();
            };
            lTimer.Start();
            FormHarness.Click(aForm, "button7_Click");
            lTimer.Dispose();
            // lText stays null when no box appeared, which makes the caller's StartsWith fail.
            return lText;
        }

        /// <summary>
        /// A raw peer on the internal server's port; every byte it gets is kept as text.
        /// </summary>
        private sealed class Peer : IDisposable
        {
            private readonly TcpClient iClient = new TcpClient();
            /// <summary>
            /// The reader thread writes iText while test threads read it, so both sides lock it.
            /// mClosed is set only by the reader, once the stream ends.
            /// </summary>
            private readonly StringBuilder iText = new StringBuilder();
            private volatile bool mClosed;

            public Peer()
            {
                // The reader starts only after Connect, because it takes its stream from the
                // connected client.
                iClient.Connect("127.0.0.1", dxTCPServer.SERVER_PORT);
                Thread lReader = new Thread(Read);
                lReader.IsBackground = true;
                lReader.Start();
            }

            public string Text
            {
                get { lock (iText) return iText.ToString(); }
            }

            public bool Closed
            {
                get { return mClosed; }
            }

            public void Send(string aFrame)
            {
                byte[] lBytes = Encoding.UTF8.GetBytes(aFrame);
                // Writes the bytes exactly as given, with no separator added, so aFrame must carry
                // its own ## end.
                iClient.GetStream().Write(lBytes, 0, lBytes.Length);
            }

            /// <summary>
            /// Pumps Form1's loop (the server updates it from socket threads) until aPart came.
            /// </summary>
            public bool WaitFor(string aPart)
            {
                return FormHarness.PumpUntil(delegate { return Text.Contains(aPart); });
            }

            public void Dispose()
            {
                // Closing the client ends the reader's blocking Read, which then sets Closed.
                iClient.Close();
            }

            private void Read()
            {
                byte[] lBuffer = new byte[4096];
                try
                {
                    NetworkStream lStream = iClient.GetStream();
                    int lCount;
                    // Read returns 0 when the server closes the connection, which also ends the
                    // loop.
                    while ((lCount = lStream.Read(lBuffer, 0, lBuffer.Length)) > 0)
                    {
                        lock (iText) iText.Append(Encoding.UTF8.GetString(lBuffer, 0, lCount));
                    }
                }
                catch (Exception)
                {
                    // Closed by Dispose.
                }
                // Reached both after a normal close and after an exception, so Closed means the
                // connection is over either way.
                mClosed = true;
            }
        }
        #endregion
    }
}
