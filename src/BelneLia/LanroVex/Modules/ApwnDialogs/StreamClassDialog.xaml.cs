/*
 * Lets the user pick a stream class for one stream, or for the global setting, from a combo box
 * and optionally write that choice back to the case. The view model builds the choice list once
 * from the global "option_list", adding a default label. It also reads the current value from the
 * stream path, or from the global path when no stream path is given. The window makes the view
 * model its DataContext and preselects the class passed in. When isUpdateStreamClass is set, OK
 * saves through the view model. Cancel clears NewStreamClass so the caller sees an empty result.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Controls;
using Microsoft.Practices.Unity;
using Microsoft.Practices.Composite.Presentation.Commands;
using BelneLia.LanroVex.Modules.ApwnApplication;
using BelneLia.LanroVex.Infrastructure;
using BelneLia.LanroVex.MMControls;
using BelneLia.AspenCxs.CxsViewModel;
using ValvoTec;
using System.Windows.Markup;
using System.Windows.Input;
using System.Collections.Generic;
using BelneLia.LanroVex.Localization;
using BelneLia.AspenCxs;
using System.Collections.ObjectModel;
using BelneLia.LanroVex.Modules.TormedorDialogs;

namespace BelneLia.LanroVex.Modules.ApwnDialogs
{
    /// <summary>
    /// ViewModel to be used with the StreamClass Dialog 
    /// </summary>
    public class StreamClassDialogViewModel : MMViewModel, optionChildViewModel
    {
        #region Fields
        /// <summary>
        /// Set to true by any assignment to SelectedStreamClass, including the one the dialog makes
        /// right after building this view model.
        /// </summary>
        private bool m_changed;

        private readonly string strDefault = ApwnResources.DefaultStreamClass;
        /// <summary>
        /// The choices are always read from this path, and it is also the value target when no
        /// stream path is given.
        /// </summary>
        private readonly string strGlobalSettingPath = "Top.appModelV8.Setup.Global.Input.SCLASS";
        private string m_selectedStreamClass;
        private string m_streamClassPath;

        private ObservableCollection<string> m_streamClassList = new ObservableCollection<string>();
        #endregion

        public StreamClassDialogViewModel(IUnityContainer container, string streamClassPath)
        {
            this.UnityContainer = container;
            var doc = UnityContainer.Resolve<CxsCase>();

            Changed = false;
            StreamClassList.Clear();

            List<string> lstItems = new List<string>();
            // The options come from the global path even when a stream path was passed, so every
            // stream is offered the same list.
            var optionList = CxsConverter.ValueToStringArray(doc.BatchGet(strGlobalSettingPath, "option_list"));
            // The default label is sorted together with the options, so it need not come first;
            // for example, options {"Y","X"} give the label, X and Y in string order. An option
            // equal to the label appears twice.
            lstItems.Add(strDefault);
            if (optionList != null && optionList.Length > 0)
            {
                foreach (string s in optionList)
                {
                    lstItems.Add(s);
                }
            }
            lstItems.Sort();
            foreach (string s in lstItems)
            {
                StreamClassList.Add(s);
            }

            // A null or empty path falls back to the global setting, so the dialog then reads and
            // writes the global stream class.
            if (string.IsNullOrEmpty(streamClassPath))
            {
                m_streamClassPath = strGlobalSettingPath;
            }
            else
            {
                m_streamClassPath = streamClassPath;
            }

            var streamClass = CxsConverter.ValueToString(doc.BatchGet(m_streamClassPath, "value"));

            // An empty stored value is shown as the default label; SelectedStreamClassValue turns
            // the label back into an empty string when saving.
            m_selectedStreamClass = string.IsNullOrEmpty(streamClass) ? strDefault : streamClass;
        }

        #region Properties
        public bool Changed
        {
            get { return m_changed; }
            set
            {
                m_changed = value;
                // Notification is raised only when the flag becomes true; resetting it to false is
                // silent.
                if (m_changed)
                {
                    OnPropertyChanged("Changed");
                }
            }
        }

        public ObservableCollection<string> StreamClassList
        {
            get
            {
                return this.m_streamClassList;
            }
        }

        public string SelectedStreamClass
        {
            get { return m_selectedStreamClass; }
            set
            {
                // Only Changed is notified here, not SelectedStreamClass itself.
                m_selectedStreamClass = value;
                Changed = true;
            }
        }

        public string SelectedStreamClassValue
        {
            get
            {
                // Choosing the default label writes an empty string, so the stored value is
                // cleared rather than set to the label text.
                return m_selectedStreamClass == strDefault ? string.Empty : m_selectedStreamClass;
            }
        }
        #endregion

        /// <summary>
        /// Reached through OKButtonCommand; it writes the value but, unlike
        /// SaveSelectedStreamClass, does not ask the document to refresh its forms.
        /// </summary>
        private void ClickOkButton()
        {
            var doc = UnityContainer.Resolve<CxsCase>();
            doc.BatchSet(m_streamClassPath, "value", SelectedStreamClassValue);
        }

        /// <summary>
        /// Writes the selection and then refreshes every form, passing this view model as the
        /// sender; the resolved document is cast to ApwnDocument to reach UpdateAllForms.
        /// </summary>
        public void SaveSelectedStreamClass()
        {
            var doc = UnityContainer.Resolve<CxsCase>();
            doc.BatchSet(m_streamClassPath, "value", SelectedStreamClassValue);

            var apwnDoc = UnityContainer.Resolve<IApwnDocument>();
            if (apwnDoc != null)
                (apwnDoc as ApwnDocument).UpdateAllForms(new MMControls.CompositeEvents.UpdateAllEventArgs(), this);
        }

        #region OKButtonCommand
        private ICommand _OKButtonCommand;
        public ICommand OKButtonCommand
        {
            get
            {
                // Created on first access and reused afterwards.
                if (_OKButtonCommand == null)
                {
                    _OKButtonCommand = new DelegateCommand<object>(this.ExecuteOKButtonCommand, this.CanExecuteOKButtonCommand);
                }
                return _OKButtonCommand;
            }
        }

        private void ExecuteOKButtonCommand(object parameter)
        {
            ClickOkButton();
        }
        private bool CanExecuteOKButtonCommand(object arg)
        {
            // The command is always enabled.
            return true;
        }
        #endregion
    }

    /// <summary>
    /// Interaction logic for StreamClassDialog.xaml
    /// </summary>
    [ProgId("ValvoTec.StreamClassDialog")]
    public partial class StreamClassDialog : Window
    {
        #region Fields

        /// <summary>
        /// Empty, so a missing stream path reaches the view model as "" and selects the global
        /// path.
        /// </summary>
        private readonly string strSettingPath = "";
        private string streamPath = string.Empty;

        #endregion

        public StreamClassDialog(IUnityContainer container, string streamFullPath, string streamClass)
        {
            InitializeComponent();

            //Set StreamClass Setting path and current Stream Class
            if (!string.IsNullOrEmpty(streamFullPath))
                streamPath = streamFullPath;
            else
                streamPath = strSettingPath;

            this.UnityContainer = container;
            this.NewStreamClass = streamClass;

            // The view model is given the stream path; an empty path makes it read and save the
            // global setting.
            this.ViewModel = new StreamClassDialogViewModel(container, streamPath);
            // This assignment marks the view model as changed before the user does anything.
            this.ViewModel.SelectedStreamClass = streamClass;

            SetOwner();
        }

        #region Properties
        [Dependency]
        public StreamClassDialogViewModel ViewModel
        {
            get { return GetValue(ViewModelProperty) as StreamClassDialogViewModel; }
            set { SetValue(ViewModelProperty, value); }
        }
        public string NewStreamClass { get; set; }
        /// <summary>
        /// Set by the caller before the dialog is shown; when true, OK persists the choice through
        /// the view model.
        /// </summary>
        public bool isUpdateStreamClass { get; set; }

        [Dependency]
        public IUnityContainer UnityContainer { get; set; }
        #endregion

        #region Dependency Properties
        public static DependencyProperty ViewModelProperty =
            DependencyProperty.Register(
                "ViewModel",
                typeof(StreamClassDialogViewModel),
                typeof(StreamClassDialog),
                new FrameworkPropertyMetadata((StreamClassDialogViewModel)null,
                    new PropertyChangedCallback(OnViewModelPropertyChanged)));

        private static void OnViewModelPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs args)
        {
            StreamClassDialog dlg = d as StreamClassDialog;
            // A null new value leaves the existing DataContext in place.
            if (args.NewValue != null)
            {
                // XAML bindings resolve against the view model from here on.
                dlg.DataContext = args.NewValue;
                (args.NewValue as StreamClassDialogViewModel).View = dlg;
            }
        }
        #endregion

        private void SetOwner()
        {

            // An owner is set only when the application resolves to the concrete type and its
            // active window is a ValvoTecWindow; otherwise the dialog has no owner.
            var app = UnityContainer.Resolve<IApwnApplication>() as ApwnApplication.ApwnApplication;
            if (app == null)
                return;

            var mainwin = app.ActiveWindow as ValvoTecWindow;
            if (mainwin != null)
                this.Owner = mainwin;
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            // Cleared so that a caller reading NewStreamClass after Cancel gets an empty string.
            this.NewStreamClass = "";
            this.DialogResult = false;
            this.Close();
        }

        private void btnOK_Click(object sender, RoutedEventArgs e)
        {
            // With no class passed in, Window_Loaded leaves nothing selected, so OK shows this
            // error until the user picks an item.
            if (cbxStreamClassList.SelectedItem == null)
            {
                MMMessageBox.Show(ApwnResources.StreamClassDialog_ErrorMessage, ApwnResources.LanroVex, MMMessageBoxButton.OK, MMMessageBoxImage.Error, false, 1, "apwn.chm", -1);
                return;
            }

            // The displayed text is kept here, so the default label stays as the label text, while
            // the save below writes the view model's SelectedStreamClassValue.
            this.NewStreamClass = cbxStreamClassList.SelectedValue.ToString();
            if (isUpdateStreamClass)
            {
                ViewModel.SaveSelectedStreamClass();
            }

            this.DialogResult = true;
            this.Close();
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // Preselects the class handed to the constructor.
            if (!string.IsNullOrEmpty(this.NewStreamClass))
            {
                cbxStreamClassList.SelectedValue = this.NewStreamClass;
            }
            else
            {
                cbxStreamClassList.SelectedItem = null;
            }
            
        }
    }
}
