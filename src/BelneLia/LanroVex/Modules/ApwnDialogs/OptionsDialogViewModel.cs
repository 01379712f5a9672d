/*
 * Backs a multi-page options dialog. Unity injects one child view model per page, and the
 * constructor builds the page titles in an order that depends on the product mode.
 * AddUserControlHandlers wires each child's PropertyChanged into a shared Changed flag. Apply
 * saves only when that flag is set: it saves the Flowsheet page first and stops if that fails,
 * then saves every other page, handles the turbo-start setting and publishes result and
 * dirty-state events. OK validates Flowsheet, applies, and closes only when Apply reported no
 * error, while Cancel closes at once; both publish CloseFormEvent.
 */
using BelneLia.AspenCxs;
using BelneLia.AspenCxs.CxsViewModel;
using BelneLia.LanroVex.Infrastructure;
using BelneLia.LanroVex.Infrastructure.Events;
using BelneLia.LanroVex.MMControls.CompositeEvents;
using BelneLia.LanroVex.Modules.TurboStart;
using Microsoft.Practices.Composite.Events;
using Microsoft.Practices.Composite.Presentation.Commands;
using Microsoft.Practices.Composite.Presentation.Events;
using Microsoft.Practices.Unity;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Input;
using BelneLia.LanroVex.Localization;
using BelneLia.LanroVex.Modules.TormedorDialogs;

namespace BelneLia.LanroVex.Modules.ApwnDialogs
{
   /// <summary>
   /// Derives from DependencyObject so the page view models can be dependency properties, and
   /// implements INotifyPropertyChanged for its plain properties SelectedOption and Changed.
   /// </summary>
   public class OptionsDialogViewModel : DependencyObject, INotifyPropertyChanged
   {
      /// <summary>
      /// The container is kept for resolving the event aggregator later; the page view models are
      /// not set here but by Unity property injection when this object is resolved through the
      /// container.
      /// </summary>
      public OptionsDialogViewModel(IUnityContainer container)
      {

         UnityContainer = container;
         var cxsCase = UnityContainer.Resolve<CxsCase>();
         // No page view model has been injected yet, so the setter's reset skips every child and
         // only clears m_changed.
         Changed = false;

         // List Setup needs to match parent dialog ordering
         ListOptions = new List<string>();
         // Both branches give seven entries. In LanroVex mode Flowsheet sits at index 3, while
         // Properties mode has no Flowsheet entry at all.
         if (SystemEnvironment.IsAspenProperties)
         {
            ListOptions.Add(ApwnResources.Calculation);               // Calculation is valid only for Properties
            ListOptions.Add(ApwnResources.PropertiesBasis);
            ListOptions.Add(ApwnResources.Files);
         }
         else
         {
            ListOptions.Add(ApwnResources.Simulation);
            ListOptions.Add(ApwnResources.PropertiesBasis);
            ListOptions.Add(ApwnResources.Files);
            ListOptions.Add(ApwnResources.Flowsheet);
         }
         // These three pages follow in both modes, so Plots is index 3 in Properties mode and
         // index 4 in LanroVex mode.
         ListOptions.Add(ApwnResources.Plots);
         ListOptions.Add(ApwnResources.UpwardCompatibility);
         ListOptions.Add(ApwnResources.Advanced);
         if (SystemEnvironment.IsAspenProperties)
         {
            ListOptions.Add(ApwnResources.Startup);                  // startup is valud only for Properties
         }
      }



      /// <summary>
      /// Used to resolve IEventAggregator each time a command publishes an event.
      /// </summary>
      private IUnityContainer UnityContainer { get; set; }

      /// <summary>
      /// Must be assigned before OK or Cancel runs, since both call View.Close() on it.
      /// </summary>
      public Window View { get; set; }

      #region Dependancy Properties
      /// <summary>
      /// Each page view model is a dependency property with a null default and no change callback;
      /// the [Dependency] attribute on its wrapper lets Unity fill it when the container builds
      /// this object.
      /// </summary>
      public static DependencyProperty SimulationDialogViewModelProperty =
         DependencyProperty.Register("SimulationDialogViewModel", typeof(SimulationDialogViewModel), typeof(OptionsDialogViewModel), new FrameworkPropertyMetadata(null));

      [Dependency]
      public SimulationDialogViewModel SimulationDialogViewModel
      {
         get { return GetValue(SimulationDialogViewModelProperty) as SimulationDialogViewModel; }
         set { SetValue(SimulationDialogViewModelProperty, value); }
      }

