/*
 * Provides a contextual ribbon tab group that follows whichever SpecChem plot control is linked to
 * the active document screen, and exposes that control's curve visibility, grid lines and time
 * settings. Shell events from the event aggregator and changes to the group's visibility call
 * UpdatePlotControl, which resolves the control through the shell application and stores it in the
 * read-only PlotControl property. That property's change callback moves the curves-changed
 * subscription to the new control, rebuilds the variables menu, refreshes the tab label, copies
 * the chart update behavior, binds the grid-type selection two-way to the control's grid-line
 * flags and reads the time unit. Time text editors check typed values when they lose focus; an
 * invalid value shows a warning and restores a value from the plot. A separate add-in resolves the
 * group from the Unity container and adds it to the ribbon.
 */
namespace BelneLia.LanroVex.Modules.SpecChemPlot
{
    using Microsoft.Practices.Composite.Events;
    using Microsoft.Practices.Composite.UnityExtensions;
    using Microsoft.Practices.Unity;
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Windows;
    using BelneLia.LanroVex.Infrastructure.Events;
    using BelneLia.LanroVex.Localization;
    using BelneLia.LanroVex.MMControls;
    using BelneLia.LanroVex.MMControls.Plotting;
    using BelneLia.Visualisation.CommonShell;
    using Microsoft.Practices.Composite.Presentation.Events;
    using BelneLia.LanroVex.Infrastructure;
    using Infragistics.Windows.Ribbon;
    using System.Windows.Data;
    using System.Windows.Controls;
    using System.Globalization;

    /// <summary>
    /// SpecChem Plot Contextual Tab Group
    /// </summary>
    public partial class SpecChemPlotRibbonGroup : ContextualTabGroup
    {
        #region Fields

        private const string DefaultDoubleFormat = "G6";
        /// <summary>
        /// The four grid choices are created once per group. AxisGridTypeConverter returns these
        /// exact instances, and ConvertBack compares against them by reference, so a selection only
        /// maps back to grid flags if it is one of these objects.
        /// </summary>
        private readonly BindingComboItem AxisGridType_Mesh = new BindingComboItem("Mesh", ApwnResources.PlotFormatRibbon_ComboItem_Mesh);
        private readonly BindingComboItem AxisGridType_Vertical = new BindingComboItem("Vertical", ApwnResources.PlotFormatRibbon_Vertical);
        private readonly BindingComboItem AxisGridType_Horizontal = new BindingComboItem("Horizontal", ApwnResources.PlotFormatRibbon_Horizontal);
        private readonly BindingComboItem AxisGridType_NoGrid = new BindingComboItem("NoGrid", ApwnResources.PlotFormatRibbon_ComboItem_NoGrid);

        private readonly IUnityContainer _unityContainer;
        /// <summary>
        /// Filled on the first read of AxisGridTypes and then kept, so the combo's items stay the
        /// same instances that the converter hands back.
        /// </summary>
        private IEnumerable<BindingComboItem> _axisGridTypes;

        #endregion

        #region Properties

        /// <summary>
        /// Gets the linked plot control.
        /// </summary>
        public SpecChemPlotControl PlotControl
        {
            // Set only through the private setter, by UpdatePlotControl. Callers outside the class
            // can read it but not replace it.
            get { return (SpecChemPlotControl)GetValue(PlotControlProperty); }
            private set { SetValue(PlotControlPropertyKey, value); }
        }

        /// <summary>
        /// PlotControl property key
        /// </summary>
        public static readonly DependencyPropertyKey PlotControlPropertyKey = DependencyProperty.RegisterReadOnly(
            "PlotControl",
            typeof(SpecChemPlotControl),
            typeof(SpecChemPlotRibbonGroup),
            new PropertyMetadata(OnPlotControlPropertyChanged));

        /// <summary>
        /// PlotControl property
        /// </summary>
        public static readonly DependencyProperty PlotControlProperty = PlotControlPropertyKey.DependencyProperty;

        /// <summary>
        /// On plot control's property changed event
        /// </summary>
        private static void OnPlotControlPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            (d as SpecChemPlotRibbonGroup).OnPlotControlChanged(
                (SpecChemPlotControl)e.OldValue,
                (SpecChemPlotControl)e.NewValue);
        }

