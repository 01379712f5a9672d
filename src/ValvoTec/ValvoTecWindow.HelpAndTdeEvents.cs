/*
 * Handles help requests and module events sent to the shell window. Help requests are turned into
 * HTML5 help pages or model help files. TDE data requests load the TDE library, match component
 * names to CAS numbers and publish a ShowScreenEvent that opens the TDE result screen; each
 * handler reports back through its event's Results field, 0 on failure and 1 otherwise. Console
 * events for exchanger blocks update two dictionaries keyed by object key, _edrConnections and
 * _edrInputChanged, so that input changes made while disconnected are applied or exported once the
 * console connects. Those events also drive HandleEDRConnection, which toggles the enabled state
 * of exchanger input fields. Dialog requests from modules are moved onto the window's dispatcher
 * and shown modally until a CloseFormEvent sets their result.
 */
using BelneLia.LanroVex;
using BelneLia.LanroVex.Infrastructure;
using BelneLia.LanroVex.Infrastructure.Events;
using BelneLia.LanroVex.Localization;
using BelneLia.LanroVex.Modules.ApwnApplication;
using BelneLia.LanroVex.Modules.ApwnDialogs;
using BelneLia.LanroVex.UnmanagedWrapper;
using BelneLia.Visualisation.CommonShell;
using Microsoft.Practices.Composite.Events;
using Microsoft.Practices.Composite.Presentation.Commands;
using Microsoft.Practices.Composite.Presentation.Events;
using Microsoft.Practices.Unity;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;
using BelneLia.AspenCxs.CxsViewModel;
using System.Reflection;
using BelneLia.AspenCxs;
using Belnelia.ExchangerDesign.Infrastructure;
using Belnelia.ExchangerDesign.Infrastructure.Events;
using BelneLia.HtmlHelp.HelpIntegration;
using BelneLia.LanroVex.MMControls;
using BelneLia.LanroVex.MMControls.CompositeEvents;
using BelneLia.LanroVex.WpfFindComponent;

namespace ValvoTec
{
    /// <summary>
    /// Interaction logic for ValvoTecWindow.xaml
    /// </summary>
    public partial class ValvoTecWindow : CommonShellWindow, IDialogManager
    {
#region Help

        /// <summary>
        /// Invoke HTML5 EBHelp
        /// </summary>
        /// <param name="valvoTecWindow"></param>
        /// <param name="sRootURL"></param>
        /// <param name="sChmFile"></param>
        /// <param name="iHelpCode"></param>
        static void ShowHtml5Help(ValvoTecWindow valvoTecWindow, string sRootURL, string sChmFile, int iHelpCode)
        {
            // The help page URL stays empty unless the map lookup fills it, and an empty URL means
            // nothing is shown at all.
            string help5Url = string.Empty;
            // Only the part before the first dot is used as the map key, so "apwn.chm" becomes
            // "apwn". An empty file name yields one empty part, which skips the lookup.
            String[] dumpChm = sChmFile.Split('.');
            String chmFileName = string.Empty;
            if (dumpChm.Length > 0)
            {
                chmFileName = dumpChm[0];
            }
            if(!string.IsNullOrEmpty(chmFileName))
            {
                // The help code is passed to the map lookup as its decimal string, so 11012
                // becomes "11012".
                HelperFuncs.GetHtml5HelpMapUrlMM(chmFileName, iHelpCode.ToString(), out help5Url);
            }
            if (!string.IsNullOrEmpty(help5Url))
            {

                Uri uriHelp = new Uri(help5Url);
                // A return value of 0 sends the page to the system's default handler for the URL.
                // Any other value shows it in the built-in floating help window.
                if (GetUseBuiltInBrowser() == 0)
                {
                    Process.Start(uriHelp.ToString());
                }
                else //show the help as the floating window.
                {
                    // When no window is passed, any help window already open is closed before the
                    // new page is displayed.
                    if (valvoTecWindow == null)
                        htmlHelpHelper.CloseOpenedHelpWindow();
                    Html5HelpDisplay(help5Url);
                }
            }
        }

        /// <summary>
        /// Shows help for a model type only when the model is found, its "Help" property is
        /// non-empty and that path exists on disk; otherwise the request is silently ignored. The
        /// viewer is opened modelessly with Show and centred on this window, so the user can keep
        /// working while it is open.
        /// </summary>
        private void OnShowACMModelHelpEvent(ShowACMModelHelpEventArg e)
        {
            ACMModelHelpViewer viewer = null;
            object model = ACMModelLibraryHelper.ACM_FindModel(e.ModelType);
            if (model != null)
            {
                // The "Help" property is treated as a file path and checked with File.Exists
                // before the viewer is built from it.
                string helpFilePath = ACMModelLibraryHelper.ACM_GetModelProperty(model, "Help");
                if (!string.IsNullOrEmpty(helpFilePath) && System.IO.File.Exists(helpFilePath))
                {
                    viewer = new ACMModelHelpViewer(e.ModelType, helpFilePath, this);
                    viewer.WindowStartupLocation = System.Windows.WindowStartupLocation.CenterOwner;
                    viewer.Show();
                }
            }
        }

