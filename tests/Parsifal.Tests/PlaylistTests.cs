/*
 * Checks Form1's playlist and broadcast behaviour by clicking its handlers through FormHarness and
 * answering the file dialog. It then inspects the rows of dxListboxEx1 together with the Windows
 * Media Encoder source groups held by ManageEncoder. Songs come from MediaFiles, Live rows come
 * from button4_Click_1, and StartBroad waits until row 0 is on air before a test goes on. The rule
 * tests either build a ManageEncoder and a ManagePlaylistServer directly on an STA thread through
 * RunSta, calling initialize, then setting an active source, then start, or use the collections on
 * their own.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Net;
using System.Net.Sockets;
using System.Windows.Forms;
using Parsifal.GUI;
using WMEncoderLib;
using Xunit;

namespace Parsifal.Tests
{
    /// <summary>
    /// Adding songs and Live rows, starting and stopping the broadcast, Next and the listener count
    /// through Form1, and the rules of the playlist and peer model those rest on.
    /// </summary>
    public class PlaylistTests
    {
        #region Helpers
        private static dxListboxEx Rows(Form1 aForm)
        {
            return FormHarness.Field<dxListboxEx>(aForm, "dxListboxEx1");
        }

        private static dxListBoxItem Row(Form1 aForm, int aRow)
        {
            return (dxListBoxItem)Rows(aForm).Items[aRow];
        }

        private static string Text(Form1 aForm, string aControl)
        {
            return FormHarness.Field<Control>(aForm, aControl).Text;
        }

        private static IWMEncSourceGroupCollection Groups(Form1 aForm)
        {
            // Source groups are numbered from 0 in these tests.
            return FormHarness.Field<ManageEncoder>(aForm, "iManageEncoder").Encoder.SourceGroupCollection;
        }

        /// <summary>
        /// "+" answered with aPath, as the user picks one file in the dialog.
        /// </summary>
        private static void AddSong(Form1 aForm, string aPath)
        {
            // The row count is taken first so the check can see exactly one new row. A null path
            // stands for a cancelled dialog and is not checked.
            int lCount = Rows(aForm).Items.Count;
            // The answer is set before the click, since the dialog opens inside the handler.
            FormHarness.AnswerFileDialog(aPath);
            FormHarness.Click(aForm, "glassButton2_Click");
            FormHarness.Pump(100);
            if (aPath != null) Assert.Equal(lCount + 1, Rows(aForm).Items.Count);
        }

        /// <summary>
        /// Starts the broadcast and waits until the first row is on air.
        /// </summary>
        private static void StartBroad(Form1 aForm)
        {
            FormHarness.Click(aForm, "glassButton1_Click_1");
            // IsInScrolling on row 0 is the sign that the first song is on air.
            Assert.True(FormHarness.PumpUntil(delegate { return Row(aForm, 0).IsInScrolling; }));
        }
        #endregion

        #region Through Form1
        [Fact]
        public void AddSongsFillsRowsAndTheRolloverChain()
        {
            // Three files: one with tags, one without tags named as Artist - Title, and one with
            // tags but an empty album.
            string lTagged = MediaFiles.Mp3("tagged.mp3", 65, "Artist A", "Title A");
            string lNamed = MediaFiles.Mp3("Artist B - Title B.mp3", 7);
            string lNoAlbum = MediaFiles.Mp3("noalbum.mp3", 7, "Artist F", "Title F", "");
            FormHarness.OnFormWithHub("FILESOURCE", delegate (Form1 aForm)
            {
                // A cancelled dialog adds nothing.
                AddSong(aForm, null);
                Assert.Empty(Rows(aForm).Items);

                AddSong(aForm, lTagged);
                AddSong(aForm, lNamed);
                dxListBoxItem lFirst = Row(aForm, 0), lSecond = Row(aForm, 1);
                // Durations show as minutes.seconds: the 65 s file reads 1.05 min and the 7 s file
                // 0.07 min.
                Assert.Equal(new[] { "Title A", "Artist A", "in streaming da local", "1.05 min" },
                    new[] { lFirst.FirstText, lFirst.SecondText, lFirst.ThirdText, lFirst.ForthText });
                // Artist and title taken from the file name are compared trimmed, so spaces left
                // over from the dash do not matter.
                Assert.Equal(new[] { "Title B", "Artist B", "in streaming da local", "0.07 min" },
                    new[] { lSecond.FirstText.Trim(), lSecond.SecondText.Trim(), lSecond.ThirdText, lSecond.ForthText });

                IWMEncSourceGroupCollection lGroups = Groups(aForm);
                Assert.Equal(2, lGroups.Count);
                // Each group's private rollover name points at the other group, so the two songs
                // form a closed loop.
                Assert.Equal(lGroups.Item(1).Name, FormHarness.Field<string>(lGroups.Item(0), "mRolloverGroupName"));
                Assert.Equal(lGroups.Item(0).Name, FormHarness.Field<string>(lGroups.Item(1), "mRolloverGroupName"));

                // Tags with an artist and a title count without an album.
                AddSong(aForm, lNoAlbum);
                Assert.Equal(new[] { "Title F", "Artist F" }, new[] { Row(aForm, 2).FirstText, Row(aForm, 2).SecondText });
            });
        }

        [Fact]
        public void AddLiveMakesAnOrangeRowAndADeviceSource()
        {
            // A Live row reads OnAir and Dj on an orange background, and its encoder group takes
            // audio from a Device input instead of a file.
            FormHarness.OnFormWithHub("FILESOURCE", delegate (Form1 aForm)
            {
                FormHarness.Click(aForm, "button4_Click_1");

                dxListBoxItem lRow = Row(aForm, 0);
                Assert.Equal(new[] { "OnAir", "Dj" }, new[] { lRow.FirstText, lRow.SecondText });
                Assert.Equal(Color.Orange, lRow.BackgroundColor);
                string lScheme, lStream;
                Groups(aForm).Item(0).get_Source(WMENC_SOURCE_TYPE.WMENC_AUDIO, 0).GetInput(out lScheme, out lStream);
                Assert.Equal("Device", lScheme);
            });
        }

        [Fact]
        public void StartAndStopBroadcast()
        {
            FormHarness.OnFormWithHub("FILESOURCE", delegate (Form1 aForm)
            {
                // Empty playlist: reported, nothing starts.
                int lLogLength = FormHarness.LogText().Length;
                FormHarness.Click(aForm, "glassButton1_Click_1");
                FormHarness.Pump(100);
                Assert.Contains("Errore gestito", FormHarness.LogText().Substring(lLogLength));
                Assert.Equal("Start Broad", Text(aForm, "glassButton1"));
                Assert.Equal(WMENC_ENCODER_STATE.WMENC_ENCODER_STOPPED, FormHarness.Field<ManageEncoder>(aForm, "iManageEncoder").State);

                AddSong(aForm, MediaFiles.Mp3("Artist C - Title C.mp3", 65));
                StartBroad(aForm);
                Assert.Equal("Stop Broad", Text(aForm, "glassButton1"));
                Assert.Equal(0, Rows(aForm).SelectedIndex);
                // The address held by the server event manager must be loopback, and it makes up
                // the listener URL on port 8080.
                string lAddress = FormHarness.Field<ManageParserServerEvent>(aForm, "iManageServerEvent").IPAddress;
                Assert.True(IPAddress.IsLoopback(IPAddress.Parse(lAddress)));
                Assert.Equal("http://" + lAddress + ":8080", Text(aForm, "labelUrlServer"));
                // Elapsed time counting up against the song length, e.g. "0.02 min/1.05 min".
                Assert.True(FormHarness.PumpUntil(delegate { return Row(aForm, 0).ForthText.EndsWith(" min/1.05 min"); }, 3000));

                // A second click stops the broadcast: the URL label empties, the count drops to 0
                // and row 0 goes back to showing only its length.
                FormHarness.Click(aForm, "glassButton1_Click_1");
                Assert.True(FormHarness.PumpUntil(delegate { return Text(aForm, "labelUrlServer") == ""; }));
                Assert.Equal("Start Broad", Text(aForm, "glassButton1"));
                Assert.Equal("0", Text(aForm, "labelCountClient"));
                Assert.False(Row(aForm, 0).IsInScrolling);
                Assert.Equal("1.05 min", Row(aForm, 0).ForthText);
            });
        }

        [Fact]
        public void NextPutsTheNextRowOnAir()
        {
            string lFirst = MediaFiles.Mp3("Artist D - Title D.mp3", 7);
            string lSecond = MediaFiles.Mp3("Artist E - Title E.mp3", 8);
            FormHarness.OnFormWithHub("FILESOURCE", delegate (Form1 aForm)
            {
                AddSong(aForm, lFirst);
                AddSong(aForm, lSecond);
                StartBroad(aForm);

                // button5_Click_1 moves the broadcast to row 1. That row scrolls and is selected,
                // its group becomes the encoder's active one, and row 0 returns to its plain 0.07
                // min.
                FormHarness.Click(aForm, "button5_Click_1");
                Assert.True(FormHarness.PumpUntil(delegate { return Row(aForm, 1).IsInScrolling; }));
                Assert.Equal(1, Rows(aForm).SelectedIndex);
                Assert.Equal(Groups(aForm).Item(1), Groups(aForm).Active);
                Assert.False(Row(aForm, 0).IsInScrolling);
                Assert.Equal("0.07 min", Row(aForm, 0).ForthText);
            });
        }

        [Fact]
        public void ListenerCountFollowsListeners()
        {
            // A Live row needs no file. A plain TCP connection to port 8080 counts as one
            // listener, and closing it brings the label back to 0.
            FormHarness.OnFormWithHub("FILESOURCE", delegate (Form1 aForm)
            {
                FormHarness.Click(aForm, "button4_Click_1");
                StartBroad(aForm);

                using (TcpClient lListener = new TcpClient("127.0.0.1", 8080))
                {
                    Assert.True(FormHarness.PumpUntil(delegate { return Text(aForm, "labelCountClient") == "1"; }));
                }
                Assert.True(FormHarness.PumpUntil(delegate { return Text(aForm, "labelCountClient") == "0"; }));
            });
        }
        #endregion

        #region Rules of the playlist and peer model
        [Fact]
        public void ItemsGetUniqueIndexAndGroupNameAsTheProgramCreatesThem()
        {
            // Three Live rows must get distinct Index and GroupName values, the same Index on
            // their list rows, and the same names on encoder groups 0 to 2.
            FormHarness.OnFormWithHub("FILESOURCE", delegate (Form1 aForm)
            {
                // "+ Live" hands the GroupName to the encoder before the item joins the playlist.
                for (int i = 0; i < 3; i++) FormHarness.Click(aForm, "button4_Click_1");

                PlaylistItem[] lItems = FormHarness.Field<ManagePlaylistServer>(aForm, "iManagePlaylistServer").GetCollectionPlaylistItem();
                HashSet<int> lIndexes = new HashSet<int>();
                HashSet<string> lNames = new HashSet<string>();
                for (int i = 0; i < 3; i++)
                {
                    Assert.True(lIndexes.Add(lItems[i].Index));
                    Assert.True(lNames.Add(lItems[i].GroupName));
                    Assert.Equal(lItems[i].Index, Row(aForm, i).Index);
                    Assert.Equal(lItems[i].GroupName, Groups(aForm).Item(i).Name);
                }
            });
        }

        [Fact]
        public void RemoveElementToCollectionRemovesByIndex()
        {
            PlaylistCollection lCollection = new PlaylistCollection();
            PlaylistItem lA = new PlaylistItem(), lB = new PlaylistItem(), lC = new PlaylistItem();
            lCollection.AddElementToCollection(lA);
            lCollection.AddElementToCollection(lB);
            lCollection.AddElementToCollection(lC);

            // Indexes are not positions: the item is found by its own Index.
            lCollection.RemoveElementToCollection(lB.Index);
            Assert.Equal(new object[] { lA, lC }, lCollection.Array.ToArray());
            // A second call with the same Index, now absent, leaves the collection as it is.
            lCollection.RemoveElementToCollection(lB.Index);
            Assert.Equal(new object[] { lA, lC }, lCollection.Array.ToArray());
        }

        [Fact]
        public void SourceStartMarksExactlyItsGroupsItemAndStopClearsIt()
        {
            string lSame = MediaFiles.Mp3("same.mp3", 1);
            string lOther = MediaFiles.Mp3("other.mp3", 1);
            // Two items share one file and the groups are added as C, A, B, so the active group
            // must be matched to its item by group, not by path or position.
            FormHarness.RunSta(delegate
            {
                Utility lUtility = new Utility();
                ManageEncoder lEncoder = new ManageEncoder(lUtility);
                ManagePlaylistServer lPlaylist = new ManagePlaylistServer(lEncoder, lUtility, null);
                List<PlaylistItem> lDeactivated = new List<PlaylistItem>();
                lPlaylist._OnDeactivatedSong += delegate (PlaylistItem aItem, PlaylistItem.PLI_TYPE aType) { lDeactivated.Add(aItem); };

                // The same song twice, and encoder groups in another order than the playlist.
                PlaylistItem lA = lPlaylist.AddPlaylistItem(lSame, ManagePlaylistServer.MNPLAYLIST_TYPE_REQUESTED.MNPLAYLIST_TYPE_LOCAL, -1);
                PlaylistItem lB = lPlaylist.AddPlaylistItem(lSame, ManagePlaylistServer.MNPLAYLIST_TYPE_REQUESTED.MNPLAYLIST_TYPE_LOCAL, -1);
                PlaylistItem lC = lPlaylist.AddPlaylistItem(lOther, ManagePlaylistServer.MNPLAYLIST_TYPE_REQUESTED.MNPLAYLIST_TYPE_LOCAL, -1);
                lEncoder.AddMediaSourceToEncoderCollection(lC);
                lEncoder.AddMediaSourceToEncoderCollection(lA);
                lEncoder.AddMediaSourceToEncoderCollection(lB);
                PlaylistItem[] lItems = { lA, lB, lC };

                // initialize_streaming_server comes before SetActiveSource and start, the order
                // both encoder tests keep.
                lEncoder.initialize_streaming_server();
                lEncoder.SetActiveSource(lB);
                lEncoder.start_streaming_server();
                try
                {
                    // The PumpUntil result is not asserted here; the Assert.Equal after it
                    // decides.
                    FormHarness.PumpUntil(delegate { return lB.isActive; });
                    Assert.Equal(new[] { false, true, false }, Array.ConvertAll(lItems, aItem => aItem.isActive));

                    lEncoder.SetActiveSource(lA);
                    FormHarness.PumpUntil(delegate { return lA.isActive; });
                    Assert.Equal(new[] { true, false, false }, Array.ConvertAll(lItems, aItem => aItem.isActive));
                    // Switching away from B raises _OnDeactivatedSong for it.
                    Assert.Contains(lB, lDeactivated);
                }
                finally
                {
                    lEncoder.stop_streaming_server();
                }
                // Stopping clears every flag, including A's.
                FormHarness.PumpUntil(delegate { return !lA.isActive; });
                Assert.Equal(new[] { false, false, false }, Array.ConvertAll(lItems, aItem => aItem.isActive));
            });
        }

        [Fact]
        public void BroadcastStopWithNoDeactivationHandlerReachesTheNextStopHandler()
        {
            string lSong = MediaFiles.Mp3("stop.mp3", 1);
            // Nothing subscribes to the playlist server's _OnDeactivatedSong. Stopping must still
            // reach the test's own _OnBroadServerStop handler and leave the item inactive.
            FormHarness.RunSta(delegate
            {
                Utility lUtility = new Utility();
                ManageEncoder lEncoder = new ManageEncoder(lUtility);
                ManagePlaylistServer lPlaylist = new ManagePlaylistServer(lEncoder, lUtility, null);
                bool lStopped = false;
                lEncoder._OnBroadServerStop += delegate { lStopped = true; };
                PlaylistItem lItem = lPlaylist.AddPlaylistItem(lSong, ManagePlaylistServer.MNPLAYLIST_TYPE_REQUESTED.MNPLAYLIST_TYPE_LOCAL, -1);
                lEncoder.AddMediaSourceToEncoderCollection(lItem);

                lEncoder.initialize_streaming_server();
                lEncoder.start_streaming_server();
                // Waits for the item to go on air before stopping.
                FormHarness.PumpUntil(delegate { return lItem.isActive; });
                lEncoder.stop_streaming_server();
                // The playlist server's stop handler runs first; a failure there loses the stop for the rest.
                Assert.True(FormHarness.PumpUntil(delegate { return lStopped; }, 1000));
                Assert.False(lItem.isActive);
            });
        }

        [Fact]
        public void OnlyPeersConnectedOrLaterAreActive()
        {
            // Only peers in the Connected state are returned, in collection order. lAccepted was
            // added first, so once it is Connected it comes first; a new ClientPlus starts in a
            // state that is not counted.
            ClientPlusCollection lPeers = new ClientPlusCollection();
            ClientPlus lAccepted = new ClientPlus(null);
            ClientPlus lConnected = new ClientPlus(null);
            lConnected.State = ClientPlus.ClientState.Connected;
            lPeers.AddElementToCollection(lAccepted);
            lPeers.AddElementToCollection(lConnected);

            Assert.Equal(new[] { lConnected }, lPeers.GetClientPlusActiveFromCollection());
            lAccepted.State = ClientPlus.ClientState.Connected;
            Assert.Equal(new[] { lAccepted, lConnected }, lPeers.GetClientPlusActiveFromCollection());
        }
        #endregion
    }
}