        /// <summary>
        /// Gets or sets the chart update behavior.
        /// </summary>
        public RuntimeChartUpdateBehavior ChartUpdateBehavior
        {
            // Taken from the linked plot control each time a non-null control is linked. It is not
            // updated again until the next link.
            get { return (RuntimeChartUpdateBehavior)GetValue(ChartUpdateBehaviorProperty); }
            set { SetValue(ChartUpdateBehaviorProperty, value); }
        }

        /// <summary>
        /// ChartUpdateBehavior property
        /// </summary>
        public static readonly DependencyProperty ChartUpdateBehaviorProperty =
            DependencyProperty.Register(
                "ChartUpdateBehavior",
                typeof(RuntimeChartUpdateBehavior),
                typeof(SpecChemPlotRibbonGroup));

        /// <summary>
        /// Gets or sets the time unit.
        /// </summary>
        public string TimeUnit
        {
            // Filled by UpdateTimeUnit from the units provider. If no provider is registered, it
            // keeps its previous value.
            get { return (string)GetValue(TimeUnitProperty); }
            set { SetValue(TimeUnitProperty, value); }
        }

        /// <summary>
        /// TimeUnit property
        /// </summary>
        public static readonly DependencyProperty TimeUnitProperty =
            DependencyProperty.Register(
                "TimeUnit",
                typeof(string),
                typeof(SpecChemPlotRibbonGroup),
                new PropertyMetadata(OnTimeUnitPropertyChanged));

