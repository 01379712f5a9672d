/*
 * Handles form-level notifications (object rename and delete, deferred value commits, message
 * boxes, results availability), Ctrl+wheel zooming, and the ribbon's Add Curve gallery, which
 * copies a curve built from this form's selected scroll-area fields into an existing plot screen.
 * GetPlotList scans the window's plot and plot-wizard screens to fill PlotList and
 * _AddCurveGallery, and AddCurveEnable turns the gallery on once it has items. A click on an item
 * runs GalleryTool_Click, which finds the target screen by header, picks a scroll area, optionally
 * aligns the independent variable, and runs the plot commands. It then hands a clone of the
 * resulting plot value to that screen, converting it for wizard plots. Rename and delete handlers
 * read and replace the shared _eventArgs, ScreenSubject and FormKey that identify which object
 * this form shows.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Xps.Packaging;

using BelneLia.AspenCxs.CxsViewModel;
using BelneLia.AspenCxs.CxsViewModel.CompositeEvents;
using BelneLia.LanroVex.Happ;
using BelneLia.LanroVex.Infrastructure;
using BelneLia.LanroVex.Infrastructure.Events;
using BelneLia.LanroVex.Localization;
using BelneLia.LanroVex.MMControls;
using BelneLia.LanroVex.MMControls.CompositeEvents;
using BelneLia.LanroVex.MMControls.Plotting;
using BelneLia.LanroVex.UnmanagedWrapper;
using BelneLia.Visualisation.CommonShell;

using ValvoTec;
using ValvoTec.Infrastructure;
using LanroVex.Modules.ApwnSimulation;

using Infragistics.Windows.Ribbon;
using Infragistics.Windows.Ribbon.Events;

using Microsoft.Practices.Composite.Events;
using Microsoft.Practices.Unity;

using LanroVex.Modules.ApwnBrowser;
using BelneLia.LanroVex.Modules.ApwnApplication;

namespace BelneLia.LanroVex.Modules.ApwnApplication
{
    /// <summary>
    /// Interaction logic for ApwnFormContentHost.xaml
    /// </summary>
    public partial class ApwnFormContentHost : ApwnDocumentControl, IRibbonEmbeddable, IFormedScreenInfo, IAdbTopProvider, ITabPageScreen, IUnityContainerHost, WpfControls.Engineering.ISimulatorStatusReceiver
    {
        /// <summary>
        /// Raise an UpdateDisplayEvent event to signal the form shollow to update its screen
        /// </summary>
        /// <param name="args">Parameters with which to raise event</param>
        public void RaiseUpdateDisplayEvent(UpdateDisplayEventArgs args)
        {
            // Nothing is published until the form's child container exists, so calls made before
            // then are silently dropped.
            if (_formContainer != null)
            {
                // The event goes through the form's own container aggregator, so only subscribers
                // registered in that container receive it.
                var eventAggregator = _formContainer.Resolve<IEventAggregator>();
                eventAggregator.GetEvent<UpdateDisplayEvent>().Publish(args);
            }
        }

        /// <summary>
        /// Event that is invoked whenever a Spread editor loses focus.
        /// 
        /// There are problems with databinding with Spread editors.
        /// If you enter a value into the box and click directly on a button,
        /// the button will be disabled, or even hit, before the value is set!
        /// To fix this, listen for the editors losing focus and set
        /// the value in this event.
        /// </summary>
        /// <param name="args">Arguments that match the value store event.</param>
        internal void OnContainerStoreValueEvent(StoreValueEventArgs args)
        {
            // Work is only needed when something in this focus scope holds logical focus; moving
            // that focus away forces the focused editor to push its pending value.
            if (FocusManager.GetFocusedElement(this) != null)
            {
                bool successfullyChangeFocus = false;
                var focusedElement = Keyboard.FocusedElement as FrameworkElement;
                // Focus on MMViewModelContainer only if it is not loading input.
                ApwnDocument doc = ActiveDocument as ApwnDocument;
                // Focus is moved to the enclosing container only while the document's SaveFlag is
                // set; otherwise control falls through to clearing focus.
                if (focusedElement != null && doc != null && doc.SaveFlag)
                {
                    // Until we find the parent node
                    FrameworkElement parentObj = MyVisualHelper.GetParentObject(focusedElement) as FrameworkElement;
                    // Walks up the visual tree from the focused editor until an
                    // MMViewModelContainer is found or the root is passed, in which case parentObj
                    // ends as null.
                    while (parentObj != null && !(parentObj is MMViewModelContainer))
                    {
                        parentObj = MyVisualHelper.GetParentObject(parentObj) as FrameworkElement;
                    }

                    if (parentObj != null)
                    {
                        MMViewModelContainer container = parentObj as MMViewModelContainer;
                        if (container.Focus())
                        {
                            successfullyChangeFocus = true;
                        }
                    }
                }
                // Fallback when no container could take focus: clearing the scope's focused
                // element still makes the editor lose focus and commit.
                if (!successfullyChangeFocus)
                {
                    FocusManager.SetFocusedElement(this, null);
                }
            }
        }

        /// <summary>
        ///     Rename object event
        /// </summary>
        /// <param name="args"></param>
        internal void OnObjectRenameEvent(ObjectRenameEventArgs args)
        {
        }

        /// <summary>
        /// Rebinds this form to an object after a rename elsewhere, using the navigator tree shown
        /// in the active shell window to find the renamed node.
        /// </summary>
        private void OnObjectRenamedAnywhereEvent(ObjectRenamedAnywhereEventArgs args)
        {
            if (args == null) { return; }

            var shellWindow = this.UnityContainer?.TryResolve<IShellApplication>().ActiveWindow as CommonShellWindow;
            var view = shellWindow.NavigatorBar.SelectedGroup as TreeNavigatorView;
            if (view == null) {
                return;
            }

            ApwnNavigatorViewModel navigator = view.ViewModel as ApwnNavigatorViewModel;
            if (navigator == null) {
                return;
            }
            ApwnFormScreenSubject thisSubject = this.ScreenSubject as ApwnFormScreenSubject;
            // Renames that do not touch the path of this form's subject key are ignored.
            if (!args.IsCxsPathImpacted(thisSubject.Key)) {
                return;
            }

            string newCxsPath = args.GetNewPathAfterRenamed(thisSubject.Key);
            // The navigator is searched with ".Data." collapsed to ".", so a new path "A.Data.B"
            // is looked up as "A.B".
            ApwnBrowserNode node = navigator.FindNode(newCxsPath.Replace(".Data.","."), false);
            if (node == null) {
                return;
            }
            // If the found node already has this form's key (compared case-insensitively), nothing
            // changed for this form and the subject is kept.
            if (string.Equals(FormKey, node.KeyReadOnly, StringComparison.CurrentCultureIgnoreCase)) {
                return;
            }

            // FormKey is updated before the new subject is built and applied, so both describe the
            // renamed node.
            FormKey = node.KeyReadOnly;
            ApwnFormScreenSubject newSubject = node.CreateScreenSubject() as ApwnFormScreenSubject;
            this.UpdateScreenSubject(newSubject);
        }

        /// <summary>
        /// Swaps in a new subject and refreshes the title, plot wizard rule and shared parameters
        /// from its ShowFormArgs; a null subject leaves everything unchanged.
        /// </summary>
        private void UpdateScreenSubject(ApwnFormScreenSubject subject)
        {
            if (subject == null) {
                return;
            }
            ShowFormEventArgs args = subject.ShowFormArgs;
            
            // The subject is replaced even when it carries no ShowFormArgs; in that case
            // _eventArgs, the title and parameters keep their old values.
            ScreenSubject = subject;
            if (args != null)
            {
                _eventArgs = args;
                this.MainTitle = args.Header;

                sPlotWzRule = subject.PlotwizardRule.ToString();
                if (_formContainer != null)
                {
                    CxvSharedParameters p = _formContainer.Resolve<CxvSharedParameters>();
                    // Only parameters that already exist in the shared set receive values; keys
                    // with no matching parameter are skipped without error.
                    foreach (string k in args.Parameters.Keys) {
                        CxvParameter pp = p.Parameters.Find(k);
                        if (pp != null) {
                            pp.Value = args.Parameters[k];
                        }
                    }
                }
                if (args.Parameters != null && args.Parameters.ContainsKey("main"))
                {
                    ApwnFormScreenSubject form = this.ScreenSubject as ApwnFormScreenSubject;
                    if (form != null && form.ShowFormArgs != null && form.ShowFormArgs.Parameters != null && form.ShowFormArgs.Parameters.ContainsKey("main"))
                    {
                        form.ShowFormArgs.Parameters["main"] = args.Parameters["main"];
                    }
                }

                // Called last, after the subject, _eventArgs and parameters have been updated.
                this.MatchOptimizerResultForm(1);
            }
        }

        /// <summary>
        ///     Delete object event
        /// </summary>
        /// <param name="args"></param>
        internal void OnObjectDeleteEvent(ObjectDeleteEventArgs args)
        {
            // Only browser-node deletions concern this form; every other object type is ignored.
            if (args.ObjectType != "BrowserNode")
            {
                return;
            }
            if (_eventArgs != null)
            {
                // An exact match between the deleted name and this form's path key closes the form
                // at once.
                if (_eventArgs.PathKey == args.Name)
                {
                    OnCloseFormEvent(null);
                    return;
                }

                // Close optimizer results if parent form is closing
                if (CloseOptimizerResultForm(args.Name, _eventArgs.PathKey))
                {
                    OnCloseFormEvent(null);
                }
            }
        }

        /// <summary>
        /// Handles deletions made anywhere, closing the form when the deleted object's path affects
        /// this form's path key; a form without _eventArgs never closes here.
        /// </summary>
        internal void OnObjectDeletedAnywhereEvent(ObjectDeletedAnywhereEventArgs args)
        {
            if (_eventArgs == null)
            {
                return;
            }
            if (args.IsCxsPathImpacted(_eventArgs.PathKey))
            {
                OnCloseFormEvent(null);
                return;
            }
            // Even when this form's own path is unaffected, it may still be closed through the
            // optimizer-result check against the deleted path.
            if (CloseOptimizerResultForm(args.DeletedObjectPath, _eventArgs.PathKey))
            {
                OnCloseFormEvent(null);
            }
        }

        /// <summary>
        /// Gives the hosted container a veto over closing, then commits any value still pending in
        /// a focused editor before the base close runs.
        /// </summary>
        protected override void OnClosing(CancelEventArgs args)
        {
            var container = this.Content as MMViewModelContainer;
            if (container != null && !container.OnClosing())
            {
                // A false return from the container cancels the close and skips the focus flush
                // and the base handler.
                args.Cancel = true;
                return;
            }
            // The argument is not read by OnContainerStoreValueEvent, so null is passed just to
            // trigger the focus move that commits editor values.
            OnContainerStoreValueEvent(null);
            base.OnClosing(args);
        }
        
        /// <summary>
        /// Enables or disables the tabs of a results-only form as results appear or disappear,
        /// unless _bNeverDisabledTabs is set.
        /// </summary>
        private void OnResultsAvailableEvent(ResultsAvailableEventArgs args)
        {
            if (_isResultsOnly && !_bNeverDisabledTabs)
            {
                var tabTemplate = this.Content as MMTabTemplate;
                if (tabTemplate != null)
                {
                    // Tabs are disabled only when Available is explicitly false; a null Available
                    // passes false and leaves them enabled.
                    tabTemplate.TabDisable(args.Available.HasValue && !args.Available.Value);
                }
            }

        }

        /// <summary>
        /// Event that is invoked whenever a MsgBox about input error is displayed.
        /// </summary>
        /// <param name="args">Message box event argument.</param>
        private void OnShowMessageBoxEvent(ShowMessageBoxEventArgs args)
        {
            // Re-publishes the form's message box request on the application container's
            // aggregator, so it is shown by subscribers outside this form.
            var eventAggregator = UnityContainer.Resolve<IEventAggregator>();
            // A title equal to the plain product name is swapped for the localized product name;
            // any other title passes through unchanged.
            if (args.Title == MMVersionHelper.MVGetProductNameM())
            {
                args.Title = MMVersionHelper.MVGetI18nProductNameM();
            }
            eventAggregator.GetEvent<ShowMessageBoxEvent>().Publish(args);
        }

        /// <summary>
        /// Event that is invoked whenever a MsgBox about input error is displayed.
        /// </summary>
        /// <param name="args">Message box event argument.</param>
        private void OnShowMMMessageBoxEvent(ShowMMMessageBoxEventArgs args)
        {
            // Forwards the request unchanged to the application container's aggregator.
            var eventAggregator = UnityContainer.Resolve<IEventAggregator>();
            eventAggregator.GetEvent<ShowMMMessageBoxEvent>().Publish(args);
        }

        #region Show Plot As Float
        
        /// <summary>
        /// External property used to show the plot as a floating window
        /// </summary>
        public bool ShowPlotAsFloat
        {
            get { return _showPlotAsFloat; }
            set
            {
                // The field is written only when the value actually differs.
                if (ShowPlotAsFloat != value)
                {
                    _showPlotAsFloat = value;
                }
            }
        }

        /// <summary>
        /// Checked and unchecked toggle the backing field directly and mark the event handled so it
        /// does not bubble further.
        /// </summary>
        private void ShowPlotAsFloat_Checked(object sender, RoutedEventArgs e)
        {
            _showPlotAsFloat = true;
            e.Handled = true;
        }

        private void ShowPlotAsFloat_Unchecked(object sender, RoutedEventArgs e)
        {
            _showPlotAsFloat = false;
            e.Handled = true;
        }
        #endregion

        #region ZoomEnabled
        protected override void OnPreviewMouseWheel(MouseWheelEventArgs e)
        {
            // Ctrl+wheel zooms instead of scrolling: up multiplies by 1.25 and down by 0.8, which
            // are reciprocals, so 1.0 goes to 1.25 and back to 1.0.
            if ((Keyboard.IsKeyDown(Key.LeftCtrl)) || (Keyboard.IsKeyDown(Key.RightCtrl)))
            {
                if (e.Delta > 0)
                {
                    Zoom *= 1.25;
                }
                else
                {
                    Zoom *= 0.8;
                }

                // Marking the event handled keeps Ctrl+wheel from also scrolling the content; the
                // base handler still runs afterwards.
                e.Handled = true;
            }
            
            base.OnPreviewMouseWheel(e);
        }

        /// <summary>
        /// Update ZoomEnabled based on content changes.
        /// </summary>
        /// <param name="oldContent"></param>
        /// <param name="newContent"></param>
        protected override void OnContentChanged(object oldContent, object newContent)
        {
            // Zoom support, the contextual ribbon and the active page are refreshed for the new
            // content before the base class reacts to the change.
            RefreshZoomEnabled();
            UpdateContextualRibbonForContentChanged(oldContent, newContent);
            OnActivePageChanged();
            base.OnContentChanged(oldContent, newContent);
        }

        private void RefreshZoomEnabled()
        {
            // Content that does not implement IShellZoomable leaves ZoomEnabled at its previous
            // value.
            IShellZoomable view = this.Content as IShellZoomable;
            if (view != null)
            {
                ZoomEnabled = view.SupportsZoom;
                // Forces commands to re-evaluate whether they can execute, so zoom buttons reflect
                // the new ZoomEnabled state right away.
                CommandManager.InvalidateRequerySuggested();
            }
        }

        /// <summary>
        /// Apply the zoom value requested when the public Zoom property has changed.
        /// This is a base class override, used to find the view's type we can
        /// effectively set the zoom for it.
        /// </summary>
        /// <param name="oldValue"></param>
        /// <param name="newValue"></param>
        protected override void OnZoomChanged(double oldValue, double newValue)
        {
            // The new zoom is pushed into the content before the base class is notified; content
            // that is not zoomable ignores it.
            ApplyZoom(newValue);
            base.OnZoomChanged(oldValue, newValue);
        }

        private void ApplyZoom(double newValue)
        {
            IShellZoomable view = this.Content as IShellZoomable;
            if (view != null)
            {
                view.Zoom(newValue);
            }
        }
        #endregion

        #region XPS
        /// <summary>
        /// Rebuilds PlotList from every screen in the main window, adding one gallery item per plot
        /// or plot-wizard screen that has finished loading, has a header and passes the type
        /// filter.
        /// </summary>
        private void GetPlotList()
        {
            ValvoTecWindow window = UnityContainer.Resolve<ValvoTecWindow>();
            if (window != null)
            {
                PlotList.Clear();
                int formCount = 0;
                window.ForEachScreen(x =>
                {
                    bool headerExists = false;
                    bool isLoading = false;
                    bool isFlipped = false;
                    short nPlotType = 0;
                    string DisplayFormHeader = "";
                    // For plot screens a non-empty header clears isFlipped, so a flipped plot with
                    // a header is still listed.
                    if (x.ScreenFactoryKey == ValvoTec.Infrastructure.ScreenFactoryKeys.ApwnPlotScreenFactory)
                    {
                        ApwnPfsPlotHost apwnPfsPlotHost = x as ApwnPfsPlotHost;
                        if (apwnPfsPlotHost != null)
                        {
                            if (apwnPfsPlotHost._bIsLoading)
                            {
                                isLoading = true;
                            }
                            else
                            {
                                nPlotType = apwnPfsPlotHost._plot.PlotType;
                                isFlipped = apwnPfsPlotHost._plot.Flipped;
                            }
                            DisplayFormHeader = apwnPfsPlotHost.Header;
                            headerExists = string.IsNullOrEmpty(DisplayFormHeader) ? false : true;
                            isFlipped = headerExists ? false : isFlipped;
                        }
                    }
                    // Wizard screens keep their Flipped value, so a flipped wizard plot is
                    // excluded below even when it has a header.
                    if (x.ScreenFactoryKey == ValvoTec.Infrastructure.ScreenFactoryKeys.ApwnPlotWizardScreenFactory)
                    {
                        ApwnPfsPlotWizardHost apwnPlotWizardHost = x as ApwnPfsPlotWizardHost;
                        if (apwnPlotWizardHost != null)
                        {
                            if (apwnPlotWizardHost._bIsLoading)
                            {
                                isLoading = true;
                            }
                            else
                            {
                                nPlotType = apwnPlotWizardHost._plot.PlotType;
                                isFlipped = apwnPlotWizardHost._plot.Flipped;
                            }
                            DisplayFormHeader = apwnPlotWizardHost.Header;
                            headerExists = string.IsNullOrEmpty(DisplayFormHeader) ? false : true;
                        }
                    }

                    // A non-zero plot type or a flipped plot is treated like a loading one, which
                    // removes it from the list; for example PlotType 0 and not flipped stays
                    // eligible, while PlotType 2 is dropped.
                    if ((nPlotType != 0) | (isFlipped == true))
                    {
                        isLoading = true;
                    }

                    if (!isLoading && headerExists)
                    {
                        // Item keys are numbered by position among listed items only, so the first
                        // listed screen gets "Item_0" even if earlier screens were skipped.
                        GalleryItem item = new GalleryItem
                        {
                            ColumnSpan = 1,
                            Text = DisplayFormHeader,
                            Key = "Item_" + formCount.ToString()
                        };
                        formCount++;

                        item.Settings = new GalleryItemSettings()
                        {
                            GalleryItemPresenterStyle = new Style
                            {
                                TargetType = typeof(GalleryItemPresenter),
                                Setters = { new Setter(GalleryItemPresenter.HorizontalAlignmentProperty, HorizontalAlignment.Left) },
                            }
                        };

                        PlotList.Add(item);
                    }
                });

                // The gallery is rebuilt only when the item count changes; removing and re-adding
                // the click handler keeps it attached exactly once.
                if (_AddCurveGallery.Items.Count != PlotList.Count)
                {
                    _AddCurveGallery.Items.Clear();
                    _AddCurveGallery.Items.AddRange(PlotList);
                    _AddCurveGallery.ItemClicked -= GalleryTool_Click;
                    _AddCurveGallery.ItemClicked += GalleryTool_Click;
                }
            }
        }

        /// <summary>
        /// Checks whether the target plot header begins with this form's header, plus the selected
        /// tab header when the content is a tab strip, followed by " - " and the localized plot
        /// word.
        /// </summary>
        private bool IsAddingToSameAHPlot(string plotHeader)
        {
            string curveFormHeader = this.Header;
            MMTabTemplate tab = this.Content as MMTabTemplate;
            if (tab != null)
            {
                MMTabStrip strip = tab.Content as MMTabStrip;
                if (strip != null)
                {
                    var selectedTab = strip.Items.FirstOrDefault(item => item.IsSelected);
                    if (selectedTab != null)
                    {
                        // With header "Form1" and selected tab "Results", the prefix becomes
                        // "Form1 Results - " followed by ApwnResources.Plot.
                        curveFormHeader = curveFormHeader + " " + selectedTab.Header.ToString();
                    }
                }
            }
            curveFormHeader = curveFormHeader + " - " + ApwnResources.Plot;

            return plotHeader.StartsWith(curveFormHeader);
        }

        /// <summary>
        /// Makes the destination plot's independent variable the independent one in this scroll
        /// area, then restores the field selection that existed beforehand.
        /// </summary>
        private void SetIndependentVarWithDestinationPlot(IMMScrollAreaPlot sa, string indepVarName)
        {
            Dictionary<int, string> fields = sa.GetVisibleFields();
            // The current selection is captured first because selecting the independent column and
            // ClearSelection both change it.
            List<string> selectedFields = sa.GetSelectedFields();
            int id = GetColumnId(fields, indepVarName);
            // If the variable has no visible column, the scroll area is left untouched.
            if (id >= 0)
            {
                sa.SelectField(id, true);
                sa.SetIndependentVariable(indepVarName);
                sa.ClearSelection();
                // Each field selected before the call is reselected by its column id, giving back
                // the user's dependent-variable choice.
                foreach (string field in selectedFields)
                {
                    int selectedId = GetColumnId(fields, field);
                    sa.SelectField(selectedId, false);
                }
            }
        }

        /// <summary>
        /// Finds an open plot screen whose header exactly matches; ordinary plot hosts are
        /// preferred over plot-wizard hosts, and an empty header or missing shell gives null.
        /// </summary>
        private ScreenContentControl FindTargetPlotScreen(string existingPlotScreenHeader)
        {
            if (!string.IsNullOrEmpty(existingPlotScreenHeader))
            {
                IShellApplication app = UnityContainer?.TryResolve<IShellApplication>();
                if (app != null)
                {
                    ScreenContentControl plot = app.ActiveWindow.FindScreen(x => x is ApwnPfsPlotHost && x.Header == existingPlotScreenHeader);
                    if (plot != null)
                    {
                        return plot;
                    }
                    return app.ActiveWindow.FindScreen(x => x is ApwnPfsPlotWizardHost && x.Header == existingPlotScreenHeader);
                }
            }
            return null;
        }
        /// <summary>
        /// Lazily yields the active page's scroll areas, or nothing when there is no active page.
        /// </summary>
        private IEnumerable<IMMScrollAreaPlot> EnumerateScrollAreas()
        {
            var activePage = ActivePage;
            if (activePage != null)
            {
                foreach (IMMScrollAreaPlot sa in activePage.ScrollAreas)
                {
                    yield return sa;
                }
            }
        }

        /// <summary>
        /// Picks the scroll area to take the curve from, considering only those with selected
        /// fields.
        /// </summary>
        private IMMScrollAreaPlot FindCurrentFocusedScrollArea()
        {
            var saList = EnumerateScrollAreas().Where(x => x.HasSelectedFields);
            if (saList.Any())
            {
                List<IMMScrollAreaPlot> list = saList.ToList();
                // A single candidate is used directly without looking at focus.
                if (list.Count == 1)
                {
                    return list[0];
                }
                var focused = FocusManager.GetFocusedElement(this) as UIElement;
                if (focused != null)
                {
                    // Among several candidates, the one that is or contains the focused element
                    // wins; otherwise the first candidate is used.
                    var sa = list.FirstOrDefault(x => x == focused || ((x as FrameworkElement) != null && (x as FrameworkElement).IsAncestorOf(focused)));
                    if (sa != null)
                    {
                        return sa;
                    }
                }
                return list.FirstOrDefault();
            }
            return null;
        }
        /// <summary>
        /// Returns the key whose visible field name matches exactly, or -1 when there is no match
        /// or no dictionary; with duplicate names the last one enumerated wins.
        /// </summary>
        private int GetColumnId(Dictionary<int, string> fields, string fieldname)
        {
            int id = -1;
            if (fields != null)
            {
                foreach (int key in fields.Keys)
                {
                    if (fields[key] == fieldname)
                    {
                        id = key;
                    }
                }
            }
            return id;
        }

        /// <summary>
        /// Adds the current selection as a new curve on the plot screen named by the clicked
        /// gallery item.
        /// </summary>
        private void GalleryTool_Click(object sender, RoutedEventArgs e)
        {
            GalleryItem item = (e as GalleryItemEventArgs).Item;

            // Computed before anything else; it decides between the ad hoc dialog and aligning the
            // independent variable with the destination plot.
            bool plotAhPlot = IsAddingToSameAHPlot(item.Text);
            ScreenContentControl plotForm = FindTargetPlotScreen(item.Text);
            if (plotForm == null)
            {
                return;
            }

            IMMScrollAreaPlot sa = FindCurrentFocusedScrollArea();
            if (sa == null)
            {
                MMMessageBox.Show(ApwnResources.NotEnoughDataSelected, ApwnResources.LanroVex, MMMessageBoxButton.OK, MMMessageBoxImage.None, false, 1, "apwn.chm", -1);
                return;
            }            

            // For a plot not derived from this form the user must confirm through the ad hoc
            // dialog; declining stops the whole operation.
            if (!plotAhPlot)
            {
                bool proceed = false;
                DisplayAdhocDialog(false, ref proceed);
                if (!proceed)
                    return;
            }
            else
            {
                // Only ordinary plot hosts expose an independent variable name; for wizard targets
                // the scroll area keeps its own.
                var apwnPfsPlot = plotForm as ApwnPfsPlotHost;
                if (apwnPfsPlot != null)
                {
                    SetIndependentVarWithDestinationPlot(sa, apwnPfsPlot.IndependentVarName);
                }
            }

            IEnumerable<IAdhocPlot> plotViews = _formContainer.ResolveAll<IAdhocPlot>();
            if (plotViews != null && item != null)
            {
                // The selected fields are first made dependent variables, then the first ad hoc
                // view reporting ReadyToPlot supplies the plot value.
                PlotCommands.SetDependentVariable.Execute(null, sa as IInputElement);
                IAdhocPlot view = plotViews.FirstOrDefault(p => p.ReadyToPlot);
                if (view == null)
                {
                    MMMessageBox.Show(ApwnResources.NotEnoughDataSelected, ApwnResources.LanroVex, MMMessageBoxButton.OK, MMMessageBoxImage.None, false, 1, "apwn.chm", -1);
                    return;
                }
                var window = UnityContainer.Resolve<ValvoTecWindow>();
                // When no independent variable has been chosen, the scroll area's default one is
                // applied before the plot value is read.
                if (!view.IsIndependentVarReady)
                {
                    PlotCommands.SetDefaultIndependentVariable.Execute(null, sa as IInputElement);
                }

                // To fix a defect. Clicking the "Save" button after adding the plot will not trigger a ".inp" file dump.
                var eventAggregator = UnityContainer.Resolve<IEventAggregator>();
                eventAggregator.GetEvent<SetDocumentDirtyEvent>().Publish(new SetDocumentDirtyEventArg() { DirtyFlag = false, Source = "AddCurve" });

                if (window != null)
                {
                    // A clone of the view's plot value is handed on, because the view's variable
                    // lists are reset a few steps later.
                    IPlotValue plotValue = view.PlotValue.Clone();
                    ScreenContentControl screen = null;
                    var pfsPlotHost = plotForm as ApwnPfsPlotHost;
                    if (pfsPlotHost != null)
                    {
                        string curveFormHeader = pfsPlotHost.Header;
                        // The curve is appended only when the host's header still equals the
                        // clicked item text; otherwise nothing is added and no screen is
                        // activated.
                        if (!string.IsNullOrEmpty(curveFormHeader) && curveFormHeader == item.Text)
                        {
                            pfsPlotHost._additionalPlots.Add(plotValue);

                            pfsPlotHost.RedrawPlot();
                            screen = pfsPlotHost;
                        }
                    }
                    else
                    {
                        var plotWizardPlotHost = plotForm as ApwnPfsPlotWizardHost;
                        if (plotWizardPlotHost != null)
                        {
                            // Wizard plots take a different plot value type, so the value is
                            // converted before being merged.
                            plotWizardPlotHost.MergePlotValObject(ConvertPlotValue(plotValue));
                            screen = plotWizardPlotHost;
                        }
                    }

                    // The screen that received the curve is brought to the front, if one did and
                    // the application's active window is the main window.
                    ApwnApplication app = _document.Application as ApwnApplication;
                    if (app != null)
                    {
                        ValvoTecWindow appWindow = app.ActiveWindow as ValvoTecWindow;
                        if ((appWindow != null) && (screen != null))
                        {
                            appWindow.ActivateScreen(screen);
                        }
                    }

                    // Reset variables list after plot was added to the table
                    view.ClearVariableLists();

                    // Field selections in the tab strip are cleared so the next Add Curve starts
                    // from a fresh selection.
                    MMTabTemplate tab = Content as MMTabTemplate;
                    if (tab != null)
                    {
                        MMTabStrip selectedTab = tab.Content as MMTabStrip;
                        if (selectedTab != null)
                        {
                            ClearSelection(selectedTab);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Builds a COM wizard plot value from the given plot value by creating the registered
        /// class for the fixed CLSID and copying titles, per-variable settings, data and display
        /// flags.
        /// </summary>
        private IHPlotVal ConvertPlotValue(IPlotValue IPlotValue)
        {
            IHPlotVal plotVal = ((CHWizardPlot)Activator.CreateInstance(Marshal.GetTypeFromCLSID(new Guid("25471305-53D0-4CDC-A7BB-2AD070019BAB")))).PlotVal;

            plotVal.Title = IPlotValue.Title;
            plotVal.XAxisTitle = IPlotValue.XAxisTitle;
            plotVal.ZAxisTitle = IPlotValue.ZAxisTitle;

            // Counts are set before any data is written so the per-variable and per-point setters
            // address valid slots.
            plotVal.NPoints = IPlotValue.Points;
            plotVal.NVariables = IPlotValue.Variables;
            plotVal.NXVariables = IPlotValue.XVariables;
            // For each dependent variable the axis title, label, curve style, axis map and scale
            // are copied, then one Y value per point; 2 variables with 3 points give 6 Y writes.
            for (int k = 0; k < IPlotValue.Variables; k++)
            {
                plotVal[k] = IPlotValue.GetInterpretedYAxisTitle(k);
                plotVal.set_Label(k, IPlotValue.GetLabel(k));
                plotVal.set_CurveStyle(k, IPlotValue.GetCurveStyle(k));
                plotVal.set_AxisMap(k, IPlotValue.GetAxisMap(k));
                plotVal.set_AxisScale(k, IPlotValue.GetAxisScale(k));
                for (int kk = 0; kk < IPlotValue.Points; kk++)
                {
                    plotVal.set_YData(k, kk, 0, IPlotValue.YDataValue(k, kk));
                }
            }

            // X data is copied separately per X variable and point, always into index 0 of the
            // last dimension, matching the Y copy.
            for (int kx = 0; kx < IPlotValue.XVariables; kx++)
            {
                for (int kk = 0; kk < IPlotValue.Points; kk++)
                {
                    plotVal.set_XData(kx, kk, 0, IPlotValue.XDataValue(kx, kk));
                }
            }

            plotVal.SwapAxises = IPlotValue.SwapAxis;
            plotVal.ReverseXAxis = IPlotValue.ReverseXAxis;
            plotVal.AddTimeStamp = IPlotValue.AddTimeStamp;
            plotVal.ShowLegend = IPlotValue.ShowLegend;
            // Enum values are cast to the integer widths the wizard plot value expects.
            plotVal.PlotType = (int)IPlotValue.PlotType; // plot type
            plotVal.SquarePlot = IPlotValue.SquarePlot;
            plotVal.Parametric = IPlotValue.Parametric;
            plotVal.Live = IPlotValue.Live;
            plotVal.CanLive = IPlotValue.CanLive;
            plotVal.GridType = (short)IPlotValue.GridType;
            plotVal.MarkerSize = (short)IPlotValue.MarkerSize;
            plotVal.ShowDiagonalLine = IPlotValue.ShowDiagonalLine;
            plotVal.LineStyle = (short)IPlotValue.LineStyle;
            return plotVal;
        }
        
        /// <summary>
        /// The gallery is disabled unless the form's container exists and at least one plot item
        /// has been listed.
        /// </summary>
        private void AddCurveEnable()
        {
            _AddCurveGallery.IsEnabled = false;
            if ((_formContainer != null) && (_AddCurveGallery.Items.Count > 0))
            {
                _AddCurveGallery.IsEnabled = true;
            }
        }
        #endregion
    }
}
