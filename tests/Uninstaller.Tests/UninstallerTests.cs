/*
 * Drives the uninstaller end to end on a sample install. The constructor builds two forms with
 * three versions, a department setting, policy lines and shortcuts. Each test then starts the
 * program through Run, acts on the tree and the Uninstall button, and checks what is left on disk,
 * in the policy file, in the department setting and in the registry. AssertCleanedUp holds the
 * full-cleanup checks that three tests share.
 */
namespace Uninstaller.Tests
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Threading;
    using System.Windows.Forms;
    using Microsoft.Win32;
    using Xunit;

    /// <summary>
    /// Each test lays out C:\BRADENO iFile in a temp working folder and runs the program's entry
    /// point on it. The working folder is the process's, so these tests run one at a time.
    /// </summary>
    [Collection("Working folder")]
    public class UninstallerTests : IDisposable
    {
        /// <summary>
        /// The program's Add/Remove Programs entry, created in setup and expected to be gone only
        /// after a full cleanup.
        /// </summary>
        private const string UninstallKey = @"SOFTWARE\Microsoft\Windows\CurrentVersion\Uninstall\BRADENO iFile";
        /// <summary>
        /// A fresh random folder under temp for each test instance, so every test starts from an
        /// empty layout.
        /// </summary>
        private readonly string work = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
        private readonly string root;
        private readonly string desktop;

        public UninstallerTests()
        {
            this.root = Path.Combine(this.work, "C:", "BRADENO iFile");
            this.desktop = Path.Combine(this.work, "C:", "Documents and Settings", "All Users", "Desktop");
            // Shared folders that sit beside the form folders. The first test's tree lists none of
            // them, and a single-version uninstall must leave Common Files in place.
            foreach (var shared in new[] { "Common Files", "ValidatorTaxonomy", "XBRLValidator", "iFileTmpLocks" })
            {
                Directory.CreateDirectory(Path.Combine(this.root, shared));
            }
            // The program reads FormVersions.txt and SecurityPolicy.txt by relative path, so both
            // are written into and read from this folder.
            Directory.SetCurrentDirectory(this.work);
            // Set before Main runs, because TakeLock builds its lock folder path from rootDir.
            Form1.rootDir = this.root;
            this.Departments("D1,D2,D3");
            // D3 maps to a form named Gone that has no folder, which lets tests see a department
            // dropped once none of its forms is installed.
            File.WriteAllText("FormVersions.txt", "D1,Form-A 1\nD2,FormB\nD3,Gone\n");
            // One line for each installed version. For example, uninstalling Form-A 1 version
            // 2.1.0 is expected to remove codisiFileFormFormA1Version2.1 and nothing else.
            File.WriteAllLines("SecurityPolicy.txt", new[] { "codisiFileFormFormA1Version2.1", "codisiFileFormFormA1Version3.0", "codisiFileFormFormBVersion1.0" });
            this.Version("Form-A 1", "2.1.0");
            this.Version("Form-A 1", "3.0.0");
            this.Version("FormB", "1.0.0");
            // What the full cleanup removes besides rootDir: the Programs menu folder is
            // relative to the working folder here, where Mono has no Programs folder.
            Registry.LocalMachine.CreateSubKey(UninstallKey).Close();
            // Two shortcuts, so AssertCleanedUp can check that only the program's own shortcut is
            // removed.
            Directory.CreateDirectory(this.desktop);
            File.WriteAllText(Path.Combine(this.desktop, "BRADENO iFile.lnk"), "");
            File.WriteAllText(Path.Combine(this.desktop, "Other.lnk"), "");
            Directory.CreateDirectory(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Programs), "BRADENO iFile"));
        }

        public void Dispose()
        {
            // Leaves the working folder first, so it is not the current directory while it is
            // being deleted.
            Directory.SetCurrentDirectory(Path.GetTempPath());
            Directory.Delete(this.work, true);
        }

        [Fact]
        public void OpeningListsFormsAndVersionsAndHoldsTheLock()
        {
            var nodes = new List<string>();
            string[] locks = null;
            this.Run((tree, uninstall) =>
            {
                // FullPath joins node texts with backslashes, and All yields each node before its
                // children, which gives the order asserted below.
                nodes = All(tree.Nodes).Select(n => n.FullPath).ToList();
                // Read while the window is open, which is when the program holds its lock file.
                locks = Directory.GetFiles(Path.Combine(this.root, "iFileTmpLocks"));
                tree.FindForm().Close();
            });

            Assert.Equal(new[] { "BRADENO iFile", @"BRADENO iFile\Form-A 1", @"BRADENO iFile\Form-A 1\2.1.0", @"BRADENO iFile\Form-A 1\3.0.0", @"BRADENO iFile\FormB", @"BRADENO iFile\FormB\1.0.0" }, nodes);
            Assert.Single(locks);
            // Once Main returns, ReleaseLock closes the stream and DeleteOnClose removes the file.
            Assert.Empty(Directory.GetFiles(Path.Combine(this.root, "iFileTmpLocks")));
        }

        [Fact]
        public void NothingLeftToUninstallCleansUpAndCloses()
        {
            // With both form folders gone only the shared folders remain, so opening and closing
            // the window must be enough to trigger the full cleanup.
            Directory.Delete(Path.Combine(this.root, "Form-A 1"), true);
            Directory.Delete(Path.Combine(this.root, "FormB"), true);

            this.Run((tree, uninstall) => tree.FindForm().Close());

            this.AssertCleanedUp();
        }

        [Fact]
        public void CheckingANodeChecksAndUnchecksItsBranch()
        {
            bool allChecked = false, formUnchecked = false;
            this.Run((tree, uninstall) =>
            {
                // Checking the root is expected to check every node beneath it.
                tree.Nodes[0].Checked = true;
                allChecked = All(tree.Nodes).All(n => n.Checked);
                var form = tree.Nodes[0].Nodes[0];
                form.Checked = false;
                // Unchecking Form-A 1 must clear its versions while FormB's version stays checked.
                formUnchecked = All(form.Nodes).All(n => !n.Checked) && tree.Nodes[0].Nodes[1].Nodes[0].Checked;
                tree.FindForm().Close();
            });

            Assert.True(allChecked);
            Assert.True(formUnchecked);
            // Closing the window without pressing Uninstall must remove nothing.
            Assert.True(Directory.Exists(Path.Combine(this.root, "FormB", "1.0.0")));
        }

        [Fact]
        public void OneVersionRemovesItsPolicyFolderAndDepartmentsWithNoFormLeft()
        {
            this.Run((tree, uninstall) =>
            {
                // One version of a form that has two installed versions is expected to report
                // singleselect.
                Find(tree, "Form-A 1", "2.1.0").Checked = true;
                uninstall.PerformClick();
            });

            Assert.Equal(Form1.UninstallResult.singleselect, Form1.ReturnStatus.selectedReturn);
            Assert.Equal(new[] { "codisiFileFormFormA1Version3.0", "codisiFileFormFormBVersion1.0" }, File.ReadAllLines("SecurityPolicy.txt"));
            Assert.False(Directory.Exists(Path.Combine(this.root, "Form-A 1", "2.1.0")));
            Assert.True(Directory.Exists(Path.Combine(this.root, "Form-A 1", "3.0.0")));
            // D3 is dropped because its only form, Gone, has no folder. D1 and D2 still have
            // installed forms.
            Assert.Equal("D1,D2", this.Departments());
            // Only the last line is checked, because the log in the shared temp folder keeps
            // growing across runs.
            Assert.Contains("Form: Form-A 1 Version: 2.1.0", File.ReadAllLines(Path.Combine(Path.GetTempPath(), "UnInstallationLog.txt")).Last());
            Assert.True(Directory.Exists(Path.Combine(this.root, "Common Files")));
        }

        [Fact]
        public void LastVersionOfAFormRemovesTheFormFolder()
        {
            this.Run((tree, uninstall) =>
            {
                Find(tree, "FormB", "1.0.0").Checked = true;
                uninstall.PerformClick();
            });

            // FormB's only version takes the whole form with it and is reported as multipleSelect.
            // D2 loses its last form, which leaves just D1.
            Assert.Equal(Form1.UninstallResult.multipleSelect, Form1.ReturnStatus.selectedReturn);
            Assert.False(Directory.Exists(Path.Combine(this.root, "FormB")));
            Assert.Equal("D1", this.Departments());
            // Form-A 1 is still installed, so the Add/Remove Programs entry must stay.
            Assert.True(Registry.LocalMachine.OpenSubKey(UninstallKey) != null);
        }

        [Fact]
        public void WholeFormRemovesEveryVersionEvenWhenItsPolicyIsMissing()
        {
            // Two more FormB versions with no policy lines. Removing their code groups throws, and
            // that failure is expected to be logged while the rest of the uninstall goes on.
            this.Version("FormB", "2.0.0");
            this.Version("FormB", "2");
            this.Departments("D2,D3");

            this.Run((tree, uninstall) =>
            {
                Find(tree, "FormB").Checked = true;
                uninstall.PerformClick();
            });

            Assert.False(Directory.Exists(Path.Combine(this.root, "FormB")));
            Assert.Equal(new[] { "codisiFileFormFormA1Version2.1", "codisiFileFormFormA1Version3.0" }, File.ReadAllLines("SecurityPolicy.txt"));
            // The log line names the form and version whose policy removal failed.
            Assert.Contains("Form: FormB Version: 2.0.0", File.ReadAllText(Path.Combine(Path.GetTempPath(), "ExceptionLog.txt")));
            // No department keeps an installed form, so the setting stays as it was.
            Assert.Equal("D2,D3", this.Departments());
            Assert.True(Directory.Exists(Path.Combine(this.root, "Form-A 1", "3.0.0")));
        }

        [Fact]
        public void RootRemovesEverythingAndCleansUp()
        {
            this.Run((tree, uninstall) =>
            {
                // Checking the root selects everything, which is reported as Allselect and removes
                // every policy line.
                tree.Nodes[0].Checked = true;
                uninstall.PerformClick();
            });

            Assert.Equal(Form1.UninstallResult.Allselect, Form1.ReturnStatus.selectedReturn);
            Assert.Empty(File.ReadAllLines("SecurityPolicy.txt"));
            this.AssertCleanedUp();
        }

        [Fact]
        public void LastFormGoingCleansUp()
        {
            this.Run((tree, uninstall) =>
            {
                // Checking every form one by one is expected to count as Allselect, just as
                // checking the root does.
                Find(tree, "Form-A 1").Checked = true;
                Find(tree, "FormB").Checked = true;
                uninstall.PerformClick();
            });

            Assert.Equal(Form1.UninstallResult.Allselect, Form1.ReturnStatus.selectedReturn);
            this.AssertCleanedUp();
        }

        /// <summary>
        /// Full cleanup removes rootDir together with its shared folders, the uninstall key, the
        /// program's desktop shortcut and its Programs menu folder, but leaves any other shortcut.
        /// </summary>
        private void AssertCleanedUp()
        {
            Assert.False(Directory.Exists(this.root));
            Assert.Null(Registry.LocalMachine.OpenSubKey(UninstallKey));
            Assert.Equal(new[] { "Other.lnk" }, Directory.GetFiles(this.desktop).Select(Path.GetFileName));
            Assert.False(Directory.Exists(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Programs), "BRADENO iFile")));
        }

        /// <summary>
        /// Runs Program.Main on a window thread; act gets the open window's tree and Uninstall
        /// button, and every message box is answered.
        /// </summary>
        private void Run(Action<TreeView, Button> act)
        {
            // Written on the window thread and read only after Join, which makes the write visible
            // on the test thread.
            Exception failure = null;
            // Main needs an STA thread with its own message loop, so it runs on a new thread
            // rather than on the test's thread.
            var thread = new Thread(() =>
            {
                // Keeps act to a single call, even though the timer goes on firing.
                bool acted = false;
                // A Windows Forms timer ticks on this thread's message loop, so its handler can
                // touch the forms directly.
                var timer = new System.Windows.Forms.Timer() { Interval = 100 };
                timer.Tick += (sender, e) =>
                {
                    // Copied to a list first, because closing a form changes OpenForms while it is
                    // being iterated.
                    foreach (Form form in Application.OpenForms.Cast<Form>().ToList())
                    {
                        // Any open form other than the main window is closed, so it cannot block
                        // the window's flow.
                        if (!(form is Form1))
                        {
                            form.Close();
                        }
                        else if (!acted && form.Visible)
                        {
                            // Waits until the window is shown, so that its controls exist.
                            acted = true;
                            // Posted, so that the timer goes on ticking while a message box is open.
                            form.BeginInvoke((Action)(() =>
                            {
                                try
                                {
                                    // Finds the controls by name, searching nested child controls
                                    // as well.
                                    act((TreeView)form.Controls.Find("treeView1", true)[0], (Button)form.Controls.Find("button1", true)[0]);
                                }
                                catch (Exception exc)
                                {
                                    failure = exc;
                                    // Closing the window ends Application.Run, so Main returns and
                                    // the thread finishes. The exception is then rethrown on the
                                    // test thread.
                                    form.Close();
                                }
                            }));
                        }
                    }
                };
                timer.Start();
                // Invokes Main through reflection, so TakeLock and ReleaseLock run around
                // Application.Run just as they do in a real start.
                typeof(Form1).Assembly.EntryPoint.Invoke(null, null);
                // Reached only after the window has closed and Main has returned.
                timer.Dispose();
            });
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
            // Sixty seconds bounds a hung window, so the test fails instead of waiting forever.
            Assert.True(thread.Join(60000), "the window did not close");
            if (failure != null)
            {
                throw failure;
            }
        }

        /// <summary>
        /// Writes the App.Config that each version folder carries, naming its form and version in
        /// appSettings.
        /// </summary>
        private void Version(string form, string version)
        {
            var folder = Directory.CreateDirectory(Path.Combine(this.root, form, version)).FullName;
            File.WriteAllText(Path.Combine(folder, "App.Config"), "<configuration><appSettings><add key=\"FormName\" value=\"" + form + "\" /><add key=\"Version\" value=\"" + version + "\" /></appSettings></configuration>");
        }

        /// <summary>
        /// Writes the DepartmentId list into FilingInformation.exe.config when ids is given, and
        /// always returns the stored value. The file must hold exactly one add element, or Single
        /// throws.
        /// </summary>
        private string Departments(string ids = null)
        {
            var config = Path.Combine(this.root, "FilingInformation.exe.config");
            if (ids != null)
            {
                File.WriteAllText(config, "<configuration><appSettings><add key=\"DepartmentId\" value=\"" + ids + "\" /></appSettings></configuration>");
            }
            return System.Xml.Linq.XDocument.Load(config).Descendants("add").Single().Attribute("value").Value;
        }

        private static TreeNode Find(TreeView tree, params string[] path)
        {
            // Paths are relative to the root node, so Find(tree, "Form-A 1", "2.1.0") matches
            // BRADENO iFile\Form-A 1\2.1.0. Single fails unless exactly one node matches.
            return All(tree.Nodes).Single(n => n.FullPath == "BRADENO iFile\\" + string.Join("\\", path));
        }

        private static IEnumerable<TreeNode> All(TreeNodeCollection nodes)
        {
            // Flattens the tree depth first, yielding each node before its children.
            return nodes.Cast<TreeNode>().SelectMany(n => new[] { n }.Concat(All(n.Nodes)));
        }
    }
}