        /// <summary>
        /// On Time Unit Property Changed
        /// </summary>
        private static void OnTimeUnitPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            (d as SpecChemPlotRibbonGroup).OnTimeUnitChanged((string)e.OldValue, (string)e.NewValue);
        }

        /// <summary>
        /// Raised when the Time Unit has changed
        /// </summary>
        protected virtual void OnTimeUnitChanged(string oldValue, string newValue)
        {
        }

        /// <summary>
        /// Gets the plot grid types available for user selection
        /// </summary>
        public IEnumerable<BindingComboItem> AxisGridTypes
        {
            get
            {
                // Builds the array lazily on the first call. Every later call returns the same
                // array, and its order (mesh, vertical, horizontal, none) is the order shown to
                // the user.
                if (_axisGridTypes == null)
                {
                    _axisGridTypes = new[]
                    {
                        AxisGridType_Mesh,
                        AxisGridType_Vertical,
                        AxisGridType_Horizontal,
                        AxisGridType_NoGrid
                    };
                }

                return _axisGridTypes;
            }
        }

        /// <summary>
        /// Gets or sets the selected axis grid type
        /// </summary>
        public BindingComboItem SelectedAxisGridType
        {
            // Driven by the MultiBinding set in OnPlotControlChanged. Choosing an item writes both
            // grid-line flags back to the plot control.
            get { return (BindingComboItem)GetValue(SelectedAxisGridTypeProperty); }
            set { SetValue(SelectedAxisGridTypeProperty, value); }
        }

        /// <summary>
        /// SelectedAxisGridType property
        /// </summary>
        public static readonly DependencyProperty SelectedAxisGridTypeProperty = DependencyProperty.Register(
            "SelectedAxisGridType",
            typeof(BindingComboItem),
            typeof(SpecChemPlotRibbonGroup));

        /// <summary>
        /// Gets or sets the ribbon label.
        /// </summary>
        public string RibbonLabel
        {
            // Set by UpdateRibbonLabel only while a plot control is linked, so it keeps its last
            // text after the control is cleared.
            get { return GetValue(RibbonLabelProperty) as string; }
            set { SetValue(RibbonLabelProperty, value); }
        }

        /// <summary>
        /// RibbonLabel property
        /// </summary>
        public static readonly DependencyProperty RibbonLabelProperty =
            DependencyProperty.Register(
                "RibbonLabel",
                typeof(string),
                typeof(SpecChemPlotRibbonGroup));

        #endregion

        /// <summary>
        /// Constructor
        /// </summary>
        public SpecChemPlotRibbonGroup(IUnityContainer unityContainer)
        {
            // The container is needed later to resolve the event aggregator, the shell application
            // and the units provider.
            if (unityContainer == null)
            {
                throw new ArgumentNullException("unityContainer");
            }

            // Creates the named tools (menuToolVariables and the time text editors) that the
            // following lines and the handlers use.
            this.InitializeComponent();

            // Each tab uses the group as its DataContext, so XAML bindings in the tabs resolve
            // against this class's properties, such as AxisGridTypes and TimeUnit.
            foreach (var tab in Tabs)
            {
                tab.DataContext = this;
            }

            // Headers are read again each time the menu opens, because a curve's resolved display
            // name can change after the menu items were built.
            menuToolVariables.Opening += menuToolVariables_Opening;

            // Subscribe events
            this.SubscribeEvents(unityContainer);
            // Stored after SubscribeEvents has run. Until this line, ResolveLinkedPlotControl sees
            // a null field and returns null.
            this._unityContainer = unityContainer;
        }

        private void menuToolVariables_Opening(object sender, Infragistics.Windows.Ribbon.Events.ToolOpeningEventArgs e)
        {
            // Only the headers are renamed here. Items are added or removed only by
            // RefreshMenuToolItems.
            this.UpdateMenuItemHeaders();
        }

        #region Private

        /// <summary>
        /// Update header's string for ToolMenuItem
        /// </summary>
        private void UpdateMenuItemHeaders()
        {
            // Walks the current menu items and skips any item whose Tag is not a curve. Each
            // remaining header is reset from its curve's ResolvedDisplayName.
            foreach (var item in this.menuToolVariables.Items)
            {
                ToolMenuItem toolMenuItem = item as ToolMenuItem;
                if (toolMenuItem != null &&
                    toolMenuItem.Tag is ISpecChemPlotCurve)
                {
                    string headerTitle = (toolMenuItem.Tag as ISpecChemPlotCurve).ResolvedDisplayName;
                    if (!string.IsNullOrEmpty(headerTitle))
                    {
                        // WPF menu headers treat a single underscore as an access-key marker, so
                        // each one is doubled to show it literally. For example, "T_1" becomes
                        // "T__1" and displays as "T_1". Null or empty names are assigned
                        // unchanged.
                        headerTitle = headerTitle.Replace("_", "__");
                    }

                    toolMenuItem.Header = headerTitle;
                }
            }
        }

        /// <summary>
        /// Regenerates menu items of the variable tool
        /// </summary>
        private void RefreshMenuToolItems()
        {
            // Discards every existing item and rebuilds the list from the linked control's curves.
            // It is called when the control changes, when its curve collection changes and when
            // the global unit set changes.
            MenuTool menu = this.menuToolVariables;
            menu.Items.Clear();

            SpecChemPlotControl pc = this.PlotControl;
            if (pc != null)
            {
                // Curves are listed in strip chart and profile modes. With no plot control the
                // menu stays empty after the Clear above.
                if (pc.Mode == SpecChemPlotMode.StripChart || pc.Mode == SpecChemPlotMode.ProfilePlot)
                {
                    foreach (var curve in pc.AllCurves)
                    {
                        string headerTitle = curve.ResolvedDisplayName;
                        if (!string.IsNullOrEmpty(headerTitle))
                        {
                            headerTitle = headerTitle.Replace("_", "__");
                        }

                        // The curve is kept in Tag so that UpdateMenuItemHeaders can find it again
                        // and rename the item.
                        ToolMenuItem menuItem = new ToolMenuItem()
                        {
                            Header = headerTitle,
                            IsCheckable = true,
                            Tag = curve
                        };

                        // An item's check state is bound two-way to its curve's IsVisible, so
                        // ticking an item shows or hides the curve, and changes made elsewhere
                        // update the tick. A curve of any other type gets a checkable item with no
                        // binding.
                        if (curve is SpecChemPlotVariable)
                        {
                            menuItem.SetBinding(
                                MenuItem.IsCheckedProperty,
                                curve as SpecChemPlotVariable,
                                SpecChemPlotVariable.IsVisibleProperty.Name,
                                System.Windows.Data.BindingMode.TwoWay);
                        }
                        else if (curve is SpecChemProfilePlotVector)
                        {
                            menuItem.SetBinding(
                              MenuItem.IsCheckedProperty,
                              curve as SpecChemProfilePlotVector,
                              SpecChemProfilePlotVector.IsVisibleProperty.Name,
                              System.Windows.Data.BindingMode.TwoWay);
                        }

                        // After each click the plot control is asked to rebuild its curves, so
                        // that a visibility change is drawn.
                        menuItem.Click += variableToolMenuItem_Click;
                        menu.Items.Add(menuItem);
                    }
                }
            }
        }

        /// <summary>
        /// Event handler for ToolMenuItems in variables tool.
        /// </summary>
        private void variableToolMenuItem_Click(object sender, RoutedEventArgs e)
        {
            // Reads the current PlotControl rather than the clicked item's curve. A click while
            // nothing is linked does nothing.
            var pc = this.PlotControl;
            if (pc != null)
            {
                pc.RefreshPlottingCurves();
            }
        }

        /// <summary>
        /// Handles when PlotControl property changes.
        /// </summary>
        private void OnPlotControlChanged(
            SpecChemPlotControl oldValue,
            SpecChemPlotControl newValue)
        {
            // The old control is unhooked before the new one is hooked, so only the linked control
            // can trigger menu rebuilds.
            if (oldValue != null)
            {
                oldValue.CurvesCollectionChanged -= PlotControl_CurvesCollectionChanged;
            }

            if (newValue != null)
            {
                newValue.CurvesCollectionChanged += PlotControl_CurvesCollectionChanged;
            }

            // Runs even when the new value is null; in that case the menu is cleared and the label
            // keeps its previous text.
            RefreshMenuToolItems();
            UpdateRibbonLabel();

            // Inside this callback, PlotControl already holds newValue, so the rest runs only when
            // a control was linked.
            var pc = this.PlotControl;
            if (pc != null)
            {
                // Update runtime chart update behavior
                this.ChartUpdateBehavior = pc.ChartUpdateBehavior;

                // Binding grid type to selected type in the plot
                MultiBinding binding = new MultiBinding()
                {
                    Bindings =
                    {
                        new Binding()
                        {
                            // The order of the two inner bindings (horizontal first, then
                            // vertical) must match the value indices read by Convert and the array
                            // order returned by ConvertBack.
                            Source = pc,
                            Path = new PropertyPath(SpecChemPlotControl.ShowHorizontalGridLinesProperty),
                            Mode = BindingMode.TwoWay,
                        },

                        new Binding()
                        {
                            Source = pc,
                            Path = new PropertyPath(SpecChemPlotControl.ShowVerticalGridLinesProperty),
                            Mode = BindingMode.TwoWay,
                        },
                    },
                    Converter = new AxisGridTypeConverter(this),
                    Mode = BindingMode.TwoWay,
                };

                // Replaces any earlier binding on SelectedAxisGridType, so the selection follows
                // only the newly linked control.
                BindingOperations.SetBinding(this, SelectedAxisGridTypeProperty, binding);

                // The time unit is read here so that the editors show the right unit as soon as a
                // control is linked.
                UpdateTimeUnit();
            }
        }

        /// <summary>
        /// Event handler of plot control's CurvesCollectionChanged event
        /// </summary>
        private void PlotControl_CurvesCollectionChanged(object sender, EventArgs e)
        {
            // The curve list changed, so the whole menu is rebuilt rather than just renamed.
            RefreshMenuToolItems();
        }

        /// <summary>
        /// Subscrible composit presentation events
        /// </summary>
        private void SubscribeEvents(IUnityContainer unityContainer)
        {
            // All three subscriptions use the container passed to the constructor, because the
            // field has not been assigned yet at this point.
            var eventAggregator = unityContainer.Resolve<IEventAggregator>();
            eventAggregator.GetEvent<GlobalUnitSetChangedEvent>().Subscribe(this.OnGlobalUnitSetChangedEvent);
            eventAggregator.GetEvent<ActiveDocumentScreenChangedEvent>().Subscribe(this.OnActiveDocumentScreenChanged);
            eventAggregator.GetEvent<RibbonLinkedElementChangedEvent>().Subscribe(this.OnRibbonLinkedElementChangedEvent);
        }

        /// <summary>
        /// Updates ribbon label which render ribbon tab header.
        /// </summary>
        private void UpdateRibbonLabel()
        {
            // The label switches between the batch-sep text and the batch-process text, using the
            // linked control's IsBatchSep flag.
            if (this.PlotControl != null)
            {
                this.RibbonLabel = this.PlotControl.IsBatchSep ?
                    ApwnResources.SpecChemPlot_RibbonText_BatchSepPlot :
                    ApwnResources.SpecChemPlot_RibbonText_BatchProcessPlot;
            }
        }

        /// <summary>
        /// Raises when IsVisible property changes on ContextualTabGroup
        /// </summary>
        protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            // When the contextual group is shown or hidden, it looks up the linked control again,
            // so it tracks the current screen. Base handling runs after that.
            if (e.Property == ContextualTabGroup.IsVisibleProperty)
            {
                this.UpdatePlotControl();
            }

            base.OnPropertyChanged(e);
        }

        /// <summary>
        /// Handler for GlobalUnitSetChangedEvent event
        /// </summary>
        private void OnGlobalUnitSetChangedEvent(GlobalUnitSetChangedEventArgs e)
        {
            // A unit set change rebuilds the menu, then reads the default display unit again.
            this.RefreshMenuToolItems();
            this.UpdateTimeUnit();
        }

        /// <summary>
        /// Event handler for ActiveDocumentScreen changed event
        /// </summary>
        private void OnActiveDocumentScreenChanged(ActiveDocumentScreenChangedEventArgs e)
        {
            // Switching documents can change or remove the linked control, so the lookup is done
            // again.
            UpdatePlotControl();
        }

        private void OnRibbonLinkedElementChangedEvent(RibbonLinkedElementChangedEventArgs e)
        {
            // Same lookup as for a screen change, triggered when a screen reports a different
            // ribbon-linked element.
            UpdatePlotControl();
        }

        private void UpdateTimeUnit()
        {
            // TryResolve returns null when no provider is registered; TimeUnit is then left as it
            // was.
            var adbUnitsProvider = _unityContainer.TryResolve<IAdbUnitsProvider>();
            if (adbUnitsProvider != null)
            {
                this.TimeUnit = adbUnitsProvider.GetDefaultDisplayUnits(24);
            }
        }

        private void UpdatePlotControl()
        {
            // A dependency property callback fires only when the value actually changes. Resolving
            // the same control again therefore does not rebuild the menu or rebind, while
            // resolving null unlinks the current control.
            this.PlotControl = ResolveLinkedPlotControl();
        }

        private SpecChemPlotControl ResolveLinkedPlotControl()
        {
            // Returns null while the field is unset, for example if the visibility callback or an
            // event runs before the constructor's last step.
            if (_unityContainer == null)
            {
                return null;
            }

            var shellApp = _unityContainer.TryResolve<IShellApplication>();
            // Any missing link in the chain from shell application to active window to active
            // document screen gives null, which unlinks the plot.
            if (shellApp == null || shellApp.ActiveWindow == null || shellApp.ActiveWindow.ActiveDocumentScreen == null)
            {
                return null;
            }

            ScreenContentControl activeScreen = shellApp.ActiveWindow.ActiveDocumentScreen;

            // A SpecChemPlotScreen exposes its control directly through scpc. Any other screen is
            // asked for its active ribbon-linked element, and the cast gives null when that
            // element is not a SpecChemPlotControl.
            SpecChemPlotScreen specChemplotscreen = activeScreen as SpecChemPlotScreen;
            if (specChemplotscreen != null)
            {
                return specChemplotscreen.scpc;
            }
            else
            {
                return RibbonAwareness.GetActiveRibbonLinkedElement(activeScreen) as SpecChemPlotControl;
            }
        }

        /// <summary>
        /// Raises when user changes fixed time span
        /// </summary>
        private void textEditorFixedTimeSpan_LostFocus(object sender, RoutedEventArgs e)
        {
            var pc = this.PlotControl;
            if (pc != null)
            {
                // The span must be strictly positive. For example, "0", "-5" or "abc" give null,
                // while "12.5" gives 12.5.
                var positiveValue = GetPositiveValue(this.textEditorFixedTimeSpan.Text);
                if (!positiveValue.HasValue)
                {
                    RaiseInvalidInputBox(pc);
                    // After the warning, the editor is reset to the length of the plot's current
                    // zoom range.
                    this.textEditorFixedTimeSpan.Value = pc.plotControl.PlotData.ZoomRange.Length;
                }
                else
                {
                    // Writing the parsed number back to Value replaces the typed text with the
                    // parsed value.
                    this.textEditorFixedTimeSpan.Value = positiveValue;
                }
            }
        }

        /// <summary>
        /// Raises when user changes fixed time range start
        /// </summary>
        private void textEditorFixedTimeRangeStart_LostFocus(object sender, RoutedEventArgs e)
        {
            var pc = this.PlotControl;
            if (pc != null)
            {
                // Zero is allowed for the start, but it must stay below the chart update
                // behavior's FixedTimeRangeEnd. For example, with an end of 100, a typed "100" is
                // rejected and "0" is accepted.
                var positiveValue = GetPositiveValue(this.textEditorFixedTimeRangeStart.Text, true);
                if (!positiveValue.HasValue || positiveValue >= pc.ChartUpdateBehavior.FixedTimeRangeEnd)
                {
                    RaiseInvalidInputBox(pc);
                    // An invalid start is replaced by the left edge of the plot's current zoom
                    // range.
                    this.textEditorFixedTimeRangeStart.Value = pc.plotControl.PlotData.ZoomRange.Left;
                }
                else
                {
                    this.textEditorFixedTimeRangeStart.Value = positiveValue;
                }
            }
        }

        /// <summary>
        /// Raises when user changes fixed time range end
        /// </summary>
        private void textEditorFixedTimeRangeEnd_LostFocus(object sender, RoutedEventArgs e)
        {
            var pc = this.PlotControl;
            if (pc != null)
            {
                // The end must be strictly positive and greater than FixedTimeRangeStart. For
                // example, with a start of 10, "10" is rejected and "10.5" is accepted.
                var positiveValue = GetPositiveValue(this.textEditorFixedTimeRangeEnd.Text);
                if (!positiveValue.HasValue || positiveValue <= pc.ChartUpdateBehavior.FixedTimeRangeStart)
                {
                    RaiseInvalidInputBox(pc);
                    // An invalid end is replaced by the right edge of the plot's current zoom
                    // range.
                    this.textEditorFixedTimeRangeEnd.Value = pc.plotControl.PlotData.ZoomRange.Right;
                }
                else
                {
                    this.textEditorFixedTimeRangeEnd.Value = positiveValue;
                }
            }
        }

        /// <summary>
        /// Raises when user changes Profile plot curret time;
        /// </summary>
        private void textEditorCurentProfileTime_LostFocus(object sender, RoutedEventArgs e)
        {
            var pc = this.PlotControl;
            if (pc == null)
            {
                return;
            }

            // A blank entry quietly restores the current profile time, with no warning.
            if (string.IsNullOrWhiteSpace(this.textEditorCurentProfileTime.Text))
            {
                this.textEditorCurentProfileTime.Value = pc.CurrentProfilePlotTime;
                return;
            }

            // Zero is a valid profile time. An unparsable or negative entry marks the input as
            // invalid.
            var positiveValue = GetPositiveValue(this.textEditorCurentProfileTime.Text, true);
            bool bInvalidInput = positiveValue.HasValue ? false : true;
            if (positiveValue.HasValue)
            {
                SpecPlotValueRange range = pc.ProfilePlotTimesRange;
                if (range != null && range.IsValid)
                {
                    bool bContains = false;
                    // A typed value equal to an endpoint formatted with the editor's own Format is
                    // accepted without a range check. The rounded text can lie just outside the
                    // exact range: with a G6 format, a right edge of 10.123456789 shows as
                    // "10.1235", and that parsed value is larger than the edge.
                    if (string.Equals(this.textEditorCurentProfileTime.Text, range.Left.ToString(this.textEditorCurentProfileTime.Format), StringComparison.CurrentCulture))
                    {
                        bContains = true;
                    }
                    if (string.Equals(this.textEditorCurentProfileTime.Text, range.Right.ToString(this.textEditorCurentProfileTime.Format), StringComparison.CurrentCulture))
                    {
                        bContains = true;
                    }
                    // With no valid range, any non-negative value is accepted.
                    if (!bContains && !range.Contains(positiveValue.Value))
                    {
                        bInvalidInput = true;
                    }
                }
            }

            if (bInvalidInput)
            {
                RaiseInvalidInputBox(pc);
                this.textEditorCurentProfileTime.Value = pc.CurrentProfilePlotTime;
            }
            else
            {
                // The accepted value is the parsed number, which may be a rounded endpoint rather
                // than the exact range edge.
                this.textEditorCurentProfileTime.Value = positiveValue;
            }
        }

        private void RaiseInvalidInputBox(SpecChemPlotControl pc)
        {
            // Shows a modal OK-only warning, owned by the window that hosts the plot control and
            // titled with the application name.
            MMMessageBox.Show(Window.GetWindow(pc), ApwnResources.SpecChemPlot_RibbonText_InvalidInpuDialog_Message,
                SystemEnvironment.ApplicationName, MMMessageBoxButton.OK, MMMessageBoxImage.Warning, false, (int)MMMessageBoxResult.OK, "apwn.chm", -1);
        }

        private void textEditorFixedTimeSpan_Loaded(object sender, RoutedEventArgs e)
        {
            // Each Loaded handler applies the same margin adjustment to its own editor.
            FixDisplayIssue(sender as TextEditorTool);
        }

        private void textEditorFixedTimeRangeStart_Loaded(object sender, RoutedEventArgs e)
        {
            FixDisplayIssue(sender as TextEditorTool);
        }

        private void textEditorFixedTimeRangeEnd_Loaded(object sender, RoutedEventArgs e)
        {
            FixDisplayIssue(sender as TextEditorTool);
        }

        private void textEditorCurentProfileTime_Loaded(object sender, RoutedEventArgs e)
        {
            FixDisplayIssue(sender as TextEditorTool);
        }

        /// <summary>
        /// If input text value is a vaild positive number, return it.
        /// Otherwise return null.
        /// Just for avoiding set invaild value to the plot
        /// </summary>
        private static double? GetPositiveValue(string text, bool allowZero = false)
        {
            // Returns null for null, empty or whitespace text, for text that does not parse, and
            // for negative values. Zero is returned only when allowZero is true.
            if (!string.IsNullOrWhiteSpace(text))
            {
                double value = 0;
                // double.TryParse with no format provider uses the current culture, so the decimal
                // and group separators follow the user's locale. "NaN" parses, but it fails both
                // comparisons below and gives null.
                if (double.TryParse(text, out value))
                {
                    // Is a postive number
                    if (value > 0)
                    {
                        return value;
                    }
                    // Is 0 and allow zero value
                    else if (value == 0 && allowZero)
                    {
                        return value;
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Fix some display issue of the contents of the text editor tool
        /// </summary>
        private static void FixDisplayIssue(TextEditorTool tool)
        {
            // Finds a TextBlock inside the tool's visual tree and gives it a right margin of 3. If
            // none is found, nothing changes.
            var tb = Infragistics.Windows.Utilities.GetDescendantFromType<TextBlock>(tool, false, null);
            if (tb != null)
            {
                tb.Margin = new Thickness(0, 0, 3, 0);
            }
        }

        #endregion

        #region Utility classes

        // Converter between ISpecChemPlotControl.ShowVerticalGridLines/ShowHorizontalGridLines
        // and the selected axis grid type
        private class AxisGridTypeConverter : IMultiValueConverter
        {
            /// <summary>
            /// The owning group supplies the four item instances, so Convert and ConvertBack work
            /// with the same objects the combo lists.
            /// </summary>
            private readonly SpecChemPlotRibbonGroup _ribbonGroup;

            public AxisGridTypeConverter(SpecChemPlotRibbonGroup ribbonGroup)
            {
                this._ribbonGroup = ribbonGroup;
            }

            public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
            {
                // Anything other than exactly two booleans falls through to No Grid, for example
                // while a source value is still unset.
                if (values != null && values.Length == 2 &&
                    values[0] is bool && values[1] is bool)
                {
                    bool showHorizontalGridLines = (bool)values[0];
                    bool showVerticalGridLines = (bool)values[1];

                    // Maps the flags to an item: (true, true) gives Mesh, (true, false) gives
                    // Horizontal, (false, true) gives Vertical and (false, false) gives No Grid.
                    if (showHorizontalGridLines)
                    {
                        if (showVerticalGridLines)
                        {
                            // Mesh
                            return _ribbonGroup.AxisGridType_Mesh;
                        }
                        else
                        {
                            // Horizontal
                            return _ribbonGroup.AxisGridType_Horizontal;
                        }
                    }
                    else
                    {
                        if (showVerticalGridLines)
                        {
                            // Vertical
                            return _ribbonGroup.AxisGridType_Vertical;
                        }
                        else
                        {
                            // No Grid
                            return _ribbonGroup.AxisGridType_NoGrid;
                        }
                    }
                }
                else
                {
                    // No Grid
                    return _ribbonGroup.AxisGridType_NoGrid;
                }
            }

            public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
            {
                // Compares by reference against the group's instances. For example, Mesh gives
                // (true, true), and a null or unknown item gives (false, false), which turns both
                // grid-line sets off.
                bool showHorizontalGridLines =
                    value == _ribbonGroup.AxisGridType_Mesh ||
                    value == _ribbonGroup.AxisGridType_Horizontal;

                bool showVerticalGridLines =
                    value == _ribbonGroup.AxisGridType_Mesh ||
                    value == _ribbonGroup.AxisGridType_Vertical;

                // The array order must match the inner binding order in OnPlotControlChanged:
                // horizontal first, then vertical.
                return new object[] { showHorizontalGridLines, showVerticalGridLines };
            }
        }

        #endregion
    }

    #region SpecChemPlotRibbonGroupAddIn

    /// <summary>
    /// Ribbon addin for SpecChemPlot ribbon
    /// </summary>
    public class SpecChemPlotRibbonGroupAddIn : IShellRibbonAddIn
    {
        #region Fields

        /// <summary>
        /// Assigned as the contextual group's Key when the add-in adds it to the ribbon.
        /// </summary>
        public const string Key = "SpecChemPlotRibbonGroupAddIn";

        private readonly IUnityContainer _unityContainer;

        #endregion

        #region IShellRibbonAddIn members

        /// <summary>
        /// Constructor
        /// </summary>
        public SpecChemPlotRibbonGroupAddIn(IUnityContainer unityContainer)
        {
            // Rejected at construction, because AddContentToRibbon depends on the container to
            // build the group.
            if (unityContainer == null)
            {
                throw new ArgumentNullException("unityContainer");
            }

            _unityContainer = unityContainer;
        }

        /// <summary>
        /// Implements adding method
        /// </summary>
        public void AddContentToRibbon(IShellMainWindow window, Infragistics.Windows.Ribbon.XamRibbon ribbon)
        {
            // Unity supplies the container to the group's constructor, which then subscribes to
            // the shell events itself.
            SpecChemPlotRibbonGroup plotRibbon = _unityContainer.Resolve<SpecChemPlotRibbonGroup>();
            plotRibbon.Key = Key;
            // Once added, the group's visibility changes reach OnPropertyChanged, which links the
            // current plot control.
            ribbon.ContextualTabGroups.Add(plotRibbon);
        }

        #endregion
    }

    #endregion

    #region BindingComboItem

    /// <summary>
    /// Represents an item for binding comboitems
    /// </summary>
    public class BindingComboItem
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public BindingComboItem(string id, string text)
        {
            // Id and Text are fixed once constructed. The class does not override Equals, so items
            // compare by reference, which is what the grid converter relies on.
            this.Id = id;
            this.Text = text;
        }

        /// <summary>
        /// Gets the Id of the item
        /// </summary>
        public string Id
        {
            get;
            private set;
        }

        /// <summary>
        /// Gets the display text of the item
        /// </summary>
        public string Text
        {
            get;
            private set;
        }
    }

    #endregion
}
