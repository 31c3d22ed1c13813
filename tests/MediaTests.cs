/*
 * Tests media browsing, download and deletion against a simulator that serves a temporary folder
 * tree. xUnit creates a new instance per test, so the constructor builds a fresh tree of seeded
 * random files and Dispose removes it. The window tests show the Download form and let
 * DialogAnswerer answer its message boxes and save dialog from a timer, recording each message.
 * The other tests call the target's listing, deletion and part-read commands directly and check
 * their answers and the error register.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using HIOKI_PWlink;
using Xunit;
using static PW_Communicator.Tests.TestHelpers;

namespace PW_Communicator.Tests
{
    /// <summary>
    /// The media job: Download lists the instrument's media, downloads files and folders and
    /// deletes them; and the listing and part-read rules it rests on. The simulator serves a
    /// temporary folder: media/USB is the USB memory, the CF card is not inserted.
    /// </summary>
    public class MediaTests : IDisposable
    {
        /// <summary>
        /// A unique folder per instance, so no two tests share files.
        /// </summary>
        private readonly string m_Dir = Path.Combine(Path.GetTempPath(), "MediaTests" + Guid.NewGuid().ToString("N"));
        private readonly string m_Usb;
        private readonly string m_Out;

        public MediaTests()
        {
            m_Usb = Path.Combine(m_Dir, "media", "USB");
            m_Out = Path.Combine(m_Dir, "out");
            Directory.CreateDirectory(Path.Combine(m_Usb, "DATA", "SUB"));
            Directory.CreateDirectory(Path.Combine(m_Usb, "EMPTY"));
            Directory.CreateDirectory(m_Out);
            // Fixed seeds make file contents repeatable, and the sizes here are the ones the
            // listings must report; for example, W0001.BIN is 300000 bytes.
            Random random = new Random(1);
            foreach (KeyValuePair<string, int> f in new Dictionary<string, int>
            {
                { "SET0001.SET", 5 }, { "W0001.BIN", 300000 }, { "DATA/A0001.CSV", 5000 }, { "DATA/SUB/W0002.BIN", 70000 },
            })
            {
                byte[] data = new byte[f.Value];
                random.NextBytes(data);
                // Keys containing '/' go through Path.Combine, so those files land in DATA and
                // DATA/SUB.
                File.WriteAllBytes(Path.Combine(m_Usb, f.Key), data);
            }
        }

        public void Dispose()
        {
            // Deletes the whole tree, including the downloaded copies under out.
            Directory.Delete(m_Dir, true);
        }

        private static TreeNode Node(TreeNodeCollection nodes, string text)
        {
            // Exactly one node must carry the text; Single throws for none or several.
            return nodes.Cast<TreeNode>().Single(n => n.Text == text);
        }

        private static void AssertSameTree(string expected, string actual)
        {
            // Both sides keep a leading separator on their relative names, so the lists compare
            // equal when the trees hold the same paths; each file is then compared byte for byte.
            string[] names = Directory.GetFiles(expected, "*", SearchOption.AllDirectories)
                .Select(p => p.Substring(expected.Length)).OrderBy(p => p).ToArray();
            Assert.Equal(names, Directory.GetFiles(actual, "*", SearchOption.AllDirectories)
                .Select(p => p.Substring(actual.Length)).OrderBy(p => p).ToArray());
            foreach (string name in names)
            {
                Assert.Equal(File.ReadAllBytes(expected + name), File.ReadAllBytes(actual + name));
            }
        }

        /// <summary>
        /// Answers the dialogs Download opens, as a user would: the save dialog gets the next
        /// path of <see cref="SavePaths"/>, a message box is answered Yes or OK and its text kept.
        /// </summary>
        private sealed class DialogAnswerer : IDisposable
        {
            /// <summary>
            /// A Windows Forms timer ticks on the UI thread, including inside a modal dialog's
            /// loop, so it can answer dialogs that block the test's call.
            /// </summary>
            private readonly System.Windows.Forms.Timer m_Timer = new System.Windows.Forms.Timer();

            /// <summary>
            /// Full paths to enter, in the order the save dialogs appear; each is removed only once
            /// its dialog has been found.
            /// </summary>
            public readonly Queue<string> SavePaths = new Queue<string>();
            /// <summary>
            /// Texts of the answered message boxes, in order.
            /// </summary>
            public readonly List<string> Messages = new List<string>();

            public DialogAnswerer(Download main, string saveFolder)
            {
                // The save dialog opens in a folder without images: Mono's dialog can hang when
                // closed while it still makes their thumbnails.
                SaveFileDialog save = (SaveFileDialog)typeof(Download).GetField("saveFileDialog1", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(main);
                save.InitialDirectory = saveFolder;
                m_Timer.Interval = 50;
                m_Timer.Tick += (s, e) =>
                {
                    // Every visible form other than Download is checked on each tick. ToArray
                    // copies the list first, because a click may close forms during the loop.
                    foreach (Form form in Application.OpenForms.Cast<Form>().Where(f => f != main && f.Visible).ToArray())
                    {
                        Button[] buttons = form.Controls.OfType<Button>().ToArray();
                        // A form counts as a message box when it has a private msgbox_text field.
                        FieldInfo text = form.GetType().GetField("msgbox_text", BindingFlags.Instance | BindingFlags.NonPublic);
                        if (text != null)
                        {
                            Messages.Add((string)text.GetValue(form));
                            buttons.First(b => b.Text == "Yes" || b.Text == "OK").PerformClick();
                        }
                        else if (SavePaths.Count > 0)
                        {
                            // The file name box holds the name Download suggests, the saved name here.
                            ComboBox name = form.Controls.OfType<ComboBox>().FirstOrDefault(c => c.Text == Path.GetFileName(SavePaths.Peek()));
                            // A dialog suggesting a different name is left alone until the queue's
                            // next path matches it.
                            if (name != null)
                            {
                                name.Text = SavePaths.Dequeue();
                                buttons.First(b => b.Text == "Save").PerformClick();
                            }
                        }
                    }
                };
                m_Timer.Start();
            }

            public void Dispose()
            {
                m_Timer.Dispose();
            }
        }

        [Fact]
        public void DownloadListsDownloadsAndDeletesTheMediaFiles()
        {
            using (SimulatedInstrument instrument = new SimulatedInstrument("PW3390", null, Path.Combine(m_Dir, "media")))
            using (Download download = new Download(instrument.Target, null))
            using (DialogAnswerer answerer = new DialogAnswerer(download, m_Out))
            {
                // Media download must be enabled for this instrument before the form is used.
                Assert.True(instrument.Target.IsMediaFileDownLoadEnable);
                download.Show();
                Find<Button>(download, "buttonContents").PerformClick();

                // The CF card is not inserted, so only the USB memory is listed; folders come first.
                TreeView tree = Find<TreeView>(download, "treeViewUSB");
                TreeNode usb = tree.Nodes.Cast<TreeNode>().Single();
                Assert.Equal("USB", usb.Text);
                // Folders come first, then files, each group in name order.
                Assert.Equal(new[] { "DATA", "EMPTY", "SET0001.SET", "W0001.BIN" }, usb.Nodes.Cast<TreeNode>().Select(n => n.Text).ToArray());
                usb.Expand();
                Application.DoEvents();
                tree.SelectedNode = Node(usb.Nodes, "W0001.BIN");
                // W0001.BIN, written as 300000 bytes, shows 293 in the size box.
                Assert.Equal("293", Find<TextBox>(download, "textBoxFileSize").Text);

                // A file, then a folder with a subfolder, arrive byte for byte.
                Label count = Find<Label>(download, "labelProgressNum");
                answerer.SavePaths.Enqueue(Path.Combine(m_Out, "W0001.BIN"));
                Find<Button>(download, "buttonDownload").PerformClick();
                // The progress label counts files, so a single file ends at "1 / 1".
                WaitFor(() => count.Text == "1 / 1");
                Assert.Equal(File.ReadAllBytes(Path.Combine(m_Usb, "W0001.BIN")), File.ReadAllBytes(Path.Combine(m_Out, "W0001.BIN")));

                tree.SelectedNode = Node(usb.Nodes, "DATA");
                answerer.SavePaths.Enqueue(Path.Combine(m_Out, "DATA"));
                Find<Button>(download, "buttonDownload").PerformClick();
                // DATA holds A0001.CSV and SUB/W0002.BIN, so the folder download counts 2 files.
                // Each of the two downloads ends with one completion message.
                WaitFor(() => count.Text == "2 / 2");
                Assert.Equal(2, answerer.Messages.Count(m => m == ResourceText("IDS_MediaFileDownloadCompleted")));
                AssertSameTree(Path.Combine(m_Usb, "DATA"), Path.Combine(m_Out, "DATA"));

                // A folder is deleted with what is in it, then a file; both leave the tree. Close
                // (and Delete with it) can't be clicked between the subfolder's delete and the folder's.
                Button close = Find<Button>(download, "buttonClose");
                // The handler records whether Close became enabled at the moment SUB was already
                // gone but DATA still existed.
                string data = Path.Combine(m_Usb, "DATA");
                bool closableMidDelete = false;
                close.EnabledChanged += (s, e) => closableMidDelete |= close.Enabled && !Directory.Exists(Path.Combine(data, "SUB")) && Directory.Exists(data);
                Find<Button>(download, "buttonDelete").PerformClick();
                // The folder delete has finished by the time PerformClick returns, so no wait is
                // needed here; the file delete below is awaited instead.
                Assert.False(closableMidDelete);
                Assert.False(Directory.Exists(data));
                Assert.DoesNotContain("DATA", usb.Nodes.Cast<TreeNode>().Select(n => n.Text));
                tree.SelectedNode = Node(usb.Nodes, "SET0001.SET");
                Find<Button>(download, "buttonDelete").PerformClick();
                WaitFor(() => !usb.Nodes.Cast<TreeNode>().Any(n => n.Text == "SET0001.SET"));
                Assert.False(File.Exists(Path.Combine(m_Usb, "SET0001.SET")));
                // Each delete asked for confirmation once, making two messages in all.
                Assert.Equal(2, answerer.Messages.Count(m => m == ResourceText("IDS_ConfirmDeleteFile")));
                download.Close();
            }
        }
        [Fact]
        public void CancelStopsALargeDownload()
        {
            // 16 MiB keeps the download running long enough for cancel to be clicked once progress
            // shows.
            byte[] big = new byte[16 * 1024 * 1024];
            new Random(2).NextBytes(big);
            File.WriteAllBytes(Path.Combine(m_Usb, "BIG.BIN"), big);
            using (SimulatedInstrument instrument = new SimulatedInstrument("PW3390", null, Path.Combine(m_Dir, "media")))
            using (Download download = new Download(instrument.Target, null))
            using (DialogAnswerer answerer = new DialogAnswerer(download, m_Out))
            {
                download.Show();
                Find<Button>(download, "buttonContents").PerformClick();
                TreeView tree = Find<TreeView>(download, "treeViewUSB");
                tree.Nodes[0].Expand();
                Application.DoEvents();
                tree.SelectedNode = Node(tree.Nodes[0].Nodes, "BIG.BIN");
                answerer.SavePaths.Enqueue(Path.Combine(m_Out, "BIG.BIN"));
                Find<Button>(download, "buttonDownload").PerformClick();
                WaitFor(() => Find<ProgressBar>(download, "progressBarDownload").Value > 0);
                Find<Button>(download, "buttonCancel").PerformClick();
                WaitFor(() => answerer.Messages.Contains(ResourceText("IDS_MediaFileDownloadCancelled")));
                // The copy is partial, at least one byte and less than the whole file, and no
                // completion was reported.
                Assert.InRange(new FileInfo(Path.Combine(m_Out, "BIG.BIN")).Length, 1, big.Length - 1);
                Assert.DoesNotContain(ResourceText("IDS_MediaFileDownloadCompleted"), answerer.Messages);
                download.Close();
            }
        }

        [Fact]
        public void MediaTakenOutShowTheirMessageAtTheNextContents()
        {
            using (SimulatedInstrument instrument = new SimulatedInstrument("PW3390", null, Path.Combine(m_Dir, "media")))
            using (Download download = new Download(instrument.Target, null))
            using (DialogAnswerer answerer = new DialogAnswerer(download, m_Out))
            {
                download.Show();
                Find<Button>(download, "buttonContents").PerformClick();
                TreeView tree = Find<TreeView>(download, "treeViewUSB");
                tree.Nodes[0].Expand();
                Application.DoEvents();
                // Selecting an empty folder raises no message.
                tree.SelectedNode = Node(tree.Nodes[0].Nodes, "EMPTY");
                Assert.Empty(answerer.Messages);

                // Moving the USB folder away removes the medium while the form stays open.
                Directory.Move(m_Usb, m_Usb + ".OUT");
                Find<Button>(download, "buttonContents").PerformClick();
                // The next Contents finds neither medium and shows one message naming both. The
                // tree then empties and download is disabled.
                Assert.Equal(new[] { string.Format(ResourceText("IDS_MediaNotFound"), "USB,CF") }, answerer.Messages);
                Assert.Empty(tree.Nodes);
                Assert.False(Find<Button>(download, "buttonDownload").Enabled);
                download.Close();
            }
        }

        [Fact]
        public void ListingsAnswerNamesAndSizesOrNothingAndStayInsideTheMedia()
        {
            using (SimulatedInstrument instrument = new SimulatedInstrument("PW3390", null, Path.Combine(m_Dir, "media")))
            {
                CCommTarget target = instrument.Target;
                // Listing arguments for a folder, with an empty file name.
                Func<string, CCommTarget.ExecQueryEvenArgs> folder = path => new CCommTarget.ExecQueryEvenArgs(path, string.Empty);
                // Folder names come comma-joined. An empty folder gives an empty string for both
                // its folders and its files.
                Assert.Equal("DATA,EMPTY", target.CmdExecQueryFolderName("USB", folder("")));
                Assert.Equal("", target.CmdExecQueryFolderName("USB", folder("EMPTY")));
                Assert.Equal("", target.CmdExecQueryFileName("USB", folder("EMPTY")));
                // Files come as comma-joined name and size pairs: SET0001.SET of 5 bytes, then
                // W0001.BIN of 300000.
                Assert.Equal("SET0001.SET,5,W0001.BIN,300000", target.CmdExecQueryFileName("USB", folder("")));
                // The download window joins folders with "\\" and, through Path, with '/'.
                Assert.Equal("W0002.BIN,70000", target.CmdExecQueryFileName("USB", folder("DATA\\SUB")));
                // The size query takes the folder and the file name separately.
                Assert.Equal("70000", target.CmdExecQueryFileSize("USB", new CCommTarget.ExecQueryEvenArgs("DATA/SUB", "W0002.BIN")));
                Assert.True(target.IsMediaExist("USB"));
                Assert.False(target.IsMediaExist("CF"));

                // Nothing outside the served folder is listed or deleted; the instrument reports an
                // execution error instead.
                target.CmdExecSESR();
                // The register was read just before, so the 16 read next comes from this listing
                // outside the media alone.
                Assert.Equal("", target.CmdExecQueryFileName("USB", folder("..\\..")));
                Assert.Equal("16", target.CmdExecSESR());
                // Deleting USB from its parent folder is refused with 0, and the folder stays.
                Assert.Equal("0", target.CmdExecQueryFileDelete("USB", new CCommTarget.ExecQueryEvenArgs("..", "USB")));
                Assert.Equal("16", target.CmdExecSESR());
                Assert.True(Directory.Exists(m_Usb));

                // A folder is deleted only when empty, and the top of a medium not at all.
                Assert.Equal("0", target.CmdExecQueryFileDelete("USB", folder("DATA")));
                // DATA still holds files, so its delete is refused with 16. EMPTY is then deleted
                // with 1 and leaves 0 in the register.
                Assert.Equal("16", target.CmdExecSESR());
                Assert.Equal("1", target.CmdExecQueryFileDelete("USB", folder("EMPTY")));
                Assert.Equal("0", target.CmdExecSESR());
                // The top of a medium, an empty folder path with a backslash name, is never open
                // to deletion.
                Assert.False(target.IsFolderDeletePermission("", "\\"));
            }
        }

        [Fact]
        public void FilePartsFollowOneAnotherAndAFailedPartSaysWhy()
        {
            using (SimulatedInstrument instrument = new SimulatedInstrument("PW3390", null, Path.Combine(m_Dir, "media")))
            {
                CCommTarget target = instrument.Target;
                byte[] big = new byte[2500000];
                new Random(3).NextBytes(big);
                File.WriteAllBytes(Path.Combine(m_Usb, "DATA", "SUB", "BIG.BIN"), big);
                string copy = Path.Combine(m_Out, "BIG.BIN");
                List<int> parts = new List<int>();
                using (FileStream fs = new FileStream(copy, FileMode.Create, FileAccess.Write))
                {
                    // Each part starts where the previous parts end; the loop stops once their sum
                    // reaches the file size.
                    while (parts.Sum() < big.Length)
                    {
                        int n = target.DownloadFilePart(fs, parts.Sum(), big.Length, "BIG.BIN", "DATA\\SUB", "USB");
                        Assert.True(n > 0);
                        parts.Add(n);
                    }
                }
                // A part is what the interface carries in about a second: 1000 KB over LAN.
                Assert.Equal(new[] { 1024000, 1024000, 452000 }, parts);
                // The three parts add up to 1024000 + 1024000 + 452000 = 2500000 bytes. The copy
                // must match byte for byte and leave no error message.
                Assert.Equal(big, File.ReadAllBytes(copy));
                Assert.Equal(string.Empty, target.m_DownloadFilePart_ErrorMsg);

                // A part the instrument cannot send fails with a message; the next command works.
                using (FileStream fs = new FileStream(Path.Combine(m_Out, "X.BIN"), FileMode.Create, FileAccess.Write))
                {
                    // DATA has no X.BIN, so the call returns a negative count, writes nothing and
                    // names the file in its message.
                    Assert.True(target.DownloadFilePart(fs, 0, 100, "X.BIN", "DATA", "USB") < 0);
                    Assert.Equal(0, fs.Length);
                }
                Assert.Contains("X.BIN", target.m_DownloadFilePart_ErrorMsg);
                // The next command still answers normally: 5000 for A0001.CSV.
                Assert.Equal("5000", target.CmdExecQueryFileSize("USB", new CCommTarget.ExecQueryEvenArgs("DATA", "A0001.CSV")));
            }
        }
    }
}
