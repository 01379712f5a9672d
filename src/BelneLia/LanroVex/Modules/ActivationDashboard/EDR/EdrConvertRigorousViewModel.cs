/*
 * Backs a WPF dialog that chooses how an exchanger is converted to a rigorous EDR model. The
 * dialog type sets which panels show and which conversion catalog starts active. Radio-button
 * commands then update the exchanger type, the catalog and the method choices, and browse commands
 * pick a template or import file. The active catalog picks which of two method properties feeds
 * SizingMethod, and CanConvert enables the Convert command from that method and, for file-based
 * methods, from the chosen path. Browsed files are checked by matching their XML application
 * elements against the exchanger type, and import files are also tested for write access.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;

using System.IO;

using Microsoft.Practices.Composite.Presentation.Commands;
using BelneLia.Visualisation.Controls.Support.Commands;
using BelneLia.AspenCxs.CxsViewModel;
using BelneLia.LanroVex.MMControls;
using BelneLia.LanroVex.Localization;

// read and write file
using System.Xml.Linq;

// unmanaged wrapper
using BelneLia.LanroVex.UnmanagedWrapper;

using System.Xml;

using AxAdvancedFileDialogLib;
using System.ComponentModel.Design;
using System.Windows.Interop;

using System.Xml.Schema;

namespace BelneLia.LanroVex.Modules.ActivationDashboard.EDR
{
    public class EdrConvertRigorousViewModel : MMViewModel
    {
        /// <summary>
        /// Window that parents the write-access error box shown by SetImportFilePath.
        /// </summary>
        Window _owner;
        public EdrConvertRigorousViewModel(EdrConvertRigorousDialogType dialogType, Window owner)
        {
            // Visibility and defaults are set before _owner is stored; nothing in InitVisibility
            // reads the owner.
            InitVisibility(dialogType);
            _owner = owner;
        }
        
        private string _templatefilepath;
        private string _importfilepath;
        private ExchangerType _ExchangerType;
        private bool _SizeExchangerIsEnabled;
        private bool _SpecifyExcahngerGeometryIsEnabled;
        /// <summary>
        /// Active conversion catalog; SizingMethod reads it to choose between the interactive and
        /// geometry method values, and the initializer means the All dialog type starts on sizing.
        /// </summary>
        private ConvertMethodCatalogEnum _ConvertMethodCatalogValue = ConvertMethodCatalogEnum.SizeExchchanger;
        private void InitVisibility(EdrConvertRigorousDialogType dialogType)
        {
            // Everything starts collapsed with sizing enabled, then each dialog type opens only
            // its own panels; an unmatched type keeps these defaults plus the shared settings at
            // the end.
            ShowAll = Visibility.Collapsed;
            ShowOnlySizeExchanger = Visibility.Collapsed;
            ShowOnlySpecifyExcahngerGeometry = Visibility.Collapsed;
            ShowPlate = Visibility.Visible;
            SizeExchangerIsEnabled = true;
            SpecifyExcahngerGeometryIsEnabled = false;
            if (dialogType == EdrConvertRigorousDialogType.All)
            {
                ShowAll = Visibility.Visible;
                ShowOnlySizeExchanger = Visibility.Visible;
                ShowOnlySpecifyExcahngerGeometry = Visibility.Visible;
                Title = ApwnResources.EdrConvertRigorous_Title;
            }
            else if (dialogType == EdrConvertRigorousDialogType.SizeExchanger)
            {
                ShowOnlySizeExchanger = Visibility.Visible;
                // The plate option is hidden for sizing-only dialogs, in line with
                // ExcahgnerTypeConvert, which forces plate exchangers onto the geometry catalog.
                ShowPlate = Visibility.Collapsed;
                Title = ApwnResources.EDR_ConvertRigorousSize;
                SizeExchangerIsEnabled = true;
                SpecifyExcahngerGeometryIsEnabled = false;
                _ConvertMethodCatalogValue = ConvertMethodCatalogEnum.SizeExchchanger;
            }
            else if (dialogType == EdrConvertRigorousDialogType.SpecifyExcahngerGeometry)
            {
                ShowOnlySpecifyExcahngerGeometry = Visibility.Visible;
                Title = ApwnResources.EDR_ConvertRigorousSpecify;
                SizeExchangerIsEnabled = false;
                SpecifyExcahngerGeometryIsEnabled = true;
                _ConvertMethodCatalogValue = ConvertMethodCatalogEnum.SpecifyExcahngerGeometry;
                ShowPlate = Visibility.Visible;
            }
            // Shared starting choices applied for every dialog type, after the per-type block, so
            // no branch overrides them.
            ExchangerType = ExchangerType.SheelTube;
            SizeGeometryMethod = SizeGeometryMethodEnum.InputGeometry;
            SizeInteractiveMethod = SizeInteractiveMethodEnum.SizeInteractively;
        }
        public string Title { get; set; }
        public Visibility ShowAll { get; set; }
        public Visibility ShowOnlySizeExchanger { get; set; }
        public Visibility ShowOnlySpecifyExcahngerGeometry { get; set; }

        public Visibility ShowPlate { get; set; }
        public bool SizeExchangerIsEnabled
        {
            get { return _SizeExchangerIsEnabled; }
            set
            {
                _SizeExchangerIsEnabled = value;
                OnPropertyChanged("SizeExchangerIsEnabled");
                (Convert as RelayActionCommand).RaiseCanExecuteChanged();
            }
        }
        public bool SpecifyExcahngerGeometryIsEnabled
        {
            get { return _SpecifyExcahngerGeometryIsEnabled; }
            set
            {
                _SpecifyExcahngerGeometryIsEnabled = value;
                OnPropertyChanged("SpecifyExcahngerGeometryIsEnabled");
                (Convert as RelayActionCommand).RaiseCanExecuteChanged();
            }
        }
        public ICommand SizeGeometryMethodCommand
        {
            // A new command is built on every read; its parameter is parsed as an integer and cast
            // to the enum.
            get { return new DelegateCommand<object>(SizeGeometryMethodCallBack); }
        }
        private void SizeGeometryMethodCallBack(object args)
        {
            int nArg = 0;
            // A parameter that does not parse leaves the method and Convert state unchanged; for
            // example "1" selects the SizeGeometryMethodEnum member whose value is 1.
            if (Int32.TryParse(args.ToString(), out nArg))
            {
                SizeGeometryMethod = (SizeGeometryMethodEnum)nArg;
                (Convert as RelayActionCommand).RaiseCanExecuteChanged();
            }
        }
        public ICommand SizeInteractiveMethodCommand
        {
            get { return new DelegateCommand<object>(SizeInteractiveMethodCallBack); }
        }
        private void SizeInteractiveMethodCallBack(object args)
        {
            int nArg = 0;
            if (Int32.TryParse(args.ToString(), out nArg))
            {
                SizeInteractiveMethod = (SizeInteractiveMethodEnum)nArg;
                (Convert as RelayActionCommand).RaiseCanExecuteChanged();
            }
        }
        public ICommand ConvertMethodCatalogCommand
        {
            get { return new DelegateCommand<object>(ConvertMethodCatalog); }
        }
        private void ConvertMethodCatalog(object args)
        {
            int nArg = 0;
            if (Int32.TryParse(args.ToString(), out nArg))
            {
                // The two enable flags are kept opposite so only one group of method choices is
                // active; any other numeric value is stored but leaves both flags as they were,
                // and SizingMethod then yields -1.
                _ConvertMethodCatalogValue = (ConvertMethodCatalogEnum)nArg;

                if (_ConvertMethodCatalogValue == ConvertMethodCatalogEnum.SizeExchchanger)
                {
                    SizeExchangerIsEnabled = true;
                    SpecifyExcahngerGeometryIsEnabled = false;
                }
                else if (_ConvertMethodCatalogValue == ConvertMethodCatalogEnum.SpecifyExcahngerGeometry)
                {
                    SizeExchangerIsEnabled = false;
                    SpecifyExcahngerGeometryIsEnabled = true;
                }
                (Convert as RelayActionCommand).RaiseCanExecuteChanged();
            }
        }
        public ICommand ExcahgnerTypeCommand
        {
            get { return new DelegateCommand<object>(ExcahgnerTypeConvert); }
        }
        private void ExcahgnerTypeConvert(object args)
        {
            int nArg = 0;
            if (Int32.TryParse(args.ToString(), out nArg))
            {
                ExchangerType = (ExchangerType)nArg;
                // Plate exchangers only take the geometry catalog: the first catalog radio button
                // is disabled, the second is checked, and the flags and catalog value are forced
                // to match. Other types re-enable the first button but keep the current catalog.
                if (ExchangerType == ExchangerType.Plate)
                {
                    (View as EdrConvertRigorous).RadioButton_0_1.IsEnabled = false;
                    (View as EdrConvertRigorous).RadioButton_0_2.IsChecked = true;
                    SizeExchangerIsEnabled = false;
                    SpecifyExcahngerGeometryIsEnabled = true;
                    _ConvertMethodCatalogValue = ConvertMethodCatalogEnum.SpecifyExcahngerGeometry;
                }
                else
                {
                    (View as EdrConvertRigorous).RadioButton_0_1.IsEnabled = true;
                }

                (Convert as RelayActionCommand).RaiseCanExecuteChanged();
            }
        }

        public ICommand TemplateBrowse
        {
            get { return new RelayActionCommand(BrowseTemplate, TemplateCanBrowse); }
        }

        private void BrowseTemplate()
        {
            // Accepts both template (.edt) and input (.edr) files, the same two extensions
            // CanConvert allows for the template path.
            var filter = ApwnResources.FileType_EDR_Template_Files + " (*.edt)|*.edt| "
                       + ApwnResources.FileType_EDR_Input_Files + " (*.edr)|*.edr||";

            string strFileName = String.Empty;
            bool bCompatible = false;

            // Reopens the dialog until the user cancels (empty path) or picks a file whose XML
            // names an application matching the exchanger type; each rejected file has already
            // shown a warning from IsFileCompatible.
            while (true)
            {
                strFileName = OpenFileDlg(filter);

                if (string.IsNullOrEmpty(strFileName))
                    break;

                bCompatible = IsFileCompatible(strFileName);
                if (bCompatible)
                    break;
            }

            // On cancel the existing template path is kept; a chosen file goes through the setter
            // so Convert is re-queried.
            if (strFileName != string.Empty)
            {
                TemplateFilePath = strFileName;
            }
        }

        /// <summary>
        /// Browsing is only allowed while the active catalog and method resolve to the
        /// template-sizing method.
        /// </summary>
        private bool TemplateCanBrowse()
        {
            return SizingMethod == SizeMethodEnum.SizeInteractiveTemplate;
        }

        public ICommand ImportBrowse
        {
            get { return new RelayActionCommand(BrowseImport, ImportCanBrowse); }
        }

        private void BrowseImport()
        {
            var filter = "Exchanger Design and Rating Documents (*.EDR)|*.EDR||";

            string strFileName = string.Empty;
            bool bCompatible = false;

            while (true)
            {
                strFileName = OpenFileDlg(filter);

                if (string.IsNullOrEmpty(strFileName))
                    break;

                bCompatible = IsFileCompatible(strFileName);
                if (bCompatible)
                    break;
            }

            // Because fromBrowser is true, the path is stored only if it exists, ends in .EDR and
            // passes the write check. On cancel the empty string skips those checks and the
            // previous import path stays.
            SetImportFilePath(strFileName, true);

            (Convert as RelayActionCommand).RaiseCanExecuteChanged();
        }

        private bool ImportCanBrowse()
        {
            // Import browsing needs the import-EDR method, which is reached only when the active
            // catalog's method value casts to it.
            return SizingMethod == SizeMethodEnum.ImportEDR;
        }

        private void SetImportFilePath(string filepath, bool fromBrowser = false)
        {
            // Saved so that a typed path failing the write check can be restored to its earlier
            // value.
            string prestatus = _importfilepath;
            // Typed paths are stored right away, even if missing or not .EDR, so the text box
            // keeps what the user entered; CanConvert then keeps Convert disabled for them.
            if (!fromBrowser)
                _importfilepath = filepath;

            if (!string.IsNullOrEmpty(filepath) && System.IO.File.Exists(filepath) && filepath.EndsWith(".EDR", StringComparison.OrdinalIgnoreCase))
            { 
                // An existing .EDR file must also open for writing. For example, a read-only file
                // fails and shows the error; the stored path then becomes empty when browsed, or
                // reverts to the prior path when typed.
                bool bresult = ValidateFile(filepath);

                if (bresult == false)
                {
                    var promptString = String.Format(ApwnResources.EDR_FileAccessWarning, filepath);
                    var msg = "Exchanger Designer";
                    MessageBox.Show(_owner, promptString, msg, MessageBoxButton.OK, MessageBoxImage.Error);
                    if (fromBrowser)
                        _importfilepath = string.Empty;
                    else
                        _importfilepath = prestatus;
                }
                else
                    _importfilepath = filepath;
            }
            // Raised on every call, so the bound text refreshes even when the value was reverted
            // or left unchanged.
            OnPropertyChanged("ImportFilePath");
        }

        private bool ValidateFile(string sFileName)
        {
            if (string.IsNullOrEmpty(sFileName))
                return false;

            try
            {
                FileInfo fi = new FileInfo(sFileName);
                // OpenWrite followed at once by Close probes write access without writing data;
                // any exception, such as access denied or a sharing lock, counts as failure.
                FileStream fs = fi.OpenWrite();
                fs.Close();
            }
            catch (Exception)
            {
                return false;
            }

            return true;
        }

        public ICommand Convert
        {
            get { return new RelayActionCommand(DoConvert,CanConvert); }
        }

        /// <summary>
        /// Setting DialogResult to true makes the ShowDialog call that opened this window return
        /// true before it closes.
        /// </summary>
        private void DoConvert()
        {
            ((Window)View).DialogResult = true;
            ((Window)View).Close();
        }

        private bool CanConvert()
        {
            // Methods that need no file can always convert; file-based methods need an existing
            // path with an accepted extension, compared case-insensitively.
            if (SizingMethod == SizeMethodEnum.SizeInteractively ||
                SizingMethod == SizeMethodEnum.InputGeometry)
            {
                return true;
            }
            else if (SizingMethod == SizeMethodEnum.SizeInteractiveTemplate)
            {
                // File.Exists returns false for a null path, and && stops there, so an unset
                // template path disables Convert without EndsWith being called on null.
                return (System.IO.File.Exists(_templatefilepath) 
                        && (_templatefilepath.EndsWith(".EDT", StringComparison.OrdinalIgnoreCase) || _templatefilepath.EndsWith(".EDR", StringComparison.OrdinalIgnoreCase)));
            }
            else if (SizingMethod == SizeMethodEnum.ImportEDR)
            {
                return System.IO.File.Exists(_importfilepath) && _importfilepath.EndsWith(".EDR", StringComparison.OrdinalIgnoreCase);
            }
            return false;
        }

        public SizeMethodEnum SizingMethod
        {
            get
            {
                // Casts the active catalog's method to SizeMethodEnum, so the integer values of
                // SizeInteractiveMethodEnum and SizeGeometryMethodEnum must line up with the
                // matching SizeMethodEnum members; if the catalog is neither known value, -1 is
                // cast.
                int nSizeMethod = -1;
                if (_ConvertMethodCatalogValue == ConvertMethodCatalogEnum.SizeExchchanger)
                {
                    nSizeMethod = (int)SizeInteractiveMethod;
                }
                else if (_ConvertMethodCatalogValue == ConvertMethodCatalogEnum.SpecifyExcahngerGeometry)
                {
                    nSizeMethod = (int)SizeGeometryMethod;
                }
                return (SizeMethodEnum)nSizeMethod;
            }
        }
        /// <summary>
        /// Set by the radio-button commands and initialised in InitVisibility; changing them raises
        /// no PropertyChanged, only Convert's re-query.
        /// </summary>
        private SizeInteractiveMethodEnum SizeInteractiveMethod { get; set; }
        private SizeGeometryMethodEnum SizeGeometryMethod { get; set; }

        public string TemplateFilePath
        {
            get { return _templatefilepath; }
            set
            {
                _templatefilepath = value;
                OnPropertyChanged("TemplateFilePath");
                (Convert as RelayActionCommand).RaiseCanExecuteChanged();
            }
        }
        public string ImportFilePath
        {
            get { return _importfilepath; }
            set
            {
                // Routed through SetImportFilePath so typed paths get the same existence and write
                // checks as browsed ones.
                this.SetImportFilePath(value);
                (Convert as RelayActionCommand).RaiseCanExecuteChanged();
            }
        }
        public ExchangerType ExchangerType
        {
            get
            {
                return _ExchangerType;
            }
            set
            {
                _ExchangerType = value;
                OnPropertyChanged("ExchangerType");
                (Convert as RelayActionCommand).RaiseCanExecuteChanged();
            }
        }
        private string OpenFileDlg(string strFilter)
        {
            string strPathName = String.Empty;
            try
            {
                // The ActiveX file dialog is created as a control on demand; on any exception the
                // empty string is returned, which both browse loops treat as a cancel.
                AxAdvancedFileDialog fileDLG = new AxAdvancedFileDialog();
                fileDLG.CreateControl();

                fileDLG.SetFilter(strFilter);
                fileDLG.SetFavoritesPath(MMPFSHelper.GetFavoritesPath());
                fileDLG.SetChangeDir(0);
                fileDLG.ShowOpenFileDialog(0);
                strPathName = fileDLG.GetPathName();
                fileDLG.GetFilterIndex();

                fileDLG.Dispose();


            }
            catch (Exception)
            {
                
            }
            return strPathName;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        private bool IsFileCompatible(string filePath)
        {
            bool bResult = false;
            XElement doc;
            // DTDs are ignored and no resolver is set, so loading does not fetch external
            // resources.
            var settings = new XmlReaderSettings { DtdProcessing = DtdProcessing.Ignore, XmlResolver = null };
            try
            {
                using (var reader = XmlReader.Create(filePath, settings))
                    doc = XDocument.Load(reader).Root;
            }
            catch (XmlException)
            {
                // Malformed XML is treated like a file with no matching application; other
                // exceptions, such as I/O errors, are not caught here.
                doc = null;
            }
            if (doc != null)
            {
                XElement eleApp;
                // Any application element anywhere in the document can match, and the first match
                // ends the search.
                var app = doc.Descendants("application");
                for (int i = 0; i < app.Count(); ++i)
                {
                    eleApp = app.ElementAt(i);

                    string strApp = eleApp.Attribute("name").Value;
                    // Example: with the type AirCooled, an element named Acol matches. Tasc
                    // matches only shell-and-tube, kettle reboiler or thermosyphon, and Aple
                    // matches only plate.
                    if ((strApp == "Tasc" &&
                          (_ExchangerType == ExchangerType.SheelTube ||
                           _ExchangerType == ExchangerType.KettleReboiler ||
                           _ExchangerType == ExchangerType.Thermosyphon)) ||
                        ((strApp == "Acol" && _ExchangerType == ExchangerType.AirCooled) ||
                         (strApp == "Aple" && _ExchangerType == ExchangerType.Plate)))
                    {
                        bResult = true;
                        break;
                    }
                }
            }

            // Warns with the expected exchanger family's label; for a type outside the listed ones
            // the label stays empty.
            if (!bResult)
            {
                var strType = string.Empty;
                if (_ExchangerType == ExchangerType.SheelTube ||
                    _ExchangerType == ExchangerType.KettleReboiler ||
                    _ExchangerType == ExchangerType.Thermosyphon)
                {
                    strType = ApwnResources.EdrConvertRigorous_TypeItem1;
                }
                else if (_ExchangerType == ExchangerType.AirCooled)
                {
                    strType = ApwnResources.EdrConvertRigorous_TypeItem2;
                }
                else if (_ExchangerType == ExchangerType.Plate)
                {
                    strType = ApwnResources.EdrConvertRigorous_TypeItem3;
                }

                MessageBox.Show(string.Format(ApwnResources.EDR_FileNotCompatible, strType),
                                    "File Not Compatible", 
                                    MessageBoxButton.OK, 
                                    MessageBoxImage.Warning);
            }

            return bResult;
        }            
    }
}
