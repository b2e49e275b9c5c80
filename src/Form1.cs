namespace Uninstaller
{
    using CustomActions;
    using System;
    using System.Collections.Generic;
    using System.Configuration;
    using System.IO;
    using System.Linq;
    using System.Windows.Forms;
    using System.Xml;
    using System.Diagnostics;
    using Microsoft.Win32;

    public partial class Form1 : Form
    {
        /// <summary>
        /// Root scanned to build the tree and the base of every per-form delete path; its last
        /// folder name becomes the root node's text, and the whole folder is deleted when no form
        /// is left.
        /// </summary>
        public static string rootDir = @"C:\\BRADENO iFile";
        public static string bankingFormName = "BRADENO iFile";
        public static string Base_Dir = @"C:\BRADENO iFile\Common Files";
        public static string strTaxonomyPath = @"C:\BRADENO iFile\ValidatorTaxonomy\Taxonomy";
        public static string StrValidatorPath = @"C:\BRADENO iFile\XBRLValidator";
        public static string FilingInformationProcessName = "FilingInformation";
        public static string BralaRo = "BRADENO Uninstall Return";
        public static string UseWebservice = "false";
        /// <summary>
        /// Shared between calls: loadConfig writes it and uninstallingTemplates passes it straight
        /// to Uninstall, so each loadConfig call must come directly before its Uninstall call.
        /// </summary>
        public static string formversion = string.Empty;
        /// <summary>
        /// Upper-cased FormName value from the most recent loadConfig call; the uninstall path
        /// takes the form code from the folder name instead.
        /// </summary>
        public static string formname = string.Empty;
        public static string uninstallStatus = string.Empty;
        public static string iFileTmpLocks = "iFileTmpLocks";

        /// <summary>
        /// Names of shared folders directly under rootDir that are not forms; ListDirectory and
        /// UpdatedepartmentId skip them, and a root holding only these counts as having no forms
        /// installed. It is null until the constructor fills it.
        /// </summary>
        public List<string> folderlist=null;

        /// <summary>
        /// One static outcome for the whole process: uninstallingTemplates writes an
        /// UninstallResult code and button1_Click reads it to pick the closing message. If no pass
        /// has set it, it is null and the message falls to the final else branch.
        /// </summary>
        public struct ReturnStatus
        {
            private static string selected;

            public static string selectedReturn
            {
                get { return Form1.ReturnStatus.selected; }
                set { Form1.ReturnStatus.selected = value; }
            }
        }

        /// <summary>
        /// Outcome codes: "1" when a partial pass removed one tree node, "2" when it removed more
        /// than one, and "3" when everything was removed (the root was checked, or no form node is
        /// left).
        /// </summary>
        public struct UninstallResult
        {
            public const string singleselect = "1";
            public const string multipleSelect = "2";
            public const string Allselect = "3";
        }

        public Form1()
        {
            this.InitializeComponent();
            // Filled after InitializeComponent and before the Load event, which is the first place
            // the list is read.
            this.folderlist = new List<string>() { "Common Files", "ValidatorTaxonomy", "XBRLValidator", "iFileTmpLocks" };
        }

        /// <summary>
        /// From the display tree view
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Form1_Load(object sender, EventArgs e)
        {
            // Any failure while loading is logged, and the window stays open with whatever tree
            // was built before the failure.
            try
            {                
                // Runs before the tree is built, so these processes are ended even when
                // ListDirectory finds nothing installed and closes the window.
                KillExistingApp();
                ListDirectory(treeView1, rootDir);
                treeView1.ExpandAll();
                // Sort orders every level by node text, so forms and versions appear
                // alphabetically whatever order GetDirectories returns them in.
                treeView1.Sort();
            }
            catch (Exception exc)
            {
                AppLog.AddtoExceptionLog(exc);
            }
        }

        /// <summary>
        /// Kill Existing App
        /// </summary>
        public static void KillExistingApp()
        {
            // The process list is read once, and both loops below use this single snapshot.
            Process[] ps = Process.GetProcesses();
            for (int i = 0; i < ps.Length; ++i)
            {
                // Only the first process with this name is ended; the break leaves any other
                // matching processes running.
                if (ps[i].ProcessName == "XbrlValidator") { ps[i].Kill(); break; }
            }

            for (int i = 0; i < ps.Length; ++i)
            {
                // Finds another copy of this program: same process name but a different Id. The
                // current process is skipped by the Id test, and only the first other copy found
                // is ended.
                if (ps[i].ProcessName == Process.GetCurrentProcess().ProcessName)
                {
                    if (ps[i].Id != Process.GetCurrentProcess().Id) { ps[i].Kill(); break; }
                }
            }
        }

        /// <summary>
        /// List Directory to display in tree view
        /// </summary>
        /// <param name="treeView"></param>
        /// <param name="path"></param>
        private void ListDirectory(TreeView treeView, string path)
        {
            // Clearing first keeps a rebuilt tree from holding duplicate nodes.
            treeView.Nodes.Clear();
            var rootDirectoryInfo = new DirectoryInfo(path);
            // A missing root means nothing is installed, so the full cleanup runs and the window
            // closes.
            if(Directory.Exists(rootDirectoryInfo.ToString()))
            {
                 var rootDirectory = new TreeNode(rootDirectoryInfo.Name);
                // Stays true unless some subfolder outside folderlist is found. For example, a
                // root holding only "Common Files" and "XBRLValidator" leaves it true, which
                // triggers the cleanup below.
                bool isnoFormExists = true;
                foreach (var directory in rootDirectoryInfo.GetDirectories())
                {
                    if (this.folderlist.Contains(directory.Name))
                    {
                    }
                    else
                    {
                        isnoFormExists = false;
                        // Each form node gets one child per version subfolder and nothing deeper,
                        // so the tree has at most three levels: root, form, version.
                        var internalDirectoryNode = new TreeNode(directory.Name);
                        foreach (var internalDirectory in directory.GetDirectories())
                        {
                            var internalNode = new TreeNode(internalDirectory.Name);
                            internalDirectoryNode.Nodes.Add(internalNode);
                        }
                        rootDirectory.Nodes.Add(internalDirectoryNode);
                    }
                }
                // With no form folders this runs the same removal as a missing root and then
                // closes the window.
                if (isnoFormExists)
                {
                    todoWhileIfAllFormsDelete();
                    this.Close();
                }
                treeView.Nodes.Add(rootDirectory);
            }
            else
            {
                this.todoWhileIfAllFormsDelete();
                this.Close();
            }
        }

        /// <summary>
        /// Tree view Check All
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void treeView1_AfterCheck(object sender, TreeViewEventArgs e)
        {
            // Setting a child's Checked raises AfterCheck for that child in turn, so a tick on the
            // root spreads through every form down to every version. Checking a child never
            // changes its parent.
            TreeNode node = e.Node;
            bool check = node.Checked;
            if (node.Nodes.Count > 0)
            {
                foreach (TreeNode innerNode in node.Nodes)
                {
                    // Only nodes whose state differs are set, so nodes that already match raise no
                    // further event.
                    if (innerNode.Checked != check)
                        innerNode.Checked = check;
                }
            }
        }

        /// <summary>
        /// Uninstall button
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void button1_Click(object sender, EventArgs e)
        {
            // Gathers the chosen version nodes in the same three cases that uninstallingTemplates
            // walks: a checked root takes every version of every form, a checked form takes all of
            // its versions, and otherwise each separately checked version is taken. For example,
            // form A checked with two versions plus one ticked version of form B gives three
            // entries. The list is only tested for emptiness; the removal walks the tree again.
            List<TreeNode> selectedForms = new List<TreeNode>();

            foreach (TreeNode node in treeView1.Nodes)
            {
                if (node.Checked)
                {
                    foreach (TreeNode treenode in node.Nodes)
                    {
                        // Forms with no version folders add nothing, so checking only such forms
                        // still counts as an empty selection.
                        if (treenode.Nodes.Count > 0)
                        {
                            foreach (TreeNode finalnode in treenode.Nodes)
                            {
                                selectedForms.Add(finalnode);
                            }
                        }
                    }
                }
                else
                {
                    if (node.Nodes.Count > 0)
                    {
                        foreach (TreeNode treenode in node.Nodes)
                        {
                            if (treenode.Checked)
                            {
                                foreach (TreeNode finalnode in treenode.Nodes)
                                {
                                    selectedForms.Add(finalnode);
                                }
                            }
                            else
                            {
                                if (treenode.Nodes.Count > 0)
                                {
                                    foreach (TreeNode childnode in treenode.Nodes)
                                    {
                                        if (childnode.Checked)
                                        {
                                            selectedForms.Add(childnode);
                                        }
                                    }
                                }
                            }
                        }
                    }                    
                }                
            }

            // With nothing gathered, the user is warned and the window stays open.
            if (selectedForms.Count == 0)
            {
                MessageBox.Show("Please select a version to Uninstall", "BRADENO iFile Uninstaller");
                return;
            }

            // uninstallingTemplates is handed over as the work; the message chosen below depends
            // on the value that work has left in selectedReturn when it is read.
            BckWorking bck = new BckWorking(uninstallingTemplates);
            bck.StartBckTask();

            // The all-removed and multiple-removed outcomes use the plural wording; only
            // singleselect uses the singular.
            if (Form1.ReturnStatus.selectedReturn == Form1.UninstallResult.Allselect)
            {
                MessageBox.Show("Selected Versions of the BRADENO iFile Return have been Uninstalled Successfully", "BRADENO iFile Uninstaller");
            }
            else if (Form1.ReturnStatus.selectedReturn == Form1.UninstallResult.singleselect)
            {
                MessageBox.Show("Selected Version of the BRADENO iFile Return have been Uninstalled Successfully", "BRADENO iFile Uninstaller");
            }
            else
            {
                MessageBox.Show("Selected Versions of the BRADENO iFile Return have been Uninstalled Successfully", "BRADENO iFile Uninstaller");
            }

            // The window closes after the message in every case except an empty selection.
            this.Close();
        }

        /// <summary>
        /// Rewrites the DepartmentId app setting in the FilingInformation config under rootDir,
        /// keeping the ids for which the web service still lists a form that is present on disk. If
        /// that config file does not exist, nothing happens.
        /// </summary>
        public void UpdatedepartmentId()
        {
            Dictionary<string, string> formversionList = new Dictionary<string, string>();
            if (File.Exists(Path.Combine(rootDir, "FilingInformation.exe.config")))
            {
                var rootDirectoryInfo = new DirectoryInfo(rootDir);
                foreach (var directory in rootDirectoryInfo.GetDirectories())
                {
                    if (this.folderlist.Contains(directory.Name))
                    {
                    }
                    else
                    {
                        foreach (var internalDirectory in directory.GetDirectories())
                        {
                            // Maps each remaining form folder to one of its version folder names;
                            // when a form has several versions the last one enumerated wins, but
                            // only the keys are used below. A form folder with no versions gets no
                            // entry.
                            formversionList[directory.Name] = internalDirectory.Name;
                        }
                    }
                }
                var formsRemaining = new List<string>();
                var exeConfigurationFileMap = new ExeConfigurationFileMap();
                var newDepartmentID = string.Empty;
                exeConfigurationFileMap.ExeConfigFilename = Path.Combine(rootDir, "FilingInformation.exe.config");
                var configuration = ConfigurationManager.OpenMappedExeConfiguration(exeConfigurationFileMap, ConfigurationUserLevel.None);
                // The setting is a comma-separated list of ids; empty pieces, such as one left by
                // a trailing comma, are skipped by the check below.
                var departmentID = configuration.AppSettings.Settings["DepartmentId"].Value;
                foreach (var deptInDB in departmentID.Split(','))
                {
                    if (!string.IsNullOrEmpty(deptInDB))
                    {
                        var webService = new BRADENOWebService();
                        // The result is cast to a list of FormVersiondetails, and each formCode is
                        // trimmed and compared with the trimmed folder name.
                        var result = webService.CheckVersion(deptInDB);
                        if (result != null)
                        {
                            var departmentForms = (List<FormVersiondetails>)result;
                            // Cleared for each department, so each id is judged only on its own
                            // forms.
                            formsRemaining.Clear();
                            foreach (var value in formversionList)
                            {
                                if (departmentForms.Where(f => f.formCode.Trim() == value.Key.Trim()).Count() > 0)
                                {
                                    formsRemaining.Add(value.Key);
                                }
                            }
                            if (formsRemaining.Count > 0)
                            {
                                // Appends each piece of the list equal to the current id, followed
                                // by a comma; for example, with "10,20" and forms left only for
                                // 10, newDepartmentID becomes "10,".
                                foreach (var deptId in departmentID.Split(','))
                                {
                                    if (deptId == deptInDB)
                                    {
                                        if (newDepartmentID == string.Empty)
                                        {
                                            newDepartmentID = deptId + ",";
                                        }
                                        else
                                        {
                                            newDepartmentID = newDepartmentID + deptId + ",";
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                // If no department kept a form, the original value is written back, so the setting
                // is never emptied. Otherwise the trailing comma is cut at its last index, so
                // "10,30," becomes "10,30".
                if (newDepartmentID.Length == 0 || newDepartmentID == string.Empty)
                {
                    configuration.AppSettings.Settings["DepartmentId"].Value = departmentID;
                }
                else
                {
                    configuration.AppSettings.Settings["DepartmentId"].Value = newDepartmentID.Substring(0, newDepartmentID.LastIndexOf(","));
                }
                // Save writes the changes back to the mapped config file.
                configuration.Save();
            }
        }
        /// <summary>
        /// Uninstalling BRADENO iFile
        /// </summary>
        public void uninstallingTemplates()
        {
            // For a checked root, every form and version folder is deleted, followed by the full
            // cleanup; no tree nodes are detached. Otherwise checked forms and separately checked
            // versions are removed, and their nodes are collected so they can be detached from the
            // tree later. Each version goes through the same steps: loadConfig, Uninstall with the
            // form folder name and the loaded version, a recursive delete of its folder, and a log
            // entry.
            foreach (TreeNode node in treeView1.Nodes)
            {
                if (node.Checked)
                {
                    // Called only on the checked-root path, before any folder is deleted.
                    Program.ReleaseLock();
                    foreach (TreeNode treenode in node.Nodes)
                    {
                        if (treenode.Nodes.Count > 0)
                        {
                            foreach (TreeNode finalnode in treenode.Nodes)
                            {
                                string formCode = string.Empty;
                                try
                                {
                                    // The form code is the form folder's node text, not the
                                    // FormName value read from the config.
                                    formCode = treenode.Text;
                                }
                                catch (Exception localExc)
                                {
                                    AppLog.AddtoExceptionLog(localExc);
                                }

                                if (!String.IsNullOrEmpty(formCode))
                                {
                                    // loadConfig must run before Uninstall, because Uninstall
                                    // reads the static formversion that loadConfig sets. The root
                                    // node text is the rootDir folder name, so FullPath "BRADENO
                                    // iFile\Form\Version" becomes "C:\BRADENO iFile\Form\Version".
                                    loadConfig(@"C:\" + finalnode.FullPath, @"App.Config");
                                    Uninstall(formCode, formversion);
                                }
                                try
                                {
                                    // The uninstallation log entry comes after the delete inside
                                    // the same try, so it is written only when the delete
                                    // succeeds.
                                    Directory.Delete(Path.Combine(rootDir, treenode.Text + "\\" + finalnode.Text), true);
                                    AppLog.AddtoUnInstallationLog(treenode.Text, finalnode.Text);
                                }
                                catch (Exception localExc)
                                {
                                    AppLog.AddtoExceptionLog(localExc);
                                }
                            }
                        }
                        try
                        {
                            // The form folder is deleted recursively after its versions, even if
                            // some version deletes failed.
                            Directory.Delete(Path.Combine(rootDir, treenode.Text), true);
                        }
                        catch (Exception exc)
                        {
                            AppLog.AddtoExceptionLog(exc);
                        }
                    }
                    // The whole install is treated as removed, so the full cleanup runs and the
                    // outcome is Allselect.
                    todoWhileIfAllFormsDelete();
                    ReturnStatus.selectedReturn = Form1.UninstallResult.Allselect;
                }
                else
                {
                    if (node.Nodes.Count > 0)
                    {
                        // Detaching is held back until after the loops, so the collections being
                        // walked stay unchanged, and the isFormDeleted check below still sees
                        // every version node under its form.
                        List<TreeNode> deleteNodes = new List<TreeNode>();

                        foreach (TreeNode treenode in node.Nodes)
                        {
                            if (treenode.Checked)
                            {
                                foreach (TreeNode finalnode in treenode.Nodes)
                                {
                                    string formCode = string.Empty;
                                    try
                                    {
                                        formCode = treenode.Text;
                                    }
                                    catch (Exception localExc)
                                    {
                                        AppLog.AddtoExceptionLog(localExc);
                                    }

                                    if (!String.IsNullOrEmpty(formCode))
                                    {
                                        loadConfig(@"C:\" + finalnode.FullPath, @"App.Config");
                                        Uninstall(formCode, formversion);
                                    }
                                    try
                                    {
                                        Directory.Delete(Path.Combine(rootDir, treenode.Text + "\\" + finalnode.Text), true);
                                        AppLog.AddtoUnInstallationLog(treenode.Text, finalnode.Text);
                                    }
                                    catch (Exception localExc)
                                    {
                                        AppLog.AddtoExceptionLog(localExc);
                                    }
                                }

                                try
                                {
                                    Directory.Delete(Path.Combine(rootDir, treenode.Text), true);
                                }
                                catch (Exception exc)
                                {
                                    AppLog.AddtoExceptionLog(exc);
                                }

                                // The form node is queued on its own; its version children go with
                                // it when it is detached.
                                deleteNodes.Add(treenode);
                            }
                            else
                            {
                                if (treenode.Nodes.Count > 0)
                                {
                                    foreach (TreeNode childnode in treenode.Nodes)
                                    {
                                        if (childnode.Checked)
                                        {
                                            string formCode = string.Empty;
                                            try
                                            {
                                                formCode = treenode.Text;
                                            }
                                            catch (Exception localExc)
                                            {
                                                AppLog.AddtoExceptionLog(localExc);
                                            }

                                            if (!String.IsNullOrEmpty(formCode))
                                            {
                                                loadConfig(@"C:\" + childnode.FullPath, @"App.Config");
                                                Uninstall(formCode, formversion);
                                            }
                                            try
                                            {
                                                Directory.Delete(Path.Combine(rootDir, treenode.Text + "\\" + childnode.Text), true);
                                                AppLog.AddtoUnInstallationLog(treenode.Text, childnode.Text);
                                            }
                                            catch (Exception localExc)
                                            {
                                                AppLog.AddtoExceptionLog(localExc);
                                            }
                                            // A separately checked version is queued; its form
                                            // node joins the queue below if all of its versions
                                            // were queued.
                                            deleteNodes.Add(childnode);
                                        }
                                    }
                                }
                                // The form folder is removed only when it has version nodes and every
                                // one of them was deleted in this pass.
                                bool isFormDeleted = treenode.Nodes.Count > 0;
                                foreach (TreeNode childnode in treenode.Nodes)
                                {

                                    if (!deleteNodes.Exists(p => p == childnode))
                                    {
                                        isFormDeleted = false;
                                        break;
                                    }
                                    //Check Curr Node Item not exists in "deleteNodes" List for the "treenode" node, then "isFormsDeleted" flag should be false, so that we shd not delete the "treenode" node.
                                }
                                if (isFormDeleted)
                                {
                                    deleteNodes.Add(treenode);

                                    try
                                    {
                                        Directory.Delete(Path.Combine(rootDir, treenode.Text), true);
                                    }
                                    catch (Exception exc)
                                    {
                                        AppLog.AddtoExceptionLog(exc);
                                    }
                                }
                            }
                        }
                        foreach (TreeNode tn in deleteNodes)
                        {
                            // This runs as a background task, so the tree is changed on the
                            // window's own thread.
                            this.Invoke(new MethodInvoker(tn.Remove));
                        }

                        // Runs only on the partial path, and after the folders are deleted, so the
                        // folder scan sees only the forms that remain.
                        UpdatedepartmentId();

                        // If detaching left the root with no form nodes, the pass counts as a full
                        // removal; for example, checking both of two forms leaves none, so the
                        // full cleanup runs.
                        if (node.Nodes.Count == 0)
                        {
                            todoWhileIfAllFormsDelete();
                            ReturnStatus.selectedReturn = Form1.UninstallResult.Allselect;
                        }
                        else
                        {
                            // The count includes form nodes. Ticking the only version of a
                            // one-version form queues the version and then the form, giving 2 and
                            // multipleSelect; checking a single form node gives 1 and
                            // singleselect.
                            if (deleteNodes.Count > 1)
                            {
                                ReturnStatus.selectedReturn = Form1.UninstallResult.multipleSelect;
                            }
                            else
                            {
                                ReturnStatus.selectedReturn = Form1.UninstallResult.singleselect;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Remove things if all form deleted
        /// </summary>
        private void todoWhileIfAllFormsDelete()
        {
            // The registry entry is removed first, whether or not the folder deletes that follow
            // succeed.
            this.DeleteRegistryEntryForAddRemoveProgram();
            try
            {
                Directory.Delete(rootDir, true);
            }
            catch (Exception exc)
            {
                // Retries the delete once; a second failure is logged too, and the cleanup goes on.
                try
                {
                    Directory.Delete(rootDir, true);
                }
                catch (Exception retryExc)
                {
                    AppLog.AddtoExceptionLog(retryExc);
                }
                AppLog.AddtoExceptionLog(exc);
            }
            // The desktop shortcut is removed only when that path does not exist after the delete
            // attempts above.
            if(!Directory.Exists(rootDir+"//"+bankingFormName))
            {
                DeleteDesktopShortcut(Form1.bankingFormName);
            }
            // Programs is the current user's Start menu programs folder; a folder named after
            // bankingFormName there is deleted recursively if it exists.
            string appFolderPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Programs), Form1.bankingFormName);
            try
            {
                if (Directory.Exists(appFolderPath))
                {
                    Directory.Delete(appFolderPath, true);
                }
            }
            catch (Exception exc)
            {
                AppLog.AddtoExceptionLog(exc);
            }
        }

        /// <summary>
        /// To Uninstall
        /// </summary>
        /// <param name="FormName"></param>
        /// <param name="FormVersion"></param>
        public void Uninstall(string FormName, string FormVersion)
        {
            var codeGroupName = RemoveSpecialCharacters(FormName);
            // Policy name example: form "Form-A 1" with version "2.1.0" gives
            // "codisiFileFormFormA1Version2.1". The version must contain a dot; everything from
            // its last dot on is dropped. A version without one is logged with the form name and
            // version, and no policy is removed.
            var policyName = string.Empty;
            try
            {
                policyName = "codisiFileForm" + codeGroupName + "Version" + FormVersion.Substring(0, FormVersion.LastIndexOf("."));
            }
            catch (Exception exc)
            {
                AppLog.AddtoExceptionLog(exc, FormName, FormVersion);
                return;
            }
            try
            {
                if (string.IsNullOrEmpty(policyName))
                    throw new Exception("Cannot remove the security policy. The specified solution code group name is not valid.");
            }
            catch (Exception exc)
            {
                System.Windows.Forms.MessageBox.Show(exc.ToString() + Environment.NewLine, "BRADENO iFile Uninstaller Error");
            }
            try
            {
                bool uninstall = true;
                // Passes the built name with the uninstall flag set to true; a failure is logged
                // with the form and version and does not stop the caller's loop.
                CaspolSecurityPolicyCreator.RemoveSecurityPolicy(uninstall, policyName);
            }
            catch (Exception exc)
            {
                AppLog.AddtoExceptionLog(exc, FormName, FormVersion);
            }
        }

        /// <summary>
        /// Delete existing desktop shortcut
        /// </summary>
        private void DeleteDesktopShortcut(string fileName)
        {
            try
            {
                string desktopPath = "";
                // Platforms other than Windows NT, and NT versions before major version 6, use the
                // older all-users desktop; later versions use the public desktop. Both paths are
                // fixed to drive C.
                if (Environment.OSVersion.Platform != PlatformID.Win32NT ||
                    Environment.OSVersion.Version.Major < 6)
                {
                    desktopPath = @"C:\Documents and Settings\All Users\Desktop\";
                }
                else
                    desktopPath = @"C:\Users\Public\Desktop\";
               
                    // Only files directly in the desktop folder are listed; a missing folder
                    // throws, and the exception is logged.
                    FileInfo[] files = new DirectoryInfo(desktopPath).GetFiles();
                    for (var i = 0; i < files.Length; i++)
                    {
                        FileInfo file = files[i];
                        // Only the first .lnk file whose name starts with fileName is deleted; the
                        // break leaves any later matches in place.
                        if (file.Extension == ".lnk" && file.Name.StartsWith(fileName))
                        {
                            file.Delete();
                            break;
                        }
                    }
            }
            catch (Exception exc)
            {
                AppLog.AddtoExceptionLog(exc);
            }
        }

        private void DeleteRegistryEntryForAddRemoveProgram()
        {
            try
            {
                RegistryHelper helper = new RegistryHelper();
                RegistryKey uninstallKey = helper.GetUninstallKey();
                // A null key is skipped; passing false to DeleteSubKey makes a missing subkey no
                // error.
                if (uninstallKey != null)
                {
                    uninstallKey.DeleteSubKey("BRADENO iFile", false);
                }
            }
            catch (Exception exc)
            {
                AppLog.AddtoExceptionLog(exc);
            }
        }

        public static string RemoveSpecialCharacters(string inputStr)
        {
            // Keeps only characters that char.IsLetterOrDigit accepts, including non-ASCII
            // letters; for example, "Form-A 1" becomes "FormA1".
            return new string(inputStr.Where(char.IsLetterOrDigit).ToArray());
        }

        /// <summary>
        /// Cancel button
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void button2_Click(object sender, EventArgs e)
        {
            // Closes without removing anything.
            this.Close();
        }

        /// <summary>
        /// Reads FormName and Version from the appSettings entries by attribute position, where the
        /// first attribute is the key and the second is the value. Version is emptied first, so if
        /// the file or node is missing, the exception is logged and Version is left empty rather
        /// than the previous call's.
        /// </summary>
        private static void loadConfig(string StrfilePath, string filename)
        {
            formversion = string.Empty;
            try
            {
                XmlDocument doc = new XmlDocument();
                // With no resolver, DTDs and external references are not fetched while the file
                // loads.
                doc.XmlResolver = null;
                doc.Load(Path.Combine(StrfilePath, filename));
                // If the file or the appSettings node is missing, the exception is caught below
                // and formversion stays empty.
                XmlNode node = doc.SelectSingleNode("/configuration/appSettings");
                foreach (XmlNode n in node.SelectNodes("add"))
                {
                    // The key is taken from the first attribute by position, so an add element
                    // that lists its value attribute first is never matched.
                    if (n.Attributes[0].Value == "FormName")
                    {
                        formname = n.Attributes[1].Value.ToUpper();
                    }
                    if (n.Attributes[0].Value == "Version")
                    {
                        // ToUpper uses the current culture; for a value like "2.1.0" it changes
                        // nothing. If Version appears more than once, the last entry wins.
                        formversion = n.Attributes[1].Value.ToUpper();
                    }
                }
            }
            catch (Exception exc)
            {
                AppLog.AddtoExceptionLog(exc);
            }
        }
    }
}
