/*
 * Connects this form host to a per-form event aggregator and reacts to the events published on it:
 * data refreshes after a batch run, closing forms and screens, plot-wizard ribbon rebuilds, and
 * closing or activating plot-wizard screens. SubscribeToAggregateEvents registers the aggregator
 * in _formContainer and attaches every handler, so it must run before anything publishes on that
 * aggregator. After a batch completes, the handler sets bResulFormNeedsUpdating for the selective
 * update only, then runs a full update, marks the document dirty and queues a ribbon rebuild.
 * Closing specified forms first removes each matched form's plot-wizard screens, found by header
 * prefix, and then closes the forms. _invalidateBuildPlottingRibbonFlag is shared by the ribbon
 * handlers so that a burst of refresh requests leads to one rebuild.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Markup;
using System.IO.Packaging;
using System.Windows.Resources;
using System.Windows.Threading;
using BelneLia.LanroVex.Infrastructure;
using BelneLia.LanroVex.Infrastructure.Events;
using BelneLia.LanroVex.Modules.ApwnApplication;
using BelneLia.LanroVex.MMControls;
using BelneLia.LanroVex.MMControls.CompositeEvents;
using BelneLia.AspenCxs.CxsViewModel.CompositeEvents;
using BelneLia.LanroVex.AddInContracts;
using BelneLia.Visualisation.CommonShell;
using Microsoft.Practices.Composite.Events;
using Microsoft.Practices.Composite.Logging;
using Microsoft.Practices.Composite.Presentation.Events;
using Microsoft.Practices.Unity;
using ValvoTec.Infrastructure;

using BelneLia.Visualisation.Controls.Plot;

using BelneLia.ColumnAnalysis.UserInterfaces;
using ValvoTec;
using BelneLia.LanroVex.UnmanagedWrapper;
using System.Windows.Forms;

using Infragistics.Windows.DataPresenter;

using BelneLia.LanroVex.Happ;

using BelneLia.EquipmentAnalysis.Infrastructure;

using System.Reflection;
using BelneLia.EquipmentAnalysis.UserInterface;
using System.Windows.Media.TextFormatting;
using BelneLia.WpfControls.Engineering;

namespace BelneLia.LanroVex.Modules.ApwnApplication
{
    public partial class ApwnFormContentHost : ApwnDocumentControl, IRibbonEmbeddable, IFormedScreenInfo, IAdbTopProvider, ITabPageScreen, IUnityContainerHost, ISimulatorStatusReceiver
    {
        /// <summary>
        /// Subscribes with the Prism defaults, so each handler runs on the publisher's thread. The
        /// handlers are attached through the aggregator resolved from _formContainer, so events
        /// published on a different aggregator never reach this host.
        /// </summary>
        private void SubscribeToAggregateEvents()
        {
            // Registering with ContainerControlledLifetimeManager makes the container hand out one
            // RoutingEventAggregator, so the Resolve below and later resolves from this container
            // share the same event instances. The registration has to come before the Resolve.
            _formContainer.RegisterType<IEventAggregator, RoutingEventAggregator>(new ContainerControlledLifetimeManager(), null);
            var aggregator = _formContainer.Resolve<IEventAggregator>();
            CompositePresentationEvent<BatchSetCompletedEventArgs> batchTestevent =
                    aggregator.GetEvent<BatchSetCompletedEvent>();
            batchTestevent.Subscribe(this.OnBatchSetCompleted);

            CompositePresentationEvent<CloseFormEventArgs> closeTestevent =
                    aggregator.GetEvent<CloseFormEvent>();
            closeTestevent.Subscribe(this.OnCloseFormEvent);

            CloseSpecifiedFormEvent closeSpecFormEvent = aggregator.GetEvent<CloseSpecifiedFormEvent>();
            closeSpecFormEvent.Subscribe(this.OnCloseSpecifiedFormEvent);

            var moveselevent = aggregator.GetEvent<MoveSelectionEvent>();
            moveselevent.Subscribe(this.OnMoveSelectionEvent);

            UpdateAllEvent updateAllEvent = (UpdateAllEvent)
                    aggregator.GetEvent<UpdateAllEvent>();
            updateAllEvent.Subscribe(this.OnUpdateAllEvent);

            NextButtonClickedEvent evNextButtonClicked =
                    (NextButtonClickedEvent)aggregator.GetEvent<NextButtonClickedEvent>();
            evNextButtonClicked.Subscribe(this.OnNextButtonClickedEvent);

            DisplayFormEvent displayFormEvent =
                    (DisplayFormEvent)aggregator.GetEvent<DisplayFormEvent>();
            displayFormEvent.Subscribe(OnDisplayFormEvent);

            CompositePresentationEvent<UpdateDisplayEventArgs> updateDisplayEvent =
                    aggregator.GetEvent<UpdateDisplayEvent>();
            updateDisplayEvent.Subscribe(OnUpdateDisplayEvent);

            CompositePresentationEvent<GetUserInputEventArgs> getUserInputEvent =
                    aggregator.GetEvent<GetUserInputEvent>();
            getUserInputEvent.Subscribe(OnGetUserInputEvent);

            CompositePresentationEvent<GetCustomUserInputEventArgs> getCustomUserInputEvent =
                    aggregator.GetEvent<GetCustomUserInputEvent>();
            getCustomUserInputEvent.Subscribe(OnGetCustomUserInputEvent);

            GoToNodeEvent goToNodeEvent = (GoToNodeEvent)aggregator.GetEvent<GoToNodeEvent>();
            goToNodeEvent.Subscribe(OnGoToNodeEvent);

            CompositePresentationEvent<EventArgs> comboF4KeyDownEvent = aggregator.GetEvent<ComboF4KeyDownEvent>();
            comboF4KeyDownEvent.Subscribe(OnComboF4KeyDownEvent);

            CompositePresentationEvent<ShowMessageBoxEventArgs> showMessageBoxEvent = aggregator.GetEvent<ShowMessageBoxEvent>();
            showMessageBoxEvent.Subscribe(OnShowMessageBoxEvent);

            CompositePresentationEvent<ShowMMMessageBoxEventArgs> showMMMessageBoxEvent = aggregator.GetEvent<ShowMMMessageBoxEvent>();
            showMMMessageBoxEvent.Subscribe(OnShowMMMessageBoxEvent);

            CompositePresentationEvent<DisplayPlotWizardEventArgs> disPlayPlotWizardEvent =
                aggregator.GetEvent<DisplayPlotWizardEvent>();
            disPlayPlotWizardEvent.Subscribe(OnDisplayPlotWizardEventWrapper);

            CompositePresentationEvent<RefreshPlotWizardRibbonEventArgs> refreshPlotWizardRibbonEvent =
                aggregator.GetEvent<RefreshPlotWizardRibbonEvent>();
            refreshPlotWizardRibbonEvent.Subscribe(OnRefreshPlotWizardRibbonEvent);

            CompositePresentationEvent<SizeScopeEventArgs> sizeScopeEvent = aggregator.GetEvent<SizeScopeEvent>();
            sizeScopeEvent.Subscribe(OnSizeScopeEvent);

            CompositePresentationEvent<EvaluateScopeEventArgs> evaluateScopeEvent = aggregator.GetEvent<EvaluateScopeEvent>();
            evaluateScopeEvent.Subscribe(OnEvaluateScopeEvent);

            CompositePresentationEvent<GetDocumentActiveModeEventArgs> getDocumentActiveModeEvent = aggregator.GetEvent<GetDocumentActiveModeEvent>();
            getDocumentActiveModeEvent.Subscribe(OnGetDocumentActiveModeEvent);

            CompositePresentationEvent<DisplayOrReDisplayFormEventArgs> displayOrReDisplayFormEvent = aggregator.GetEvent<DisplayOrReDisplayFormEvent>();
            displayOrReDisplayFormEvent.Subscribe(OnDisplayOrReDisplayFormEvent);

            CompositePresentationEvent<ShowStreamGroupsEventArgs> showStreamGroupsEvent =
                aggregator.GetEvent<ShowStreamGroupsEvent>();
            showStreamGroupsEvent.Subscribe(OnShowStreamGroupsEvent);

            CompositePresentationEvent<CustomUnitsChangedEventArgs> customUnitsChangedEvent =
                aggregator.GetEvent<CustomUnitsChangedEvent>();
            customUnitsChangedEvent.Subscribe(OnCustomUnitsChangedEvent);

            CompositePresentationEvent<RequestingClosingEventArgs> requestingClosingEvent =
                aggregator.GetEvent<RequestingClosingEvent>();
            requestingClosingEvent.Subscribe(OnRequestingClosingEvent);
        }

        /// <summary>
        /// Forwards the notification as an AOLAPlusCustomUnitsChangedEvent with empty args on the
        /// aggregator resolved from UnityContainer. When UnityContainer is null, the change is
        /// dropped.
        /// </summary>
        private void OnCustomUnitsChangedEvent(CustomUnitsChangedEventArgs arg)
        {
            if (UnityContainer != null)
            {
                var aggregator = UnityContainer.Resolve<IEventAggregator>();
                aggregator.GetEvent<AOLAPlusCustomUnitsChangedEvent>().Publish(new AOLAPlusCustomUnitsChangedEventArgs());
            }
        }

        /// <summary>
        /// Returns early when the args already have StopClosing set to true, so the content is not
        /// asked. Otherwise the request goes on only when Content is an MMViewModelContainer; for
        /// any other content, nothing happens.
        /// </summary>
        protected virtual void OnRequestingClosingEvent(RequestingClosingEventArgs args)
        {
            if (args.StopClosing == true)
            {
                return;
            }
            MMViewModelContainer formContainer = Content as MMViewModelContainer;
            if (formContainer != null)
                formContainer.OnRequestingClosingEvent(args);
        }

        /// <summary>
        /// The args are ignored, which is why OnBatchSetCompleted can pass null here.
        /// </summary>
        private void OnRefreshPlotWizardRibbonEvent(RefreshPlotWizardRibbonEventArgs args)
        {
            this.InvokeBuildPlottingRibbonWithFlag();
        }

        private void InvokeBuildPlottingRibbonWithFlag()
        {
            InvalidatePlottingRibbon();
        }

        /// <summary>
        /// Merges repeated rebuild requests into one. The first call sets the flag and queues the
        /// rebuild; later calls return until the queued action has run. For example, three refresh
        /// events published before the dispatcher reaches Background priority cause one
        /// BuildPlottingRibbon call. Clearing the flag in finally means a failed rebuild is only
        /// logged as a warning and does not block later requests.
        /// </summary>
        private void InvalidatePlottingRibbon()
        {
            if (_invalidateBuildPlottingRibbonFlag == true)
            {
                return;
            }

            // The flag is set before BeginInvoke, so a request that arrives between queuing and
            // running is dropped rather than queued twice.
            _invalidateBuildPlottingRibbonFlag = true;

            Action invalidateAction = delegate
            {
                try
                {
                    this.BuildPlottingRibbon(true);
                    RibbonEmbedHelper.UpdateEmbeddedRibbon(this);
                }
                catch
                {
                    SystemEnvironment.Logger.Log(
                            "Update plot ribbon --> InvalidatePlottingRibbon() has failed", Category.Warn, Priority.Medium);
                }
                finally
                {
                    _invalidateBuildPlottingRibbonFlag = false;
                }
            };

            // Background priority lets the pending input and rendering work finish before the
            // ribbon is rebuilt. BeginInvoke returns at once, so the caller never waits for the
            // rebuild.
            Dispatcher.BeginInvoke(invalidateAction, DispatcherPriority.Background);
        }

        /// <summary>
        /// Returns true only when the request's CommonBasePath contains one of the listed
        /// fragments. For example, "Top.Unit.Output.Flow" gives true and "Top.Unit.Input.Flow"
        /// gives false. Null args, a null Request or an empty path give false.
        /// </summary>
        private bool ResulFormNeedsUpdating(BatchSetCompletedEventArgs args)
        {
            string[] skipCommonBasePaths = { ".Output." };

            if (args == null || args.Request == null)
            {
                return false;
            }
            if (string.IsNullOrEmpty(args.Request.CommonBasePath))
            {
                return false;
            }
            string original = args.Request.CommonBasePath;
            foreach (string skipPath in skipCommonBasePaths)
            {
                if (original.IndexOf(skipPath) != -1)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// The order matters. bResulFormNeedsUpdating is true only while the selective update runs
        /// and is reset straight after, so later updates do not see a stale value. The full update
        /// then covers form data that is not visible, and the document is marked dirty. The ribbon
        /// refresh is queued, not run, and _isCAUptoDate is cleared last. _document must be an
        /// ApwnDocument here.
        /// </summary>
        private void OnBatchSetCompleted(BatchSetCompletedEventArgs args)
        {
            bResulFormNeedsUpdating = ResulFormNeedsUpdating(args);

            // Passes empty display args together with the batch args, so the update can act on the
            // completed request.
            this.OnUpdateDisplayEventSelective(UpdateDisplayEventArgs.Empty, args);

            bResulFormNeedsUpdating = false;

            // make sure everything on form data gets refreshed, even things
            // that might not be visible

            this.OnUpdateAllEvent(new UpdateAllEventArgs());

            this.SetDocumentDirty();

            // inform plot wizard form to update PW when data change
            OnRefreshPlotWizardRibbonEvent(null);
            (_document as ApwnDocument)._isCAUptoDate = false;
        }

        /// <summary>
        /// Closes this host in the shell's active window. The active window has to be a
        /// CommonShellWindow.
        /// </summary>
        private void OnCloseFormEvent(CloseFormEventArgs args)
        {
            IShellApplication app = UnityContainer.Resolve<IShellApplication>();
            CommonShellWindow form = app.ActiveWindow as CommonShellWindow;
            form.CloseScreen(this);
        }

        /// <summary>
        /// One predicate is used twice. It first picks the matching screens so that each one's
        /// plot-wizard screens can be removed while its ScreenSubject can still be read, and then
        /// closes the same matches.
        /// </summary>
        private void OnCloseSpecifiedFormEvent(CloseSpecifiedFormEventArgs args)
        {
            IShellApplication app = UnityContainer.Resolve<IShellApplication>();
            CommonShellWindow form = app.ActiveWindow as CommonShellWindow;
            Func<ScreenContentControl, bool> screenMatchFunction =
                (scc => Matches(scc, args));
            foreach (ScreenContentControl screen in form.SelectScreens(screenMatchFunction))
            {
                this.RemoveAanlaysisPlotWizardScreen(screen);
            }
            form.CloseScreens(screenMatchFunction);
        }

        /// <summary>
        /// Closes every screen in the active window whose form PathKey refers to one of the moved
        /// blocks.
        /// </summary>
        private void OnMoveSelectionEvent(MoveSelectionEventArgs args)
        {
            IShellApplication app = UnityContainer.Resolve<IShellApplication>();
            CommonShellWindow form = app.ActiveWindow as CommonShellWindow;
            Func<ScreenContentControl, bool> screenMatchFunction =
                (scc => MatchMoveSelection(scc, args));
            form.CloseScreens(screenMatchFunction);
        }

        /// <summary>
        /// Closes the plot-wizard screens whose Header starts with sHeader, compared ordinally and
        /// case-sensitively. Matches are collected first and closed only after ForEachScreen has
        /// finished, so the screen set does not change while it is being walked. When there is no
        /// CommonShellWindow, the list stays empty and nothing is closed.
        /// </summary>
        private void CloseAnalysisOntheFlyPlot(string sHeader)
        {
            IShellApplication app = UnityContainer.Resolve<IShellApplication>();
            CommonShellWindow form = app.ActiveWindow as CommonShellWindow;

            var screenPlotWzdContent_sav = new List<ApwnPfsPlotWizardHost>();

            if (form != null)
            {
                form.ForEachScreen(delegate (ScreenContentControl x)
                {
                    if (x.ScreenFactoryKey == ValvoTec.Infrastructure.ScreenFactoryKeys.ApwnPlotWizardScreenFactory)
                    {
                        var paModel = x as ApwnPfsPlotWizardHost;
                        if (paModel != null)
                        {
                            string header = paModel.Header;
                            if (!string.IsNullOrEmpty(header) && header.StartsWith(sHeader, StringComparison.Ordinal))
                            {
                                screenPlotWzdContent_sav.Add(paModel);
                            }
                        }
                    }
                });
            }

            foreach (ApwnPfsPlotWizardHost screenPlotWzdContent in screenPlotWzdContent_sav)
            {
                form.CloseScreen(screenPlotWzdContent);
            }
        }

        /// <summary>
        /// Same collect-then-close pattern as CloseAnalysisOntheFlyPlot, but a screen matches when
        /// its _tagID equals sTagId, ignoring case. Screens with an empty or null tag never match.
        /// </summary>
        private void CloseAnalysisOntheFlyPlotGivenTagID(string sTagId)
        {
            IShellApplication app = UnityContainer.Resolve<IShellApplication>();
            CommonShellWindow form = app.ActiveWindow as CommonShellWindow;

            var screenPlotWzdContent_sav = new List<ApwnPfsPlotWizardHost>();

            if (form != null)
            {
                form.ForEachScreen(delegate (ScreenContentControl x)
                {
                    if (x.ScreenFactoryKey == ValvoTec.Infrastructure.ScreenFactoryKeys.ApwnPlotWizardScreenFactory)
                    {
                        var paModel = x as ApwnPfsPlotWizardHost;
                        if (paModel != null)
                        {
                            string tagId = paModel._tagID;

                            if ((!string.IsNullOrEmpty(tagId)) &&
                                tagId.Equals(sTagId, StringComparison.OrdinalIgnoreCase))
                            {
                                screenPlotWzdContent_sav.Add(paModel);
                            }
                        }
                    }
                });
            }

            foreach (ApwnPfsPlotWizardHost screenPlotWzdContent in screenPlotWzdContent_sav)
            {
                form.CloseScreen(screenPlotWzdContent);
            }
        }

        /// <summary>
        /// Brings forward the plot-wizard screen whose _tagID equals sTagId, ignoring case. When
        /// FindScreen returns null, or there is no CommonShellWindow, nothing changes.
        /// </summary>
        private void SetActiveAnalysisPlotWizardScreenGivenTagID(string sTagId)
        {
            IShellApplication app = UnityContainer.Resolve<IShellApplication>();
            CommonShellWindow form = app.ActiveWindow as CommonShellWindow;

            if (form != null)
            {
                ScreenContentControl screenPlotWzd = form.FindScreen(x =>
                    {
                        bool bFound = false;
                        if (x.ScreenFactoryKey == ValvoTec.Infrastructure.ScreenFactoryKeys.ApwnPlotWizardScreenFactory)
                        {
                            var paModel = x as ApwnPfsPlotWizardHost;
                            if (paModel != null)
                            {
                                string tagId = paModel._tagID;

                                if ((!string.IsNullOrEmpty(tagId)) &&
                                    tagId.Equals(sTagId, StringComparison.OrdinalIgnoreCase))
                                {
                                    bFound = true;
                                }
                            }
                        }

                        return bFound;
                    });

                if (screenPlotWzd != null)
                {
                    form.ActivateScreen(screenPlotWzd);
                }
            }
        }

        /// <summary>
        /// Builds the header prefix that the plot-wizard screens of a form use, then closes those
        /// screens. The prefix starts from the node's input-method attribute, or "PlotWizard" when
        /// the node has no such attribute. The alias is added in parentheses, and " -" goes at the
        /// end. Screens that are not APWN forms, or that have no "main" parameter, are skipped.
        /// </summary>
        private void RemoveAanlaysisPlotWizardScreen(ScreenContentControl otfAnalysisPlotScreen)
        {
            var apwnScreen = otfAnalysisPlotScreen as ApwnFormContentHost;
            if (apwnScreen == null)
            {
                return;
            }

            var screenSubject = apwnScreen.ScreenSubject as ApwnFormScreenSubject;

            if (screenSubject != null)
            {
                var showFormArgs = screenSubject.ShowFormArgs;
                if (showFormArgs.Parameters["main"] != null)
                {
                    var strHeader = "PlotWizard";
                    var strMain = showFormArgs.Parameters["main"].ToString();
                    // Replace is ordinal and case-sensitive, so only this exact lower-case
                    // spelling is rewritten before the path is used for the node lookup.
                    strMain = strMain.Replace("appmodelV8", "appModelV8");
                    var tmpBlockNode = _document.Case.InvokeAction("Top.appModelV8.Custom Actions", "HappNode", strMain);
                    // When the lookup returns null, nothing is closed. When it returns something
                    // that is not an IHNode, the default "PlotWizard -" prefix is still used.
                    if (tmpBlockNode != null)
                    {
                        var blkNode = tmpBlockNode as IHNode;
                        if (blkNode != null)
                        {
                            var suffix = blkNode.get_AttributeValue((int)HAPPObjectAttributeID.eaAO_INPUT_METHOD);
                            if (suffix != null)
                            {
                                strHeader = (string)suffix;
                            }
                        }
                        if (blkNode != null)
                        {
                            var aliasSuffix = blkNode.get_AttributeValue((int)HAPPObjectAttributeID.eaALIAS) as string;
                            if ((aliasSuffix != null))
                            {
                                // For example, an input method "Pump" with alias "FEED" gives
                                // "Pump (" plus the converted alias plus ")".
                                strHeader += " (" + ConvertNametoMixedCase(aliasSuffix) + ")";
                            }
                        }

                        // The trailing " -" keeps the prefix from matching longer names. For
                        // example, "Pump -" matches "Pump - Plot 1" but not "Pump2 - Plot 1".
                        strHeader = strHeader + " -";
                        CloseAnalysisOntheFlyPlot(strHeader);
                    }
                }
            }
        }

        /// <summary>
        /// For an APWN form, FormProgId must match, ignoring case; two null values count as equal.
        /// When no FormKey, Header or FormType is given, any form with that ProgId matches.
        /// Otherwise each criterion that is given must also match. For example, ProgId "X" with
        /// FormKey "K" matches a form with ProgId "x" and key "k", whatever its header is.
        /// </summary>
        private static bool Matches(ScreenContentControl scc, CloseSpecifiedFormEventArgs args)
        {
            var formHost = scc as ApwnFormContentHost;
            if (formHost != null)
            {
                var formSubject = formHost.ScreenSubject as ApwnFormScreenSubject;
                if (formSubject != null)
                {
                    var formArgs = formSubject.ShowFormArgs;

                    // An APWN host with no subject or no ShowFormArgs skips the else branch as
                    // well and ends at the final false.
                    if (formArgs != null)
                    {

                        if (!String.Equals(formArgs.FormProgId, args.FormProgId,
                                           StringComparison.InvariantCultureIgnoreCase))
                            return false;

                        if (String.IsNullOrEmpty(args.FormKey) && String.IsNullOrEmpty(args.Header) &&
                                args.FormType == null)
                        {
                            return true;
                        }
                        if (!String.IsNullOrEmpty(args.FormKey) &&
                            !String.Equals(formArgs.FormKey, args.FormKey,
                                        StringComparison.InvariantCultureIgnoreCase))
                        {
                            return false;
                        }
                        if (!String.IsNullOrEmpty(args.Header) &&
                            !String.Equals(formArgs.Header, args.Header,
                                        StringComparison.InvariantCultureIgnoreCase))
                        {
                            return false;
                        }
                        // FormType is compared with ==, so a requested type must equal the form's
                        // own FormType.
                        if (!(args.FormType == null) && !(formArgs.FormType == args.FormType))
                        {
                            return false;
                        }
                        return true;
                    }
                }
            }
            else if (scc != null && scc.ScreenFactoryKey == Belnelia.ExchangerDesign.Infrastructure.EDRScreenFactoryKeys.EDRBrowserFactoryKey)
            {
                var edrScreen = scc.ScreenSubject as BelneLia.ExchangerDesign.UserInterface.EDRFormScreenSubject;
                if (edrScreen != null)
                {
                    if (!String.Equals(args.FormProgId, "EDRBrowser",
                                            StringComparison.InvariantCultureIgnoreCase))
                        return false;

                    if (!String.IsNullOrEmpty(args.FormKey) &&
                                String.Equals(edrScreen.ObjectKey, args.FormKey,
                                            StringComparison.InvariantCultureIgnoreCase))
                    {
                        return true;
                    }
                }
            }


            return false;
        }

        /// <summary>
        /// A form matches when its PathKey contains a moved block key, or contains that key with
        /// every "Data." removed. For example, the key "Top.Data.P1" also tries "Top.P1". A form
        /// with a null PathKey never matches.
        /// </summary>
        private static bool MatchMoveSelection(ScreenContentControl scc, MoveSelectionEventArgs args)
        {
            var formHost = scc as ApwnFormContentHost;
            if (formHost != null)
            {
                var formSubject = formHost.ScreenSubject as ApwnFormScreenSubject;
                if (formSubject != null)
                {
                    var formArgs = formSubject.ShowFormArgs;
                    if (formArgs != null && formArgs.PathKey != null)
                    {
                        foreach (var block in args.MovedBlocks.Keys)
                        {
                            // Contains on a string is an ordinal, case-sensitive substring test,
                            // so a short key can match inside a longer path.
                            if (formArgs.PathKey.Contains(block))
                            {
                                return true;
                            }
                            else if (formArgs.PathKey.Contains(block.Replace("Data.", "")))
                            {
                                return true;
                            }
                        }
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Hands the refresh to the document together with this host. _document must be an
        /// ApwnDocument.
        /// </summary>
        private void OnUpdateAllEvent(UpdateAllEventArgs args)
        {
            (_document as ApwnDocument).UpdateAllForms(args, this);
        }

        /// <summary>
        /// Resolves the application window from this host's container and moves on to the next
        /// input. When the resolve gives null, the click is ignored.
        /// </summary>
        private void OnNextButtonClickedEvent(NextButtonClickedEventArgs args)
        {
            var app = this.UnityContainer.Resolve<ValvoTec.ValvoTecWindow>();
            if (app != null)
            {
                app.NextInputFn();
            }
        }
    }
}
