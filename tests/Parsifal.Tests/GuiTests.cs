/*
 * Drives Form1 through FormHarness to check the playlist list: dropping files and dragging rows
 * through its OnDragDrop, the on-air button, the Delete key, the URL copy button and the credits
 * panel. It then checks the list's drop index, the credits panel's drawing and fades, and
 * reordering directly. Rows, the player's playlist and the encoder's source groups are read side
 * by side, since each row maps through ManagePlaylistServer to a playlist item, and from there to
 * an encoder group by name. Handlers are called by name through reflection, and the message loop
 * is pumped afterwards so that timers and posted work run before the assertions.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Parsifal.GUI;
using WMEncoderLib;
using Xunit;

namespace Parsifal.Tests
{
    /// <summary>
    /// Dropping and dragging rows, the on-air button, the delete key, copying the URL and the credits
    /// through Form1, and the drop index and reorder rules of the playlist list.
    /// </summary>
    public class GuiTests
    {
        #region Helpers
        private static dxListboxEx Rows(Form1 aForm) { return FormHarness.Field<dxListboxEx>(aForm, "dxListboxEx1"); }

        /// <summary>
        /// An index past the end of Items throws here.
        /// </summary>
        private static dxListBoxItem Row(Form1 aForm, int aRow) { return (dxListBoxItem)Rows(aForm).Items[aRow]; }

        private static string Titles(Form1 aForm)
        {
            List<string> lTitles = new List<string>();
            foreach (dxListBoxItem lRow in Rows(aForm).Items) lTitles.Add(lRow.FirstText);
            // Joins each row's FirstText with commas, giving the form the order assertions
            // compare, such as A,C,B.
            return string.Join(",", lTitles);
        }

        private static IWMEncSourceGroupCollection Groups(Form1 aForm)
        {
            // The collection is fetched again on every call, so the tests always see the groups as
            // they are after deletes.
            return FormHarness.Field<ManageEncoder>(aForm, "iManageEncoder").Encoder.SourceGroupCollection;
        }

        /// <summary>
        /// The encoder group of the row's playlist item.
        /// </summary>
        private static IWMEncSourceGroup Group(Form1 aForm, int aRow)
        {
            // Maps the row to its playlist item through the row's Index, then uses the item's
            // GroupName.
            string lName = FormHarness.Field<ManagePlaylistServer>(aForm, "iManagePlaylistServer").GetPlaylistItem(Row(aForm, aRow).Index).GroupName;
            for (int i = 0; i < Groups(aForm).Count; i++)
            {
                if (Groups(aForm).Item(i).Name == lName) return Groups(aForm).Item(i);
            }
            // No group has that name; callers using Assert.Same or reading a field then fail
            // there.
            return null;
        }

        /// <summary>
        /// Songs tagged with the titles A, B, C...
        /// </summary>
        private static string[] Songs(params string[] aTitles)
        {
            // Each title gets its own file, such as gui-A.mp3, tagged with artist Artist and that
            // title.
            return Array.ConvertAll(aTitles, aTitle => MediaFiles.Mp3("gui-" + aTitle + ".mp3", 5, "Artist", aTitle));
        }

        /// <summary>
        /// Drops aData in the upper part of row aRow (-1: below the last row), as Windows Forms
        /// hands a drop on (screen coordinates).
        /// </summary>
        private static void Drop(Form1 aForm, IDataObject aData, int aRow)
        {
            dxListboxEx lList = Rows(aForm);
            // List coordinates: 5 px down into an empty list; 5 px below the last row for -1;
            // otherwise 3 px under the top of row aRow, which falls in its upper part. They are
            // turned into screen coordinates because the drop event carries those.
            Point lAt = lList.PointToScreen(new Point(40, lList.Items.Count == 0 ? 5 :
                aRow == -1 ? lList.GetItemRectangle(lList.Items.Count - 1).Bottom + 5 : lList.GetItemRectangle(aRow).Top + 3));
            // Key state 0, allowed effects All, effect Copy; the 50 ms of pumping lets work posted
            // by the drop run.
            FormHarness.Call(lList, "OnDragDrop", new DragEventArgs(aData, 0, lAt.X, lAt.Y, DragDropEffects.All, DragDropEffects.Copy));
            FormHarness.Pump(50);
        }

        private static void DropFiles(Form1 aForm, int aRow, params string[] aFiles)
        {
            // The paths are carried as a string array under the FileDrop format.
            Drop(aForm, new DataObject(DataFormats.FileDrop, aFiles), aRow);
        }

        private static void DragRow(Form1 aForm, int aFrom, int aInFrontOf)
        {
            // The dragged row itself is the data, dropped in front of row aInFrontOf, or below the
            // last row for -1.
            Drop(aForm, new DataObject(Row(aForm, aFrom)), aInFrontOf);
        }

        /// <summary>
        /// A left-button press or click (aMethod) in the middle of aRect.
        /// </summary>
        private static void Press(Control aControl, string aMethod, Rectangle aRect)
        {
            // Mouse events carry client coordinates, so the centre of aRect is used as it is.
            FormHarness.Call(aControl, aMethod, new MouseEventArgs(MouseButtons.Left, 1, aRect.X + aRect.Width / 2, aRect.Y + aRect.Height / 2, 0));
        }

        private static void StartBroad(Form1 aForm)
        {
            FormHarness.Click(aForm, "glassButton1_Click_1");
            // Row 0 scrolling is the sign these tests take for a row on air.
            Assert.True(FormHarness.PumpUntil(delegate { return Row(aForm, 0).IsInScrolling; }));
        }
        #endregion

        #region Through Form1
        [Fact]
        public void DroppedMp3IsInsertedWhereItLandsAndTxtIsLoggedAndSkipped()
        {
            string[] lSongs = Songs("A", "B", "C");
            string lText = Path.Combine(MediaFiles.Folder(), "note.txt");
            File.WriteAllText(lText, "x");
            FormHarness.OnForm("SOUNDCARD", delegate (Form1 aForm)
            {
                // A and B go to the end. C and note.txt then land on row 1, so C comes before B
                // and the text file is refused.
                DropFiles(aForm, -1, lSongs[0], lSongs[1]);
                // The log length is taken before the second drop, so only messages from that drop
                // are searched.
                int lLog = FormHarness.LogText().Length;
                DropFiles(aForm, 1, lSongs[2], lText);

                Assert.Equal("A,C,B", Titles(aForm));
                WMPLib.IWMPPlaylist lPlayer = FormHarness.Field<AxWMPLib.AxWindowsMediaPlayer>(aForm, "axWindowsMediaPlayer1").currentPlaylist;
                // The player must also hold C at index 1, matched by its source path.
                Assert.Equal(lSongs[2], lPlayer[1].sourceURL);
                Assert.Contains("Estensione .txt del file non supportata.", FormHarness.LogText().Substring(lLog));
            });
        }

        [Fact]
        public void OnAirButtonOfRow3PutsRow3OnAir()
        {
            string[] lSongs = Songs("A", "B", "C");
            FormHarness.OnFormWithHub("FILESOURCE", delegate (Form1 aForm)
            {
                DropFiles(aForm, -1, lSongs);
                StartBroad(aForm);

                // A press at the centre of row 2's on-air button. The row must then scroll and be
                // selected, and its encoder group must be the very object that is active.
                Press(Rows(aForm), "OnMouseDown", Rows(aForm).GetOnAirButtonRect(2));
                Assert.True(FormHarness.PumpUntil(delegate { return Row(aForm, 2).IsInScrolling; }));
                Assert.Equal(2, Rows(aForm).SelectedIndex);
                Assert.Same(Group(aForm, 2), Groups(aForm).Active);
            });
        }

        [Fact]
        public void DraggedRowMovesAndTheRolloverChainFollows()
        {
            string[] lSongs = Songs("A", "B", "C");
            FormHarness.OnForm("FILESOURCE", delegate (Form1 aForm)
            {
                DropFiles(aForm, -1, lSongs);

                // Row 0 (A) is dropped in front of row 2 (C), so it ends between B and C.
                DragRow(aForm, 0, 2);

                Assert.Equal("B,A,C", Titles(aForm));
                for (int i = 0; i < 3; i++)
                {
                    // Each group's private mRolloverGroupName must name the next row's group, with
                    // the last row wrapping round; for i 2 that is row 0's group.
                    Assert.Equal(Group(aForm, (i + 1) % 3).Name, FormHarness.Field<string>(Group(aForm, i), "mRolloverGroupName"));
                }
            });
        }

        [Fact]
        public void DeleteKeyRemovesARowNotOnAirWithItsSourceAndLeavesTheOnAirRow()
        {
            string[] lSongs = Songs("A", "B", "C");
            FormHarness.OnFormWithHub("FILESOURCE", delegate (Form1 aForm)
            {
                DropFiles(aForm, -1, lSongs);
                StartBroad(aForm);
                // The name is kept now, because the row and its group are gone after the delete.
                string lGroupB = Group(aForm, 1).Name;

                Rows(aForm).SelectedIndex = 1;
                // Row 1 is not on air, so Delete removes both its row and its encoder group.
                FormHarness.Call(Rows(aForm), "OnKeyDown", new KeyEventArgs(Keys.Delete));
                Assert.Equal("A,C", Titles(aForm));
                Assert.Equal(2, Groups(aForm).Count);
                Assert.DoesNotContain(lGroupB, new[] { Groups(aForm).Item(0).Name, Groups(aForm).Item(1).Name });

                Rows(aForm).SelectedIndex = 0;
                // Row 0 is on air, so Delete leaves the rows and groups unchanged.
                FormHarness.Call(Rows(aForm), "OnKeyDown", new KeyEventArgs(Keys.Delete));
                Assert.Equal("A,C", Titles(aForm));
                Assert.Equal(2, Groups(aForm).Count);

                // Stopped, every row goes, the last one with no error.
                FormHarness.Click(aForm, "glassButton1_Click_1");
                // Waits until row 0 stops scrolling, that is, until the broadcast has stopped.
                Assert.True(FormHarness.PumpUntil(delegate { return !Row(aForm, 0).IsInScrolling; }));
                int lLog = FormHarness.LogText().Length;
                for (int i = 0; i < 2; i++)
                {
                    // Row 0 is selected each time, so the second pass deletes the last remaining
                    // row.
                    Rows(aForm).SelectedIndex = 0;
                    FormHarness.Call(Rows(aForm), "OnKeyDown", new KeyEventArgs(Keys.Delete));
                }
                Assert.Empty(Rows(aForm).Items);
                Assert.Equal(0, Groups(aForm).Count);
                // The log lines written during these deletes must not contain Errore gestito.
                Assert.DoesNotContain("Errore gestito", FormHarness.LogText().Substring(lLog));
            });
        }

        [Fact]
        public void CopyButtonPutsTheUrlOnTheClipboardAndNothingWhenEmpty()
        {
            FormHarness.OnFormWithHub("FILESOURCE", delegate (Form1 aForm)
            {
                CyroZa.dxControlEx lLabel = FormHarness.Field<CyroZa.dxControlEx>(aForm, "labelUrlServer");
                // After this click and the start of the broadcast, the label must hold an http
                // address.
                FormHarness.Click(aForm, "button4_Click_1");
                StartBroad(aForm);
                Assert.StartsWith("http://", lLabel.Text);

                // The clipboard is primed with known text, so a click that copies nothing can be
                // seen.
                Clipboard.SetText("before");
                Press(lLabel, "OnMouseClick", lLabel.CopyButtonRect);
                Assert.Equal(lLabel.Text, Clipboard.GetText());

                FormHarness.Click(aForm, "glassButton1_Click_1");
                // Once stopped, the label empties; a copy click must then leave the primed text in
                // place.
                Assert.True(FormHarness.PumpUntil(delegate { return lLabel.Text == ""; }));
                Clipboard.SetText("before");
                Press(lLabel, "OnMouseClick", lLabel.CopyButtonRect);
                Assert.Equal("before", Clipboard.GetText());
                // pictureBox2_Click must not copy anything while the label is empty either.
                FormHarness.Click(aForm, "pictureBox2_Click");
                Assert.Equal("before", Clipboard.GetText());
            });
        }

        [Fact]
        public void CreditsFadeInOverTheListAndChiudiFadesThemOut()
        {
            FormHarness.OnForm("SOUNDCARD", delegate (Form1 aForm)
            {
                CyroZa.dxPanel lPanel = FormHarness.Field<CyroZa.dxPanel>(aForm, "dxPanel1");
                Label lCredit = FormHarness.Field<Label>(aForm, "lblCrd1");

                // The panel shows at once, but its label appears only after pumping, once the
                // fade-in has run.
                FormHarness.Click(aForm, "button6_Click_2");
                Assert.True(lPanel.Visible);
                Assert.False(lCredit.Visible);
                Assert.True(FormHarness.PumpUntil(delegate { return lCredit.Visible; }));
                // The panel must cover exactly the list's bounds.
                Assert.Equal(new Rectangle(Rows(aForm).Location, Rows(aForm).Size), lPanel.Bounds);

                // The label hides at once; the panel hides only once its fade-out ends.
                FormHarness.Click(aForm, "button8_Click");
                Assert.False(lCredit.Visible);
                Assert.True(FormHarness.PumpUntil(delegate { return !lPanel.Visible; }));
            });
        }
        #endregion

        #region Rules of the credits panel
        /// <summary>
        /// A line whose size tag has no colour tag, and a text whose size tag is never closed (shown
        /// whole), are drawn in the panel's ForeColor.
        /// </summary>
        [Fact]
        public void CreditsTextWithoutAColourTagOrWithAnOpenSizeTagIsDrawnInForeColor()
        {
            FormHarness.OnForm("SOUNDCARD", delegate (Form1 aForm)
            {
                CyroZa.dxPanel lPanel = FormHarness.Field<CyroZa.dxPanel>(aForm, "dxPanel1");
                FormHarness.Click(aForm, "button6_Click_2");
                // The panel is opened and its fade-in waited out before anything is drawn.
                Assert.True(FormHarness.PumpUntil(delegate { return FormHarness.Field<Label>(aForm, "lblCrd1").Visible; }));
                // A blue ForeColor makes text drawn in it detectable among the painted pixels.
                lPanel.ForeColor = Color.Blue;
                foreach (string lText in new[] { "Uno<h20><c:Red>Due<h20>", "Uno<h20" })
                {
                    lPanel.Text = lText;
                    lPanel.ParseText();
                    Bitmap lPainted = FormHarness.Paint(lPanel);
                    bool lBlue = false;
                    // Any pixel with blue above 200 and red below 100 counts; red text and the
                    // white background do not.
                    for (int x = 0; x < lPainted.Width; x++)
                        for (int y = 0; y < lPainted.Height; y++)
                            lBlue |= lPainted.GetPixel(x, y).B > 200 && lPainted.GetPixel(x, y).R < 100;
                    // lText is the message, naming the text that failed.
                    Assert.True(lBlue, lText);
                }
            });
        }

        /// <summary>
        /// An opacity that is no multiple of the fade step (255) is reached, not passed, on the way
        /// in and on the way out.
        /// </summary>
        [Fact]
        public void CreditsWithBackGroundOpacity255FadeInAndOut()
        {
            FormHarness.OnForm("SOUNDCARD", delegate (Form1 aForm)
            {
                CyroZa.dxPanel lPanel = FormHarness.Field<CyroZa.dxPanel>(aForm, "dxPanel1");
                Label lCredit = FormHarness.Field<Label>(aForm, "lblCrd1");
                // Set before opening, so both the fade-in and the fade-out run toward this value.
                lPanel.BackGroundOpacity = 255;

                FormHarness.Click(aForm, "button6_Click_2");
                Assert.True(FormHarness.PumpUntil(delegate { return lCredit.Visible; }));
                // Paint runs OnPaint at the opacity reached; the test passes if neither paint
                // throws and both fades end.
                FormHarness.Paint(lPanel);
                FormHarness.Click(aForm, "button8_Click");
                Assert.True(FormHarness.PumpUntil(delegate { return !lPanel.Visible; }));
                FormHarness.Paint(lPanel);
            });
        }

        /// <summary>
        /// A resize during the fade-in does not leave a second timer running: the fade ends once.
        /// </summary>
        [Fact]
        public void CreditsResizedWhileFadingInEndTheirFadeOnce()
        {
            FormHarness.OnForm("SOUNDCARD", delegate (Form1 aForm)
            {
                CyroZa.dxPanel lPanel = FormHarness.Field<CyroZa.dxPanel>(aForm, "dxPanel1");
                int lEnded = 0;
                lPanel._OnEndOpenAnimation += delegate { lEnded++; };

                FormHarness.Click(aForm, "button6_Click_2");
                // Resized by one pixel right after opening, while the fade-in is running.
                lPanel.Size = new Size(lPanel.Width, lPanel.Height - 1);
                Assert.True(FormHarness.PumpUntil(delegate { return lEnded > 0; }));
                // A further 300 ms gives a second timer time to end a second fade, which would
                // push the count to 2.
                FormHarness.Pump(300);
                Assert.Equal(1, lEnded);
            });
        }
        #endregion

        #region Rules of the playlist list
        [Fact]
        public void DropLandsBeforeTheRowUnderItsUpperHalfAndAfterTheLastRowIsMinusOne()
        {
            FormHarness.OnForm("SOUNDCARD", delegate (Form1 aForm)
            {
                dxListboxEx lList = Rows(aForm);
                // The row height is used to aim at the upper and lower halves of rows.
                int lH = lList.ItemHeight;
                Func<int, int> lAt = delegate (int aY) { return lList.DropIndexFromPoint(new Point(40, aY)); };
                // An empty list gives -1 anywhere.
                Assert.Equal(-1, lAt(5));
                for (int i = 0; i < 3; i++) lList.Items.Add(new dxListBoxItem("t", "a", "n", "0", ref lList));
                // y 2 is in row 0's upper half, giving 0. lH-2 is in row 0's lower half, so after
                // it, giving 1. lH+2 is in row 1's upper half, giving 1. 3lH-2 is in the last
                // row's lower half, past the end, giving -1; so is any point below all rows.
                Assert.Equal(new[] { 0, 1, 1, -1, -1 }, new[] { lAt(2), lAt(lH - 2), lAt(lH + 2), lAt(3 * lH - 2), lAt(3 * lH + 20) });

                // Scrolled: the first row shown is TopIndex.
                for (int i = 0; i < 20; i++) lList.Items.Add(new dxListBoxItem("t", "a", "n", "0", ref lList));
                lList.TopIndex = 5;
                // With TopIndex 5, y 2 is in row 5's upper half, giving 5. 2lH-2 is in the lower
                // half of row 6, the second row shown, giving 7.
                Assert.Equal(new[] { 5, 7 }, new[] { lAt(2), lAt(2 * lH - 2) });
            });
        }

        /// <summary>
        /// The player moves the dragged song to the place of the row handed on as "in front", so
        /// its order must follow the list's after every kind of move; the selection (the row on
        /// air, from which "Next" goes on) stays on its row.
        /// </summary>
        [Fact]
        public void MovesDownUpAndToTheEndKeepThePlayerInTheListOrderAndTheSelectionOnItsRow()
        {
            string[] lSongs = Songs("A", "B", "C", "D");
            FormHarness.OnForm("SOUNDCARD", delegate (Form1 aForm)
            {
                DropFiles(aForm, -1, lSongs);
                WMPLib.IWMPPlaylist lPlayer = FormHarness.Field<AxWMPLib.AxWindowsMediaPlayer>(aForm, "axWindowsMediaPlayer1").currentPlaylist;
                Func<string> lPlayerOrder = delegate
                {
                    string[] lTitles = new string[lPlayer.count];
                    // The first four characters of each player name are dropped, so the names can
                    // be compared with the row titles.
                    for (int i = 0; i < lPlayer.count; i++) lTitles[i] = lPlayer[i].name.Substring(4);
                    return string.Join(",", lTitles);
                };
                // Row 2 (C) is selected here and must stay selected through every move.
                Rows(aForm).SelectedIndex = 2;

                // Pairs of from and in-front-of: 0 before 2 gives B,A,C,D; 3 (D) before 1 (A)
                // gives B,D,A,C; 0 (B) to the end gives D,A,C,B.
                int[][] lMoves = { new[] { 0, 2 }, new[] { 3, 1 }, new[] { 0, -1 } };
                string[] lOrders = { "B,A,C,D", "B,D,A,C", "D,A,C,B" };
                for (int i = 0; i < lMoves.Length; i++)
                {
                    DragRow(aForm, lMoves[i][0], lMoves[i][1]);
                    Assert.Equal(lOrders[i], Titles(aForm));
                    // The player must match the list after each move, not only after the last one.
                    Assert.Equal(lOrders[i], lPlayerOrder());
                    Assert.Equal("C", ((dxListBoxItem)Rows(aForm).SelectedItem).FirstText);
                }
            });
        }
        #endregion
    }
}