      public static DependencyProperty PropertiesBasisDialogViewModelProperty =
         DependencyProperty.Register("PropertiesBasisDialogViewModel", typeof(PropertiesBasisDialogViewModel), typeof(OptionsDialogViewModel), new FrameworkPropertyMetadata(null));

      [Dependency]
      public PropertiesBasisDialogViewModel PropertiesBasisDialogViewModel
      {
         get { return GetValue(PropertiesBasisDialogViewModelProperty) as PropertiesBasisDialogViewModel; }
         set { SetValue(PropertiesBasisDialogViewModelProperty, value); }
      }

      public static DependencyProperty FilesDialogViewModelProperty =
         DependencyProperty.Register("FilesDialogViewModel", typeof(FilesDialogViewModel), typeof(OptionsDialogViewModel), new FrameworkPropertyMetadata(null));

      [Dependency]
      public FilesDialogViewModel FilesDialogViewModel
      {
         get { return GetValue(FilesDialogViewModelProperty) as FilesDialogViewModel; }
         set { SetValue(FilesDialogViewModelProperty, value); }
      }

      public static DependencyProperty FlowsheetDialogViewModelProperty =
         DependencyProperty.Register("FlowsheetDialogViewModel", typeof(FlowsheetDialogViewModel), typeof(OptionsDialogViewModel), new FrameworkPropertyMetadata(null));

      [Dependency]
      public FlowsheetDialogViewModel FlowsheetDialogViewModel
      {
         get { return GetValue(FlowsheetDialogViewModelProperty) as FlowsheetDialogViewModel; }
         set { SetValue(FlowsheetDialogViewModelProperty, value); }
      }

      public static DependencyProperty PlotsDialogViewModelProperty =
         DependencyProperty.Register("PlotsDialogViewModel", typeof(PlotsDialogViewModel), typeof(OptionsDialogViewModel), new FrameworkPropertyMetadata(null));

      [Dependency]
      public PlotsDialogViewModel PlotsDialogViewModel
      {
         get { return GetValue(PlotsDialogViewModelProperty) as PlotsDialogViewModel; }
         set { SetValue(PlotsDialogViewModelProperty, value); }
      }

      public static DependencyProperty UpwardCompatibilityDialogViewModelProperty =
         DependencyProperty.Register("UpwardCompatibilityDialogViewModel", typeof(UpwardCompatibilityDialogViewModel), typeof(OptionsDialogViewModel), new FrameworkPropertyMetadata(null));

      [Dependency]
      public UpwardCompatibilityDialogViewModel UpwardCompatibilityDialogViewModel
      {
         get { return GetValue(UpwardCompatibilityDialogViewModelProperty) as UpwardCompatibilityDialogViewModel; }
         set { SetValue(UpwardCompatibilityDialogViewModelProperty, value); }
      }

      public static DependencyProperty AdvancedDialogViewModelProperty =
         DependencyProperty.Register("AdvancedDialogViewModel", typeof(AdvancedDialogViewModel), typeof(OptionsDialogViewModel), new FrameworkPropertyMetadata(null));

      [Dependency]
      public AdvancedDialogViewModel AdvancedDialogViewModel
      {
         get { return GetValue(AdvancedDialogViewModelProperty) as AdvancedDialogViewModel; }
         set { SetValue(AdvancedDialogViewModelProperty, value); }
      }

      public static DependencyProperty StartupDialogViewModelProperty =
        DependencyProperty.Register("StartupDialogViewModel", typeof(StartupDialogViewModel), typeof(OptionsDialogViewModel), new FrameworkPropertyMetadata(null));

      [Dependency]
      public StartupDialogViewModel StartupDialogViewModel
      {
         get { return GetValue(StartupDialogViewModelProperty) as StartupDialogViewModel; }
         set { SetValue(StartupDialogViewModelProperty, value); }
      }

      #endregion

      #region Properties

      public event PropertyChangedEventHandler PropertyChanged;

      /// <summary>
      /// Copies the delegate to a local so a handler removed on another thread between the null
      /// check and the call cannot cause a null dereference.
      /// </summary>
      protected void OnPropertyChanged(string changed)
      {
         PropertyChangedEventHandler handler = PropertyChanged;
         if (handler != null)
         {
            handler(this, new PropertyChangedEventArgs(changed));
         }
      }
      #endregion
      #region Properties

      /// <summary>
      /// Static, so the list built by the latest constructor is what every instance returns from
      /// ListBoxOptions; its order must match the parent dialog's pages because SelectedOption is
      /// an index into it.
      /// </summary>
      private static List<string> ListOptions = null;

