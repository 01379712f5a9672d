/*
 * Runs a WPF dialog where the user moves components between an available list and a selected list
 * and picks one property code from a fixed list. Unity builds the control and injects the view
 * model, which becomes the DataContext. The view model starts with every component from
 * MmgSor.GetComponentInfoM on the selected side and the first property chosen. Move and remove
 * commands shift items between the two observable lists, and Update re-evaluates which commands
 * are enabled. OK copies the choices into static fields on DethermDialog and publishes a close
 * event with DialogResult true. Cancel publishes DialogResult false and leaves those statics
 * alone.
 */
using BelneLia.LanroVex.UnmanagedWrapper;
using Microsoft.Practices.Unity;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;

namespace BelneLia.LanroVex.Modules.ApwnDialogs
{
    public partial class DethermDialog : UserControl
    {
        /// <summary>
        /// Result of the last confirmed dialog, shared by every instance and filled only by
        /// ExecuteCommandOnOK. A later OK clears and overwrites it, while Cancel keeps whatever an
        /// earlier OK stored.
        /// </summary>
        public static List<ComponentItem> SelectedComponents = new List<ComponentItem>();
        /// <summary>
        /// The change callback copies each new view model into DataContext, so the XAML bindings
        /// resolve against it.
        /// </summary>
        public static DependencyProperty ViewModelProperty = DependencyProperty.Register("ViewModel", typeof(DethermDialogViewModel), typeof(DethermDialog), new FrameworkPropertyMetadata(null, new PropertyChangedCallback(OnViewModelPropertyChanged)));

        /// <summary>
        /// Static result copy, separate from the view model's instance property of the same name;
        /// it stays null until the first OK.
        /// </summary>
        public static DethermPropItem SelectedDethermProp;

        public DethermDialog()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// Unity fills this property when it builds the control, and through the change callback
        /// that also sets the DataContext.
        /// </summary>
        [Microsoft.Practices.Unity.Dependency]
        public DethermDialogViewModel ViewModel
        {
            get
            {
                return (this.GetValue(DethermDialog.ViewModelProperty) as DethermDialogViewModel);
            }
            set
            {
                this.SetValue(DethermDialog.ViewModelProperty, value);
            }
        }

