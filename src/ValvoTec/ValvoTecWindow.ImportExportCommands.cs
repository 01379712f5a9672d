/*
 * Drives the main window's import and export of case files, plus a few help, examples, readme and
 * startup actions. Import and export follow the same path: build a DataTable of file-type filters
 * for the running product, flatten it into a pipe-separated filter string, show a file dialog,
 * then pass the chosen path (and, for the hierarchy-aware dialog, a hierarchy name and filter
 * index) to the active ApwnDocument. Export gets its filter table from ExecuteExportCommand and
 * then hands it to ExportFile or ExportHierarchyFile, depending on the product code; the filter
 * table's row order must match the dialog's 1-based filter index. Commands are built lazily on
 * first read and cached in fields. RecentUsedSaveDialogDirectory is shared state that both export
 * paths update.
 */
namespace ValvoTec
{
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.IO;
    using System.Text.RegularExpressions;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;
    using BelneLia.LanroVex.AddInContracts;
    using BelneLia.LanroVex.Infrastructure;
    using BelneLia.LanroVex.Modules;
    using BelneLia.LanroVex.Modules.ApwnApplication;
    using BelneLia.LanroVex.Modules.ApwnDialogs;
    using BelneLia.LanroVex.Localization;
    using BelneLia.LanroVex.Modules.InContextGuidance;
    using BelneLia.LanroVex.UnmanagedWrapper;
    using BelneLia.LanroVex.WpfFindComponent;
    using BelneLia.CommonShell.Controls.Startup;
    using BelneLia.Visualisation.CommonShell;
    using Infragistics.Windows.Ribbon;
    using System.Collections.ObjectModel;
    using Microsoft.Practices.Composite.Presentation.Commands;
    using Microsoft.Practices.Unity;
    using BelneLia.LanroVex.MMControls.CompositeEvents;
    using BelneLia.AspenCxs.CxsViewModel;
    using BelneLia.AspenCxs;

    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class ValvoTecWindow : CommonShellWindow, IDialogManager, System.ComponentModel.INotifyPropertyChanged
    {
        #region Aspen API/UI Layer Commands

        #region Import Command
        /// <summary>
        /// Built on first read and cached in _importCommand, so every binding gets the same
        /// instance; HasActiveDocument is passed as the command's second delegate, with this window
        /// and a Ctrl+T key gesture.
        /// </summary>
        public ICommand ImportCommand
        {
            get
            {
                if (_importCommand == null)
                {
                    _importCommand = new ApwnCommand<object>(ExecuteImportCommand, HasActiveDocument, this, new KeyGesture(Key.T, ModifierKeys.Control));
                }
                return _importCommand;
            }
        }

        /// <summary>
        /// Builds the import filters for the running product, refuses to import into a locked
        /// flowsheet, shows the hierarchy-aware open dialog, and imports either into the chosen
        /// hierarchy or into the whole document.
        /// </summary>
        private void ExecuteImportCommand(object arg)
        {
            CloseApplicationMenu();
            String strFilename = null;
            String hierarchyName = null;
            bool bStatus = false;
            // Set to 1 or 0 from the dialog's return value; bStatus is derived from it and may
            // later be cleared by the template prompt.
            int i1AdvDataDialog = 0;
            // Read once and reused for both the flowsheet-lock check and the template prompt, so
            // both see the same answer.
            bool hasActiveDocument = HasActiveDocument(null);

            // Each row is one dialog filter; later code reads the columns by position (dr[0] for
            // the text, dr[1] for the pattern), so the column order must stay Filter then Extent.
            DataTable dt = new DataTable();
            dt.Columns.Add("Filter", typeof(String));
            dt.Columns.Add("Extent", typeof(String));

            // The two products offer the same kinds of files with different extensions and in a
            // different order; the Properties product also skips the lock check below.
            if (SystemEnvironment.IsAspenProperties)
            {
                DataRow dr = dt.NewRow();
                dr["Filter"] = ApwnResources.FileType_Aspen_Properties_Backup_Files + " (*.aprbkp)";
                dr["Extent"] = "*.aprbkp";
                dt.Rows.Add(dr);

                dr = dt.NewRow();
                dr["Filter"] = ApwnResources.FileType_Templates + " (*.aprt)";
                dr["Extent"] = "*.aprt";
                dt.Rows.Add(dr);

                dr = dt.NewRow();
                dr["Filter"] = ApwnResources.FileType_IK_CAPE_Files + " (*.ikc)";
                dr["Extent"] = "*.ikc";
                dt.Rows.Add(dr);

                dr = dt.NewRow();
                dr["Filter"] = ApwnResources.FileType_Summary_Files + " (*.aprsum)";
                dr["Extent"] = "*.aprsum";
                dt.Rows.Add(dr);

                dr = dt.NewRow();
                dr["Filter"] = ApwnResources.FileType_LanroVex_Backup_Files + " (*.bkp)";
                dr["Extent"] = "*.bkp";
                dt.Rows.Add(dr);
            }
            else
            {
                if (hasActiveDocument)
                {
                    string strInfo = null;

                    // When a document is active, a lock blocks the import before any dialog opens:
                    // SA mode shows FshtLockedSA, otherwise a lockflowsheet setting equal to 1
                    // shows FshtLockedSim; in both cases the user sees a warning and the method
                    // returns.
                    if ((Application as ApwnApplication).ActiveDocument.ActiveMode == ProblemModes.SA)
                    {
                        strInfo = ApwDlgRes.FshtLockedSA;
                    }
                    else if (CxsConverter.ValueToInt32(UnityContainer.Resolve<CxsDataProvider>().BatchGet("Top.appModelV8.Settings.lockflowsheet", "value", null)) == 1)
                    {
                        strInfo = ApwDlgRes.FshtLockedSim;
                    }

                    if (strInfo != null)
                    {
                        MMMessageBox.Show(this, strInfo, MMVersionHelper.MVGetI18nProductNameM(),
                                MMMessageBoxButton.OK, MMMessageBoxImage.Warning);
                        return;
                    }
                }

                DataRow dr = dt.NewRow();
                dr["Filter"] = ApwnResources.FileType_LanroVex_Backup_Files + " (*.bkp)";
                dr["Extent"] = "*.bkp";
                dt.Rows.Add(dr);

                dr = dt.NewRow();
                dr["Filter"] = ApwnResources.FileType_Templates + " (*.apt)";
                dr["Extent"] = "*.apt";
                dt.Rows.Add(dr);

                dr = dt.NewRow();
                dr["Filter"] = ApwnResources.FileType_IK_CAPE_Files + " (*.ikc)";
                dr["Extent"] = "*.ikc";
                dt.Rows.Add(dr);

                dr = dt.NewRow();
                dr["Filter"] = ApwnResources.FileType_Summary_Files + " (*.sum)";
                dr["Extent"] = "*.sum";
                dt.Rows.Add(dr);

                dr = dt.NewRow();
                dr["Filter"] = ApwnResources.FileType_Aspen_Properties_Backup_Files + " (*.aprbkp)";
                dr["Extent"] = "*.aprbkp";
                dt.Rows.Add(dr);
            }
            try
            {
                // CreateControl is called before any Set call on the control, and Dispose comes
                // only after every Get result has been read.
                AxAdvancedFileDialogLib.AxAdvancedFileDialog oFileDlg = new AxAdvancedFileDialogLib.AxAdvancedFileDialog();
                oFileDlg.CreateControl();

                // ii is passed to ShowOpenFileDialog. It is 1 only for the LanroVex product code
                // and 0 otherwise.
                int ii = 0;
                if (MMVersionHelper.MVGetProductCodeM() == MMProductCodeUnmanaged.MMPRODUCTCODE_APLUS)
                    ii = 1;

                // 设置filter
                String s = "";
                // Rows are joined in table order as text|pattern|; for example, rows ("Backup
                // (*.bkp)", "*.bkp") and ("Templates (*.apt)", "*.apt") give "Backup
                // (*.bkp)|*.bkp|Templates (*.apt)|*.apt|".
                foreach (DataRow dr in dt.Rows)
                {
                    s += string.Format("{0}|{1}|", dr[0].ToString(), dr[1].ToString());
                }

                // The trailing pipe is dropped and then two are added, so the example above ends
                // in "*.apt||" when it reaches SetFilter.
                if (s[s.Length - 1] == '|')
                    s = s.Substring(0, s.Length - 1);
                s += "||"; //附加2个分隔符,因为已经用过一个并且需要再来一个表示结束
                oFileDlg.SetFilter(s);

                oFileDlg.SetTitle(ApwnResources.LanroVex_FileDialog_Import);

                // 设置hierarchies
                List<String> hierarchies = new List<String>();
                // Each hierarchy name returned by MMPFSHelper is offered in the dialog in the
                // order returned.
                hierarchies = MMPFSHelper.GetAllHierarchies();
                foreach (String hie in hierarchies)
                    oFileDlg.AddHierarchy(hie);
                hierarchies.Clear();

                oFileDlg.SetProductType(MMVersionHelper.MVGetProductCodeM());
                oFileDlg.SetFavoritesPath(MMPFSHelper.GetFavoritesPath());
                oFileDlg.SetImportOrExportPrompt(ApwnResources.LanroVex_FileDialog_ImportIntoHierarchy);

                // Any nonzero return from ShowOpenFileDialog counts as the user accepting a file.
                i1AdvDataDialog = oFileDlg.ShowOpenFileDialog(ii) != 0 ? 1 : 0;
                bStatus = i1AdvDataDialog != 0;
                // The path is read even if the dialog was cancelled, but it is used only when
                // bStatus is true.
                strFilename = oFileDlg.GetPathName();
                // The template prompt appears only when there is an open document to import into;
                // with no document an .apt file goes straight through.
                if (bStatus && hasActiveDocument)
                {
                    //apw3229 - In Import Dialog, user can select apt file, but should be disabled
                    Regex regex = new Regex("\\.apt$", RegexOptions.IgnoreCase);
                    // The regex is case-insensitive and anchored at the end, so "Run.APT" matches
                    // but "Run.apt.bkp" does not; answering No clears bStatus and no import
                    // happens.
                    if (regex.IsMatch(strFilename))
                    {
                        if (MMMessageBox.Show(
                            ApwnResources.LanroVex_ImportingTemplate_Message,
                            ApwnResources.LanroVex_ImportingTemplate_Caption,
                            MMMessageBoxButton.YesNo,
                            MMMessageBoxImage.Warning) == MMMessageBoxResult.No)
                        {
                            bStatus = false;
                        }
                    }
                }
                // Read before Dispose; a null or empty value, or "Top Level", later means import
                // into the whole document.
                hierarchyName = oFileDlg.GetHierarchyName();
                oFileDlg.Dispose();
            }
            catch (Exception ex)
            {
                // A failure while setting up or showing the dialog is reported with its message
                // text, and no import is attempted.
                MMMessageBox.Show(ex.Message);
                return;
            }

            if (bStatus)
            {
                // The active document is fetched only now, after the dialog has closed; a named
                // hierarchy other than "Top Level" goes to ImportToHierarchy, and anything else
                // goes to Import.
                ApwnDocument doc = (Application as ApwnApplication).ActiveDocument as ApwnDocument;

                //Do import.
                if (hierarchyName != "Top Level" && !String.IsNullOrEmpty(hierarchyName))
                {
                    // DeleteShellSettingsFile is called after both kinds of import, so the shell
                    // settings file is removed whichever path is taken.
                    doc.ImportToHierarchy(strFilename, hierarchyName);
                    doc.DeleteShellSettingsFile();
                }
                else
                {
                    doc.Import(strFilename);
                    doc.DeleteShellSettingsFile();
                }
            }
        }
        #endregion

        #region What's New
        /// <summary>
        /// Opens a fixed section of the HTML help; the help file name depends on whether the
        /// Properties product is running.
        /// </summary>
        public void ExecuteShowWhatsNew(object arg)
        {
            var helpSection = 1086;
            var helpFileName = SystemEnvironment.IsAspenProperties ? "aspenproperties" : "apwn";
            OnShowHtmlHelp(helpFileName, helpSection);

        }

        /// <summary>
        /// Created on first read and then cached, so the same command instance is returned each
        /// time.
        /// </summary>
        public ICommand ShowWhatsNewCommand
        {
            get
            {
                if (_ShowWhatsNewCommand == null)
                {
                    _ShowWhatsNewCommand = new DelegateCommand<object>(ExecuteShowWhatsNew);
                }
                return _ShowWhatsNewCommand;
            }
        }
        #endregion

        #region Ribbon Mapping
        /// <summary>
        /// Uses the same help-file choice as ExecuteShowWhatsNew, but with its own fixed section
        /// number.
        /// </summary>
        void ExecuteShowRibbonMapping(object arg)
        {
            var helpSection = 999;
            var helpFileName = SystemEnvironment.IsAspenProperties ? "aspenproperties" : "apwn";
            OnShowHtmlHelp(helpFileName, helpSection);
        }

        /// <summary>
        /// Created lazily and cached in _ShowRibbonMappingCommand.
        /// </summary>
        public ICommand ShowRibbonMappingCommand
        {
            get
            {
                if (_ShowRibbonMappingCommand == null)
                {
                    _ShowRibbonMappingCommand = new DelegateCommand<object>(ExecuteShowRibbonMapping);
                }
                return _ShowRibbonMappingCommand;
            }
        }
        #endregion

        #region Examples
        /// <summary>
        /// Builds the Examples folder path under MMTOPDir and opens it through the application's
        /// example-open command; if the folder is missing, it shows a warning naming the path.
        /// </summary>
        void ExecuteShowExamples(object arg)
        {
            // Closes the application menu directly through its IsOpen property rather than through
            // CloseApplicationMenu.
            ApplicationMenu2010.IsOpen = false;
            string folderPath = ApwnApplication.MMTOPDir;
            // Removes one trailing separator so exactly one appears before "Examples": "C:\Prog\"
            // and "C:\Prog" both become "C:\Prog\Examples".
            if (folderPath.EndsWith(new string(Path.DirectorySeparatorChar, 1))) //remove the slash
            {
                folderPath = folderPath.Substring(0, folderPath.Length - 1);
            }
            folderPath = string.Concat(folderPath, Path.DirectorySeparatorChar, "Examples");
            if (Directory.Exists(folderPath))
            {
                var application = Application as ApwnApplication;
                // The example-open command runs only if the application is an ApwnApplication and
                // its FileOpenCommand can currently execute; otherwise nothing happens and no
                // message is shown.
                if (application != null && application.FileOpenCommand.CanExecute(null))
                {
                    application.ExampleOpenCommand.Execute(new ApwnApplication.InitializePath { Path = folderPath });
                }
            }
            else
            {
                // The product name used as the warning caption switches to LanroVexProperties when
                // MVIsAspenProperties is true.
                string strProductName = ApwnResources.LanroVex;
                if (MMVersionHelper.MVIsAspenProperties() == true)
                    strProductName = ApwnResources.LanroVexProperties;
                String msg = String.Format(ApwnResources.InvalidFolder, folderPath);
                MMMessageBox.Show(this, msg, strProductName, MMMessageBoxButton.OK, MMMessageBoxImage.Warning);
            }
        }

        /// <summary>
        /// Created lazily and cached in _ShowExamplesCommand.
        /// </summary>
        public ICommand ShowExamplesCommand
        {
            get
            {
                if (_ShowExamplesCommand == null)
                {
                    _ShowExamplesCommand = new DelegateCommand<object>(ExecuteShowExamples);
                }
                return _ShowExamplesCommand;
            }
        }
        #endregion

        #region View Readme
        /// <summary>
        /// Opens whatever URL is stored under the AspenUpdateCenterUrl configuration key, in the
        /// default browser.
        /// </summary>
        void ExecuteViewUpdateReadme(object arg)
        {
            var readmeUrl = SystemEnvironment.ConfigurationInfo["AspenUpdateCenterUrl"];
            OpenUriWithDefaultBrowser(readmeUrl);
        }

        /// <summary>
        /// Created lazily and cached in _ViewUpdateReadmeCommand.
        /// </summary>
        public ICommand ViewUpdateReadmeCommand
        {
            get
            {
                if (_ViewUpdateReadmeCommand == null)
                {
                    _ViewUpdateReadmeCommand = new DelegateCommand<object>(ExecuteViewUpdateReadme);
                }
                return _ViewUpdateReadmeCommand;
            }
        }
        #endregion

        #region private method
        /// <summary>
        /// Builds the export filter table, adds an optional combined user-defined entry, and then
        /// hands the table to the dialog chosen by product code.
        /// </summary>
        void ExecuteExportCommand(object arg)
        {
            CloseApplicationMenu();
            DataTable dt = new DataTable();
            dt.Columns.Add("Filter", typeof(String));
            dt.Columns.Add("Extent", typeof(String));
            // The Type column holds the ExportType value that is passed to doc.Export; because the
            // dialog reports a 1-based filter index, row n-1 must be the row for filter n.
            dt.Columns.Add("Type", typeof(int));
            DataRow dr;

            // True unless the Properties product is running; together with the flag below it
            // decides which filter list is built.
            bool bLanroVex = !SystemEnvironment.IsAspenProperties;
            bool bIncludeUserDefinedExports = false;
            IApwnDocument doc = (Application as ApwnApplication).ActiveDocument;

            // Despite its name, this flag also picks the full simulation list: it is true when
            // IsSimulation is set or when a document is open in any mode other than Properties.
            bIncludeUserDefinedExports = IsSimulation || (doc != null && doc.ActiveMode != ProblemModes.Properties);
            
            #region Build File Export List
            // Three lists are possible: the Properties product gets 8 types, the other product
            // with the flag set gets 12, and without the flag it gets only the 3 Properties file
            // types.
            if (SystemEnvironment.IsAspenProperties)
            {
                dr = dt.NewRow();
                dr["Filter"] = ApwnResources.FileType_Aspen_Properties_Backup_Files + " (*.aprbkp)";
                dr["Extent"] = "*.aprbkp";
                dr["Type"] = (int)ApwnDocument.ExportType.APLUS_BKP;
                dt.Rows.Add(dr);

                dr = dt.NewRow();
                dr["Filter"] = ApwnResources.FileType_Aspen_Properties_Report_Files + " (*.aprrep)";
                dr["Extent"] = "*.aprrep";
                dr["Type"] = (int)ApwnDocument.ExportType.REP;
                dt.Rows.Add(dr);              

                dr = dt.NewRow();
                dr["Filter"] = ApwnResources.FileType_Aspen_Properties_Summary_Files + " (*.aprsum)";
                dr["Extent"] = "*.aprsum";
                dr["Type"] = (int)ApwnDocument.ExportType.SUM;
                dt.Rows.Add(dr);

                dr = dt.NewRow();
                dr["Filter"] = ApwnResources.FileType_Aspen_Properties_Input_Files + " (*.aprinp)";
                dr["Extent"] = "*.aprinp";
                dr["Type"] = (int)ApwnDocument.ExportType.INP;
                dt.Rows.Add(dr);

                dr = dt.NewRow();
                dr["Filter"] = ApwnResources.FileType_Run_Messages + " (*.cpm)";
                dr["Extent"] = "*.cpm";
                dr["Type"] = (int)ApwnDocument.ExportType.CPM;
                dt.Rows.Add(dr);

                dr = dt.NewRow();
                dr["Filter"] = ApwnResources.FileType_History_File + " (*.aprhis)";
                dr["Extent"] = "*.aprhis";
                dr["Type"] = (int)ApwnDocument.ExportType.HIS;
                dt.Rows.Add(dr);

                dr = dt.NewRow();
                dr["Filter"] = ApwnResources.FileType_Problem_Definition_File + " (*.aprpdf)";
                dr["Extent"] = "*.aprpdf";
                dr["Type"] = (int)ApwnDocument.ExportType.APPDF;
                dt.Rows.Add(dr);

                dr = dt.NewRow();
                dr["Filter"] = ApwnResources.FileType_XML_Results_File + " (*.xml)";
                dr["Extent"] = "*.xml";
                dr["Type"] = (int)ApwnDocument.ExportType.XML;
                dt.Rows.Add(dr);
            }
            else
            {
                if (bIncludeUserDefinedExports)
                {
                    dr = dt.NewRow();
                    dr["Filter"] = ApwnResources.FileType_Backup_Files + " (*.bkp)";
                    dr["Extent"] = "*.bkp";
                    dr["Type"] = (int)ApwnDocument.ExportType.APMBD;
                    dt.Rows.Add(dr);

                    dr = dt.NewRow();
                    dr["Filter"] = ApwnResources.FileType_Report_Files + " (*.rep)";
                    dr["Extent"] = "*.rep";
                    dr["Type"] = (int)ApwnDocument.ExportType.REP;
                    dt.Rows.Add(dr);

                    dr = dt.NewRow();
                    dr["Filter"] = ApwnResources.FileType_History_File + " (*.his)";
                    dr["Extent"] = "*.his";
                    dr["Type"] = (int)ApwnDocument.ExportType.HIS;
                    dt.Rows.Add(dr);

                    dr = dt.NewRow();
                    dr["Filter"] = ApwnResources.FileType_Summary_Files + " (*.sum)";
                    dr["Extent"] = "*.sum";
                    dr["Type"] = (int)ApwnDocument.ExportType.SUM;
                    dt.Rows.Add(dr);

                    dr = dt.NewRow();
                    dr["Filter"] = ApwnResources.FileType_Input_Files + " (*.inp)";
                    dr["Extent"] = "*.inp";
                    dr["Type"] = (int)ApwnDocument.ExportType.INP;
                    dt.Rows.Add(dr);

                    dr = dt.NewRow();
                    // One filter entry can carry two patterns separated by a semicolon, so this
                    // entry matches both .inp and .apmbd files.
                    dr["Filter"] = ApwnResources.FileType_Input_Files_With_Graphics + " (*.inp;*.apmbd)";
                    dr["Extent"] = "*.inp;*.apmbd";
                    dr["Type"] = (int)ApwnDocument.ExportType.INP_APMBD;
                    dt.Rows.Add(dr);

                    dr = dt.NewRow();
                    dr["Filter"] = ApwnResources.FileType_Run_Messages + " (*.cpm)";
                    dr["Extent"] = "*.cpm";
                    dr["Type"] = (int)ApwnDocument.ExportType.CPM;
                    dt.Rows.Add(dr);

                    dr = dt.NewRow();
                    dr["Filter"] = ApwnResources.FileType_XML_Results_File + " (*.xml)";
                    dr["Extent"] = "*.xml";
                    dr["Type"] = (int)ApwnDocument.ExportType.XML;
                    dt.Rows.Add(dr);

                    dr = dt.NewRow();
                    dr["Filter"] = ApwnResources.FileType_Problem_Definition_File + " (*.appdf)";
                    dr["Extent"] = "*.appdf";
                    dr["Type"] = (int)ApwnDocument.ExportType.APPDF;
                    dt.Rows.Add(dr);

                    dr = dt.NewRow();
                    dr["Filter"] = ApwnResources.FileType_EO_Solver_Report_File + " (*.atslv)";
                    dr["Extent"] = "*.atslv";
                    dr["Type"] = (int)ApwnDocument.ExportType.ATSLV;
                    dt.Rows.Add(dr);

                    dr = dt.NewRow();
                    dr["Filter"] = ApwnResources.FileType_DMO_Solver_Active_Bounds_Report_File + " (*.atact)";
                    dr["Extent"] = "*.atact";
                    dr["Type"] = (int)ApwnDocument.ExportType.ATACT;
                    dt.Rows.Add(dr);

                    dr = dt.NewRow();
                    dr["Filter"] = ApwnResources.FileType_Optimization_Diagnostic_Information_File + " (*.odi)";
                    dr["Extent"] = "*.odi";
                    dr["Type"] = (int)ApwnDocument.ExportType.ODI;
                    dt.Rows.Add(dr);
                }
                else
                {
                    dr = dt.NewRow();
                    dr["Filter"] = ApwnResources.FileType_Aspen_Properties_Backup_Files + " (*.aprbkp)";
                    dr["Extent"] = "*.aprbkp";
                    dr["Type"] = (int)ApwnDocument.ExportType.APLUS_BKP;
                    dt.Rows.Add(dr);

                    dr = dt.NewRow();
                    dr["Filter"] = ApwnResources.FileType_Aspen_Properties_Problem_Definition_File + " (*.aprpdf)";
                    dr["Extent"] = "*.aprpdf";
                    dr["Type"] = (int)ApwnDocument.ExportType.APR_PDF;
                    dt.Rows.Add(dr);

                    dr = dt.NewRow();
                    dr["Filter"] = ApwnResources.FileType_Aspen_Properties_Report_Files + " (*.aprrep)";
                    dr["Extent"] = "*.aprrep";
                    dr["Type"] = (int)ApwnDocument.ExportType.APR_REP;
                    dt.Rows.Add(dr);
                }
            }
            #endregion

            // Stays null unless the user-defined entry is built; both export paths check for null
            // before exporting per element.
            Collection<FileFilterElement> ffa = null;

            // The user-defined setting is consulted for the Properties product, or for the other
            // product when the full list was built.
            if (!bLanroVex || bIncludeUserDefinedExports)
            {
                var appModel = UnityContainer.Resolve<CxsCase>();
                if (appModel != null)
                {
                    // The userdefinedexports setting is read as an int and used as a bit mask
                    // below.
                    var n = (int)appModel.BatchGet("Top.appModelV8.Settings.userdefinedexports", "value");

                    // Only negative values enable user-defined exports; zero or any positive value
                    // adds no entry.
                    if (n < 0)
                    {
                        ffa = FileFilterArray.BuildFileFilterArray(bLanroVex);
                        string exportString = ApwnResources.FileType_User_Defined_Exports + " (";
                        String extensions = null;

                        bool oneFound = false;
                        // Each element's HapThing picks a bit: for example, HapThing 3 gives exp
                        // 8, and the element is chosen when bit 3 of n is set. Because the test is
                        // (n & exp) > 0, only bits 0 to 30 can select an element.
                        foreach (FileFilterElement fip in ffa)
                        {
                            int i = (int)fip.HapThing;
                            int exp = (1 << i);
                            if ((n & exp) > 0)
                            {
                                oneFound = true;
                                // Selected marks which elements the export step will run, one
                                // doc.Export call per marked element.
                                fip.Selected = true;

                                // Chosen file types are joined with semicolons in collection
                                // order, e.g. types A and B give "A;B".
                                if (String.IsNullOrEmpty(extensions))
                                {
                                    extensions = fip.FileType;
                                }
                                else
                                {
                                    extensions += ";";
                                    extensions += fip.FileType;
                                }
                            }
                        }

                        // The combined row is appended last, so when it exists it is always the
                        // final filter in the dialog.
                        if (oneFound &&
                            !String.IsNullOrEmpty(extensions))
                        {
                            exportString += extensions;
                            exportString += ")";
                            dr = dt.NewRow();
                            dr["Filter"] = exportString;
                            dr["Extent"] = extensions;
                            dr["Type"] = (int)ApwnDocument.ExportType.USER_DEFINED;
                            dt.Rows.Add(dr);
                        }
                    }
                }
            }

            // Product code 1 uses the hierarchy-aware ActiveX save dialog; every other code uses
            // the standard Windows Forms SaveFileDialog.
            if (1 == MMVersionHelper.MVGetProductCodeM())
            {
                ExportHierarchyFile(dt, ffa);
                return;
            }
            else
            {
                ExportFile(dt, ffa);
            }
        }

        /// <summary>
        /// Shows a standard save dialog built from the filter table, then exports the active
        /// document as the chosen type, or as every selected user-defined type.
        /// </summary>
        private void ExportFile(DataTable dt, Collection<FileFilterElement> ffa)
        {
            using (System.Windows.Forms.SaveFileDialog saveFileDialog = new System.Windows.Forms.SaveFileDialog())
            {
                String strFilter = "";
                // Uses the same text|pattern| joining as import, but only the trailing pipe is
                // trimmed here; no end marker is added, which matches the
                // desc|pattern|desc|pattern form of the Filter property.
                foreach (DataRow dr in dt.Rows)
                {
                    strFilter += String.Format("{0}|{1}|", dr[0].ToString(), dr[1].ToString());
                }

                if (strFilter[strFilter.Length - 1] == '|')
                    strFilter = strFilter.Substring(0, strFilter.Length - 1);


                saveFileDialog.Filter = strFilter;
                saveFileDialog.Title = ApwnResources.LanroVex_FileDialog_Export;

                ApwnDocument doc = (Application as ApwnApplication).ActiveDocument as ApwnDocument;
                // Suggests the case file name without its last extension: "Plant.v2.bkp" becomes
                // "Plant.v2", and a name with no dot is used as it is.
                strFilter = doc.Case.CaseFileName;
                int i = strFilter.LastIndexOf(".");
                if (i != -1)
                    saveFileDialog.FileName = strFilter.Substring(0, i);
                else
                    saveFileDialog.FileName = strFilter;

                // Starts in the folder of the last successful export if one was recorded,
                // otherwise in the case file's folder.
                saveFileDialog.InitialDirectory = string.IsNullOrEmpty(RecentUsedSaveDialogDirectory) ? Path.GetDirectoryName(doc.Case.CaseFullFilePath) : RecentUsedSaveDialogDirectory;

                if (saveFileDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    // Remembered only when the user confirms, so a cancelled dialog leaves the
                    // previous folder in place.
                    RecentUsedSaveDialogDirectory = Path.GetDirectoryName(saveFileDialog.FileName);

                    // FilterIndex is 1-based: picking the third filter reads row 2, and that row's
                    // Type is the ExportType to use.
                    int selectedExtension = (int)dt.Rows[saveFileDialog.FilterIndex - 1]["Type"];

                    String strCwd = doc.Case.CaseWorkingDirectory;
                    if (!string.IsNullOrEmpty(strCwd))
                    {
                        // Sets the working directory for the whole process, so any relative path
                        // used during export resolves against the case's working directory; an
                        // empty value leaves it unchanged.
                        Directory.SetCurrentDirectory(strCwd);
                    }

                    // For the combined user-defined entry, every selected element is exported to
                    // the same file name, each with its own type.
                    if (selectedExtension == (int)ApwnDocument.ExportType.USER_DEFINED && ffa != null)
                    {
                        foreach (FileFilterElement fip in ffa)
                        {
                            if (fip.Selected)
                            {
                                doc.Export((int)fip.HapThing, saveFileDialog.FileName);
                            }
                        }
                    }
                    else
                    {
                        doc.Export(selectedExtension, saveFileDialog.FileName);
                    }
                }
            }
        }

        /// <summary>
        /// Export through the hierarchy-aware ActiveX dialog: the user picks a file, filter and
        /// hierarchy, and the document exports that hierarchy. Dialog errors and export errors are
        /// caught separately, and both are shown as messages.
        /// </summary>
        private void ExportHierarchyFile(DataTable dt, Collection<FileFilterElement> ffa)
        {
            String strFileName = String.Empty;
            String hierarchyName = String.Empty;
            int FilterIndex = 0;
            bool bStatus = false;
            // Declared outside the first try so the export step in the second try can use the
            // document fetched while the dialog was being set up.
            ApwnDocument doc = null;
            try
            {
                AxAdvancedFileDialogLib.AxAdvancedFileDialog oFileDlg = new AxAdvancedFileDialogLib.AxAdvancedFileDialog();
                oFileDlg.CreateControl();
                MMVersionHelper.MVGetProductCodeM();

                // 设置filter
                String s = "";
                // Same filter-string format as import, ending in "||" after the trim.
                foreach (DataRow dr in dt.Rows)
                {
                    s += string.Format("{0}|{1}|", dr[0].ToString(), dr[1].ToString());
                }

                if (s[s.Length - 1] == '|')
                    s = s.Substring(0, s.Length - 1);
                s += "||"; //附加2个分隔符,因为已经用过一个并且需要再来一个表示结束
                oFileDlg.SetFilter(s);

                oFileDlg.SetTitle(ApwnResources.LanroVex_FileDialog_Export);

                // 设置hierarchies
                List<String> hierarchies = new List<String>();
                hierarchies = MMPFSHelper.GetAllHierarchies();
                foreach (String hie in hierarchies)
                    oFileDlg.AddHierarchy(hie);
                hierarchies.Clear();

                doc = (Application as ApwnApplication).ActiveDocument as ApwnDocument;
                // Same default name rule as ExportFile: the text after the last dot is removed.
                s = doc.Case.CaseFileName;
                int i = s.LastIndexOf(".");
                if (i != -1)
                {
                    oFileDlg.SetFileName(s.Substring(0, i));
                }
                else
                    oFileDlg.SetFileName(s);


                // Unlike ExportFile, this dialog always starts in the case file's folder and
                // ignores RecentUsedSaveDialogDirectory.
                oFileDlg.SetInitialDir(System.IO.Path.GetDirectoryName(doc.Case.CaseFullFilePath));

                oFileDlg.SetProductType(MMVersionHelper.MVGetProductCodeM());
                oFileDlg.SetFavoritesPath(MMPFSHelper.GetFavoritesPath());
                oFileDlg.SetImportOrExportPrompt(ApwnResources.LanroVex_FileDialog_ExportFromHierarchy);

                // Any nonzero return from ShowSaveFileDialog counts as confirmation; 1 is always
                // passed here.
                bStatus = oFileDlg.ShowSaveFileDialog(1) != 0 ? true : false;
                strFileName = oFileDlg.GetPathName();
                hierarchyName = oFileDlg.GetHierarchyName();
                // Read before Dispose; it is used 1-based against dt.Rows in the same way as in
                // ExportFile.
                FilterIndex = oFileDlg.GetFilterIndex();
                oFileDlg.Dispose();
            }
            catch (Exception ex)
            {
                MMMessageBox.Show(ex.Message);
                return;
            }

            try
            {
                if (bStatus)
                {
                    RecentUsedSaveDialogDirectory = System.IO.Path.GetDirectoryName(strFileName);
                    // The filter index picks the ExportType, e.g. index 1 picks row 0's Type.
                    int selectedExtension = (int)dt.Rows[FilterIndex - 1]["Type"];

                    String strCwd = doc.Case.CaseWorkingDirectory;
                    if (!string.IsNullOrEmpty(strCwd))
                    {
                        System.IO.Directory.SetCurrentDirectory(strCwd);
                    }

                    if (selectedExtension == (int)ApwnDocument.ExportType.USER_DEFINED && ffa != null)
                    {
                        // The current visible-suppress value is saved, set to 0 while the selected
                        // user-defined types are exported one by one, and then restored.
                        int backup = MmgSor.MMGetVisibleSuppressM();
                        MmgSor.MMSetVisibleSuppressM(0);
                        foreach (FileFilterElement fip in ffa)
                        {
                            if (fip.Selected)
                            {
                                // Each selected type is exported from the chosen hierarchy to the
                                // same path.
                                doc.Export((int)fip.HapThing, strFileName, hierarchyName);
                            }
                        }
                        MmgSor.MMSetVisibleSuppressM(backup);
                    }
                    else
                    {
                        doc.Export(selectedExtension, strFileName, hierarchyName);
                        // After an LanroVex .inp export, extra files are dumped into a per-user
                        // LocalApplicationData folder. Any failure in this step is swallowed, so
                        // the export itself still counts as done.
                        if (selectedExtension == (int)ApwnDocument.ExportType.INP && !SystemEnvironment.IsAspenProperties)
                        {
                            try
                            {
                                string sTempPath = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData) + "\\BelneLia\\AIModeling\\MergeNNFiles";
                                // Directory.CreateDirectory also creates any missing parent
                                // folders, so the whole nested path is created on first use.
                                if (!Directory.Exists(sTempPath))
                                {
                                    Directory.CreateDirectory(sTempPath);
                                }

                                MmgSor.MMDumpFnnFiles(strFileName, sTempPath);
                            }
                            catch (Exception)
                            {
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                MMMessageBox.Show(ex.Message);
                return;
            }
        }

        #endregion
        #endregion

        #region Customize MMControls
        /// <summary>
        /// Adds the guidance search box to the ribbon panel only when a Unity container is
        /// available, before the base class's own customization runs on the same panel.
        /// </summary>
        protected override void CustomizeRibbonPostTabContent(StackPanel panel)
        {
            if (UnityContainer != null)
            {
                InContextGuidanceManager.AddSearchBoxIntoRibbon(this, panel);
            }

            base.CustomizeRibbonPostTabContent(panel);
        }

        /// <summary>
        /// Passes the event's PurposeDisplayName on to ShowMarketPlaceScreen_FN.
        /// </summary>
        private void OnDisplayAspenExchangeEvent(DisplayAspenExchangeEventArgs sArgs)
        {
            string strCalcMode = string.Empty;
            if (!string.IsNullOrEmpty(sArgs.PurposeDisplayName))
            {
                strCalcMode = sArgs.PurposeDisplayName;
            }
            // A null or empty display name reaches the callee as an empty string, never as null.
            ShowMarketPlaceScreen_FN(strCalcMode);
        }

        private void ShowMarketPlaceScreen_FN(string sEquipmentPath, string strHost = null)
        {
        }

        /// <summary>
        /// Shows the startup content only for an interactive launch: it returns early when launched
        /// by automation, when a case is being opened directly, or when the startup dialog is
        /// already loaded.
        /// </summary>
        private void TryShowingStartupDialog()
        {
            if (SystemEnvironment.IsLaunchedByAutomation)
            {
                return;
            }

            if (IsLaunchingToOpenCaseDirectly())
            {
                return;
            }

            //if license prompt dialog has been shown, don't show startup dialog.
            if (CommonShellWindowExtensions.IsStartupDialogLoaded(this))
            {
                return;
            }

            // The Properties product preselects the Get_Started item and the other product
            // preselects Get_Resources, before the default file menu opens.
            if (SystemEnvironment.IsAspenProperties)
            {
                Get_Started.IsSelected = true;
            }
            else
            {
                Get_Resources.IsSelected = true;
            }
            OpenDefaultFileMenu();
        }

        /// <summary>
        /// Runs the same handler as ExecuteAspenONEDriveCommand with a null argument.
        /// </summary>
        public void LaunchAspenOne()
        {
            ExecuteAspenONEDriveCommand(null);
        }
        #endregion
    }
}