      /// <summary>
      /// m_changed is the aggregate dirty flag; _hasError records whether the latest Apply failed
      /// on the Flowsheet page, so OK knows whether to close.
      /// </summary>
      private bool m_changed;
      private bool _hasError;

      /// <summary>
      /// Must run after all eight page view models are injected, since each is dereferenced without
      /// a null check; after that, any child's Changed notification can mark this dialog changed.
      /// </summary>
      public void AddUserControlHandlers()
      {
         SimulationDialogViewModel.PropertyChanged += OnUCChanged;
         PropertiesBasisDialogViewModel.PropertyChanged += OnUCChanged;
         FilesDialogViewModel.PropertyChanged += OnUCChanged;
         FlowsheetDialogViewModel.PropertyChanged += OnUCChanged;
         PlotsDialogViewModel.PropertyChanged += OnUCChanged;
         UpwardCompatibilityDialogViewModel.PropertyChanged += OnUCChanged;
         AdvancedDialogViewModel.PropertyChanged += OnUCChanged;
         StartupDialogViewModel.PropertyChanged += OnUCChanged;
      }

      private void OnUCChanged(object sender, PropertyChangedEventArgs e)
      {
         // Only the Changed notification matters. OR-ing means a child reporting false never
         // clears a flag another child set; only assigning Changed = false here clears it. Senders
         // that are not optionChildViewModel are ignored.
         if (e.PropertyName.Equals("Changed"))
         {
            var child = sender as optionChildViewModel;
            if (child != null)
            {
               Changed |= child.Changed;
            }
         }
      }

      public string WindowTitle
      {
         get
         {
            if (SystemEnvironment.IsAspenProperties)
            {
               return ApwnResources.AspenPropertiesOptions;
            }
            else
            {
               return ApwnResources.LanroVexOptions;
            }
         }
      }

      public List<string> ListBoxOptions
      {
         get
         {
            // Returns the shared static list itself, not a copy.
            return ListOptions;
         }
      }

      private int _selectedOption;

      /// <summary>
      /// Index into ListBoxOptions that selects the visible page; the setter notifies on every
      /// assignment, even of an unchanged value.
      /// </summary>
      public int SelectedOption
      {
         get
         {
            return _selectedOption;
         }
         set
         {
            _selectedOption = value;
            OnPropertyChanged("SelectedOption");
         }
      }

      /// <summary>
      /// Setting false cascades to every injected page view model and resets their dirty state too;
      /// setting true touches only this flag. If a child echoes its reset through OnUCChanged,
      /// OR-ing false leaves the flag false.
      /// </summary>
      public bool Changed
      {
         get { return m_changed; }
         set
         {
            m_changed = value;
            if (!value)
            {
               if (SimulationDialogViewModel != null) { SimulationDialogViewModel.Changed = m_changed; }
               if (PropertiesBasisDialogViewModel != null) { PropertiesBasisDialogViewModel.Changed = m_changed; }
               if (FilesDialogViewModel != null) { FilesDialogViewModel.Changed = m_changed; }
               if (FlowsheetDialogViewModel != null) { FlowsheetDialogViewModel.Changed = m_changed; }
               if (PlotsDialogViewModel != null) { PlotsDialogViewModel.Changed = m_changed; }
               if (UpwardCompatibilityDialogViewModel != null) { UpwardCompatibilityDialogViewModel.Changed = m_changed; }
               if (AdvancedDialogViewModel != null) { AdvancedDialogViewModel.Changed = m_changed; }
               if (StartupDialogViewModel != null) { StartupDialogViewModel.Changed = m_changed; }
            }
            OnPropertyChanged("Changed");
         }
      }

      /// <summary>
      /// The help file name depends on the product mode, as WindowTitle does.
      /// </summary>
      public string HelpFile
      {
         get
         {
            if (SystemEnvironment.IsAspenProperties)
            {
               return "apr-ug1.chm";
            }
            else
            {
               return "userguide1.chm";
            }
         }
      }
      #endregion


      // ###############################################################################
      // Commands
      // ###############################################################################
      #region Commands

      private DelegateCommand<object> _commandOnOK = null;

      //A command that OK items
      public ICommand CommandOnOK
      {
         get
         {
            if (_commandOnOK == null)
            {
               // Commands are created on first access and cached, so bindings always receive the
               // same instance.
               _commandOnOK = new DelegateCommand<object>(ExecuteCommandOnOK);
            }
            return _commandOnOK;
         }
      }

