/*
 * Connects the hosted form content to shell services and keeps per-page and per-session state for
 * it. Printing, activation and contextual ribbon tabs are handed to the content when it implements
 * the matching shell interface; otherwise the base class handles them. Key presses are matched
 * against the Ctrl+Alt gestures registered in m_dicGests, and an unmodified F4 moves to the next
 * input. Page settings are saved as XML with one Setting element per page and restored by index
 * through the _pageComonShellSettingsToRestore queue, which is applied as pages become available.
 * Session settings are stored in _sessionSettings under a key built from the form's prog id and
 * path key. Helpers near the end inspect the model node behind the form to count ACM and
 * sensitivity plots.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Xml;
using System.Xml.Linq;
using System.Collections.ObjectModel;

using Infragistics.Windows.Ribbon;
using Infragistics.Windows.Editors;

using Microsoft.Practices.Unity;
using Microsoft.Practices.Composite.UnityExtensions;
using Microsoft.Practices.Composite.Events;
using Microsoft.Practices.Composite.Logging;

using BelneLia.LanroVex.Happ;
using BelneLia.Adb.Interfaces;
using BelneLia.Visualisation.CommonShell;
using BelneLia.Visualisation.CommonImages;
using BelneLia.LanroVex.Infrastructure;
using BelneLia.LanroVex.Infrastructure.Events;
using BelneLia.LanroVex.MMControls;
using BelneLia.LanroVex.Modules.ApwnDialogs;
using System.Windows.Automation.Peers;
using BelneLia.LanroVex.UnmanagedWrapper;
using BelneLia.WpfControls.Engineering;
using System.Linq.Expressions;
using System.Runtime.CompilerServices;
using Microsoft.CSharp.RuntimeBinder;

namespace BelneLia.LanroVex.Modules.ApwnApplication
{
    public partial class ApwnFormContentHost
    {
        #region Event Handler for Business Logic
        /// <summary>
        /// Resolves the shell's active window and runs NextInput against it, the same action
        /// OnKeyDown takes for an unmodified F4; if the active window is not a CommonShellWindow,
        /// the command target is null.
        /// </summary>
        void OnComboF4KeyDownEvent(EventArgs e)
        {
            CommonShellWindow mainWindow = UnityContainer.Resolve<IShellApplication>().ActiveWindow as CommonShellWindow;
            ApwnCommands.NextInput.Execute(null, mainWindow);
        }

        /// <summary>
        /// Shows SizeScopeDialog modally, filling it with the three equipment sets carried by the
        /// event. The owner is the window that contains this host, so the dialog stays above it.
        /// The dialog result is not read here.
        /// </summary>
        internal void OnSizeScopeEvent(SizeScopeEventArgs args)
        {
            var dialog = new SizeScopeDialog
                             {
                                 AllEquipments = args.AllEquipments,
                                 AllEquipmentsOnCurrentTab = args.AllEquipmentsOnCurrentTab,
                                 SelectedEquipments = args.SelectedEquipments,
                                 Owner = Window.GetWindow(this),
                             };
            dialog.ShowDialog();
        }

        /// <summary>
        /// Same pattern as OnSizeScopeEvent, but opens the evaluation scope dialog.
        /// </summary>
        internal void OnEvaluateScopeEvent(EvaluateScopeEventArgs args)
        {
            var dialog = new EvaluationScopeDialog
            {
                AllEquipments = args.AllEquipments,
                AllEquipmentsOnCurrentTab = args.AllEquipmentsOnCurrentTab,
                SelectedEquipments = args.SelectedEquipments,                
                Owner = Window.GetWindow(this),
            };
            dialog.ShowDialog();
        }
        #endregion Event Handler for Business Logic

        #region IRibbonEmbeddalbe implementation
        /// <summary>
        /// Only this class sets this value. The explicit IRibbonEmbeddable members below expose it
        /// together with _embeddedRibbonGroups.
        /// </summary>
        public string TargetEmbeddedRibbonTab { get; private set; }
        string IRibbonEmbeddable.TargetRibbonTab
        {
            get { return TargetEmbeddedRibbonTab; }
        }
        IEnumerable<Infragistics.Windows.Ribbon.RibbonGroup> IRibbonEmbeddable.RibbonGroups
        {
            get { return _embeddedRibbonGroups; }
        }
        #endregion

        #region Printing
        /// <summary>
        /// Each printing member checks whether Content implements IShellPrintSupport and delegates
        /// to it if so; otherwise it falls back to the base host behaviour. The check is repeated
        /// on every call, so replacing Content changes the print behaviour straight away.
        /// </summary>
        public override bool CanPrintPreview
        {
            get
            {
                var screen = Content as IShellPrintSupport;
                return (screen != null) ? screen.CanPrintPreview : base.CanPrintPreview;
            }
        }

        public override bool CanPrint
        {
            get
            {
                var screen = Content as IShellPrintSupport;
                return (screen != null) ? screen.CanPrint : base.CanPrint;
            }
        }

        public override IEnumerable<FrameworkElement> GeneratePrintPages(Size availablePrintSize)
        {
            var screen = Content as IShellPrintSupport;
            return (screen != null) ? screen.GeneratePrintPages(availablePrintSize) : base.GeneratePrintPages(availablePrintSize);
        }
        public override bool DoCustomPrintPreview()
        {
            var screen = Content as IShellPrintSupport;
            return (screen != null) ? screen.DoCustomPrintPreview() : base.DoCustomPrintPreview();
        }
        public override bool DoCustomPrint()
        {
            var screen = Content as IShellPrintSupport;
            return (screen != null) ? screen.DoCustomPrint() : base.DoCustomPrint();
        }
        public override bool DoCustomPrintSetup()
        {
            var screen = Content as IShellPrintSupport;
            return (screen != null) ? screen.DoCustomPrintSetup() : base.DoCustomPrintSetup();
        }
        #endregion

        #region Shortcut

        /// <summary>
        /// Clears the table before filling it, so calling this again does not register the same
        /// gestures twice. Each entry maps a Ctrl+Alt gesture to a handler that OnKeyDown invokes
        /// with this host as sender.
        /// </summary>
        private void SetShortcutFunction()
        {
            m_dicGests.Clear();

            m_dicGests.Add(new KeyGesture(Key.X, ModifierKeys.Alt | ModifierKeys.Control), ExecuteSetIndependentVariableToShortCutCommand);
            m_dicGests.Add(new KeyGesture(Key.Y, ModifierKeys.Alt | ModifierKeys.Control), ExecuteSetDependentVariableToShortCutCommand);
            m_dicGests.Add(new KeyGesture(Key.Z, ModifierKeys.Alt | ModifierKeys.Control), ExecuteSetParametricVariableToShortCutCommand);
            m_dicGests.Add(new KeyGesture(Key.P, ModifierKeys.Alt | ModifierKeys.Control), ExecuteDisplayToShortCutCommand);
        }

        /// <summary>
        /// The shortcut handlers pass null as the routed arguments to the command handlers. Only
        /// the dependent-variable shortcut also calls AddCurveEnable afterwards.
        /// </summary>
        private void ExecuteSetDependentVariableToShortCutCommand(object sender, RoutedEventArgs e)
        {
            this.SetDependentVariable_Executed(sender, null);
            this.AddCurveEnable();
        }

        private void ExecuteSetIndependentVariableToShortCutCommand(object sender, RoutedEventArgs e)
        {
            this.SetIndependentVariable_Executed(sender, null);
        }

        private void ExecuteSetParametricVariableToShortCutCommand(object sender, RoutedEventArgs e)
        {
            this.SetParametricVariable_Executed(sender, null);
        }

        private void ExecuteDisplayToShortCutCommand(object sender, RoutedEventArgs e)
        {
            this.DisplayPlot_Executed(sender, null);
        }

        /// <summary>
        /// Registered gestures are checked first. The loop does not stop at the first match, so
        /// every matching gesture runs and marks the event handled. F4 is considered only if no
        /// gesture handled the key, and base.OnKeyDown is called in all cases.
        /// </summary>
        protected override void OnKeyDown(KeyEventArgs e)
        {          
            foreach (KeyGesture ks in m_dicGests.Keys)
            {
                if (ks.Matches(null, e))
                {
                    m_dicGests[ks](this, e);
                    e.Handled = true;
                }
            }

            if (e.Handled == false)
            {
                // Uses the current Keyboard.Modifiers, so Ctrl+F4, Shift+F4 and Alt+F4 are not
                // handled here and pass on to other handlers.
                if (e.Key == Key.F4 &&
                    Keyboard.Modifiers.HasFlag(ModifierKeys.Control) == false &&
                    Keyboard.Modifiers.HasFlag(ModifierKeys.Shift) == false &&
                    Keyboard.Modifiers.HasFlag(ModifierKeys.Alt) == false)
                {
                    CommonShellWindow mainWindow = UnityContainer.Resolve<IShellApplication>().ActiveWindow as CommonShellWindow;
                    ApwnCommands.NextInput.Execute(null, mainWindow);
                    e.Handled = true;
                }
            }
            base.OnKeyDown(e);
        }
        #endregion Shortcut

        /// <summary>
        /// Gets whether this content implementation can be replaced by an ApwnFormContentHost with the same Content
        /// when doing a docking-based replace of the content.
        /// </summary>
        /// <returns>True if the content can be replaced.</returns>
        public override bool CanReplaceScreen()
        {
            return true;
        }

        /// <summary>
        /// Builds one entry per page in page order. A null page, or a page that returns no
        /// settings, still adds a null entry, so each position matches its page index on restore.
        /// Returns null when no page produced non-empty settings, which means nothing is stored.
        /// </summary>
        private string SaveFormSettings()
        {
            bool anyData = false;
            List<string> pageData = new List<string>();
            foreach (MMTabPage page in Pages)
            {
                string settings = null;
                if (page != null)
                {
                    settings = page.SaveCommonShellSettings();
                }
                // Adding an entry even when it is null keeps later pages at their own index.
                pageData.Add(settings);
                if (!anyData && !string.IsNullOrEmpty(settings))
                {
                    anyData = true;
                }
            }

            // Example: pages returning null, "a" and "" give anyData true, so the result is a
            // PageSettings element holding three Setting elements, and only the second one has a
            // value.
            if (!anyData)
            {
                return null;
            }

            // Save to xml elements. Each string in pageData needs to be stored separately.
            XElement root = new XElement("PageSettings");
            foreach (string pd in pageData)
            {
                // An empty Setting element marks a page without settings. On restore its Value
                // reads as "", and TryRestoreCommonShellSettingsPages skips it.
                XElement se = new XElement("Setting");
                if (!string.IsNullOrEmpty(pd))
                {
                    se.Value = pd;
                }
                root.Add(se);
            }

            return root.ToString();
        }


        /// <summary>
        /// Does nothing for a null state or blank FormSettings, and leaves any queued entries as
        /// they are. Parsing happens before the queue is cleared, so malformed XML throws before
        /// the clear and the previous queue survives; the exception is then swallowed.
        /// </summary>
        private void RestoreFormSettings(ApwnFormScreenState state)
        {
            if (state == null)
            {
                return;
            }

            if (string.IsNullOrWhiteSpace(state.FormSettings))
            {
                return;
            }



            try
            {
                // Restore xml and retrieve data for individual pages. Each string in pageData is ready to restore to corresponding Page.
                XElement root = XElement.Parse(state.FormSettings);
                // Replaces the queue with one string per Setting element, in document order, so
                // index i belongs to page i.
                _pageComonShellSettingsToRestore.Clear();
                _pageComonShellSettingsToRestore.AddRange(from x in root.Elements("Setting") select x.Value);

                //try to restore what we can restore now.
                TryRestoreCommonShellSettingsPages();
            }
            catch (Exception) { }
        }

        /// <summary>
        /// Walks pages and queued strings together, up to the shorter of the two. Each applied
        /// entry is set to null, so a later call does not apply it again. Entries for pages that do
        /// not exist yet stay queued until the method runs again with more pages. Example: queue
        /// ["", "b", "c"] with two pages restores page 1 with "b", and "c" waits for a third page.
        /// </summary>
        private void TryRestoreCommonShellSettingsPages()
        {
            if (_pageComonShellSettingsToRestore.Count <= 0)
            {
                return;
            }

            var pages = Pages.ToList();
            for (int pageIndex = 0; pageIndex < pages.Count && pageIndex < _pageComonShellSettingsToRestore.Count; pageIndex++)
            {
                var page = pages[pageIndex];
                if (page != null)
                {
                    var pageState = _pageComonShellSettingsToRestore[pageIndex];
                    if (!string.IsNullOrEmpty(pageState))
                    {
                        page.RestoreCommonShellSettings(pageState);
                        // The list's Count does not shrink, so the early return above happens only
                        // when nothing was ever queued. Nulling an entry is what marks it as
                        // consumed.
                        _pageComonShellSettingsToRestore[pageIndex] = null;
                    }
                }
            }
        }

        /// <summary>
        /// Runs only when Content implements IFormSettings and a key can be built. A missing or
        /// empty stored value leaves the content unchanged.
        /// </summary>
        private void RestoreSessionSettings()
        {
            if (Content is IFormSettings content)
            {
                string key = GenerateSessionSettingsKey();
                if (!string.IsNullOrEmpty(key)
                    && _sessionSettings.ContainsKey(key))
                {
                    string settings = _sessionSettings[key];
                    if (!string.IsNullOrEmpty(settings))
                    {
                        content.RestoreFormSettings(settings);
                    }
                }
            }
        }

        /// <summary>
        /// Overwrites the stored value for the key. If the content returns empty settings, the
        /// earlier stored value is kept rather than cleared.
        /// </summary>
        private void SaveSessionSettings()
        {
            if (Content is IFormSettings content)
            {
                string key = GenerateSessionSettingsKey();
                if (!string.IsNullOrEmpty(key))
                {
                    string settings = content.SaveFormSettings();
                    if (!string.IsNullOrEmpty(settings))
                    {
                        _sessionSettings[key] = settings;
                    }
                }
            }         
        }
      
        /// <summary>
        /// Returns null unless the subject is an ApwnFormScreenSubject with non-empty FormProgId
        /// and PathKey; a null key turns off both session save and restore.
        /// </summary>
        private string GenerateSessionSettingsKey()
        {
            if (ScreenSubject is ApwnFormScreenSubject subject)
            {
                var args = subject.ShowFormArgs;
                if (args != null 
                    && !string.IsNullOrEmpty(args.PathKey) 
                    && !string.IsNullOrEmpty(args.FormProgId))
                {
                    // Example: FormProgId "A" and PathKey "B" give the key "A:B", so the same form
                    // opened on another path gets its own entry.
                    return args.FormProgId + ":" + args.PathKey;
                }
            }
            return null;
        }
       
        /// <summary>
        /// The content is told about the activation change before the base class handles it.
        /// </summary>
        protected override void OnIsActiveChanged(bool oldValue, bool newValue)
        {
            if (Content is IShellActivable shellActivable)
            {
                shellActivable.OnScreenIsActiveStatusChanged(oldValue, newValue);
            }

            base.OnIsActiveChanged(oldValue, newValue);
        }

        /// <summary>
        /// Moves the ContextualRibbonTabsChanged subscription from the old content to the new
        /// content, then rebuilds. Without the unsubscribe, replaced content would keep triggering
        /// rebuilds of this host's ribbon.
        /// </summary>
        private void UpdateContextualRibbonForContentChanged(object oldContent, object newContent)
        {
            if (oldContent is IShellContextualRibbonEnabled contentToReset)
            {
                contentToReset.ContextualRibbonTabsChanged -= RibbonEnabledContent_ContextualRibbonTabsChanged;
            }

            if (newContent is IShellContextualRibbonEnabled newContentEnabled)
            {
                newContentEnabled.ContextualRibbonTabsChanged += RibbonEnabledContent_ContextualRibbonTabsChanged;
            }

            UpdateContextualRibbon();
        }

        /// <summary>
        /// Lets the content release its own tab handlers, then removes this host's handler, so
        /// further tab changes no longer reach UpdateContextualRibbon.
        /// </summary>
        private void DetachContextualRibbonTabsChanged()
        {
            if (Content is IShellContextualRibbonEnabled currentContent)
            {
                currentContent.DetachContextualRibbonTabsChanged();
                currentContent.ContextualRibbonTabsChanged -= RibbonEnabledContent_ContextualRibbonTabsChanged;
            }
        }

        private void RibbonEnabledContent_ContextualRibbonTabsChanged(object sender, EventArgs e)
        {
            UpdateContextualRibbon();
        }

        /// <summary>
        /// Rebuilds the content's contextual ribbon from scratch. The previous ribbon tagged with
        /// ContentContextualRibbonTag is removed first. A new one is added only when the content
        /// supplies at least one tab, so content with no tabs leaves no tagged ribbon.
        /// </summary>
        private void UpdateContextualRibbon()
        {
            // Ordinal comparison. A ribbon whose Tag is not a string compares as null and never
            // matches, and only the first match is removed.
            var contextualRibbon = ContextualRibbons.FirstOrDefault(r => string.Equals(r.Tag as string, ContentContextualRibbonTag, StringComparison.Ordinal));
            if (contextualRibbon != null)
            {
                ContextualRibbons.Remove(contextualRibbon);
            }

            if (Content is IShellContextualRibbonEnabled ribbonContent &&
                ribbonContent.ContextualRibbonTabs != null && ribbonContent.ContextualRibbonTabs.Count > 0)
            {
                var newContextualRibbon = new XamRibbon { Tag = ContentContextualRibbonTag };
                foreach (var tab in ribbonContent.ContextualRibbonTabs)
                {
                    try
                    {
                        // Remove the tab from its original parent if it has one (move operation)
                        if (tab.Parent is XamRibbon currentParent)
                        {
                            // A tab may still sit in the ribbon that was just removed or in
                            // another XamRibbon, so it is detached from that parent before it is
                            // added to the new one.
                            currentParent.Tabs.Remove(tab);
                        }
                        newContextualRibbon.Tabs.Add(tab);
                    }
                    catch (Exception ex)
                    {
                        // A failure on one tab is logged, and the remaining tabs are still moved.
                        SystemEnvironment.Logger.Log(ex.Message, Category.Exception, Priority.High);
                    }
                }
                ContextualRibbons.Add(newContextualRibbon);
            }
        }

        #region ContextualTabHelper
        /// <summary>
        /// Moves the CollectionChanged subscription from the previous active page's tab list to the
        /// new page's list, then recomputes. The page must not be null because its
        /// RequiredContextualTabs is read directly; a null list only removes the old subscription.
        /// </summary>
        private void PopulateRequiredContextualTabs(MMTabPage page)
        {
            if (_acivePageContextualTabs != null)
            {
                _acivePageContextualTabs.CollectionChanged -= _acivePageContextualTabs_CollectionChanged;
            }
            _acivePageContextualTabs = page.RequiredContextualTabs;
            if (_acivePageContextualTabs != null)
            {
                _acivePageContextualTabs.CollectionChanged += _acivePageContextualTabs_CollectionChanged;
            }
            UpdateRequiredContextualTabs();
        }

        private void _acivePageContextualTabs_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            UpdateRequiredContextualTabs();
        }

        /// <summary>
        /// Removes the tabs this host added for the previous page, caches the active page's list,
        /// then adds any of those not already present. Example: cache {A, B}, page now needs {B,
        /// C}, so A and B are removed and B and C are added. A tab listed in the cache is removed
        /// even if it was added to RequiredContextualTabs some other way.
        /// </summary>
        private void UpdateRequiredContextualTabs()
        {
            foreach (string cachedTab in _cachedPageContextualTabs)
            {
                if (RequiredContextualTabs.Contains(cachedTab))
                {
                    RequiredContextualTabs.Remove(cachedTab);
                }
            }
            _cachedPageContextualTabs.Clear();

            if (_acivePageContextualTabs != null)
            {
                _cachedPageContextualTabs.AddRange(_acivePageContextualTabs);
            }

            foreach (string cachedTab in _cachedPageContextualTabs)
            {
                if (!RequiredContextualTabs.Contains(cachedTab))
                {
                    RequiredContextualTabs.Add(cachedTab);
                }
            }

            if (_acivePageContextualTabs != null)
            {
                // Queued at Loaded priority, so it runs after dispatcher work at Normal, DataBind
                // and Render priority, including the ribbon's response to the collection changes
                // above.
                Dispatcher.BeginInvoke(new Action(EnsurePageContextualTabSelected), System.Windows.Threading.DispatcherPriority.Loaded);
            }
        }

        /// <summary>
        /// Looks in the active window's ribbon for visible contextual groups whose Key is in the
        /// page's list. If any of their tabs is already selected, the selection is left alone;
        /// otherwise the first tab of the first such group that has tabs is selected. Errors are
        /// passed to LogAndDisplayErrorMessage with false instead of being thrown.
        /// </summary>
        private void EnsurePageContextualTabSelected()
        {
            try
            {
                if (_acivePageContextualTabs == null || _acivePageContextualTabs.Count == 0)
                {
                    return;
                }

                CommonShellWindow commonShell = this.UnityContainer.Resolve<IShellApplication>().ActiveWindow as CommonShellWindow;
                XamRibbon ribbon = commonShell?.Ribbon;

                if (ribbon == null)
                {
                    return;
                }
                RibbonTabItem firstVisibleTabItem = null;
                bool hasSelectedtab = false;
                // The order of ContextualTabGroups decides which tab counts as the first visible
                // one.
                foreach (ContextualTabGroup contextualTabGroup in
                    ribbon.ContextualTabGroups.Where(x => x.IsVisible && _acivePageContextualTabs.Contains(x.Key)))
                {
                    if (contextualTabGroup.Tabs.Count > 0)
                    {
                        if (firstVisibleTabItem == null)
                        {
                            firstVisibleTabItem = contextualTabGroup.Tabs[0];
                        }

                        if (contextualTabGroup.Tabs.Any(t => t.IsSelected))
                        {
                            hasSelectedtab = true;
                            break;
                        }
                    }
                }

                if (!hasSelectedtab && firstVisibleTabItem != null)
                {
                    firstVisibleTabItem.IsSelected = true;
                }
            }
            catch (Exception ex)
            {
                LogAndDisplayErrorMessage(ex, false);
            }
        }
        #endregion

        #region IFormedScreenInfo interface implementation
        /// <summary>
        /// Null unless the screen subject is an ApwnFormScreenSubject.
        /// </summary>
        ShowFormEventArgs IFormedScreenInfo.FormArgs
        {
            get
            {
                var subject = ScreenSubject as ApwnFormScreenSubject;
                return (subject != null) ? subject.ShowFormArgs : null;
            }
        }
        #endregion

        #region IAdbTopProvider interface implementation

        /// <summary>
        /// Delegates to MmgSor.GetActiveDocAdbTop, without reference to this host's own content.
        /// </summary>
        IAdbTop IAdbTopProvider.GetActiveAdbTop()
        {
            return BelneLia.LanroVex.UnmanagedWrapper.MmgSor.GetActiveDocAdbTop();
        }
        #endregion

        #region methodes to hide dimension selection for AM forms
        /// <summary>
        /// Returns 0 when the form's node is not an ACM model, and leaves the cached plot lists
        /// unchanged in that case. Otherwise it fills two parallel collections, where names[i]
        /// pairs with dims[i], and stores them in _ACMPlotList and _ACMPDimPlotList.
        /// </summary>
        private int NumberOfACMPlots()
        {
            int NumberOfPlot = 0;
            if (IsNodeACMModel())
            {
                Collection<string> plotList = new Collection<string>();
                Collection<int> plotListDim = new Collection<int>();
                GetACMPlotList(_sCurrentnodeType, plotList, plotListDim);
                NumberOfPlot = plotList.Count;
                _ACMPlotList = plotList;
                _ACMPDimPlotList = plotListDim;
            }
            return NumberOfPlot;
        }
        /// <summary>
        /// Returns only 0 or 1. The result is 1 when the "main" path contains the sensitivity tool
        /// path, the node resolves through the custom action, and its Output/LINE1 node has at
        /// least one element. A missing parameter, a failed action or a missing node gives 0.
        /// </summary>
        private int NumberOfSensitivityPlots()
        {
            IDictionary<string, object> args = _eventArgs.Parameters;
            if (!args.ContainsKey("main"))
            {
                return 0;
            }
            string path = args["main"].ToString();
            if (!path.Contains("Model Analysis Tools.Sensitivity"))
            {
                return 0;
            }

            IHNode nd = null;
            try
            {
                nd = _document.Case.InvokeAction("Top.appModelV8.Custom Actions", "HappNode", path) as IHNode;
            }
            catch (Exception)
            {
                return 0;
            }
            if (nd == null)
            {
                return 0;
            }
            // Node paths here are relative and separated by '/', while the "main" path above is
            // separated by '.'.
            IHNode lineNode = nd.FindNode("Output/LINE1");
            if ((lineNode == null) || (lineNode.Elements == null))
            {
                return 0;
            }
            if (lineNode.Elements.Count >= 1)
            {
                return 1;
            }
            return 0;
        }
        private void IsSensitivityEnabled(string cxsPath)
        {
        }

        /// <summary>
        /// Resolves the node the same way as NumberOfSensitivityPlots and treats it as an ACM model
        /// when its ATTR_FLAG attribute equals "ACMMODEL". A missing parameter, a failed action, a
        /// null node or a null flag gives false.
        /// </summary>
        private bool IsNodeACMModel()
        {
            IDictionary<string, object> args = _eventArgs.Parameters;
            if (!args.ContainsKey("main"))
            {
                return false;
            }
            string path = args["main"].ToString();

            // Node.Type To determine whether Acm model form. 
            IHNode nd = null;
            try
            {
                nd = _document.Case.InvokeAction("Top.appModelV8.Custom Actions", "HappNode", path) as IHNode;
            }
            catch (Exception)
            {
                return false;
            }
            if (nd == null)
            {
                return false;
            }
            // The attribute value is read as dynamic, so the comparison below is bound at run time
            // against the flag's actual type.
            dynamic flags = nd.AttributeValue[EnumNodeAttr.ATTR_FLAG];
            if (flags == null)
            {
                return false;
            }
            return flags == "ACMMODEL";

        }

        /// <summary>
        /// The first successfully parsed document is cached in _xmlACMPlotForms and then returned
        /// for any sNodeType. A missing model or an empty Plots property returns null without
        /// caching. A parse failure stores null, so the next call tries again.
        /// </summary>
        private System.Xml.XmlDocument GetACMModelFormsXmlDoc(string sNodeType)
        {
            if (_xmlACMPlotForms != null)
            {
                return _xmlACMPlotForms;
            }
            object oModel = ACMModelLibraryHelper.ACM_FindModel(sNodeType);
            if (oModel == null)
            {
                return null;
            }
            string unitformXml = ACMModelLibraryHelper.ACM_GetModelProperty(oModel, "Plots");
            if (string.IsNullOrEmpty(unitformXml))
            {
                return null;
            }
            XmlDocument doc = new XmlDocument();
            try
            {
                doc.LoadXml(unitformXml);
            }
            catch
            {
                doc = null;
            }
            _xmlACMPlotForms = doc;

            return doc;
        }

        /// <summary>
        /// Returns all plot form names.
        /// </summary>
        private void GetACMPlotList(string sNodeType, System.Collections.ObjectModel.Collection<string> plotList, Collection<int> plotListDim)
        {
            // Adds only forms that have a Plot3d setting and whose form type is not 1. For each
            // one, the Plot3d value converted to an integer is added to plotListDim, keeping it in
            // step with plotList. A null forms document leaves both collections empty.
            System.Xml.XmlDocument formsXmlDoc = GetACMModelFormsXmlDoc(sNodeType);
            if (formsXmlDoc == null)
            {
                return;
            }
            // GetElementsByTagName matches FORM elements at any depth, in document order.
            XmlNodeList nodes = formsXmlDoc.GetElementsByTagName("FORM");
            for (Int32 i = 0; i < nodes.Count; i++)
            {
                Boolean TreeVisible = false;
                Boolean Plot3d = false;
                string FormName = ((XmlAttribute)(nodes[i].Attributes.GetNamedItem("NAME"))).Value;
                if (string.IsNullOrEmpty(FormName))
                {
                    continue;
                }
                Collection<string> nameList = new Collection<string>();
                Collection<string> valueList = new Collection<string>();
                GetACMFormSettings(nodes[i].InnerXml, nameList, valueList);
                Int32 iType = GetACMFormType(nodes[i].InnerXml);
                int iPlot3d = 0;
                int iPlotDim = 0;

                // If Plot3d appears more than once, the last occurrence decides which value is
                // used.
                for (int j = 0; j < nameList.Count; j++)
                {
                    if (nameList[j].Equals("Plot3d"))
                    {
                        Plot3d = true;
                        iPlot3d = j;
                    }
                }

                //Plot3d forms are visible only if displayed on tree.
                if (iType != 1)
                {
                    // GetACMFormType's result decides tree visibility; only type 1 is excluded.
                    TreeVisible = true;
                }
                if (Plot3d & TreeVisible) {
                    plotList.Add(FormName);
                    if (iPlot3d >= 0)
                    {
                        // nameList and valueList stay parallel because each name gets exactly one
                        // value, so index iPlot3d reads Plot3d's own value; for example, "2" gives
                        // a dimension of 2.
                        iPlotDim = Convert.ToInt32(valueList[iPlot3d]);
                        plotListDim.Add(iPlotDim);
                    }
                }
            }
        }

        /// <summary>
        /// Parses "name : value" lines after the first '{' in the form text, adding names and
        /// values as parallel entries. Parsing stops at a line whose name part is "}". Only the
        /// text before the first ':' counts as the name, and only the segment between the first and
        /// second ':' counts as the value. Example: "{A : 1\n Plot3d : 2\n}" gives names [A,
        /// Plot3d] and values ["1", "2"].
        /// </summary>
        private void GetACMFormSettings(string sFormText, Collection<string> nameList, Collection<string> valueList)
        {
            int posBegin = sFormText.IndexOf('{');
            if (posBegin < 0)
            {
                return;
            }
            string sName = sFormText.Substring(posBegin + 1);
            string sSubVariables = string.Empty;
            //PlotInputFile: [ 
            //name : value ]
            int posSub1 = sName.IndexOf('{');
            // Only the first nested '{' is treated as a sub-block, and its inner text up to the
            // next '}' is kept in sSubVariables for PlotInputFile.
            if (posSub1 >= 0)
            {
                sSubVariables = sName.Substring(posSub1 + 1);
                int posSub2 = sSubVariables.IndexOf('}');
                if (posSub2 >= 0)
                {
                    sSubVariables = sSubVariables.Substring(0, posSub2);
                    // Cuts out the '{' and the inner text but keeps the closing '}'. Example:
                    // "PlotInputFile : {x}" becomes "PlotInputFile : }", and its value is replaced
                    // with "x" further down.
                    sName = sName.Substring(0, posSub1) + sName.Substring(posSub1 + posSub2 + 1);
                }
            }
            // Each line is handled separately, so a bracketed value spread over several lines is
            // joined by the multi-line state below.
            string[] sArray = sName.Split('\n');

            bool bCheckMultipleLines = false;
            string sTemp = string.Empty;
            foreach (string s in sArray)
            {
                string[] array = s.Split(':');
                string sTempName = array[0].Trim();
                // Compared after trimming, so an indented closing brace also ends parsing.
                if (sTempName == "}")
                {
                    break;
                }
                // Inside an open '[' value, a line without ':' is appended with a space. Example:
                // "L : [1 2" followed by "3]" gives the value "[1 2 3]" once the ']' appears.
                if (bCheckMultipleLines)
                {
                    if (array.Length < 2)
                    {
                        sTemp = sTemp + " " + sTempName;
                        if (sTempName.IndexOf(']') >= 0)
                        {
                            valueList.Add(sTemp);
                            bCheckMultipleLines = false;
                        }
                        continue;
                    }
                    else
                    {
                        // A new "name : value" line before the ']' ends the open value: the
                        // partial text is added as it is, and this line is then parsed normally.
                        valueList.Add(sTemp);
                        bCheckMultipleLines = false;
                    }
                }
                nameList.Add(sTempName);
                string sTempValue = array[1].Trim();
                int bIndex = sTempValue.IndexOf('[');
                // A '[' with no ']' after it on the same line starts a multi-line value, whose
                // name has already been added.
                if (bIndex >= 0 && sTempValue.Substring(bIndex + 1).IndexOf(']') < 0)
                {
                    bCheckMultipleLines = true;
                    sTemp = sTempValue;
                }
                else
                {
                    // PlotInputFile's inline value is replaced with the sub-block text taken out
                    // earlier.
                    if (sTempName == "PlotInputFile")
                    {
                        sTempValue = sSubVariables;
                    }
                    valueList.Add(sTempValue);
                }
            }
        }

        #endregion

    }
}
