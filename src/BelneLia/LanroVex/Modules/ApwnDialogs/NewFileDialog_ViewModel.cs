/*
 * Backs a new-file dialog in which the user starts from a blank document, from a recently used
 * template, from a template file picked in a native open-file dialog, or from a template found in
 * a category folder under the application's Templates directory. The constructor builds the
 * category list from those folders and turns the stored recently-used list into items, dropping
 * paths whose files no longer exist. Changing SelectedCategory reloads Templates, while Selection
 * and RecentTemplateSelection drive a text preview read from the template file and enable the
 * create command. Creating sets DialogResult, IsBlank, IsBlankBatchProcess and SelectedTemplate
 * for the caller to read after the view closes, and moves the chosen template to the front of the
 * recently-used list. View must be assigned before any category or selection change, because the
 * preview writes straight into the view.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Windows.Input;
using BelneLia.LanroVex.Infrastructure;
using BelneLia.LanroVex.Localization;
using BelneLia.LanroVex.Modules.ApwnApplication;
using AxAdvancedFileDialogLib;
using Microsoft.Practices.Composite.Presentation.Commands;
using Microsoft.Practices.Unity;

namespace BelneLia.LanroVex.Modules.ApwnDialogs
{
    /// <summary>
    /// New dialog view model.
    /// </summary>
    public class NewFileDialog_ViewModel : INotifyPropertyChanged
    {
        /// <summary>
        /// Starts as the first (Blank) entry of whichever category list is active; the setter of
        /// SelectedCategory may restore the previous value when the user cancels the file picker.
        /// </summary>
        private TemplateCategory _selectedCategory;

        // List of _templates in template path
        private ObservableCollection<TemplateItem> _templates;

        // selected file name
        private TemplateItem _selection;

        /// <summary>
        /// Same collection object as SystemEnvironment.MostRecentlyUsedTemplates, so removals and
        /// insertions here change that stored list, which ExecuteCreateCommand then saves with the
        /// application settings.
        /// </summary>
        private readonly StringCollection _mru;

        /// <summary>
        /// Once set to true, SetPreview returns at once; it is set just before a selection that
        /// leads straight to closing the dialog.
        /// </summary>
        private bool _noPreview;

        /// <summary>
        /// Category list used when IsAspenProperties is false: Blank, My and a separator row,
        /// followed by the folder categories that InitialCategories appends.
        /// </summary>
        private readonly ObservableCollection<TemplateCategory> _templateCategories =
            new ObservableCollection<TemplateCategory>
            {
                new TemplateCategory
                {
                    // These Id strings are what the SelectedCategory setter matches on to choose
                    // its behaviour, so they must stay in step with it.
                    Id = "Blank",
                    Name = ApwnResources.TemplatesBlank,
                    Blank = true,
                    Separator = false,
                },
                new TemplateCategory
                {
                    Id = "My",
                    Name = ApwnResources.TemplatesMy,
                    Blank = false,
                    Separator = false
                },
                new TemplateCategory
                {
                    Id = "Separator",
                    Name = ApwnResources.TemplatesInstalled,
                    Blank = false, Separator = true
                },
            };

        /// <summary>
        /// Category list used when IsAspenProperties is true; it has no separator row, and folder
        /// categories are appended after My.
        /// </summary>
        private readonly ObservableCollection<TemplateCategory> _aproptemplateCategories =
            new ObservableCollection<TemplateCategory>
            {
                new TemplateCategory
                {
                    // Same Id values as the other list, so the SelectedCategory setter handles
                    // both lists alike.
                    Id = "Blank",
                    Name = ApwnResources.TemplatesBlank,
                    Blank = true,
                    Separator = false,
                },
                new TemplateCategory
                {
                    Id = "My",
                    Name = ApwnResources.TemplatesMy,
                    Blank = false,
                    Separator = false
                },
            };

        /// <summary>
        /// Shared by every instance because it is static; SelectedCategory and Templates hand out
        /// this same collection rather than a copy.
        /// </summary>
        private static ObservableCollection<TemplateItem> _blanktemplates = new ObservableCollection<TemplateItem>
        {
            new TemplateItem()
            {
                // Path repeats the display text; ExecuteCreateCommand and SetPreview compare Path
                // against these resource strings to recognise a blank choice rather than a file.
                Text = ApwnResources.BlankSimulation,
                Image = ValvoTec.Images.ImageResources.New,
                Path = ApwnResources.BlankSimulation
            },
            new TemplateItem()
            {
                Text = ApwnResources.BlankBatchProcess,
                Image = ValvoTec.Images.ImageResources.New,
                Path = ApwnResources.BlankBatchProcess
            }
        };

        /// <summary>
        /// Single blank entry that replaces the two above when IsAspenProperties is true.
        /// </summary>
        private static ObservableCollection<TemplateItem> _blankCasetemplates = new ObservableCollection<TemplateItem>()
        {
            new TemplateItem()
            {
                // Matched by ExecuteCreateCommand and SetPreview in the same way as
                // BlankSimulation.
                Text = ApwnResources.BlankCase,
                Image = ValvoTec.Images.ImageResources.New,
                Path = ApwnResources.BlankCase,
            }
        };

        /// <summary>
        /// Maximum number of paths kept in the recently-used list after a create; surplus entries
        /// are cut from the end.
        /// </summary>
        private const int MostRecentlyUsedTemplateLimit = 10;
        /// <summary>
        /// Filled once in the constructor from the recently-used paths whose files exist, in stored
        /// order.
        /// </summary>
        private readonly ObservableCollection<TemplateItem> _recentTemplates = new ObservableCollection<TemplateItem>();
        /// <summary>
        /// Backing field of RecentTemplateSelection; the Selection setter compares against it by
        /// reference.
        /// </summary>
        public TemplateItem _recentTemplateSelection;

        /// <summary>
        /// Creates a new instance of the <see cref="NewFileDialog_ViewModel"/> class.
        /// </summary>
        /// <param name="container">The IUnityContainer instance.</param>
        public NewFileDialog_ViewModel(IUnityContainer container)
        {
            // Kept so that the container is available when categories are later selected.
            UnityContainer = container;
            // Runs before _selectedCategory is set; it relies only on the field initializers,
            // which have already created both category lists.
            InitialCategories();
            _selectedCategory = SystemEnvironment.IsAspenProperties
                                    ? _aproptemplateCategories[0]
                                    : _templateCategories[0];

            // May be null, in which case no recent templates are shown and creates do not update
            // any list.
            _mru = SystemEnvironment.MostRecentlyUsedTemplates;
            if (_mru != null)
            {
                // Iterating a copy lets the loop below remove missing entries from _mru without
                // changing the collection it is walking.
                var removeDuplicate = new StringCollection();
                foreach (string mruItem in _mru)
                {
                    removeDuplicate.Add(mruItem);
                }

                foreach (string mruItem in removeDuplicate)
                {
                    // Each recent path becomes an item whose text is the file name without its
                    // extension, for example "Base.apt" becomes "Base".
                    var file = new FileInfo(mruItem);
                    if (file.Exists)
                    {
                        _recentTemplates.Add(
                            new TemplateItem()
                            {
                                Text = file.Name.Substring(0, file.Name.Length - file.Extension.Length),
                                Image = ValvoTec.Images.ImageResources.OpenTemplate32,
                                Path = file.FullName
                            });
                    }
                    else
                    {
                        // Paths whose files are gone are removed from the stored list, so they
                        // stay out of later sessions once the settings are saved.
                        _mru.Remove(mruItem);
                    }
                }
            }
        }

        /// <summary>
        /// Used only to resolve IApwnApplication when a category is selected.
        /// </summary>
        private IUnityContainer UnityContainer { get; set; }

        /// <summary>
        /// Set by the owner of the dialog; SetPreview, ResetSelection and both commands dereference
        /// it.
        /// </summary>
        public NewFileDialog View { get; set; }

        /// <summary>
        /// Chooses between the two category lists on every read, using the same flag that the
        /// constructor and InitialCategories use.
        /// </summary>
        public ObservableCollection<TemplateCategory> TemplateCategories
        {
            get
            {
                if (SystemEnvironment.IsAspenProperties)
                {
                    return _aproptemplateCategories;
                }

                return _templateCategories;
            }
        }

        /// <summary>
        /// Each category Id leads to a different path: Blank shows the built-in blank items, My
        /// opens a file picker and may finish the dialog at once, and any other Id lists template
        /// files from the folder of that name.
        /// </summary>
        public TemplateCategory SelectedCategory
        {
            get { return _selectedCategory; }

            set
            {
                // Reference comparison, so re-selecting the same category instance does nothing
                // and does not reopen the file picker.
                if (!ReferenceEquals(value, _selectedCategory))
                {
                    var oldValue = _selectedCategory;
                    _selectedCategory = value;
                    if (_selectedCategory.Id == "Blank")
                    {
                        // Clearing Selection makes its getter fall back to the first blank item on
                        // the next read.
                        Selection = null;
                        SetPreview(null);
                        _templates = SystemEnvironment.IsAspenProperties ? _blankCasetemplates : _blanktemplates;
                        if (PropertyChanged != null)
                        {
                            PropertyChanged(this, new PropertyChangedEventArgs("Templates"));
                        }
                    }
                    else
                    {
                        if (_selectedCategory.Id == "My")
                        {
                            IApwnApplication app = UnityContainer.Resolve<IApwnApplication>();
                            bool Isapropenvironment = SystemEnvironment.IsAspenProperties;
                            // Created and disposed within this call; CreateControl is called
                            // before the dialog methods are used.
                            AxAdvancedFileDialog fileDialog = new AxAdvancedFileDialog();
                            fileDialog.CreateControl();
                            // The filter is a "description (pattern)|pattern||" string that
                            // restricts the picker to the template extension of the current
                            // environment, .aprt or .apt.
                            string fileFilter = Isapropenvironment
                                                    ? ApwnResources.FileType_Templates + " (*.aprt)|*.aprt||"
                                                    : ApwnResources.FileType_Templates + " (*.apt)|*.apt||";

                            fileDialog.SetFilter(fileFilter);
                            // Starting folder is
                            // CommonApplicationData\BelneLia\<ApplicationNameWithPathVersion>\Templates;
                            // it is applied only when that folder exists.
                            string CurrentPath =
                                Path.Combine(
                                    Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData),
                                    "BelneLia", SystemEnvironment.ApplicationNameWithPathVersion, "Templates");
                            if (Directory.Exists(CurrentPath))
                            {
                                fileDialog.SetInitialDir(CurrentPath);
                            }
                            fileDialog.SetChangeDir(0);
                            // A non-zero return counts as confirmation; the path is read even on
                            // cancel, and the check below needs both conditions to hold.
                            bool okPressed = fileDialog.ShowOpenFileDialog(0) != 0;
                            string selFile = fileDialog.GetPathName();
                            fileDialog.Dispose();

                            if (okPressed && !string.IsNullOrEmpty(selFile))
                            {
                                // Set before Selection so that SetPreview skips loading a preview
                                // for a dialog that is about to close.
                                _noPreview = true;
                                Selection = new TemplateItem
                                {
                                    Path = selFile,
                                };

                                // Closes the dialog with OK and records the picked file as
                                // SelectedTemplate; the early return skips the SelectedCategory
                                // notification.
                                ExecuteCreateCommand(null);
                                Debug.WriteLine(
                                    "Open file dialog before new dialog is shown - created simulation from {0}",
                                    selFile);
                                return;
                            }
                            else
                            {
                                Debug.WriteLine(
                                    "Open file dialog before new dialog is shown has been cancelled - no new simulation");
                                // Restores the field without raising PropertyChanged, so the list
                                // box would otherwise still show My as selected.
                                _selectedCategory = oldValue;
                                System.Windows.Threading.Dispatcher dispatcher =
                                    System.Windows.Threading.Dispatcher.CurrentDispatcher;
                                // Deferred through the dispatcher so that the list box is reset
                                // after the current selection change has finished being processed,
                                // not while the binding is still applying My.
                                dispatcher.BeginInvoke(new Action(ResetSelection));
                                return;
                            }
                        }
                        else
                        {
                            Selection = null;
                            SetPreview(null);
                            // A fresh collection for each folder category, so nothing is shared
                            // with the static blank lists.
                            _templates = new ObservableCollection<TemplateItem>();
                            // Folder is <MMTOPDir>\Templates\<category Id>, the same folders that
                            // InitialCategories scanned to create these categories.
                            var dir = new DirectoryInfo(Path.Combine(
                                                            ApwnApplication.ApwnApplication.MMTOPDir,
                                                            "Templates",
                                                            _selectedCategory.Id));
                            if (dir.Exists)
                            {
                                IApwnApplication app = UnityContainer.Resolve<IApwnApplication>();
                                bool Isapropenvironment = SystemEnvironment.IsAspenProperties;

                                foreach (FileInfo fi in dir.GetFiles())
                                {
                                    // Case-insensitive comparison, so "X.APT" is listed just like
                                    // "x.apt"; files with any other extension are skipped.
                                    if (string.Compare(fi.Extension, Isapropenvironment ? ".aprt" : ".apt", true) == 0)
                                    {
                                        _templates.Add(new TemplateItem()
                                                           {
                                                               Text =
                                                                   fi.Name.Substring(0,
                                                                                     fi.Name.Length - fi.Extension.Length),
                                                               Image = ValvoTec.Images.ImageResources.OpenTemplate32,
                                                               Path = fi.FullName,
                                                           });
                                    }
                                }
                            }

                            if (PropertyChanged != null)
                            {
                                PropertyChanged(this, new PropertyChangedEventArgs("Templates"));
                            }
                        }
                    }

                    // Raised for the Blank and folder paths only, because the My path returns
                    // before reaching it.
                    if (PropertyChanged != null)
                    {
                        PropertyChanged(this, new PropertyChangedEventArgs("SelectedCategory"));
                    }
                }
            }
        }

        /// <summary>
        /// Runs later on the dispatcher and puts the categories list box back on the restored
        /// category's index.
        /// </summary>
        private void ResetSelection()
        {
            View.listBoxCategories.SelectedIndex = TemplateCategories.IndexOf(_selectedCategory);
        }

        /// <summary>
        /// On first read before any category change, it yields the blank list of the current
        /// environment.
        /// </summary>
        public ObservableCollection<TemplateItem> Templates
        {
            get
            {
                if (_templates == null)
                {
                    _templates = SystemEnvironment.IsAspenProperties ? _blankCasetemplates : _blanktemplates;
                }

                return _templates;
            }

            // Also clears Selection, which in turn refreshes the create command.
            private set
            {
                _templates = value;
                Selection = null;
                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs("Templates"));
                }
            }
        }

        /// <summary>
        /// The getter never returns null while the blank lists are intact: when the backing field
        /// is null it stores and returns the first blank item of the current environment.
        /// </summary>
        public TemplateItem Selection
        {
            get
            {
                return _selection ??
                       (_selection = SystemEnvironment.IsAspenProperties ? _blankCasetemplates[0] : _blanktemplates[0]);
            }

            set
            {
                if (!ReferenceEquals(_selection, value))
                {
                    _selection = value;
                    if (_selection != null)
                    {
                        // When this value came from RecentTemplateSelection it is the same
                        // instance, so the recent selection is kept; any other pick clears the
                        // recent list's selection.
                        if (!ReferenceEquals(_selection, _recentTemplateSelection))
                        {
                            RecentTemplateSelection = null;
                        }
                        SetPreview(_selection);
                    }

                    // The command may not have been created yet if the view has not bound to
                    // cmdCreate.
                    if (_createCommand != null)
                    {
                        _createCommand.RaiseCanExecuteChanged();
                    }

                    if (PropertyChanged != null)
                    {
                        PropertyChanged(this, new PropertyChangedEventArgs("Selection"));
                    }
                }
            }
        }

        /// <summary>
        /// Recently used template files.
        /// </summary>
        public ObservableCollection<TemplateItem> RecentTemplates
        {
            get { return _recentTemplates; }
        }

        /// <summary>
        /// Selected of recently used template files.
        /// </summary>
        public TemplateItem RecentTemplateSelection
        {
            get
            {
                return _recentTemplateSelection;
            }

            // Picking a recent template also routes it through Selection, so the create command
            // and preview use one value.
            set
            {
                if (!ReferenceEquals(_recentTemplateSelection, value))
                {
                    _recentTemplateSelection = value;
                    if (_recentTemplateSelection != null)
                    {
                        // Selection keeps this value as the recent selection because the two are
                        // the same instance.
                        Selection = _recentTemplateSelection;
                        SetPreview(_recentTemplateSelection);
                    }

                    if (_createCommand != null)
                    {
                        _createCommand.RaiseCanExecuteChanged();
                    }

                    if (PropertyChanged != null)
                    {
                        PropertyChanged(this, new PropertyChangedEventArgs("RecentTemplateSelection"));
                    }
                }
            }
        }

        private DelegateCommand<object> _cancelCommand;

        /// <summary>
        /// Created lazily on first read and then reused.
        /// </summary>
        public ICommand cmdCancel
        {
            get
            {
                return _cancelCommand ?? (_cancelCommand = new DelegateCommand<object>(ExecuteCancelCommand));
            }
        }

        private void ExecuteCancelCommand(object arg)
        {
            // Leaves IsBlank, IsBlankBatchProcess and SelectedTemplate at their current values.
            DialogResult = DialogResult.Cancel;
            View.Close();
        }

        private DelegateCommand<object> _createCommand;

        /// <summary>
        /// Created lazily and stored so that selection setters can call RaiseCanExecuteChanged on
        /// it.
        /// </summary>
        public ICommand cmdCreate
        {
            get
            {
                return _createCommand ??
                       (_createCommand = new DelegateCommand<object>(ExecuteCreateCommand, CanExecuteCreateCommand));
            }
        }

        /// <summary>
        /// Result fields are written after View.Close returns, so a caller reading them must wait
        /// until this method has finished, for example after a modal show returns.
        /// </summary>
        private void ExecuteCreateCommand(object arg)
        {
            DialogResult = DialogResult.OK;
            View.Close();

            // Because Selection falls back to a blank item, item is that blank default when
            // nothing else was chosen.
            TemplateItem item = Selection ?? RecentTemplateSelection;
            if (item == null)
            {
                return;
            }

            // Blank choices are recognised by comparing Path with the localized resource strings;
            // they set flags and leave SelectedTemplate and the recent list untouched.
            if (item.Path == ApwnResources.BlankSimulation || item.Path == ApwnResources.BlankCase)
            {
                IsBlank = true;
                IsBlankBatchProcess = false;
            }
            else if (item.Path == ApwnResources.BlankBatchProcess)
            {
                IsBlank = false;
                IsBlankBatchProcess = true;
            }
            else
            {
                IsBlank = false;
                IsBlankBatchProcess = false;
                SelectedTemplate = item.Path;

                // Moves the path to the front without duplicates; for example, with 10 entries and
                // a new path, the insert makes 11 and the loop removes index 10, the oldest.
                if (_mru != null)
                {
                    if (_mru.Contains(SelectedTemplate))
                    {
                        _mru.Remove(SelectedTemplate);
                    }

                    _mru.Insert(0, SelectedTemplate);

                    while (_mru.Count > MostRecentlyUsedTemplateLimit)
                    {
                        _mru.RemoveAt(MostRecentlyUsedTemplateLimit);
                    }
                }

                // Saved only for template files, since blank choices leave the recent list
                // unchanged.
                SystemEnvironment.ApplicationSettings.Save();
            }
        }

        /// <summary>
        /// Re-evaluated whenever Selection or RecentTemplateSelection raises
        /// RaiseCanExecuteChanged.
        /// </summary>
        private bool CanExecuteCreateCommand(object arg)
        {
            return (Selection != null || RecentTemplateSelection != null);
        }

        /// <summary>
        /// Shows the description block of a template file in the view's preview, or clears it for
        /// null, blank items or any read failure.
        /// </summary>
        private void SetPreview(TemplateItem newSelection)
        {
            if (_noPreview)
            {
                return;
            }

            if (newSelection == null || newSelection.Path == ApwnResources.BlankSimulation
                || newSelection.Path == ApwnResources.BlankCase)
            {
                View.previewDocument.Text = null;
                return;
            }

            try
            {
                string text;
                using (var reader = new StreamReader(newSelection.Path))
                {
                    text = reader.ReadToEnd();
                }

                // Line breaks are removed before the search, so the start pattern is found even
                // where the file wraps it and the description lines run together.
                text = text.Replace("\r\n", "");

                // The pattern ends in an opening quote, so the scan below begins inside a quoted
                // string.
                var templateStartPattern = "? \\ DESCRIP DESCRIP = ( \"";
                int index = text.IndexOf(templateStartPattern);
                if (index != -1)
                {
                    text = text.Substring(index + templateStartPattern.Length);

                    bool insideQuotes = true;
                    // Tracks quotes and cuts at the first ')' outside quotes. For example, for
                    // `One" "Two" ) rest`, the ')' follows the closing quote and a space, and
                    // Substring(0, i - 1) keeps `One" "Two"`; the text then becomes shorter than
                    // i, which ends the loop.
                    for (int i = 0; i < text.Length; i++)
                    {
                        if (text[i] == '"')
                        {
                            insideQuotes = !insideQuotes;
                            continue;
                        }

                        if (text[i] == ')')
                        {
                            if (!insideQuotes)
                            {
                                text = text.Substring(0, i - 1);
                            }
                        }
                    }

                    // Each `" "` between quoted parts becomes a line break and any remaining quote
                    // also becomes one, so the example above ends as `One`, a break, `Two` and a
                    // trailing break.
                    text = text.Replace("\" \"", "\n");
                    text = text.Replace('"', '\n');
                    View.previewDocument.Text = text;
                }
            }
            catch (Exception)
            {
                View.previewDocument.Text = null;
            }
        }


        /// <summary>
        /// Gets the exit result.
        /// </summary>
        public DialogResult DialogResult { get; private set; }

        /// <summary>
        /// Gets the flag indicating whether the selected item is a blank simulation.
        /// </summary>
        public bool IsBlank { get; private set; }


        /// <summary>
        /// Gets the flag indicating whether the selected item is a blank batch process.
        /// </summary>
        public bool IsBlankBatchProcess { get; private set; }

        /// <summary>
        /// Gets the selected template path.
        /// </summary>
        public string SelectedTemplate { get; private set; }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Same immediate-create path as a confirmed My pick, for an item activated by double
        /// click; a null or empty path is ignored.
        /// </summary>
        public void OnDoubleClickSelection(string path)
        {
            if (string.IsNullOrEmpty(path))
            {
                return;
            }

            _noPreview = true;
            Selection = new TemplateItem
            {
                Path = path,
            };

            ExecuteCreateCommand(null);
        }

        /// <summary>
        /// Adds a category for each subfolder of &lt;MMTOPDir&gt;\Templates that holds at least one
        /// file of the current template extension; known folder names get localized display names,
        /// and any other folder shows its own name.
        /// </summary>
        private void InitialCategories()
        {
            var categories = TemplateCategories;

            var dir =
                new DirectoryInfo(
                    Path.Combine(
                        ApwnApplication.ApwnApplication.MMTOPDir,
                        "Templates"));
            if (dir.Exists)
            {
                string pattern = SystemEnvironment.IsAspenProperties ? "*.aprt" : "*.apt";
                foreach (DirectoryInfo subDir in dir.GetDirectories())
                {
                    // Folders with no matching template files get no category, so the user never
                    // sees an empty category.
                    if (!subDir.EnumerateFiles(pattern).Any(fi => fi.Exists))
                    {
                        continue;
                    }

                    string local;
                    switch (subDir.Name)
                    {
                        case "Air Separation":
                            local = ApwnResources.TemplatesAirSeparation;
                            break;
                        case "Chemical Processes":
                            local = ApwnResources.TemplatesChemical;
                            break;
                        case "Electrolytes":
                            local = ApwnResources.TemplatesElectrolytes;
                            break;
                        case "Gas Processing":
                            local = ApwnResources.TemplatesGasProcessing;
                            break;
                        case "Metallurgy":
                            local = ApwnResources.TemplatesMetallurgy;
                            break;
                        case "Pharmaceutical":
                            local = ApwnResources.TemplatesPharmaceutical;
                            break;
                        case "Polymers":
                            local = ApwnResources.TemplatesPolymers;
                            break;
                        case "Refinery":
                            local = ApwnResources.TemplatesRefinery;
                            break;
                        case "Solids":
                            local = ApwnResources.TemplatesSolids;
                            break;
                        case "User":
                            local = ApwnResources.TemplatesUser;
                            break;
                        default:
                            local = subDir.Name;
                            break;
                    }

                    // Appended to the active list after the fixed entries, using the folder name
                    // as Id so that the SelectedCategory setter can rebuild the path.
                    TemplateCategories.Add(new TemplateCategory
                    {
                        Id = subDir.Name,
                        Name = local,
                        Blank = false,
                        Separator = false
                    });
                }
            }
        }
    }
}