      private void ExecuteCommandOnOK(object arg)
      {
         // Flowsheet required fields are checked before anything is saved; on failure an error box
         // is shown and the dialog stays open with nothing applied.
         if (!FlowsheetDialogViewModel.ValidateRequiredValue())
         {
            MMMessageBox.Show(ApwnResources.ValvoTecFlowsheetRequiredFields,
               SystemEnvironment.ApplicationName, MMMessageBoxButton.OK,
               MMMessageBoxImage.Error, false, 1, "apwn.chm", -1);
            return;
         }

         // Apply sets _hasError, so the dialog closes only when the Flowsheet save succeeded or
         // nothing had changed; otherwise it stays open, in LanroVex mode on the Flowsheet page.
         ExecuteCommandOnApply(arg);
         if (!_hasError)
         {
            ((CompositePresentationEvent<CloseFormEventArgs>)UnityContainer.Resolve<IEventAggregator>().GetEvent<CloseFormEvent>())
                .Publish(new CloseFormEventArgs { DialogResult = true });

            // CloseFormEvent carries DialogResult true to subscribers before the window itself
            // closes.
            View.Close();
         }
      }


      private DelegateCommand<object> _commandOnCancel = null;

      //A command that Cancel items
      public ICommand CommandOnCancel
      {
         get
         {
            if (_commandOnCancel == null)
            {
               _commandOnCancel = new DelegateCommand<object>(ExecuteCommandOnCancel);
            }
            return _commandOnCancel;
         }
      }

      /// <summary>
      /// Cancel saves nothing and does not reset Changed; it publishes DialogResult false and
      /// closes.
      /// </summary>
      private void ExecuteCommandOnCancel(object arg)
      {
         ((CompositePresentationEvent<CloseFormEventArgs>)UnityContainer.Resolve<IEventAggregator>().GetEvent<CloseFormEvent>())
             .Publish(new CloseFormEventArgs { DialogResult = false });

         View.Close();
      }


      private DelegateCommand<object> _commandOnApply = null;

      //A command that Apply items
      public ICommand CommandOnApply
      {
         get
         {
            if (_commandOnApply == null)
            {
               _commandOnApply = new DelegateCommand<object>(ExecuteCommandOnApply);
            }
            return _commandOnApply;
         }
      }

      /// <summary>
      /// When Changed is false, Apply does no work, leaves _hasError false and keeps the dialog
      /// open.
      /// </summary>
      private void ExecuteCommandOnApply(object arg)
      {
         // Do validation
         _hasError = false;
         if (Changed)
         {
            // Flowsheet is saved first and is the only page whose save result is checked; a false
            // return stops Apply before any other page is written and leaves Changed set.
            _hasError = !FlowsheetDialogViewModel.SaveValues();
            if (_hasError)
            {
               // In LanroVex mode this jumps to the Flowsheet page at index 3; Properties mode
               // has no such entry, and IndexOf would give -1 there.
               if (!SystemEnvironment.IsAspenProperties)
               {
                  SelectedOption = ListOptions.IndexOf(ApwnResources.Flowsheet);
               }
               return;
            }
            // The remaining seven pages save in a fixed order with no result checked, regardless
            // of which pages ListOptions shows in the current mode.
            SimulationDialogViewModel.SaveValues();
            PropertiesBasisDialogViewModel.SaveValues();
            FilesDialogViewModel.SaveValues();
            PlotsDialogViewModel.SaveValues();
            UpwardCompatibilityDialogViewModel.SaveValues();
            AdvancedDialogViewModel.SaveValues();
            StartupDialogViewModel.SaveValues();

            // A changed turbo-start option is written and its flag cleared, so the next Apply does
            // not write it again; otherwise, if a turbo app is running, it is restarted.
            // Afterwards Changed is reset, which clears every page, StreamResultsEvent is
            // published, and SetDocumentDirtyEvent goes out with DirtyFlag false and source
            // Optionsdialog.
            if (FilesDialogViewModel.IsTurboStartOptionChanged)
            {
               TurboStartHelper.SetTurboStartSetting(FilesDialogViewModel.IsTurboStart);
               FilesDialogViewModel.IsTurboStartOptionChanged = false;
            }
            else if (TurboStartHelper.HasTurboAppRunning())
            {
               TurboStartHelper.RestartTurboApp();
            }


            //Publish create result view event 
            Changed = false; //unset changed
            (UnityContainer.Resolve<IEventAggregator>().GetEvent<StreamResultsEvent>())
                .Publish(new StreamResultsEventArgs());
            (UnityContainer.Resolve<IEventAggregator>().GetEvent<SetDocumentDirtyEvent>())
                .Publish(new SetDocumentDirtyEventArg
                {
                   DirtyFlag = false,
                   Source = "Optionsdialog"
                });
         }
         //Do not set result because we want to stay on Dialog
      }

      #endregion
   }
}