        /// <summary>
        /// Redirects one specific request, help id 38 raised from a stream report form, to topic
        /// 11012 in apwn.chm. The ref parameters are rewritten even when activeWindow is null, but
        /// true is returned only when the help was actually shown, so a false result means the
        /// caller must still handle the request itself.
        /// </summary>
        private static bool ProcessLanroVexHelps(DependencyObject sourceObject, ValvoTecWindow activeWindow, ref string helpFile, ref int helpId)
        {
            if (sourceObject is BelneLia.LanroVex.MMForms.GridForms.StreamReport.StreamReportForm && helpId == 38)
            {
                helpFile = "apwn.chm";
                helpId = 11012;
                if (activeWindow != null)
                {
                    activeWindow.OnShowHtmlHelp(helpFile, helpId);
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Help is always allowed. Clearing ContinueRouting stops the CanExecute query from
        /// travelling on to outer elements.
        /// </summary>
        private static void OnHelpCanExecute(object sender, CanExecuteRoutedEventArgs args)
        {
            args.CanExecute = true;
            args.ContinueRouting = false;
        }

#endregion

#region TDE Event

        /// <summary>
        /// Handle event to retrieve TDE ternary data.
        /// </summary>
        /// <param name="eventArg">TDETernaryDataEventArgs</param>
        private void OnRetrieveTDETernaryDataEvent(TDETernaryDataEventArgs eventArg)
        {
            // The three names are the keys matched against the TDE component list. They are also
            // passed by ref to the TDE call, so the result screen shows whatever values that call
            // leaves in them.
            string name1 = eventArg.Comp1;
            string name2 = eventArg.Comp2;
            string name3 = eventArg.Comp3;
            string casn1 = "";
            string casn2 = "";
            string casn3 = "";
            // InitDllAndFuns already runs the same load and initialise steps, so the checks that
            // follow only act if the library is still not set up after it returns true.
            if (!InitDllAndFuns())
            {
                eventArg.Results = 0;
                return;
            }
            if (!TDEDialogHelp.IsTDEdllSetUp())
            {
                if (!TDEDialogHelp.LoadTDE())
                {
                    MMMessageBox.Show(ApwnResources.TdeInitTdeFailed1, MMVersionHelper.MVGetI18nProductNameM(), MMMessageBoxButton.OK,
                        MMMessageBoxImage.Warning, false, 1, "apwn.chm", -1);
                    eventArg.Results = 0;
                    return;
                }
                if (!TDEDialogHelp.InitTDEFunctions())
                {
                    MMMessageBox.Show(ApwnResources.TdeInitTdeFailed3, MMVersionHelper.MVGetI18nProductNameM(), MMMessageBoxButton.OK,
                        MMMessageBoxImage.Warning, false, 1, "apwn.chm", -1);
                    eventArg.Results = 0;
                    return;
                }
            }
            // The index is passed by ref, and the loop stops as soon as GetComponentInfos returns
            // zero or less.
            int curComp = 1;        // 1-based index
            string componentID, formula, casNumber;
            while (TDEDialogHelp.GetComponentInfos(ref curComp, out componentID, out formula, out casNumber) > 0)
            {
                // Each component ID is compared with all three names, so one component can supply
                // several CAS numbers. A name that matches nothing keeps an empty CAS number, and
                // when an ID repeats, the last match wins.
                if (name1 == componentID)
                {
                    casn1 = casNumber;
                }
                if (name2 == componentID)
                {
                    casn2 = casNumber;
                }
                if (name3 == componentID)
                {
                    casn3 = casNumber;
                }
            }
            // The null arguments fill the formula slots, so the request is identified only by
            // names and CAS numbers together with the requested data type and id.
            if (!TDEDialogHelp.GetTernaryValueFromTDE(ref name1, null, ref casn1, ref name2, null, ref casn2, ref name3, null, ref casn3,
                eventArg.DataType, eventArg.DataID))
            {
                MMMessageBox.Show(ApwnResources.TdeStatusTip7, MMVersionHelper.MVGetI18nProductNameM(), MMMessageBoxButton.OK,
                    MMMessageBoxImage.Information, false, 1, "apwn.chm", -1);
                eventArg.Results = 0;
                return;
            }

            // Open the default TDEResultsView
            UnityContainer.Resolve<IEventAggregator>().GetEvent<ShowScreenEvent>()
                .Publish(new ShowScreenEventArgs
                {
                    PaneName = Infrastructure.ScreenFactoryKeys.TdeEvaluateResultScreenFactory,
                    ScreenFactoryKey = Infrastructure.ScreenFactoryKeys.TdeEvaluateResultScreenFactory,
                    ScreenSubject = new TDEResultViewScreenSubject
                    {
                        TDEResultViewName1 = name1,
                        TDEResultViewCasn1 = casn1,
                        TDEResultViewName2 = name2,
                        TDEResultViewCasn2 = casn2,
                        TDEResultViewName3 = name3,
                        TDEResultViewCasn3 = casn3,
                        ShowType = TDEResultShow.MIXSHOW
                    }
                });
            // 1 tells the publisher that the data was found and the result screen was requested.
            eventArg.Results = 1;
        }


        /// <summary>
        /// Handle event to retrieve TDE mix data.
        /// </summary>
        /// <param name="eventArg">TDEMixDataEventArgs</param>
        private void OnRetrieveTDEMixDataEvent(TDEMixDataEventArgs eventArg)
        {
            // Works like the ternary handler with two components: the names are matched against
            // the TDE component list to find CAS numbers, then passed by ref to the mix query.
            string Name1 = eventArg.Comp1;
            String Name2 = eventArg.Comp2;
            string casn1 = "";
            string casn2 = "";
            if (!InitDllAndFuns())
            {
                eventArg.Results = 0;
                return;
            }
            if (!TDEDialogHelp.IsTDEdllSetUp())
            {
                if (!TDEDialogHelp.LoadTDE())
                {
                    MMMessageBox.Show(ApwnResources.TdeInitTdeFailed1, MMVersionHelper.MVGetI18nProductNameM(), MMMessageBoxButton.OK,
                        MMMessageBoxImage.Warning, false, 1, "apwn.chm", -1);
                    eventArg.Results = 0;
                    return;
                }
                if (!TDEDialogHelp.InitTDEFunctions())
                {
                    MMMessageBox.Show(ApwnResources.TdeInitTdeFailed3, MMVersionHelper.MVGetI18nProductNameM(), MMMessageBoxButton.OK,
                        MMMessageBoxImage.Warning, false, 1, "apwn.chm", -1);
                    eventArg.Results = 0;
                    return;
                }
            }
            int curComp = 1;        // 1-based index
            string componentID, formula, casNumber;
            // The loop walks the same 1-based component list as the ternary handler. A name with
            // no match leaves its CAS number as an empty string.
            while (TDEDialogHelp.GetComponentInfos(ref curComp, out componentID, out formula, out casNumber) > 0)
            {
                if (Name1 == componentID)
                {
                    casn1 = casNumber;
                }
                if (Name2 == componentID)
                {
                    casn2 = casNumber;
                }
            }
            // Name1 and Name2 may be updated by this call, and the result screen is built from
            // their values after it returns.
            if (!TDEDialogHelp.GetMixValueFromTDE(ref Name1, null, ref casn1, ref Name2, null, ref casn2, eventArg.DataType,
                eventArg.DataID))
            {
                MMMessageBox.Show(ApwnResources.TdeStatusTip4, MMVersionHelper.MVGetI18nProductNameM(), MMMessageBoxButton.OK,
                    MMMessageBoxImage.Information, false, 1, "apwn.chm", -1);
                eventArg.Results = 0;
                return;
            }

            // Open the default TDEResultsView
            UnityContainer.Resolve<IEventAggregator>().GetEvent<ShowScreenEvent>()
                .Publish(new ShowScreenEventArgs
                {
                    PaneName = Infrastructure.ScreenFactoryKeys.TdeEvaluateResultScreenFactory,
                    ScreenFactoryKey = Infrastructure.ScreenFactoryKeys.TdeEvaluateResultScreenFactory,
                    ScreenSubject = new TDEResultViewScreenSubject
                    {
                        TDEResultViewName1 = Name1,
                        TDEResultViewCasn1 = casn1,
                        TDEResultViewName2 = Name2,
                        TDEResultViewCasn2 = casn2,
                        ShowType = TDEResultShow.MIXSHOW
                    }
                });
            // 1 signals that the mix data was retrieved and the result screen was published.
            eventArg.Results = 1;
        }

        /// <summary>
        /// Handle event to retrieve TDE pure Data
        /// </summary>
        /// <param name="eventArg">TDEPureDataEventArgs</param>
        private void OnRetrieveTDEPureDataEvent(TDEPureDataEventArgs eventArg)
        {
            // Unlike the mix and ternary handlers, this one relies on InitDllAndFuns alone to get
            // the TDE library ready.
            if (!InitDllAndFuns())
            {
                eventArg.Results = 0;
                return;
            }
            string casnumber = "";
            String molstrukpath = "";
            double boilpointUDS = 0, molwt = 0.0, liqden = 0.0, hform = 0.0, gform = 0.0;
            String sboilpointUDSUnit, keyNameOut, recordLOut;
            // User-defined scalar values are read from the variable explorer only when the event
            // asks for them. Otherwise all five stay 0 and count as "not present" in the checks
            // below.
            if (eventArg.iHasscale > 0)
            {
                TDEDialogHelp.GetUserDefinedScaleFromVaribaleExplorer(eventArg.Name, out boilpointUDS, out molwt, out liqden, out hform, out gform,
                    out sboilpointUDSUnit, out keyNameOut, out recordLOut);
                // Unit conversion is applied only to a positive boiling point, so a missing value
                // of 0 is passed on unchanged.
                if (boilpointUDS > 0)
                {
                    TDEDialogHelp.CnvUserDefinedScaleUnitHelper(ref boilpointUDS, sboilpointUDSUnit);
                }
            }
            if (eventArg.iHasMolStru > 0)
            {
                // No real file path is sent for the molecular structure; only this fixed marker is
                // passed when a structure is present.
                molstrukpath = @"MolPathNotbeUsed";
            }
            string propID, units, names, type;
            int Nindex = 0;
            double[] p_value = null;
            double[] p_T = null;
            double[] p_Uncert = null;

            // Vapour pressure points ("PL") are fetched in two steps: first the point count,
            // minimum temperature and units, then the values, temperatures and uncertainties into
            // arrays sized by that count, followed by unit conversion.
            if (eventArg.iHasVapPres > 0)
            {
                var pl = "PL";
                double tmin;
                if (TDEDialogHelp.GetUserDefinedDataNumFromVaribaleExplorer(eventArg.Name, pl, out Nindex, out tmin, out units) && Nindex > 0)
                {
                    p_value = new double[Nindex];
                    p_T = new double[Nindex];
                    p_Uncert = new double[Nindex];
                    if (TDEDialogHelp.GetUserDefinedDataValueFromVaribaleExplorer(pl, p_value, out propID, p_T, out names, p_Uncert, out type, tmin, units))
                    {
                        TDEDialogHelp.CnvUserDefinedDataUnitHelper(pl, Nindex, p_value, propID, p_T, names, p_Uncert, type);
                    }
                }
                // The flag is overwritten with the number of points found, so 0 afterwards means
                // no vapour pressure data is sent. For example, a flag of 1 with 12 stored points
                // becomes 12.
                eventArg.iHasVapPres = Nindex;
            }
            int Nindex1 = 0;
            double[] p_value1 = null;
            double[] p_T1 = null;
            double[] p_Uncert1 = null;
            // Ideal-gas heat capacity ("CPIG") follows the same count, fill and convert sequence,
            // and its flag is likewise replaced by the point count.
            if (eventArg.iHasCpData > 0)
            {
                var cpig = "CPIG";
                double tmin;
                if (TDEDialogHelp.GetUserDefinedDataNumFromVaribaleExplorer(eventArg.Name, cpig, out Nindex1, out tmin, out units) && Nindex1 > 0)
                {
                    p_value1 = new double[Nindex1];
                    p_T1 = new double[Nindex1];
                    p_Uncert1 = new double[Nindex1];
                    if (TDEDialogHelp.GetUserDefinedDataValueFromVaribaleExplorer(cpig, p_value1, out propID, p_T1, out names, p_Uncert1, out type, tmin, units))
                    {
                        TDEDialogHelp.CnvUserDefinedDataUnitHelper(cpig, Nindex1, p_value1, propID, p_T1, names, p_Uncert1, type);
                    }
                }
                eventArg.iHasCpData = Nindex1;
            }
            int Nindex2 = 0;
            double[] p_value2 = null;
            double[] p_T2 = null;
            double[] p_Uncert2 = null;
            // Liquid volume ("VL") uses the same pattern. Here the arrays are allocated whenever
            // the count query succeeds, including a count of 0.
            if (eventArg.iHasLiqRho > 0)
            {
                var vl = "VL";
                double tmin;
                if (TDEDialogHelp.GetUserDefinedDataNumFromVaribaleExplorer(eventArg.Name, vl, out Nindex2, out tmin, out units))
                {
                    p_value2 = new double[Nindex2];
                    p_T2 = new double[Nindex2];
                    p_Uncert2 = new double[Nindex2];
                    if (TDEDialogHelp.GetUserDefinedDataValueFromVaribaleExplorer(vl, p_value2, out propID, p_T2, out names, p_Uncert2, out type, tmin, units))
                    {
                        TDEDialogHelp.CnvUserDefinedDataUnitHelper(vl, Nindex2, p_value2, propID, p_T2, names, p_Uncert2, type);
                    }
                }
                eventArg.iHasLiqRho = Nindex2;
            }
            // Antoine and heat-capacity coefficient data are never sent from here, so both flags
            // are cleared before the TDE call.
            eventArg.iHasAntoine = 0;
            eventArg.iHasCpCoe = 0;
            // The confirmation text always lists the molecular structure, then adds an entry for
            // each property that will actually be sent, judged by the values and point counts
            // worked out above.
            String sSendMgs = ApwnResources.MolecularstructureMsg;
            if (boilpointUDS > 0)
            {
                sSendMgs += ApwnResources.NormalboilingpointMsg;
            }
            if (liqden > 0)
            {
                sSendMgs += ApwnResources.Specificgravityat60degFMsg;
            }
            if (eventArg.iHasVapPres > 0)
            {
                sSendMgs += ApwnResources.VaporpressureMsg;
            }
            if (eventArg.iHasCpData > 0)
            {
                sSendMgs += ApwnResources.IdealgasheatcapacityMsg;
            }
            if (eventArg.iHasLiqRho > 0)
            {
                sSendMgs += ApwnResources.LiquidvolumeMsg;
            }
            String sSendMgs1 = "";
            if (molwt > 0 || hform > 0 || gform > 0)
            {
                sSendMgs1 += ApwnResources.NotsendingfollowingdatatoTDEMsg;
            }
            if (molwt > 0)
            {
                sSendMgs1 += ApwnResources.MolecularweightMsg;
            }
            if (hform > 0)
            {
                sSendMgs1 += ApwnResources.StandardenthalpyofformationMsg;
            }
            if (gform > 0)
            {
                sSendMgs1 += ApwnResources.StandardGibbsenergyofformationMsg;
            }
            string sShow = ApwnResources.NIST_TDEpurepropertyevaluationMsg1 + sSendMgs
                + ApwnResources.NIST_TDEpurepropertyevaluationMsg2;

            // The TDE evaluation runs only if the user presses OK. Cancel skips straight to
            // setting Results to 1.
            if (MMMessageBox.Show(System.Windows.Application.Current.MainWindow, sShow, ApwnResources.NIST_TDEpurepropertyevaluationMsgTitle,
                 MMMessageBoxButton.OKCancel, MMMessageBoxImage.Information,
                 false, 1, "apwn.chm", -1) == MMMessageBoxResult.OK)
            {
                // The wait cursor is restored to the arrow in the finally block, whether the call
                // succeeds, fails or throws.
                Mouse.SetCursor(Cursors.Wait);
                try
                {
                    // casnumber is still the empty string here, so the compound is identified by
                    // name and formula plus the gathered values and point arrays.
                    if (TDEDialogHelp.GetValueFromTDE(eventArg.Name, eventArg.Formula, casnumber, eventArg.iHasscale, boilpointUDS, molwt, liqden,
                        hform, gform, eventArg.iHasMolStru, molstrukpath, eventArg.iHasVapPres, p_value, p_T, p_Uncert, eventArg.iHasAntoine, 0,
                        eventArg.iHasCpData, p_value1, p_T1, p_Uncert1, eventArg.iHasCpCoe, 0, eventArg.iHasLiqRho, p_value2, p_T2, p_Uncert2))
                    {
                        // Open the default TDEResultsView
                        FindComponentModule.Container.Resolve<IEventAggregator>()
                            .GetEvent<ShowScreenEvent>()
                            .Publish(new ShowScreenEventArgs
                            {
                                PaneName = Infrastructure.ScreenFactoryKeys.TdeEvaluateResultScreenFactory,
                                ScreenFactoryKey = Infrastructure.ScreenFactoryKeys.TdeEvaluateResultScreenFactory,
                                ScreenSubject = new TDEResultViewScreenSubject
                                {
                                    TDEResultViewName1 = eventArg.Name,
                                    TDEResultViewCasn1 = casnumber,
                                    TDEResultViewName2 = string.Empty,
                                    TDEResultViewCasn2 = string.Empty,
                                    ShowType = TDEResultShow.PURESHOW
                                }
                            });
                    }
                    else
                    {
                        // A false return from the TDE call still reports 1, the same value as
                        // success.
                        eventArg.Results = 1;
                        return;
                    }
                }
                catch (Exception)
                {
                }
                finally
                {
                    Mouse.SetCursor(Cursors.Arrow);
                }
            }
            eventArg.Results = 1;
        }

#endregion

#region Tools

        /// <summary>
        /// Enables stream properties analysis only when bit 16 of the MMSBcancan result is set for
        /// the object. For example, a result of 24 (16 + 8) enables it and a result of 8 disables
        /// it.
        /// </summary>
        private void OnStreamPropertiesAnalysisEvent(StreamPropertiesAnalysisEventArgs args)
        {
            if ((MmgSor.MMSBcancan(args.ObjectName, 0, 5, 1) & 16) != 0)
            {
                args.Enabled = true;
            }
            else
            {
                args.Enabled = false;
            }
        }

#endregion

#region Edr HX Console Event

        /// <summary>
        /// Handle events published by Hetran/Aerotran console.
        /// </summary>
        /// <param name="args"></param>
        private void OnConsoleEvent(ConsoleEventArgs args)
        {
            // "Closed" forgets both the connection state and any pending input change for the
            // block, so a later console for the same key starts from a clean state.
            if (args.Event == "Closed")
            {
                if (_edrConnections.ContainsKey(args.ObjectKey))
                {
                    _edrConnections.Remove(args.ObjectKey);
                }
                if (_edrInputChanged.ContainsKey(args.ObjectKey))
                {
                    _edrInputChanged.Remove(args.ObjectKey);
                }
            }
            else if (args.Event == "Cancel")
            {
                // Do nothing
            }
            else if (args.Event == "InputChange")
            {
                // flag records whether an input change is still pending. It starts as true and is
                // cleared only when the change is applied immediately.
                bool flag = true;
                // A block with no connection entry is treated as connected, so its change is
                // applied at once. Only a block explicitly marked disconnected keeps the change
                // pending until "Connect".
                if (!_edrConnections.ContainsKey(args.ObjectKey) || _edrConnections[args.ObjectKey])
                {
                    handleConsoleInputChange(args.ObjectKey);
                    flag = false;
                }
                // The dictionary indexer would add the key by itself, so the explicit
                // add-or-update simply stores the latest pending state for the block.
                if (!_edrInputChanged.ContainsKey(args.ObjectKey))
                {
                    _edrInputChanged.Add(args.ObjectKey, flag);
                }
                else
                {
                    _edrInputChanged[args.ObjectKey] = flag;
                }
            }
            else if (args.Event == "Connect")
            {
                // The block is marked connected before the pending-change check below, so the
                // re-sent "InputChange" event takes the apply-immediately path.
                if (!_edrConnections.ContainsKey(args.ObjectKey))
                {
                    _edrConnections.Add(args.ObjectKey, true);
                }
                else
                {
                    _edrConnections[args.ObjectKey] = true;
                }

                // Update EDR data if user made input changes before we connect
                if (_edrInputChanged.ContainsKey(args.ObjectKey) && _edrInputChanged[args.ObjectKey])
                {
                    // Reads the block's input file name through the data provider and trims it. A
                    // null value becomes an empty string.
                    string strFile = CxsConverter.ValueToString(
                         UnityContainer.Resolve<CxsDataProvider>().BatchGet(args.ObjectKey + ".Input.INPUT_FILE", "value", null))
                         ?.Trim()??"";

                    string msg = string.Format(ApwnResources.MMHeatx_Hetranui_Inputchanged, strFile);
                    // The dialog asks whether the changes made while disconnected should be saved
                    // to the input file. Whatever the answer, the pending flag is cleared
                    // afterwards.
                    if (MMMessageBox.Show(this, msg, ApwnResources.LanroVex, MMMessageBoxButton.YesNo, MMMessageBoxImage.Question,
                            false, 2, "apwn.chm", -1) == MMMessageBoxResult.Yes)
                    {
                        // Save data to edr
                        IAplusBJACWrapper aplusService = UnityContainer.Resolve<IAplusBJACWrapper>();
                        if (aplusService.BJACApp != null && aplusService.ComType != null)
                        {
                            // FileExport is called by late binding on the COM object, with the
                            // input file name passed as both arguments.
                            aplusService.ComType.InvokeMember("FileExport", BindingFlags.InvokeMethod, null, aplusService.BJACApp,
                            new object[] { strFile, strFile });
                        }
                    }
                    _edrInputChanged[args.ObjectKey] = false;
                }
                else
                {
                    /*
                     * If edr is not changed, wd don't have "InputChange" event fired from browser.
                     * As a result, the HideDryingTray is not correctly handled when dialog is re-opening.
                     * Sending the "InputChange" message will repaint the data and handle HideDryingTray correctly.
                     */
                    var args1 = new ConsoleEventArgs
                    {
                        Event = "InputChange",
                        ObjectKey = args.ObjectKey,
                        InConsoleMode = args.InConsoleMode
                    };
                    // This recursive call runs the "InputChange" branch. Because the block is now
                    // marked connected, it applies the change and records it as not pending, and
                    // it does not recurse again.
                    OnConsoleEvent(args1);
                }
                // Update control enable state
                if (!args.InConsoleMode)
                {
                    // Handle only when browser is opened, and not in consoleMode from the launch page.
                    HandleEDRConnection(args.ObjectKey, true);
                }
            }
            else if (args.Event == "EDRBrowserOpened")
            {
                // This event comes only when the browser is opened from ACM grid, and not in consoleMode from the launch page.
                if (!args.InConsoleMode)
                {
                    // The fields are disabled just as on "Connect", but the connection dictionary
                    // is left unchanged.
                    HandleEDRConnection(args.ObjectKey, true);
                }
            }
            else if (args.Event == "Disconnect")
            {
                // Recording false makes later "InputChange" events stay pending until the next
                // "Connect".
                if (!_edrConnections.ContainsKey(args.ObjectKey))
                {
                    _edrConnections.Add(args.ObjectKey, false);
                }
                else
                {
                   _edrConnections[args.ObjectKey] = false;
                }
                // Update control enable state
                HandleEDRConnection(args.ObjectKey, false);
            }
        }

        /// <summary>
        /// Handle situation when there are closed console, but are still connections as the user just open the APWN but never open console
        /// for the model, in this situation there are no Closed events, how to close the connetion is complicated, when we have a
        /// connection and console is just open, the only action user can do is to close the console, so we assume we have a Closed
        /// event in this situation
        /// </summary>
        /// <param name="key"></param>
        /// <param name="BrowserConnected"></param>
        private void HandleEDRConnection(string key, bool BrowserConnected)
        {
            // An empty key means there is no exchanger to look up, so the enabled state is left
            // untouched.
            if (string.IsNullOrEmpty(key))
            {
                return;
            }
            // This method resolves forward to a prolem which should be resolved backwards, that is: during a disconect, or a true
            // connection loss(example Aspen Exchanger Design and Rating dies), one user console should subscribe for CONSOLE_CLOSED event
            // and fix the remaining console issue
            // Let's assume for a time being that we can always cope with situations described bellow. Now our aim is to simulate HX console
            // Closed event, in case we have a connection, and console is not yet open.
            bool flag = BrowserConnected ? false : true;

            // The provider returns a raw IUnknown pointer, or IntPtr.Zero when no interface exists
            // for the key, in which case nothing is changed.
            IntPtr pUnknown = UnityContainer.Resolve<IExchangerDesignProvider>().GetATVInterface(null, key);
            if(pUnknown != IntPtr.Zero)
            {
                // The pointer is wrapped as a managed COM object. If it does not support IATVApp,
                // the cast yields null and none of the branches run.
                IATVApp pATV = Marshal.GetObjectForIUnknown(pUnknown) as IATVApp;
                // The application name picks the set of fields to toggle: "Tasc" and "Acol" use
                // named scalars, "Aple" uses named arrays. Any other name leaves every field
                // unchanged.
                if (pATV != null && pATV.Name == "Tasc")
                {
                    //When browser is connected don't modify enabled state
                    IATVScalars pSca = pATV.Scalars;
                    // flag is the inverse of BrowserConnected, so these fields are disabled while
                    // connected and enabled again on disconnect.
                    pSca["FlRaCS"].Enabled = flag;
                    pSca["FlraHS"].Enabled = flag;
                    pSca["VapFrcInCS"].Enabled = flag;
                    pSca["VapFrcInHS"].Enabled = flag;
                    pSca["VapFrcOutCS"].Enabled = flag;
                    pSca["VapFrcOutHS"].Enabled = flag;
                    pSca["PresOperInCS"].Enabled = flag;
                    pSca["PresOperInHS"].Enabled = flag;
                    pSca["PresOperOutCS"].Enabled = flag;
                    pSca["PresOperOutHS"].Enabled = flag;
                    pSca["TempInCS"].Enabled = flag;
                    pSca["TempInHS"].Enabled = flag;
                    pSca["HtLdTotal"].Enabled = flag;
                }
                else if (pATV != null && pATV.Name == "Acol")
                {
                    // When browser is connected dont modify enabled state
                    IATVScalars pSca = pATV.Scalars;
                    pSca["FlRaTS"].Enabled = flag;
                    pSca["VapFrcInTS"].Enabled = flag;
                    pSca["PresOperInTS"].Enabled = flag;
                    pSca["TempInTS"].Enabled = flag;
                    pSca["numCurvTS"].Enabled = flag;
                    pSca["DBToBeUsedTS"].Enabled = flag;
                    pSca["TempHighTS"].Enabled = flag;
                    pSca["TempLowTS"].Enabled = flag;
                }
                else if (pATV != null && pATV.Name == "Aple")
                {
                    // When browser is connected don't modify enabled state
                    IATVArrays pArr = pATV.Arrays;
                    pArr["FlowRate"].Enabled = flag;
                    pArr["InletTemperature"].Enabled = flag;
                    pArr["OutletTemperature"].Enabled = flag;
                    pArr["InletMassQuality"].Enabled = flag;
                    pArr["OutletMassQuality"].Enabled = flag;
                    pArr["InletPressure"].Enabled = flag;
                    pArr["HeatLoad"].Enabled = flag;
                }
            }
        }

        /// <summary>
        /// Handle Hetran/Aerotran data changes.
        /// </summary>
        /// <param name="objectKey">Hetran/Aerotran block object key</param>
        private void handleConsoleInputChange(string objectKey)
        {
            // The hot-side fouling input of the block is used as the value to nudge.
            string fouling = objectKey + ".Input.HOT_FOULING";

            // Disable Autorun
            int iAutoRun = MmgSor.MMinqautorun();
            // The autorun setting is restored only when it was exactly 1 before, whether the code
            // below finishes or throws.
            try
            {
                if (1 == iAutoRun)
                {
                    MmgSor.MMsetautorun(0);
                }

                // Change fouling just enough to trigger reinitialization, including reload of input file.
                CxsDataProvider cxs = UnityContainer.Resolve<CxsDataProvider>();
                // The current fouling value is read first so it can be put back. A missing value
                // reads as null.
                var fouling_val = CxsConverter.ValueToDouble(cxs.BatchGet(fouling, "value", null));
                var crb = new CxsBatchRequestData();
                // Writing the value plus 1 without a refresh, then writing the original back with
                // a normal set, changes the input twice and ends on its starting value. For
                // example, 0.0002 becomes 1.0002 and then 0.0002 again; a null value becomes 1.0
                // and is then set back to null.
                crb.AddRequest(new CxsBatchRequest(fouling, "value", null, (fouling_val ?? 0.0) + 1));
                cxs.BatchSetNoRefresh(crb);
                cxs.BatchSet(fouling, "value", null, fouling_val != null ? fouling_val.Value : (object)null);

                // Restore Autorun
                if (1 == iAutoRun)
                {
                    MmgSor.MMsetautorun(iAutoRun);
                }

                // Forms are refreshed only when a document is active, and this happens after
                // autorun has been restored.
                if (_activeDocument != null)
                {
                    _activeDocument.UpdateAllForms(new UpdateAllEventArgs(), null);
                }
            }
            catch (Exception)
            {
                // Restore Autorun
                if (1 == iAutoRun)
                {
                    // On any exception, only autorun is restored. The fouling value and the forms
                    // are left as the failure found them.
                    MmgSor.MMsetautorun(iAutoRun);
                }
            }
        }

#endregion

        /// <summary>
        /// Returns true at once when the TDE library is already set up. Otherwise it loads and
        /// initialises the library, shows a warning and returns false if either step fails.
        /// </summary>
        private bool InitDllAndFuns()

        {
            if (!TDEDialogHelp.IsTDEdllSetUp())
            {
                if (!TDEDialogHelp.LoadTDE())
                {
                    MMMessageBox.Show(ApwnResources.TdeInitTdeFailed1, MMVersionHelper.MVGetI18nProductNameM(), MMMessageBoxButton.OK,
                        MMMessageBoxImage.Warning, false, 1, "apwn.chm", -1);
                    return false;
                }
                if (!TDEDialogHelp.InitTDEFunctions())
                {
                    MMMessageBox.Show(ApwnResources.TdeInitTdeFailed3, MMVersionHelper.MVGetI18nProductNameM(), MMMessageBoxButton.OK,
                        MMMessageBoxImage.Warning, false, 1, "apwn.chm", -1);
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Dialogs must be created on the window's own thread. A call from another thread is
        /// marshalled with a blocking Invoke, so args.DialogResult is already set when this handler
        /// returns.
        /// </summary>
        private void OnDriveDialog(BelneLia.LanroVex.Infrastructure.DriveDialogEventArgs args)
        {
            if (Dispatcher != Dispatcher.CurrentDispatcher)
            {
                Dispatcher.Invoke(new Action<DriveDialogEventArgs>(ShowDialog), args);
            }
            else
            {
                ShowDialog(args);
            }
        }

        /// <summary>
        /// Shows the dialog a module asks for: the control of DialogType, built by the container, in
        /// a modal window owned by the shell. The dialog's CloseFormEvent closes it with its result.
        /// </summary>
        public void ShowDialog(DriveDialogEventArgs args)
        {
            // The dialog type is built through the container, so its constructor dependencies are
            // injected.
            object content = UnityContainer.Resolve(args.DialogType);
            // A resolved Window is used as it is. Any other content is placed in a new window that
            // sizes itself to the content and stays out of the taskbar.
            Window dialog = content as Window ?? new Window() { Content = content, SizeToContent = SizeToContent.WidthAndHeight, ShowInTaskbar = false };
            dialog.Title = args.DialogTitle;
            dialog.Owner = this;
            dialog.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            CompositePresentationEvent<CloseFormEventArgs> closeForm = UnityContainer.Resolve<IEventAggregator>().GetEvent<CloseFormEvent>();
            // Any CloseFormEvent published while the dialog is open sets its DialogResult, which
            // ends ShowDialog. The true argument keeps a strong reference to the handler.
            SubscriptionToken token = closeForm.Subscribe(e => dialog.DialogResult = e.DialogResult, true);
            try
            {
                // The nullable result from ShowDialog is handed back to the module through the
                // event arguments.
                args.DialogResult = dialog.ShowDialog();
            }
            finally
            {
                // Unsubscribing in finally stops later CloseFormEvents from reaching the dialog
                // after it has closed, even if showing it threw.
                closeForm.Unsubscribe(token);
            }
        }
    }
}