        /// <summary>
        /// The property is registered with DethermDialog as owner, so the cast matches here; a null
        /// NewValue clears the DataContext.
        /// </summary>
        private static void OnViewModelPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs args)
        {
            (d as DethermDialog).DataContext = args.NewValue;
        }
    }

    public class DethermDialogViewModel : INotifyPropertyChanged
    {
        /// <summary>
        /// Kept only to resolve the event aggregator when OK or Cancel publishes the close event.
        /// </summary>
        private Microsoft.Practices.Unity.IUnityContainer UnityContainer { get; set; }

        /// <summary>
        /// Starts empty; it fills only as items are removed from the selected list.
        /// </summary>
        private ObservableCollection<ComponentItem> _availableComponents = new ObservableCollection<ComponentItem>();
        private ObservableCollection<ComponentItem> _selectedComponents = new ObservableCollection<ComponentItem>();
        /// <summary>
        /// Each entry pairs a code with its localized description. The order matters because entry
        /// 0 becomes the default selection in the constructor.
        /// </summary>
        private ObservableCollection<DethermPropItem> _dethermProps = new ObservableCollection<DethermPropItem>() { 
            new DethermPropItem("VLEMIX", BelneLia.LanroVex.Localization.ApwnResources.Detherm_VLEMIX),
            new DethermPropItem("LLEMIX" , BelneLia.LanroVex.Localization.ApwnResources.Detherm_LLEMIX),
            new DethermPropItem("VLE" , BelneLia.LanroVex.Localization.ApwnResources.Detherm_VLE),
            new DethermPropItem("PC" , BelneLia.LanroVex.Localization.ApwnResources.Detherm_PC),
            new DethermPropItem("VC" , BelneLia.LanroVex.Localization.ApwnResources.Detherm_VC),
            new DethermPropItem("ZC" , BelneLia.LanroVex.Localization.ApwnResources.Detherm_ZC),
            new DethermPropItem("OMEGA" , BelneLia.LanroVex.Localization.ApwnResources.Detherm_OMEGA),
            new DethermPropItem("MUP" , BelneLia.LanroVex.Localization.ApwnResources.Detherm_MUP),
            new DethermPropItem("TFP" , BelneLia.LanroVex.Localization.ApwnResources.Detherm_TFP),
            new DethermPropItem("CPL" , BelneLia.LanroVex.Localization.ApwnResources.Detherm_CPL),
            new DethermPropItem("CPS" , BelneLia.LanroVex.Localization.ApwnResources.Detherm_CPS),
            new DethermPropItem("CPV" , BelneLia.LanroVex.Localization.ApwnResources.Detherm_CPV),
            new DethermPropItem("DHLS" , BelneLia.LanroVex.Localization.ApwnResources.Detherm_DHLS),
            new DethermPropItem("DHVL", BelneLia.LanroVex.Localization.ApwnResources.Detherm_DHVL),
            new DethermPropItem("DHVS", BelneLia.LanroVex.Localization.ApwnResources.Detherm_DHVS),

            new DethermPropItem("HL", BelneLia.LanroVex.Localization.ApwnResources.Detherm_HL),
            new DethermPropItem("HS", BelneLia.LanroVex.Localization.ApwnResources.Detherm_HS),
            new DethermPropItem("HV", BelneLia.LanroVex.Localization.ApwnResources.Detherm_HV),
            new DethermPropItem("KL", BelneLia.LanroVex.Localization.ApwnResources.Detherm_KL),
            new DethermPropItem("KS", BelneLia.LanroVex.Localization.ApwnResources.Detherm_KS),
            new DethermPropItem("KV", BelneLia.LanroVex.Localization.ApwnResources.Detherm_KV),
            new DethermPropItem("MUL", BelneLia.LanroVex.Localization.ApwnResources.Detherm_MUL),
            new DethermPropItem("MUV", BelneLia.LanroVex.Localization.ApwnResources.Detherm_MUV),
            new DethermPropItem("PL", BelneLia.LanroVex.Localization.ApwnResources.Detherm_PL),
            new DethermPropItem("PS", BelneLia.LanroVex.Localization.ApwnResources.Detherm_PS),
            new DethermPropItem("RHOL" , BelneLia.LanroVex.Localization.ApwnResources.Detherm_RHOL),
            new DethermPropItem("RHOS" , BelneLia.LanroVex.Localization.ApwnResources.Detherm_RHOS),
            new DethermPropItem("RHOV" , BelneLia.LanroVex.Localization.ApwnResources.Detherm_RHOV),
            new DethermPropItem("SIGL" , BelneLia.LanroVex.Localization.ApwnResources.Detherm_SIGL),
            new DethermPropItem("VL" , BelneLia.LanroVex.Localization.ApwnResources.Detherm_VL),
            new DethermPropItem("VS" , BelneLia.LanroVex.Localization.ApwnResources.Detherm_VS),
            new DethermPropItem("VV" , BelneLia.LanroVex.Localization.ApwnResources.Detherm_VV),
            
            new DethermPropItem("CPLMX" , BelneLia.LanroVex.Localization.ApwnResources.Detherm_CPLMX),
            new DethermPropItem("CPSMX" , BelneLia.LanroVex.Localization.ApwnResources.Detherm_CPSMX),
            new DethermPropItem("CPVMX" , BelneLia.LanroVex.Localization.ApwnResources.Detherm_CPVMX),
            new DethermPropItem("GLXS" , BelneLia.LanroVex.Localization.ApwnResources.Detherm_GLXS),
            new DethermPropItem("HLXS" , BelneLia.LanroVex.Localization.ApwnResources.Detherm_HLXS),
            new DethermPropItem("HLMX" , BelneLia.LanroVex.Localization.ApwnResources.Detherm_HLMX),
            new DethermPropItem("HSMX" , BelneLia.LanroVex.Localization.ApwnResources.Detherm_HSMX),
            new DethermPropItem("HVMX" , BelneLia.LanroVex.Localization.ApwnResources.Detherm_HVMX),
            new DethermPropItem("KLMX" , BelneLia.LanroVex.Localization.ApwnResources.Detherm_KLMX),
            new DethermPropItem("KSMX" , BelneLia.LanroVex.Localization.ApwnResources.Detherm_KSMX),
            new DethermPropItem("KVMX" , BelneLia.LanroVex.Localization.ApwnResources.Detherm_KVMX),
            new DethermPropItem("MULMX" , BelneLia.LanroVex.Localization.ApwnResources.Detherm_MULMX),
            new DethermPropItem("MUVMX" , BelneLia.LanroVex.Localization.ApwnResources.Detherm_MUVMX),
            new DethermPropItem("RHOLMX" , BelneLia.LanroVex.Localization.ApwnResources.Detherm_RHOLMX),
            new DethermPropItem("RHOSMX" , BelneLia.LanroVex.Localization.ApwnResources.Detherm_RHOSMX),
            new DethermPropItem("RHOVMX" , BelneLia.LanroVex.Localization.ApwnResources.Detherm_RHOVMX),
            new DethermPropItem("SIGLMX" , BelneLia.LanroVex.Localization.ApwnResources.Detherm_SIGLMX),
            new DethermPropItem("VLMX" , BelneLia.LanroVex.Localization.ApwnResources.Detherm_VLMX),
            new DethermPropItem("VSMX" , BelneLia.LanroVex.Localization.ApwnResources.Detherm_VSMX),
            new DethermPropItem("VVMX" , BelneLia.LanroVex.Localization.ApwnResources.Detherm_VVMX) };


        #region Constructor
        public DethermDialogViewModel(Microsoft.Practices.Unity.IUnityContainer container)
        {
            // Field initializers have already run, so both component lists and DethermProps exist
            // before the body uses them.
            this.UnityContainer = container;

            // Get list in dll
            List<ComponentItem> componentsInfomation = MmgSor.GetComponentInfoM();
            foreach (var item in componentsInfomation)
            {
                // This resolves to the view model's own SelectedComponents collection, not the
                // static list on DethermDialog. So every component from the list starts as
                // selected and AvailableComponents stays empty.
                SelectedComponents.Add(item);
            }

            // Sets the instance property to the first entry, "VLEMIX", so OK has a value to copy
            // even if the user picks nothing.
            SelectedDethermProp = DethermProps[0];
        }
        #endregion

        #region Public Methods
        /// <summary>
        /// Triggers the <see cref="PropertyChanged" /> event upon a change to a property.
        /// </summary>
        /// <param name="propertyName">The property name.</param>
        public virtual void OnPropertyChanged(string propertyName)
        {
            // The handler is copied into a local first, so a subscriber detaching between the null
            // check and the call cannot cause a null invocation.
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                PropertyChangedEventArgs args = new PropertyChangedEventArgs(propertyName);
                handler(this, args);
            }
        }

        #endregion
        #region Event
        public event PropertyChangedEventHandler PropertyChanged;
        #endregion


        #region commands

        #region Properties
        public ObservableCollection<ComponentItem> AvailableComponents
        {
            get
            {
                return this._availableComponents;
            }
        }
        public ObservableCollection<ComponentItem> SelectedComponents
        {
            get
            {
                return this._selectedComponents;
            }
        }
        public ObservableCollection<DethermPropItem> DethermProps
        {
            get
            {
                return this._dethermProps;
            }
        }
        /// <summary>
        /// Plain auto-property that raises no PropertyChanged, so assigning it in code does not
        /// refresh a bound view.
        /// </summary>
        public DethermPropItem SelectedDethermProp { get; set; }
        /// <summary>
        /// Holds the items highlighted in the available list. Setting it refreshes command states,
        /// because MoveCommand's enablement depends on it.
        /// </summary>
        public IList BindableAvailableComponentsItems
        {
            get
            {
                return this._bindableAvailableComponentsItems;
            }
            set
            {
                this._bindableAvailableComponentsItems = value;
                OnPropertyChanged("BindableAvailableComponentsItems");
                Update();
            }
        }

        /// <summary>
        /// Holds the items highlighted in the selected list; RemoveCommand's enablement depends on
        /// it, so the setter calls Update.
        /// </summary>
        public IList BindableSelectedComponentsItems
        {
            get
            {
                return this._bindableSelectedComponentsItems;
            }
            set
            {
                this._bindableSelectedComponentsItems = value;
                OnPropertyChanged("BindableSelectedComponentsItems");
                Update();
            }
        }
        #endregion

        #region OK

        public System.Windows.Input.ICommand CommandOnOK
        {
            get
            {
                // Created lazily and cached, so every binding gets the same command instance.
                return this._commandOnOK ?? (this._commandOnOK = new Microsoft.Practices.Composite.Presentation.Commands.DelegateCommand<object>(ExecuteCommandOnOK));
            }
        }

        private void ExecuteCommandOnOK(object arg)
        {
            // Clears first so the static holds exactly the current selection and not leftovers
            // from an earlier OK.
            DethermDialog.SelectedComponents.Clear();
            foreach (var comp in this.SelectedComponents)
            {
                DethermDialog.SelectedComponents.Add(comp);
            }
            // Stores a new DethermPropItem with the same Name and Description, not the list entry
            // itself.
            DethermDialog.SelectedDethermProp = new DethermPropItem(this.SelectedDethermProp.Name, this.SelectedDethermProp.Description);
            // The close event is published only after both statics are written, so a subscriber
            // reacting to DialogResult true sees the new values.
            this.UnityContainer.Resolve<Microsoft.Practices.Composite.Events.IEventAggregator>().GetEvent<BelneLia.LanroVex.MMControls.CompositeEvents.CloseFormEvent>().Publish(new BelneLia.LanroVex.MMControls.CompositeEvents.CloseFormEventArgs { DialogResult = true });
        }
        #endregion

        #region Cancel

        public System.Windows.Input.ICommand CommandOnCancel
        {
            get
            {
                return this._commandOnCancel ?? (this._commandOnCancel = new Microsoft.Practices.Composite.Presentation.Commands.DelegateCommand<object>(ExecuteCommandOnCancel));
            }
        }

        private void ExecuteCommandOnCancel(object arg)
        {
            // Publishes DialogResult false without touching the statics, so they keep the values
            // from the last OK, or their initial ones.
            this.UnityContainer.Resolve<Microsoft.Practices.Composite.Events.IEventAggregator>().GetEvent<BelneLia.LanroVex.MMControls.CompositeEvents.CloseFormEvent>().Publish(new BelneLia.LanroVex.MMControls.CompositeEvents.CloseFormEventArgs { DialogResult = false });
        }
        #endregion

        #region REMOVE
        public System.Windows.Input.ICommand RemoveCommand
        {
            get
            {
                // Built with a can-execute check; Update must raise RaiseCanExecuteChanged for the
                // button state to follow selection changes.
                return this._removeCommand ?? (this._removeCommand = new Microsoft.Practices.Composite.Presentation.Commands.DelegateCommand<object>(this.ExecuteRemoveCommand, this.CanExecuteRemoveCommand));
            }
        }
        private void ExecuteRemoveCommand(object arg)
        {
            List<ComponentItem> itemsToDel = new List<ComponentItem>();
            // Every highlighted item is appended to the end of AvailableComponents, so original
            // ordering is not restored. With selected [A,B,C] and highlighted [B], the result is
            // selected [A,C] and available [..., B].
            foreach (var item in this.BindableSelectedComponentsItems)
            {
                ComponentItem comp = item as ComponentItem;
                this.AvailableComponents.Add(comp);
                itemsToDel.Add(comp);
            }
            // Removal waits for a second loop so SelectedComponents is not changed while the
            // highlighted list is still being enumerated, in case that list follows it.
            foreach (var item in itemsToDel)
            {
                this.SelectedComponents.Remove(item);
            }
            Update();
        }

        private bool CanExecuteRemoveCommand(object arg)
        {
            // Enabled only when a highlight list has been set and holds at least one item; before
            // the first assignment it is null.
            return this.BindableSelectedComponentsItems != null && this.BindableSelectedComponentsItems.Count > 0;
        }

        public System.Windows.Input.ICommand RemoveAllCommand
        {
            get
            {
                return this._removeAllCommand ?? (this._removeAllCommand = new Microsoft.Practices.Composite.Presentation.Commands.DelegateCommand<object>(this.ExecuteRemoveAllCommmand, this.CanExecuteRemoveAllCommand));
            }
        }
        private void ExecuteRemoveAllCommmand(object arg)
        {
            // Each item is appended to AvailableComponents before the single Clear. Enumerating
            // one collection while adding to the other is allowed because they are different
            // collections.
            foreach (var item in this.SelectedComponents)
            {
                this.AvailableComponents.Add(item);
            }
            this.SelectedComponents.Clear();
            Update();
        }

        private bool CanExecuteRemoveAllCommand(object arg)
        {
            // The null test never fails, since the field is initialized and has no setter, so this
            // amounts to a count check.
            return this.SelectedComponents != null && this.SelectedComponents.Count > 0;
        }

        #endregion

        #region MOVE
        /// <summary>
        /// Typed as DelegateCommand&lt;object&gt;, unlike the others, so Update can call
        /// RaiseCanExecuteChanged on it without a cast.
        /// </summary>
        public Microsoft.Practices.Composite.Presentation.Commands.DelegateCommand<object> MoveCommand
        {
            get
            {
                return this._moveCommand ?? (this._moveCommand = new Microsoft.Practices.Composite.Presentation.Commands.DelegateCommand<object>(this.ExecuteMoveCommand, this.CanExecuteMoveCommand));
            }
        }
        /// <summary>
        /// Mirror of ExecuteRemoveCommand: highlighted available items are appended to
        /// SelectedComponents, then removed from AvailableComponents in a second loop.
        /// </summary>
        private void ExecuteMoveCommand(object arg)
        {
            List<ComponentItem> itemsToDel = new List<ComponentItem>();
            foreach (var item in this.BindableAvailableComponentsItems)
            {
                ComponentItem comp = item as ComponentItem;
                this.SelectedComponents.Add(comp);
                itemsToDel.Add(comp);
            }
            foreach (var item in itemsToDel)
            {
                this.AvailableComponents.Remove(item);
            }
            Update();
        }

        private bool CanExecuteMoveCommand(object arg)
        {
            // Enabled only while at least one item is highlighted in the available list.
            return this.BindableAvailableComponentsItems != null && this.BindableAvailableComponentsItems.Count > 0;
        }


        public System.Windows.Input.ICommand MoveAllCommand
        {
            get
            {
                return this._moveAllCommand ?? (this._moveAllCommand = new Microsoft.Practices.Composite.Presentation.Commands.DelegateCommand<object>(this.ExecuteMoveAllCommand, this.CanExecuteMoveAllCommmand));
            }
        }
        private void ExecuteMoveAllCommand(object arg)
        {
            // Appends the whole available list in its current order to the end of the selected
            // list, then empties the source.
            foreach (var item in this.AvailableComponents)
            {
                this.SelectedComponents.Add(item);
            }
            this.AvailableComponents.Clear();
            Update();
        }

        private bool CanExecuteMoveAllCommmand(object arg)
        {
            return this.AvailableComponents != null && this.AvailableComponents.Count > 0;
        }
        #endregion

        /// <summary>
        /// Called after every list change or highlight change so each of the four buttons
        /// re-queries its can-execute method. Reading the properties also creates any command not
        /// yet built.
        /// </summary>
        private void Update()
        {
            this.MoveCommand.RaiseCanExecuteChanged();
            (this.MoveAllCommand as Microsoft.Practices.Composite.Presentation.Commands.DelegateCommand<object>).RaiseCanExecuteChanged();
            (this.RemoveCommand as Microsoft.Practices.Composite.Presentation.Commands.DelegateCommand<object>).RaiseCanExecuteChanged();
            (this.RemoveAllCommand as Microsoft.Practices.Composite.Presentation.Commands.DelegateCommand<object>).RaiseCanExecuteChanged();
        }

        /// <summary>
        /// Backing fields for the two highlight lists; both stay null until a setter assigns them.
        /// </summary>
        private System.Collections.IList _bindableAvailableComponentsItems;
        private System.Collections.IList _bindableSelectedComponentsItems;

        /// <summary>
        /// Lazily built command caches, each filled on first read of its property.
        /// </summary>
        private Microsoft.Practices.Composite.Presentation.Commands.DelegateCommand<object> _commandOnOK;
        private Microsoft.Practices.Composite.Presentation.Commands.DelegateCommand<object> _commandOnCancel;
        private Microsoft.Practices.Composite.Presentation.Commands.DelegateCommand<object> _removeCommand;
        private Microsoft.Practices.Composite.Presentation.Commands.DelegateCommand<object> _removeAllCommand;
        private Microsoft.Practices.Composite.Presentation.Commands.DelegateCommand<object> _moveCommand;
        private Microsoft.Practices.Composite.Presentation.Commands.DelegateCommand<object> _moveAllCommand;
        #endregion
    }

    /// <summary>
    /// Plain holder pairing a property code with its display text; the dialog keeps a copy of the
    /// confirmed one.
    /// </summary>
    public class DethermPropItem
    {
        public DethermPropItem(string name, string description)
        {
            this.Name = name;
            this.Description = description;
        }
        public string Name { get; set; }
        public string Description { get; set; }
    }
}
