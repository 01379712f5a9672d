/*
 * Hosts a 3D plot screen: a PlotCtrl holding one 3D frame, paired with a Plot3DFormatRibbon tab
 * that sits in the shell ribbon while this screen is active. CreateScreen resolves the host
 * through Unity, and the constructor attaches case-message and shell-event handlers;
 * InitializeScreen then builds the plot from the subject's saved XML and shows the ribbon tab. The
 * first Loaded event copies the subject's paths, names and flags into fields and decides whether
 * the plot follows simulation runs. Case and engine messages reach ProcessMessage, which runs
 * MainRedrawPlot on the UI thread; a redraw either applies Cxs settings to the plot value or
 * rebuilds the data points from sensitivity rows or block variables and splices them into the
 * plot's own serialized XML. SaveState writes the plot XML, a '='-separated ribbon state string
 * and the copied fields back into the subject, and closing the screen removes the tab and detaches
 * the message handlers.
 */
#nullable disable
using Microsoft.Practices.Unity;
using BelneLia.Visualisation.CommonImages;
using BelneLia.CommonShell.Controls;
using BelneLia.Visualisation.CommonShell;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Text;
using System.Windows.Input;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using BelneLia.LanroVex.Localization;
using BelneLia.LanroVex.Infrastructure;
using Microsoft.Practices.Composite.Logging;
using Microsoft.Practices.Composite.Events;
using BelneLia.LanroVex.MMControls.Plotting;
using System.Xml;
using System.Diagnostics;
using BelneLia.LanroVex.MMControls.CompositeEvents;
using System.IO;
using BelneLia.LanroVex.UnmanagedWrapper;
using BelneLia.AspenCxs;
using System.Globalization;
using BelneLia.Adb.Acs;
using BelneLia.Visualisation.Controls.Plot;
using BelneLia.Visualisation.Data;
using BelneLia.LanroVex.MMControls;
using System.Xml.Linq;
using System.Collections.ObjectModel;
using BelneLia.LanroVex.Happ;
using BelneLia.LanroVex.Infrastructure.Events;
using BelneLia.LanroVex.Messaging;
using Microsoft.Practices.Composite.Presentation.Events;
using System.Windows.Forms.Integration;
using BelneLia.AspenCxs.CxsViewModel;
using ValvoTec;
using std = System.IO;

namespace BelneLia.LanroVex.Modules.ApwnApplication
{
    /// <summary>
    /// Interaction logic for Apwn3DPlotHost.xaml
    /// </summary>
    public partial class Apwn3DPlotHost : ApwnDocumentControl, IDisposable, INotifyPropertyChanged
    {
        #region Fields
        /// <summary>
        /// The one ribbon tab owned by this host. It is added on initialization and activation and
        /// removed when a screen of another kind becomes active or this screen closes.
        /// SaveRibbonPlotInfo and CopyData3DPlot read its check boxes and limit boxes back.
        /// </summary>
        private readonly Plot3DFormatRibbon _Plot3DFormatRibbon = new Plot3DFormatRibbon();

        /// <summary>
        /// Zoom is clamped to 0.1 through 10; the zoom dialog's largest entry, 800%, lies inside
        /// this range.
        /// </summary>
        private static double dZoomMin = 0.1;
        private static double dZoomMax = 10.0;
        /// <summary>
        /// Camera distance at zoom 1. Every conversion uses distance = 1500 / zoom, so zoom 2 gives
        /// 750 and zoom 0.5 gives 3000.
        /// </summary>
        private static double dDistanceMidl = 1500.0f; // middle between dZoomMin/dZoomMax
        /// <summary>
        /// Static initializers run in textual order, so dDistanceMidl must stay declared above
        /// these two. They give 1500 / 10 = 150 as the nearest camera distance and 1500 / 0.1 =
        /// 15000 as the farthest.
        /// </summary>
        private static double dDistanceMin = dDistanceMidl / dZoomMax;
        private static double dDistanceMax = dDistanceMidl / dZoomMin;
        /// <summary>
        /// Zoom steps are 0.1 while the zoom lies between 0.1 and dZoomOrg, and 0.25 above dZoomOrg
        /// up to 10.
        /// </summary>
        private double dZoomOrg = 1.0;
        private double dZoomStepMin = 0.1;
        private double dZoomStepMax = 0.25;

        private double dStepD = (dDistanceMax - dDistanceMin) / 100d;
        private PlotCtrl _plot3D;
        /// <summary>
        /// Cleared by InitHappMsg or the Loaded handler when the plot has stored data or no Happ
        /// node; SaveState persists it.
        /// </summary>
        private bool _bLivePlotSupported = true;
        /// <summary>
        /// Filled by SaveRibbonPlotInfo each time the ribbon state is serialized.
        /// </summary>
        private RibbonState mRibbonState = new RibbonState(false);

        /// <summary>
        /// Separator of the ribbon state string. SaveRibbonPlotInfo writes it and
        /// RibbonStateStringToStruct splits on it, and it cannot occur inside the True/False values
        /// or the invariant "g6" numbers it separates.
        /// </summary>
        char sD = '=';

        private const int ID_PLOT_PRINT = 32799;
        private const int ID_PLOT_PRINT_PREVIEW = 32800;
        private const int ID_PLOT_PRINT_SETUP = 32801;

        /// <summary>
        /// Set when PlotID names a sensitivity surface plot. It switches CopyData3DPlot from
        /// block-variable data to sensitivity rows and turns off the axis-name rewrite there.
        /// </summary>
        private bool sensitivitySurfacePlot = false;
        /// <summary>
        /// Cached result of updateSensitivitySurfacePlotReference, read by the axis-name and XML
        /// builders.
        /// </summary>
        AcsSensitivity sensitivity = null;
        /// <summary>
        /// True only while RedrawPlot runs after a completed run of a sensitivity plot. It lets
        /// CopyData3DPlot insert a fresh dataPoints block when the plot XML has none.
        /// </summary>
        private bool bfBrowserUpdate = false;

        /// <summary>
        /// When set, redraws apply the Cxs plot settings to this value instead of rebuilding the
        /// points from variable paths.
        /// </summary>
        private IPlotValue _plotValue;
        public List<IPlotValue> _additionalPlots = new List<IPlotValue>();
        private IApwnDocument _document;
        private String _sCurrentNodeName = null;
        private String _sCurrentnodeType = null;
        /// <summary>
        /// The three path fields are copied from the subject on load. For sensitivity plots they
        /// hold integer column indexes; otherwise they hold variable paths, with _sVarPaths holding
        /// several masks separated by '$'.
        /// </summary>
        private String _sXVarPath = null;
        private String _sYVarPath = null;
        private String _sVarPaths = null;
        /// <summary>
        /// Axis names are '\n'-separated lines for x, y and z. The NU form is the base text, and
        /// the other form carries the units appended by CopyData3DPlot.
        /// </summary>
        private String _s3DPlotAxisNames = null;
        private String _s3DPlotAxisNamesNU = null;
        private String _plotID = null;
        private String _PersistXML = null;
        /// <summary>
        /// While true, plot_OnModified ignores edits and MainRedrawPlot does nothing.
        /// </summary>
        public Boolean _bIsLoading;
        /// <summary>
        /// Makes the Loaded handler run its setup once, since WPF can raise Loaded again when the
        /// control is re-attached.
        /// </summary>
        private Boolean _bLoaded3D = false;
        /// <summary>
        /// While true, ProcessMessage drops every message except the application message, which
        /// clears it.
        /// </summary>
        private Boolean bInReinit = false;
        public List<string> _varUnits = new List<string>();
        /// <summary>
        /// Chooses between RedrawPlotButKeepUserChanges and RedrawPlot on the next redraw, and is
        /// persisted as UserModified.
        /// </summary>
        private bool _plotHasBeenModifiedbyUser = false;
        private IAdhocPlot _AdhocPlot = null;
        /// <summary>
        /// Live-update source created once by InitHappMsg; RemoveSubscribedMsgs detaches its
        /// handler before disposing it.
        /// </summary>
        private HappLS _eventAttachedHappLS = null;
        private IHNode _happNode = null;
        private String _plotPath = null;
        /// <summary>
        /// A live plot redraws on case and engine messages. An orphan plot has lost its node, stops
        /// redrawing and is closed by any object delete event.
        /// </summary>
        private bool _bLivePlot = true;
        private bool _bOrphan = false;
        public ArrayList _arrayAdditionalPlots = null;
        #endregion // Fields

        #region Methods

        /// <summary>
        /// Removes every Plot3DFormatRibbon tab, including those of other 3D plot hosts. It walks
        /// from the last tab backwards, so each RemoveAt only shifts tabs already visited. Example:
        /// tabs A, P, B, P visit iLast 3 (removed), 2, 1 (removed) and 0, leaving A, B.
        /// </summary>
        public void RemoveAll3DPlotTabs()
        {
            // Does nothing when the main window's content is not a CommonShellContentHost; the
            // other ribbon handlers test the same way.
            CommonShellContentHost commonShellContentHost = Application.Current.MainWindow.Content as CommonShellContentHost;
            if (commonShellContentHost != null)
            {
                int commonShellContentHostCount = commonShellContentHost.Ribbon.Tabs.Count;
                int iLast = 0;
                for (int i = 0; i < commonShellContentHostCount; i++)
                {
                    iLast = commonShellContentHostCount - i - 1;
                    if (commonShellContentHost.Ribbon.Tabs.ElementAt(iLast) is Plot3DFormatRibbon)
                    {
                        commonShellContentHost.Ribbon.Tabs.RemoveAt(iLast);
                        continue;
                    }
                }
            }
        }


        /// <summary>
        /// Resolving through the container lets Unity call the constructor with the container and
        /// document and set the ViewModel dependency before InitializeScreen runs.
        /// </summary>
        public static ScreenContentControl CreateScreen(IUnityContainer container, ScreenSubject screenSubject, ScreenState screenState)
        {
            var screen = container.Resolve<Apwn3DPlotHost>();
            screen.InitializeScreen(container, screenSubject, screenState);
            return screen;
        }

        /// <summary>
        /// Needs to be public for spawning but should only really be called by CreateScreen.
        /// Sets up the screen such that it's view delegate can interact with it properly.
        /// </summary>
        /// <param name="container"></param>
        /// <param name="screenSubject"></param>
        /// <param name="screenState"></param>
        public override void InitializeScreen(IUnityContainer container, ScreenSubject screenSubjectOpaque, ScreenState screenStateOpaque)
        {
            // Tabs of other 3D plot hosts are cleared first, so only this host's tab is left once
            // it is added below.
            RemoveAll3DPlotTabs();
            this.UnityContainer = container;
            _document = this.UnityContainer.Resolve<IApwnDocument>();
            // The subject must be an Apwn3DPlotScreenSubject with a non-null PlotID. The cast
            // gives null for any other subject, and the next line then throws.
            var screenSubject = screenSubjectOpaque as Apwn3DPlotScreenSubject;

            // Sensitivity plots are recognised only by this text in PlotID. Their subject gets
            // generated XML, axis names and a suffixed title before the plot is built from it.
            if (screenSubject.PlotID.Contains("(Sensitivity) 3D Surface Plot"))
            {
                updateSSForSensitivitySurfacePlot(screenSubject);
            }


            this.Header = screenSubject.Title;


            // Build3DPlot reads the subject's PersistXML, which for a sensitivity plot was just
            // generated above.
            _plot3D = Build3DPlot(screenSubject);
            Content = _plot3D;

            // Only a plot with no saved XML takes its plot value from the display arguments. Clone
            // is called on that value, and the Cxs settings are then applied through
            // CopyDatatoPlotComponent.
            if (screenSubject.PersistXML == null)
            {
                if (screenSubject.DisplayPlotArgs.PlotValue != null)
                {
                    _plotValue = screenSubject.DisplayPlotArgs.PlotValue.Clone();
                    CopyDatatoPlotComponent();
                }
            }


            RibbonState rstate = new RibbonState(false);
            // A null saved ribbon state gives a default RibbonState; the ribbon is bound to the
            // plot with that state.
            rstate = RibbonStateStringToStruct(screenSubject.PersistRibbonState);
            _Plot3DFormatRibbon.SetPlot3DToFormat(_plot3D, rstate);

            CommonShellContentHost commonShellContentHost = Application.Current.MainWindow.Content as CommonShellContentHost;
            if (commonShellContentHost != null)
            {
                // The tab is added and selected only when the shell host exists. OnScreenChanged
                // and OnScreenClosed later move it in and out.
                commonShellContentHost.Ribbon.Tabs.Add(_Plot3DFormatRibbon);
                _Plot3DFormatRibbon.IsSelected = true;
            }


            var eventAggregator = UnityContainer.Resolve<Microsoft.Practices.Composite.Events.IEventAggregator>();
            // Every host receives ActiveScreenChangedEvent, so each instance decides from the
            // event's screen whether its own tab is shown.
            eventAggregator.GetEvent<ActiveScreenChangedEvent>().Subscribe(OnScreenChanged);


            // Keeps the ribbon's legend, title and axis-limit controls in step with changes made
            // on the plot control itself.
            _plot3D.PropertiesUpdated += _plot3D_PropertiesUpdated;
            base.InitializeScreen(container, screenSubjectOpaque, screenStateOpaque);
            return;

        }

        /// <summary>
        /// Prepares a sensitivity plot's subject before the plot exists. The sensitivity object is
        /// looked up from PlotPath, and the subject's XML is replaced by a full plot document of
        /// its rows, or by "" when the lookup failed. Axis names come from the column headers,
        /// falling back to the NU names when the headers give nothing. The last NU line, trimmed
        /// and in parentheses, is appended to Title and PlotID unless PlotID already holds it, so a
        /// reopened plot is not suffixed twice.
        /// </summary>
        private void updateSSForSensitivitySurfacePlot(Apwn3DPlotScreenSubject ss)
        {
            sensitivitySurfacePlot = true;
            updateSensitivitySurfacePlotReference(ss);
            {
                ss.PersistXML = getSensitivitySurfacePlotXML(ss, false);
            }

            ss.Plot3DAxisNames = getSensitivitySurfacePlotAxisNames(ss);
            if (string.IsNullOrEmpty(ss.Plot3DAxisNames) )
            {
                ss.Plot3DAxisNames = ss.Plot3DAxisNamesNU;
            }
            string stemp = ss.Plot3DAxisNamesNU;
            // LastIndexOf gives -1 when there is only one line, so Substring(0) keeps the whole
            // text. Example: "Feed\nTemp\n Duty " gives " (Duty)".
            int i2nd = stemp.LastIndexOf('\n');
            stemp = stemp.Substring(i2nd+1);
            stemp = stemp.Trim();

            stemp = " (" + stemp + ")";
            if ( !ss.PlotID.Contains(stemp) )
            {
                ss.Title = ss.Title + stemp;
                ss.PlotID = ss.PlotID + stemp;
            }

            sensitivitySurfacePlot = true;
        }
        /// <summary>
        /// Collapses runs of spaces to single spaces and trims both ends; null or blank input gives
        /// "". Example: "  Feed   rate " gives "Feed rate". Only ' ' is split on, so tabs and line
        /// breaks inside the text stay.
        /// </summary>
        private string GetStringWithOneWhiteSpace(string sTemp)
        {
            string sretr = "";

            if ( !string.IsNullOrEmpty(sTemp) )
            {
                sTemp = sTemp.Trim();
            }

            if ( !string.IsNullOrEmpty(sTemp) )
            {
                string[] sWords = sTemp.Split(new char[] { ' ' });
                string sWord = "";
                foreach (var tmpword in sWords)
                {
                    sWord = tmpword.Trim();
                    if ( !string.IsNullOrEmpty(sWord) )
                    {
                        sretr = sretr + " " + sWord;
                    }
                }
                sretr = sretr.Trim();
            }

            return sretr;
        }

        private string getSensitivitySurfacePlotAxisNames(Apwn3DPlotScreenSubject ss=null)
        {
            if (ss == null)
            {
                ss = (Apwn3DPlotScreenSubject)ScreenSubject;
            }
            if (sensitivity == null)
            {
                return string.Empty;
            }
            if (sensitivity.columnHeaders == null)
            {
                return string.Empty;
            }

            int xindex = int.Parse(ss.XVarPath);
            int yindex = int.Parse(ss.YVarPath);
            int zindex = int.Parse(ss.VarPaths);

            StringBuilder sb = new StringBuilder("");
            string scol = "";
            // The three passes take their columns in x, y, z order from XVarPath, YVarPath and
            // VarPaths.
            for (int i = 0; i < 3; i++)
            {
                AcsSensitivityColumnHeaders sens;
                if ( i==0 )
                {
                    sens = sensitivity.columnHeaders.ValueAt(xindex);
                }
                else if (i == 1)
                {
                    sens = sensitivity.columnHeaders.ValueAt(yindex);
                }
                else
                {
                    sens = sensitivity.columnHeaders.ValueAt(zindex);
                }

                if (sens != null)
                {
                    scol = sens.line1;
                    scol = GetStringWithOneWhiteSpace(scol);
                    if ( !string.IsNullOrEmpty(scol) )
                    {
                        sb.Append(" " + scol);
                    }

                    scol = sens.line2;
                    scol = GetStringWithOneWhiteSpace(scol);
                    if (!string.IsNullOrEmpty(scol))
                    {
                        sb.Append(" " + scol);
                    }

                    scol = sens.line3;
                    scol = GetStringWithOneWhiteSpace(scol);
                    if (!string.IsNullOrEmpty(scol))
                    {
                        sb.Append(" " + scol);
                    }

                    scol = sens.line4;
                    scol = GetStringWithOneWhiteSpace(scol);
                    if (!string.IsNullOrEmpty(scol))
                    {
                        sb.Append(" " + scol);
                    }

                    scol = sens.line5;
                    scol = GetStringWithOneWhiteSpace(scol);
                    if (!string.IsNullOrEmpty(scol))
                    {
                        sb.Append(" " + scol);
                    }

                    scol = sens.line6;
                    scol = GetStringWithOneWhiteSpace(scol);
                    if (!string.IsNullOrEmpty(scol))
                    {
                        sb.Append(" " + scol);
                    }

                    scol = sens.line7;
                    scol = GetStringWithOneWhiteSpace(scol);
                    if (!string.IsNullOrEmpty(scol))
                    {
                        sb.Append(" " + scol);
                    }
                    // Rebuilding from the trimmed text drops the leading space of the first part
                    // and any trailing line break, while inner line breaks stay. Example: lines
                    // "Feed" and "  flow rate " give "Feed flow rate", followed by "\n" for the
                    // first two columns only.
                    sb = new StringBuilder(sb.ToString().Trim());
                    if (i != 2)
                    {
                        sb.Append("\n");
                    }
                }
            }
            return sb.ToString();
        }

        /// <summary>
        /// Produces only the dataPoint elements for the current sensitivity rows. It refreshes the
        /// sensitivity reference first, so new run results are read. Each value is parsed with the
        /// current culture and written with the invariant one, so "1,5" under a comma culture
        /// becomes "1.5". A failure inside the loop ends it and returns the points built so far.
        /// The x attribute takes column XVarPath, y takes VarPaths and z takes YVarPath.
        /// </summary>
        private string getSensitivitySurfacePlotXMLmod(Apwn3DPlotScreenSubject ss = null)
        {
            if (ss == null)
            {
                ss = (Apwn3DPlotScreenSubject)ScreenSubject;
            }

            sensitivity = updateSensitivitySurfacePlotReference();
            var path = ss.PlotPath;

            int indx1 = int.Parse(ss.XVarPath);
            int indx2 = int.Parse(ss.YVarPath);
            int indx3 = int.Parse(ss.VarPaths);

            StringBuilder ls = new StringBuilder("");
            int nrows = 0;
            try
            {
                // A null sensitivity or row set throws here and is caught, leaving zero rows so
                // the loop is skipped.
                nrows = sensitivity.rows.Length;
            }
            catch
            {
                nrows = 0;
            }
            
            string scoord1 = "";
            string scoord2 = "";
            string scoord3 = "";

            try
            {
                // Rows are read with indexes 1 through Length.
                for (int i = 1; i <= nrows; i++)
                {
                    var row = sensitivity.rows.ValueAt(i);

                    ls.Append("<dataPoint x=\"");
                    scoord1 = row.values.ValueAt(indx1).ToString();
                    double dd1 = Double.Parse(scoord1);
                    scoord1 = dd1.ToString(CultureInfo.InvariantCulture);
                    ls.Append(scoord1);

                    ls.Append("\" ");
                    ls.Append("y=\"");
                    scoord2 = row.values.ValueAt(indx3).ToString();
                    double dd2 = Double.Parse(scoord2);
                    scoord2 = dd2.ToString(CultureInfo.InvariantCulture);
                    ls.Append(scoord2);

                    ls.Append("\" z=\"");
                    scoord3 = row.values.ValueAt(indx2).ToString();
                    double dd3 = Double.Parse(scoord3);
                    scoord3 = dd3.ToString(CultureInfo.InvariantCulture);
                    ls.Append(scoord3);


                    ls.Append("\" label=\"\" newSegment=\"False\" xType=\"System.Double\" yType=\"System.Double\" zType=\"System.Double\" />");
                    ls.Append("\n");
                }
            }
            catch
            {
            }

            return ls.ToString();
        }

        /// <summary>
        /// Same row-to-point mapping as getSensitivitySurfacePlotXMLmod, but values are written
        /// with their own ToString and are not reformatted. Unless bJustPlotData is true, the
        /// points are wrapped in "&lt;Plot&gt;&lt;PlotData&gt;" and
        /// "&lt;/PlotData&gt;&lt;/Plot&gt;". The indexes are parsed before the null check, so
        /// non-integer paths throw even without sensitivity data; a null sensitivity gives "".
        /// </summary>
        private string getSensitivitySurfacePlotXML(Apwn3DPlotScreenSubject ss = null, bool bJustPlotData=false)
        {
            if (ss == null)
            {
                ss = (Apwn3DPlotScreenSubject)ScreenSubject;
            }

            var path = ss.PlotPath;

            int indx1 = int.Parse(ss.XVarPath);
            int indx2 = int.Parse(ss.YVarPath);
            int indx3 = int.Parse(ss.VarPaths);
            if (sensitivity == null)
            {
                return string.Empty;
            }

            // Create the XML document.
            StringBuilder sbxml = new StringBuilder("");

            if (bJustPlotData == false)
            {
                sbxml.Append("<Plot><PlotData>\n");
            }

            int nrows = 0;
            try
            {
                nrows = sensitivity.rows.Length;
            }
            catch
            {
                nrows = 0;
            }
            
            string svalue1 = "";
            string svalue2 = "";
            string svalue3 = "";

            for (int i = 1; i <= nrows; i++)
            {
                var row = sensitivity.rows.ValueAt(i);

                sbxml.Append("<dataPoint x=\"");
                svalue1 = row.values.ValueAt(indx1).ToString();
                sbxml.Append(svalue1);

                sbxml.Append("\" ");
                sbxml.Append("y=\"");
                svalue2 = row.values.ValueAt(indx3).ToString();
                sbxml.Append(svalue2);

                sbxml.Append("\" z=\"");
                svalue3 = row.values.ValueAt(indx2).ToString();
                sbxml.Append(svalue3);


                sbxml.Append("\" label=\"\" newSegment=\"False\" xType=\"System.Double\" yType=\"System.Double\" zType=\"System.Double\" />");
                sbxml.Append("\n");
            }

            if (bJustPlotData == false)
            {
                sbxml.Append("</PlotData></Plot>");
            }
            return sbxml.ToString();
        }

        /// <summary>
        /// Walks PlotPath, split on '.', from the top flowsheet down into block subflowsheets. It
        /// returns the sensitivity named by the last segment and also stores it in the sensitivity
        /// field. Each "Blocks" segment moves into that block's "Simulation" subflowsheet and skips
        /// the next three segments. Example: "a.b.Blocks.B1.c.d.S-1" enters B1's subflowsheet at i
        /// = 2, jumps to i = 6, and then reads sensitivity "S-1". A null flowsheet returns null
        /// before the field is written.
        /// </summary>
        AcsSensitivity updateSensitivitySurfacePlotReference(Apwn3DPlotScreenSubject ss = null)
        {
            if (ss == null)
            {
                ss = (Apwn3DPlotScreenSubject)ScreenSubject;
            }

            var path = ss.PlotPath;

            var acpTop = new AcsTopRecord( MmgSor.GetActiveDocAdbTop() );
            string[] pths = path.Split('.');
            AcsFlowsheet flwshet = acpTop.Flowsheet;
            int len = pths.Length;
            // Segments 0 and 1 are never examined; the walk starts at the third segment.
            for (int i = 2; i < len; ++i)
            {
                if (pths[i] == "Blocks")
                {
                    flwshet = flwshet.Blocks.ValueAt(pths[i+1]).SubFlowsheets.ValueAt("Simulation");
                    i += 3;
                }
                if (flwshet == null)
                {
                    return null;
                }
            }
            sensitivity = flwshet.Sensitivity.ValueAt(pths[len-1]);
            return sensitivity;
        }


        /// <summary>
        /// Mirrors plot-side edits into the ribbon. A visible legend checks the legend box and
        /// remembers its position. A hidden one unchecks it and remembers the position with
        /// Invisible removed, so turning it back on restores the old place. A title at None
        /// unchecks the title box and keeps the last remembered position. Each axis's limit boxes
        /// refresh only when that axis reports ValueRangesChanged, written "g6" in the current
        /// culture, e.g. 1234567.8 as "1.23457E+06".
        /// </summary>
        void _plot3D_PropertiesUpdated(object obj, PlotEventArgs e)
        {
            if (!(obj is PlotCtrl))
            {
                return;
            }

            IPlot rgctrl3d = _plot3D.Plot;
            if (!rgctrl3d.SelectedFrame.GraphLayout.LegendPosition.HasFlag(GraphElementPosition.Invisible))
            {
                _Plot3DFormatRibbon.mLastGraphLegendPosition = rgctrl3d.SelectedFrame.GraphLayout.LegendPosition;
                _Plot3DFormatRibbon.cbLegendS3DN.IsChecked = true;
            }
            else
            {
                _Plot3DFormatRibbon.mLastGraphLegendPosition = rgctrl3d.SelectedFrame.GraphLayout.LegendPosition & ~GraphElementPosition.Invisible;
                _Plot3DFormatRibbon.cbLegendS3DN.IsChecked = false;
            }


            if (rgctrl3d.SelectedFrame.GraphLayout.TitlePosition != GraphTitlePosition.None)
            {
                _Plot3DFormatRibbon.mLastGraphTitlePosition = rgctrl3d.SelectedFrame.GraphLayout.TitlePosition;
                _Plot3DFormatRibbon.cbTitleS3DN.IsChecked = true;
            }
            else
            {
                _Plot3DFormatRibbon.cbTitleS3DN.IsChecked = false;
            }

            // Primary, Secondary and TertiaryBottom feed the X, Y and Z limit boxes, in that
            // order, here and in CopyData3DPlot.
            IGraphAxis ax = rgctrl3d.SelectedFrame.GraphLayout.Graph.Axes.GetAxis(PlotAxisID.Primary);
            if (ax.ValueRangesChanged)
            {
                double xmin = ax.DataRange.Minimum.Value;
                double xmax = ax.DataRange.Maximum.Value;
                _Plot3DFormatRibbon.XAxisLowLimitTextEditBoxU3DN.Value = xmin.ToString("g6", CultureInfo.CurrentCulture);
                _Plot3DFormatRibbon.XAxisUpperLimitTextEditBoxU3DN.Value = xmax.ToString("g6", CultureInfo.CurrentCulture);
            }

            IGraphAxis ay = rgctrl3d.SelectedFrame.GraphLayout.Graph.Axes.GetAxis(PlotAxisID.Secondary);
            if (ay.ValueRangesChanged)
            {
                double ymin = ay.DataRange.Minimum.Value;
                double ymax = ay.DataRange.Maximum.Value;
                _Plot3DFormatRibbon.YAxisLowLimitTextEditBoxU3DN.Value = ymin.ToString("g6", CultureInfo.CurrentCulture);
                _Plot3DFormatRibbon.YAxisUpperLimitTextEditBoxU3DN.Value = ymax.ToString("g6", CultureInfo.CurrentCulture);
            }

            IGraphAxis az = rgctrl3d.SelectedFrame.GraphLayout.Graph.Axes.GetAxis(PlotAxisID.TertiaryBottom);
            if (az.ValueRangesChanged)
            {
                double zmin = az.DataRange.Minimum.Value;
                double zmax = az.DataRange.Maximum.Value;
                _Plot3DFormatRibbon.ZAxisLowLimitTextEditBoxU3DN.Value = zmin.ToString("g6", CultureInfo.CurrentCulture);
                _Plot3DFormatRibbon.ZAxisUpperLimitTextEditBoxU3DN.Value = zmax.ToString("g6", CultureInfo.CurrentCulture);
            }
        }

        /// <summary>
        /// Activating this host replaces all 3D plot tabs with its own and selects it. Activating
        /// another 3D plot screen leaves the tabs to that host. Activating a screen of another kind
        /// removes all 3D plot tabs, and a null screen changes nothing.
        /// </summary>
        void OnScreenChanged(ActiveScreenChangedEventArgs e)
        {
            ScreenContentControl screen = e.Screen;
            if (screen != null)
            {
				Apwn3DPlotScreenSubject screenSubject = screen.ScreenSubject as Apwn3DPlotScreenSubject;
                if (screenSubject != null)
                {
                    if (_Plot3DFormatRibbon != null)
                    {
                        CommonShellContentHost commonShellContentHost = Application.Current.MainWindow.Content as CommonShellContentHost;

                        if (object.Equals(e.Screen, this) && commonShellContentHost != null)
                        {
                            RemoveAll3DPlotTabs();

                            if (commonShellContentHost.Ribbon.Tabs.IndexOf(_Plot3DFormatRibbon) < 0)
                            {
                                commonShellContentHost.Ribbon.Tabs.Add(_Plot3DFormatRibbon);
                            }

                            _Plot3DFormatRibbon.IsSelected = true;
                        }

                    }
                }
                else
                {
                    RemoveAll3DPlotTabs();
                }
            }
        }

        /// <summary>
        /// Add New messages  for 3DPlots
        /// </summary>
        public void Add3DPlotMsgs()
        {
        }
        /// <summary>
        /// Remove Subscribed messages for 3DPlots
        /// </summary>
        public void Remove3DPlotMsgs()
        {
        }
        /// <summary>
        /// Edits made outside loading mark the plot as user-modified, so the next live redraw keeps
        /// them. They also publish the document-dirty event.
        /// </summary>
        public void plot_OnModified(Object sender, EventArgs e)
        {
            if (_bIsLoading)
            {
                return;
            }
            _plotHasBeenModifiedbyUser = true;
            SetDocModified();
        }

        /// <summary>
        /// The node's messages reach the host through the case's Message handler added in the
        /// constructor, and the engine's update messages through the live-data source attached here.
        /// A plot whose node the case does not know cannot follow runs.
        /// </summary>
        private void InitHappMsg()
        {
            // The live source is created only on the first call that has a node, so repeated calls
            // never attach a second handler.
            if (_happNode == null)
            {
                _bLivePlotSupported = false;
                _bLivePlot = false;
            }
            else if (_eventAttachedHappLS == null)
            {
                _eventAttachedHappLS = new HappLS();
                _eventAttachedHappLS.OnUpdateMessage += happLs_OnUpdateMessage;
            }
        }

        /// <summary>
        /// Makes the plot control with one 3D frame; a plot saved before is read back from the
        /// subject's XML.
        /// </summary>
        private PlotCtrl Build3DPlot(Apwn3DPlotScreenSubject screenSubject)
        {
            // The frame is created with an empty Rect and a 3D layout. Saved XML is then read onto
            // that plot and must be well-formed, or XDocument.Parse throws.
            PlotCtrl plotCtrl = new PlotCtrl();
            Plot plot = new Plot();
            plot.CreateFrame(new Rect(), new GraphLayout3D(new Graph()));
            plotCtrl.Plot = plot;
            if (!string.IsNullOrEmpty(screenSubject.PersistXML))
            {
                PlotSupport.ReadFromXml(plot, XDocument.Parse(screenSubject.PersistXML).Root);
            }
            return plotCtrl;
        }

        /// <summary>
        /// Detaches both message handlers. The live source is unhooked before Dispose and its field
        /// is nulled, so a second call skips it.
        /// </summary>
        public void RemoveSubscribedMsgs()
        {
            if (_eventAttachedHappLS != null)
            {
                _eventAttachedHappLS.OnUpdateMessage -= happLs_OnUpdateMessage;
                _eventAttachedHappLS.Dispose();
                _eventAttachedHappLS = null;
            }
            CxsCase cxsCase = UnityContainer.Resolve<CxsCase>();
            if (cxsCase != null)
            {
                cxsCase.Message -= cxsCase_Message;
            }
            Remove3DPlotMsgs();
        }

        /// <summary>
        /// Raises event to inform Shell to move icon into asterisk state.
        /// </summary>
        private void SetDocModified()
        {
            // Publishes SetDocumentDirtyEvent through the container's event aggregator, with this
            // class's name as Source.
            UnityContainer.Resolve<IEventAggregator>().GetEvent<SetDocumentDirtyEvent>().Publish(new SetDocumentDirtyEventArg
            {
                DirtyFlag = false,
                Source = "Apwn3DPlotHost"
            });
        }

        /// <summary>
        /// Attaches the case's Message handler, the Loaded handler and the screen-closed,
        /// update-all and object-delete subscriptions. The zoom limits come from the static range,
        /// and _bLoaded3D is cleared so the first Loaded event runs setup.
        /// </summary>
        public Apwn3DPlotHost(IUnityContainer container, IApwnDocument doc)
        {
            InitializeComponent();
            this.UnityContainer = container;
            CxsCase cxsCase = container.Resolve<CxsCase>();
            if (cxsCase != null)
            {
                cxsCase.Message += cxsCase_Message;
            }
            this._additionalPlots = new List<IPlotValue>();
            this.Loaded += Apwn3DPlotHost_Loaded;

            //subscribe screen closed event
            Microsoft.Practices.Composite.Events.IEventAggregator eventAggregator = UnityContainer.Resolve<IEventAggregator>();
            eventAggregator.GetEvent<ScreenClosedEvent>().Subscribe(OnScreenClosed);

            ZoomToFitCommand = new ApwnCommand(this.ExecuteZoomToFullCommand);
            eventAggregator.GetEvent<UpdateAllEvent>().Subscribe(OnUpdateAllEvent);
            eventAggregator.GetEvent<ObjectDeleteEvent>().Subscribe(this.OnObjectDeleteEvent);
            ZoomMinimum = dZoomMin;
            ZoomMaximum = dZoomMax;
            _bLoaded3D = false;
        }


        /// <summary>
        /// this message is for orphan and livepot both
        /// </summary>
        /// <param name="args"></param>
        private void OnUpdateAllEvent(UpdateAllEventArgs args)
        {
			// Closes this screen when its PlotPath no longer names an existing node. It relies on
			// _document, which InitializeScreen sets, and does nothing unless the active window is
			// a ValvoTecWindow.
			Apwn3DPlotScreenSubject screenSubject = ScreenSubject as Apwn3DPlotScreenSubject;
			if (screenSubject != null && !String.IsNullOrEmpty(screenSubject.PlotPath) && !ApwnDocumentControl.IsMainNodeExisting(this.UnityContainer, screenSubject.PlotPath))
            {
                ValvoTecWindow shellWindow = (_document.Application as ApwnApplication).ActiveWindow as ValvoTecWindow;
                // Closing screen does not need to unsubscribe from messages.
                if (shellWindow != null)
                {
                    shellWindow.CloseScreen(this);
                }

            }
        }

        /// <summary>
        /// this message is only for Orphan plot
        /// </summary>
        /// <param name="args"></param>
        private void OnObjectDeleteEvent(ObjectDeleteEventArgs args)
        {
			// Any object delete event closes an orphan plot that has a PlotID, whatever object was
			// deleted; live plots ignore the event.
			Apwn3DPlotScreenSubject screenSubject = ScreenSubject as Apwn3DPlotScreenSubject;
            if (screenSubject != null && !String.IsNullOrEmpty(screenSubject.PlotID) && _bOrphan)
            {
                ValvoTecWindow shellWindow = (_document.Application as ApwnApplication).ActiveWindow as ValvoTecWindow;
                // Closing screen does not need to unsubscribe from messages.
                if (shellWindow != null)
                {
                    shellWindow.CloseScreen(this);
                }
            }
        }

        /// <summary>
        /// Runs the first-load setup once. It copies the subject's node, paths, axis names, title,
        /// adhoc plot and flags into fields and looks up the Happ node for live updating. It draws
        /// from variable data unless saved XML exists. Live updating defaults to "no stored
        /// PlotData", and a stored LivePlot value overrides that; Orphan and UserModified likewise
        /// take stored values when present.
        /// </summary>
        void Apwn3DPlotHost_Loaded(object sender, RoutedEventArgs e)
        {
            if (_bLoaded3D)
            {
                return;
            }

            _bIsLoading = true;
            _plotHasBeenModifiedbyUser = false;
            var screenSubject = ScreenSubject as Apwn3DPlotScreenSubject;
            // Stored PlotData marks a static plot: no Happ node is looked up and live updating is
            // off.
            ArrayList pdata = screenSubject.PlotData;
            ArrayList pdata1 = screenSubject.AdditionalPlots;
            this._arrayAdditionalPlots = pdata1;
            if (this._arrayAdditionalPlots == null)
            {
                // An absent list becomes empty, so SaveState always writes a list.
                this._arrayAdditionalPlots = new ArrayList();
            }
            if (pdata == null && (screenSubject.PlotPath != null))
            {
                // The node is fetched by invoking the "HappNode" custom action with the plot path.
                // A result that is not an IHNode becomes null, and InitHappMsg then turns live
                // updating off.
                _happNode = _document.Case.InvokeAction("Top.appModelV8.Custom Actions", "HappNode", new object[] { screenSubject.PlotPath }) as BelneLia.LanroVex.Happ.IHNode;
                InitHappMsg();
            }
            else
            {
                _bLivePlotSupported = false;
                _bLivePlot = false;
            }
            _sCurrentNodeName = screenSubject.CurrentNodeName;
            _sCurrentnodeType = screenSubject.CurrentnodeType;
            _sXVarPath = screenSubject.XVarPath;
            _sYVarPath = screenSubject.YVarPath;
            _sVarPaths = screenSubject.VarPaths;
            _s3DPlotAxisNames = screenSubject.Plot3DAxisNames;
            _s3DPlotAxisNamesNU = screenSubject.Plot3DAxisNamesNU;



            this.Header = screenSubject.Title;

            _plotID = screenSubject.PlotID;
            _plotPath = screenSubject.PlotPath;
            _AdhocPlot = screenSubject.AHPlot;
            if (screenSubject.UserModified.HasValue)
            {
                _plotHasBeenModifiedbyUser = screenSubject.UserModified.Value;
            }
            // Example: PlotData null with LivePlot stored as false gives a non-live plot even
            // though a node was found.
            _bLivePlot = (pdata == null);
            if (screenSubject.LivePlot.HasValue)
            {
                _bLivePlot = screenSubject.LivePlot.Value;
            }
            _bOrphan = false;
            if (screenSubject.Orphan.HasValue)
            {
                _bOrphan = screenSubject.Orphan.Value;
            }
            _PersistXML = screenSubject.PersistXML;
            // An orphan plot with no saved XML has nothing to draw. Returning here leaves
            // _bIsLoading set and _bLoaded3D clear, so redraws stay blocked and the next Loaded
            // event repeats this setup.
            if (_bOrphan && string.IsNullOrEmpty(_PersistXML))
            {
                return;
            }
            // Build3DPlot already read any saved XML, so only a plot without it is filled here.
            if (string.IsNullOrEmpty(_PersistXML))
            {
                CopyDatatoPlotComponent();
            }

            // With saved XML, the plot value comes from the adhoc plot, so later redraws apply the
            // Cxs settings to it.
            if (!string.IsNullOrEmpty(_PersistXML) && (_AdhocPlot != null))
            {
                _plotValue = _AdhocPlot.PlotValue;
            }

            _bLoaded3D = true;
            _bIsLoading = false;
        }

        private void LoadPlotSetting(XmlDocument xml)
        {
            XmlNode plotSetting = xml.SelectSingleNode("/Plot/PlotSettings");
            if (plotSetting != null)
            {
                XmlAttributeCollection plotSettingsAttributes = plotSetting.Attributes;
                if (plotSettingsAttributes != null && plotSettingsAttributes.Count > 0)
                {
                    string settingValue = plotSettingsAttributes["Value"].Value;
                }
                else
                {
                    string settingText = plotSetting.InnerText;
                }
            }
        }
        private void LoadPlotData(XmlDocument xml)
        {
            XmlNode plotData = xml.SelectSingleNode("/Plot/PlotData/NumofPoints");
            if (plotData != null)
            {
                string sPoints = plotData.Attributes["npoint"].Value;
                string sNumVarX = plotData.Attributes["nxvar"].Value;
                string sNumVarY = plotData.Attributes["nvar"].Value;
            }

            XmlNodeList rows = xml.SelectNodes("/Plot/PlotData/Points/Point");
            int totalnpoints = 0;
            foreach (XmlNode rownode in rows)
            {
                int ntempvalues = rownode.Attributes["XData"].Value.Split(' ').Count();
                string[] yDatavalues = rownode.Attributes["YData"].Value.Split(' ');
                ntempvalues = 0;
                foreach (var val in yDatavalues)
                {
                    if (!String.IsNullOrEmpty(val))
                    {
                        Convert.ToDouble(val);
                    }
                    ntempvalues++;
                }
                totalnpoints++;
            }

            plotData = xml.SelectSingleNode("/Plot/PlotData/XVariables");
            if (plotData != null)
            {
                string monikers = plotData.Attributes["Value"].Value;
                if (!String.IsNullOrEmpty(monikers))
                {
                    string[] tmpmonikers = monikers.Split(' ');
                    int count = 1;
                    foreach (var moniker in tmpmonikers)
                    {
                        count++;
                    }
                }
            }

            plotData = xml.SelectSingleNode("/Plot/PlotData/NXValues");
            if (plotData != null)
            {
                try
                {
                    Convert.ToInt16(plotData.InnerText);
                }
                catch
                {
                }

                plotData = xml.SelectSingleNode("/Plot/PlotData/NYValues");
                if (plotData != null)
                {
                    try
                    {
                        Convert.ToInt16(plotData.InnerText);
                    }
                    catch
                    {
                    }
                }
            }
        }
        /// <summary>
        /// Writes the exception's message, source and stack trace to the system logger at high
        /// priority, with {1} as the line separator. A message box naming the log file appears only
        /// when asked for and when the logger is a DebugLogger with a file path.
        /// </summary>
        private void LogAndDisplayErrorMessage(Exception e, bool bDisplayMessageOnException)
        {
            string error = string.Format("Unhandled Exception{1}Exception Message: {0}{1}Excetion Source: {2}{1}StackTrace: {3}",
                                          e.Message, Environment.NewLine, e.Source, e.StackTrace);

            SystemEnvironment.Logger.Log(error, Category.Exception, Priority.High);

            SystemEnvironment.DebugLogger debugLogger = SystemEnvironment.Logger as SystemEnvironment.DebugLogger;

            if (bDisplayMessageOnException && debugLogger != null)
            {
                if (debugLogger.FilePath != null)
                {

                    MMMessageBox.Show(string.Format(ApwnResources.PlotUnhandledException, debugLogger.FilePath),
                                      ApwnResources.LanroVex, MMMessageBoxButton.OK, MMMessageBoxImage.Error);
                }
            }
        }

        /// <summary>
        /// Sets the adhoc plot's PlotUptoDate to false and then rereads its PlotValue into
        /// _plotValue. A NullReferenceException on the way is swallowed and keeps the earlier
        /// value.
        /// </summary>
        private void UpdatePlotData(bool bDisplayMessageOnException)
        {
            try
            {
                if (_AdhocPlot != null)
                {
                    _AdhocPlot.PlotUptoDate = false;
                    _plotValue = _AdhocPlot.PlotValue;
                }

            }
            catch (NullReferenceException)
            {
            }
        }

        /// <summary>
        /// Unity fills this when resolving the host. The setter goes through ViewModelProperty,
        /// whose callback makes the new view model the DataContext. CopyDatatoPlotComponentFn calls
        /// ViewModel.CreateCxsWatch, so this must be set before any redraw.
        /// </summary>
        [Dependency]
        public Apwn3DPlotHost_ViewModel ViewModel
        {
            get
            {
                return GetValue(ViewModelProperty) as Apwn3DPlotHost_ViewModel;

            }

            set
            {
                SetValue(ViewModelProperty, value);
            }
        }

        // Define the dependency property.
        public static DependencyProperty ViewModelProperty =
            DependencyProperty.Register("ViewModel", typeof(Apwn3DPlotHost_ViewModel), typeof(Apwn3DPlotHost),
             new FrameworkPropertyMetadata(null, new PropertyChangedCallback(OnViewModelPropertyChanged)));

        // Define the event handler.
        private static void OnViewModelPropertyChanged(
            DependencyObject d,
            DependencyPropertyChangedEventArgs args)
        {
            (d as Apwn3DPlotHost).DataContext = args.NewValue;

        }

        /// <summary>
        /// Disable Print preview button on Ribbon
        /// </summary>
        public override bool CanPrintPreview
        {
            get
            {
                return false;
            }
        }
        public void DisablePageSetupButton()
        {
            ValvoTecWindow activeWindow = UnityContainer.Resolve<IShellApplication>().ActiveWindow as ValvoTecWindow;
            activeWindow.bPageSetup3D = true;

        }

        public override bool CanPrint
        {
            // Reading CanPrint also sets bPageSetup3D on the active window, so the active window
            // must be an ValvoTecWindow.
            get
            {
                DisablePageSetupButton();
                return true;
            }
        }
        public override bool DoCustomPrintPreview()
        {
            return true;
        }
        public override bool DoCustomPrint()
        {
            // Printing goes straight to the plot control; the preview and setup overrides beside
            // it return true without any action.
            _plot3D.PrintPlot();
            return true;
        }
        public override bool DoCustomPrintSetup()
        {
            return true;
        }
        /// <summary>
        /// Determine whether or not to subscribe and unsubscribe to event based on active screen.
        /// </summary>
        /// <param name="e"></param>
        private void OnScreenClosed(ScreenClosedEventArgs e)
        {
            // Every host receives this event. Only the closed one removes its own tab and detaches
            // its message handlers through Dispose.
            if (object.Equals(e.Screen, this))
            {
                CommonShellContentHost commonShellContentHost = Application.Current.MainWindow.Content as CommonShellContentHost;
                if (commonShellContentHost != null)
                {
                    commonShellContentHost.Ribbon.Tabs.Remove(_Plot3DFormatRibbon);
                }
                Dispose();
            }
        }
        #region IDisposable
        public void Dispose()
        {
            Dispose(true);
        }

        /// <summary>
        /// Only message handlers are released, and Dispose always passes true.
        /// </summary>
        private void Dispose(bool disposing)
        {
            if (disposing)
            {
                this.RemoveSubscribedMsgs();
            }
        }

        #endregion // IDisposable

        #region Font Management

        /// <summary>
        /// Parses a Cxs font setting such as "12 pt. Arial Bold Italic": a leading integer size, an
        /// optional "pt. ", a family name and style words. If the first token is not an integer,
        /// nothing is parsed. Trace: " 12 pt. Arial Bold" becomes "12 pt. Arial Bold", loses "12"
        /// and then "pt. ", and leaves "Arial Bold". " Bold" is found at index 5, sets the Bold bit
        /// and leaves "Arial". A style word is matched only after other text, since its index must
        /// be above 0.
        /// </summary>
        private void SetFontHelper(int fontId, string setting)
        {
            //
            // setting comes from Cxs without the font family
            setting = setting.TrimStart();

            char[] Delimiters = new char[] { ' ' };

            string[] settingParts = setting.Split(Delimiters);

            int fontSize = 0;
            if (!Int32.TryParse(settingParts[0], out fontSize))
            {
                return; //repetitive, just exit when first error is encountered.
            }

            int fontBits = 0;

            // parse from the front of the string for setting family and size
            string settingRemaining = setting;

            // remove the size
            int length = 0;
            // The size is removed only when the text starts with it, which holds after the
            // TrimStart above.
            int index = settingRemaining.IndexOf(settingParts[0]);

            // remove the size and store remaining string in setting
            if (index == 0)
            {
                length = settingParts[0].Length;
                settingRemaining = settingRemaining.Remove(index, length);
            }

            // font name  may be missing in some cases since it was
            // not exported to XML file by Cxs.  Leave last used
            // family name as is in such cases.
            settingRemaining = settingRemaining.TrimStart();

            // remove the "pt. "
            index = settingRemaining.IndexOf("pt. ");
            if (index == 0)
            {
                length = "pt. ".Length;
                settingRemaining = settingRemaining.Remove(index, length);
            }

            // check for bits in order [Bold] [Italic] [Underline]
            index = settingRemaining.IndexOf(" Bold");

            if (index > 0)
            {
                fontBits |= 0 | (int)Font.Style.Bold;
                length = " Bold".Length;
                settingRemaining = settingRemaining.Remove(index, length);
            }

            index = settingRemaining.IndexOf(" Italic");
            if (index > 0)
            {
                fontBits |= 0 | (int)Font.Style.Italic;
                length = " Italic".Length;
                settingRemaining = settingRemaining.Remove(index, length);
            }

            index = settingRemaining.IndexOf(" Underline");
            if (index > 0)
            {
                fontBits |= 0 | (int)Font.Style.Underline;
                length = " Underline".Length;
                settingRemaining = settingRemaining.Remove(index, length);
            }

            // skip StrikeOut.
        }

        private void LoadPlotValues(ref IPlotValue plotValue)
        {

        }
#endregion

        /// <summary>
        /// With no plot value, the plot is rebuilt from variable data, and only when the x, y and
        /// variable paths are all set. With a plot value, the Cxs plot settings are applied to it
        /// instead. The message calls bracket that update, and the removal call runs only for live
        /// or loading plots.
        /// </summary>
        private void CopyDatatoPlotComponent()
        {
            if (_plotValue == null)
            {
                if (!String.IsNullOrEmpty(_sXVarPath) && !String.IsNullOrEmpty(_sYVarPath) && !String.IsNullOrEmpty(_sVarPaths))
                {

                    CopyData3DPlot();
                    return;
                }
                return;
            }
            if (_bLivePlot || _bIsLoading)
            {
                Remove3DPlotMsgs();
            }
            CopyDatatoPlotComponentFn(ref _plotValue);
            Add3DPlotMsgs();
        }

        /// <summary>
        /// Rebuilds the plot's data points while the ribbon's auto-update box is checked. Points
        /// come from sensitivity rows or block variables and are spliced between the first
        /// "&lt;dataPoint x=" and "&lt;/dataPoints&gt;" of the plot's current serialized XML. The
        /// result is read back into the same plot, so the XML outside the point list stays as it
        /// was. Afterwards the ribbon's X, Y and Z limit boxes are set from the new axis ranges.
        /// </summary>
        private void CopyData3DPlot()
        {
            Apwn3DPlotScreenSubject ss = ScreenSubject as Apwn3DPlotScreenSubject;
            ss = (Apwn3DPlotScreenSubject)ScreenSubject;
                        
            int nCmp = 0;
            int nAxisComparison = 0;
            string sAxisNames = string.Empty;

            // Acquire plot data from ACM
            if (_Plot3DFormatRibbon.cbAutoUpdateU3D.IsChecked == true)
            {
                string sAllPlotXML = string.Empty;
                ObservableCollection<string> sVarMaskList = null;
                ObservableCollection<string> yName = null;
                string sXUOM = "";
                string sYUOM = "";
                ObservableCollection<int> sVarMaskInfo = null;
                if (sensitivitySurfacePlot)
                {
                    sAllPlotXML = getSensitivitySurfacePlotXMLmod();
                }
                else
                {
                    sAllPlotXML = GetACMPlotData(_sCurrentnodeType, _plotID, out yName, out sXUOM,
                                   out sYUOM, out sVarMaskList, out sVarMaskInfo);
                }

                int cnt = 0;
                string s = "";
                if (!sensitivitySurfacePlot )
                {
                    // When no points come back and masks were tried, a message box lists the masks
                    // under the plot ID; with no masks it returns silently. Either way the plot
                    // keeps its old data.
                    if ( String.IsNullOrEmpty(sAllPlotXML))
                    {
                        cnt = sVarMaskList.Count;
                        if ( cnt > 0 )
                        {
                            s = PlotFormsResources.ErrorPlotCannotBeDisplayed + "\n";
                            s = s + PlotFormsResources.ErrorVariablesLikeTheseAreNotDefined + "\n";
                            for (int i = 0; i < cnt; i++)
                            {
                                s = s + sVarMaskList[i] + "\n";
                            }

                            MessageBox.Show(s, _plotID);

                        }
                        return;
                    }

                    // sVarMaskInfo holds 1 for each mask whose data was found and 0 otherwise, so
                    // a sum below the count means at least one mask found nothing.
                    cnt = sVarMaskInfo.Count;
                    if (cnt > 0)
                    {
                        int itest = 0;
                        for (int i = 0; i < cnt; i++)
                        {
                            itest = itest + sVarMaskInfo[i];
                        }
                        if (itest < cnt)
                        {
                            int cnt2 = sVarMaskList.Count;
                            if (cnt2 > 0)
                            {
                                s = PlotFormsResources.ErrorOnPlotCannotBeDisplaydVariables + "\n";
                                for (int i = 0; i < cnt2; i++)
                                {
                                    if (sVarMaskInfo[i] == 0)
                                    {
                                        s = s + sVarMaskList[i] + "\n";
                                    }
                                }
                            }
                        }
                    }

                    sAxisNames = _s3DPlotAxisNamesNU;
                    string[] sAxisNamesStringSplit = sAxisNames.Split(new char[] { '\n' });
                    nCmp = sAxisNamesStringSplit.Length;
                    for (int i = 0; i < nCmp; i++)
                    {
                        sAxisNamesStringSplit[i] = sAxisNamesStringSplit[i].Trim();
                    }

                    if (!String.IsNullOrEmpty(sXUOM))
                    {
                        sAxisNamesStringSplit[0] = sAxisNamesStringSplit[0] + "    " + sXUOM;
                    }
                    if (!String.IsNullOrEmpty(sYUOM))
                    {
                        sAxisNamesStringSplit[1] = sAxisNamesStringSplit[1] + "    " + sYUOM;
                    }

                    if ( yName.Count > 0 )
                    {
                        sAxisNamesStringSplit[2] = sAxisNamesStringSplit[2] + "    " + yName[0];
                    }

                    sAxisNames = sAxisNamesStringSplit[0] + "\n" + sAxisNamesStringSplit[1] + "\n" + sAxisNamesStringSplit[2];

                    // Case-insensitive comparison with the stored names. A difference means the
                    // units changed, and the axis text in the XML is replaced further down.
                    nAxisComparison = String.Compare(sAxisNames, _s3DPlotAxisNames, true);

                }
                string xmlNewDataHeader = "";

                // The plot is serialized as it stands now; if that yields nothing, the subject's
                // saved XML is used as the base instead.
                var settings = new XmlWriterSettings();
                settings.Indent = true;

                string slocal = "";
                using (std.StringWriter sw = new std.StringWriter())
                {
                    using (XmlWriter writer = XmlWriter.Create(sw, settings))
                    {
                        SavePlotInfo(writer);
                        writer.Flush();
                    }
                    slocal = sw.ToString();
                }

                if (String.IsNullOrEmpty(slocal))
                {
                    xmlNewDataHeader = ss.PersistXML;
                }
                else
                {
                    xmlNewDataHeader = slocal;
                }

                string endStr = "";

                // Four cases for sensitivity plots. An existing point list is replaced by the new
                // points, or emptied when there are none. With no point list, new points and
                // bfBrowserUpdate set, a SurfaceGrid dataPoints block is inserted before
                // "</dataSeries>". Otherwise the XML is used unchanged, so a plot without points
                // gets a block only in a redraw after a completed run.
                if (sensitivitySurfacePlot)
                {
                    int iPoint = xmlNewDataHeader.IndexOf("<dataPoint x=");

                    int ie2 = xmlNewDataHeader.IndexOf("</dataPoints>");

                    if (iPoint != -1 && ie2 != -1 && !String.IsNullOrEmpty(sAllPlotXML))
                    {
                        string xmlNewDataHeader2 = xmlNewDataHeader.Substring(0, iPoint);
                        string slast = xmlNewDataHeader.Substring(ie2);
                        endStr = xmlNewDataHeader2 + sAllPlotXML + slast;
                    }
                    else if (iPoint != -1 && ie2 != -1 && String.IsNullOrEmpty(sAllPlotXML))
                    {
                        string xmlNewDataHeader2 = xmlNewDataHeader.Substring(0, iPoint);
                        string slast = xmlNewDataHeader.Substring(ie2);
                        endStr = xmlNewDataHeader2 + sAllPlotXML + slast;
                    }
                    else if (iPoint == -1 && ie2 == -1 && !String.IsNullOrEmpty(sAllPlotXML) && bfBrowserUpdate == true)
                    {
                        int indexLegend = xmlNewDataHeader.IndexOf("</dataSeries>");
                        if (indexLegend != -1)
                        {

                            string xmlNewDataHeader2 = xmlNewDataHeader.Substring(0, indexLegend);
                            string slast = xmlNewDataHeader.Substring(indexLegend);
                            string smid1 = "<dataPoints dataType=\"SurfaceGrid\" xUom=\"\" yUom=\"\" zUom=\"\">\n";
                            string smid2 = "</dataPoints>\n";
                            endStr = xmlNewDataHeader2 + smid1 + sAllPlotXML + smid2 + slast;
                        }
                        else
                        {
                            endStr = xmlNewDataHeader;
                        }
                    }
                    else
                    {
                        endStr = xmlNewDataHeader;
                    }
                }
                else
                {
                    // Without "</dataPoints>", the splice ends at "</PlotData>". The serialized
                    // XML must contain "<dataPoint x=", since Substring throws when IndexOf gives
                    // -1.
                    int iPoint = xmlNewDataHeader.IndexOf("<dataPoint x=");
                    int ie2 = xmlNewDataHeader.IndexOf("</dataPoints>");

                    if (ie2 == -1)
                    {
                        ie2 = xmlNewDataHeader.IndexOf("</PlotData>");
                    }

                    string xmlNewDataHeader2 = xmlNewDataHeader.Substring(0, iPoint);
                    string slast = xmlNewDataHeader.Substring(ie2);
                    endStr = xmlNewDataHeader2 + sAllPlotXML + slast;
                }

                xmlNewDataHeader = "";

                if (!sensitivitySurfacePlot)
                {
                    // Each stored axis-name line is replaced by its new text everywhere in the
                    // XML, and the new names are kept for the next comparison. Example: "Temp
                    // C" becomes "Temp    K" after a unit change.
                    if (nAxisComparison != 0)
                    {
                        string[] tmpNames = sAxisNames.Split(new char[] { '\n' });
                        string[] tmp_AxisNames = _s3DPlotAxisNames.Split(new char[] { '\n' });
                        int cntTmp = tmpNames.Length;
                        for (int i = 0; i < nCmp; i++)
                        {
                            endStr = endStr.Replace(tmp_AxisNames[i], tmpNames[i]);
                        }
                        _s3DPlotAxisNames = sAxisNames;
                    }
                }

                // The spliced text must be well-formed XML. Reading it into the existing plot and
                // refreshing shows the new points.
                XDocument newRoot = XDocument.Parse(endStr);
                IPlot ctrl = _plot3D.Plot;
                PlotSupport.ReadFromXml(ctrl, newRoot.Root);
                _plot3D.Refresh();


                // Unlike _plot3D_PropertiesUpdated, this refreshes the limit boxes from every axis
                // found, whether or not its range changed.
                IGraphAxis ax = ctrl.SelectedFrame.GraphLayout.Graph.Axes.GetAxis(PlotAxisID.Primary);
                if (ax != null)
                {
                    double xmin = ax.DataRange.Minimum.Value;
                    double xmax = ax.DataRange.Maximum.Value;
                    this._Plot3DFormatRibbon.XAxisLowLimitTextEditBoxU3DN.Value = xmin.ToString("g6", CultureInfo.CurrentCulture);
                    this._Plot3DFormatRibbon.XAxisUpperLimitTextEditBoxU3DN.Value = xmax.ToString("g6", CultureInfo.CurrentCulture);
                }

                IGraphAxis ay = ctrl.SelectedFrame.GraphLayout.Graph.Axes.GetAxis(PlotAxisID.Secondary);
                if (ay != null)
                {
                    double ymin = ay.DataRange.Minimum.Value;
                    double ymax = ay.DataRange.Maximum.Value;
                    this._Plot3DFormatRibbon.YAxisLowLimitTextEditBoxU3DN.Value = ymin.ToString("g6", CultureInfo.CurrentCulture);
                    this._Plot3DFormatRibbon.YAxisUpperLimitTextEditBoxU3DN.Value = ymax.ToString("g6", CultureInfo.CurrentCulture);
                }

                IGraphAxis yaz = ctrl.SelectedFrame.GraphLayout.Graph.Axes.GetAxis(PlotAxisID.TertiaryBottom);
                if (yaz != null)
                {
                    double zmin = yaz.DataRange.Minimum.Value;
                    double zmax = yaz.DataRange.Maximum.Value;
                    this._Plot3DFormatRibbon.ZAxisLowLimitTextEditBoxU3DN.Value = zmin.ToString("g6", CultureInfo.CurrentCulture);
                    this._Plot3DFormatRibbon.ZAxisUpperLimitTextEditBoxU3DN.Value = zmax.ToString("g6", CultureInfo.CurrentCulture);
                }
            }
        }

        /// <summary>
        /// Builds dataPoint elements for a block variable with two indexes. _sVarPaths is split on
        /// '$' into masks. A starred x or y path is looked up as block parameters, then as
        /// variables, and its text supplies the index values and the unit. Each starred mask is
        /// recorded in sVarMaskList with 1 or 0 in iVarInfoList. A "*,*" mask is read as
        /// "name=value" lines whose first and last names give the two index ranges. Only the first
        /// such mask's values are emitted. Returns "" when no "*,*" mask exists.
        /// </summary>
        private string GetACMPlotData(string sNodeType, string sPlotName, out ObservableCollection<string> sYVarUOMList,
                                      out string sXUOM, out string sYUOM, out ObservableCollection<string> sVarMaskList,
                                      out ObservableCollection<int> iVarInfoList)
        {

            ObservableCollection<string> sXYZAxis = new ObservableCollection<string>();
            ObservableCollection<string> sUOMList = new ObservableCollection<string>();
            sYVarUOMList = new ObservableCollection<string>();
            sXUOM = "";
            sYUOM = "";
            sVarMaskList = new ObservableCollection<string>();
            iVarInfoList = new ObservableCollection<int>();
            string sRetStr = "";

            ObservableCollection<string> sAllVarPaths = new ObservableCollection<string>();

            string sXVarPath = _sXVarPath;

            string sYVarPath = _sYVarPath;

            string[] _varPaths = _sVarPaths.Split(new char[] { '$' });
            {
                int i;
                int cntAdd = _varPaths.Length;
                for (i = 0; i < cntAdd; i++)
                {
                    sAllVarPaths.Add(_varPaths[i]);
                }
            }

            ObservableCollection<string> xIndexNames = new ObservableCollection<string>();
            ObservableCollection<string> yIndexNames = new ObservableCollection<string>();

            string sXParam = string.Empty;
            string sYParam = string.Empty;

            if (sXVarPath.IndexOf("*") >= 0)
            {
                sXParam = EOVariableUtils.GetEOBlockParameters(_sCurrentNodeName, sXVarPath);
                if (String.IsNullOrEmpty(sXParam))
                {
                    // try variable version
                    sXParam = EOVariableUtils.GetEOBlockVariables(_sCurrentNodeName, sXVarPath);
                }
            }

            if (sYVarPath.IndexOf("*") >= 0)
            {
                sYParam = EOVariableUtils.GetEOBlockParameters(_sCurrentNodeName, sYVarPath);
                if (String.IsNullOrEmpty(sYParam))
                {
                    // try variable version
                    sYParam = EOVariableUtils.GetEOBlockVariables(_sCurrentNodeName, sYVarPath);
                }
            }

            // Example: x text "P(1) = 1.5\nP(2) = 2.5\nbar" splits on '=' into "P(1) ", "
            // 1.5\nP(2) " and " 2.5\nbar". The pieces after the first give index values "1.5" and
            // "2.5", and the second line of the last piece gives the unit "bar". A unit of "*"
            // counts as none.
            if (!String.IsNullOrEmpty(sXParam))
            {
                string[] sValueSplit1 = sXParam.Split(new char[] { '=' });
                int count1 = sValueSplit1.Length;
                string[] lastValue = sValueSplit1[count1 - 1].Split(new char[] { '\n' });
                if (lastValue.Length > 1)
                {
                    sXUOM = lastValue[1];
                    sXUOM = sXUOM.Trim();
                    if (sXUOM == "*")
                    {
                        sXUOM = "";
                    }
                }
                else
                {
                    sXUOM = "";
                }

                int iIndex1;
                string sIndex1;
                for (int i = 1; i < count1; i++)
                {
                    iIndex1 = sValueSplit1[i].IndexOf('\n');
                    sIndex1 = sValueSplit1[i].Substring(0, iIndex1);
                    sIndex1 = sIndex1.Trim();
                    xIndexNames.Add(sIndex1);
                }
            }

            if (!String.IsNullOrEmpty(sYParam))
            {
                string[] sValueSplit2 = sYParam.Split(new char[] { '=' });
                int count2 = sValueSplit2.Length;
                string[] lastValue2 = sValueSplit2[count2 - 1].Split(new char[] { '\n' });
                if (lastValue2.Length > 1)
                {
                    sYUOM = lastValue2[1];
                    sYUOM = sYUOM.Trim();
                    if (sYUOM == "*")
                    {
                        sYUOM = "";
                    }
                }
                else
                {
                    sYUOM = "";
                }

                int iIndex1;
                string sIndex1;
                for (int i = 1; i < count2; i++)
                {
                    iIndex1 = sValueSplit2[i].IndexOf('\n');
                    sIndex1 = sValueSplit2[i].Substring(0, iIndex1);
                    sIndex1 = sIndex1.Trim();
                    yIndexNames.Add(sIndex1);
                }
            }


            bool bNeedFixUp = false;
            int newCnt = 0, listCnt = 0;
            int newCntX = 0;
            int newCntY = 0;
            int staticY = 0;
            int staticX = 0;

            ObservableCollection<ObservableCollection<string>> zValName = 
                                            new ObservableCollection<ObservableCollection<string>>();
            ObservableCollection<ObservableCollection<string>> zVectAllValues = 
                                            new ObservableCollection<ObservableCollection<string>>();


            int cntVarPath = sAllVarPaths.Count;
            for (int j = 0; j < cntVarPath; j++)
            {
                string VarPath = sAllVarPaths[j];

                // Quotes are removed first, so iStarPath counts positions in the unquoted mask;
                // FindPairIdexes uses the same position on the returned names.
                VarPath = VarPath.Replace("\"", null);
                int iStarPath = VarPath.IndexOf("*,*");
                if (iStarPath >= 0)
                {
                    bNeedFixUp = true;
                }
                else
                {
                    iStarPath = VarPath.IndexOf('*');
                }
                if (iStarPath >= 0)
                {
                    ObservableCollection<string> hd = new ObservableCollection<string>();
                    ObservableCollection<string> val = new ObservableCollection<string>();
                    string VarPath1 = VarPath.Substring(0, iStarPath);
                    string VarPath2 = VarPath.Substring(iStarPath + (bNeedFixUp ? 3 : 1));

                    sVarMaskList.Add(VarPath);

                    string sValue = EOVariableUtils.GetEOBlockVariables(_sCurrentNodeName, VarPath);


                    if (String.IsNullOrEmpty(sValue))
                    {
                        
                        sValue = EOVariableUtils.GetEOBlockParameters(_sCurrentNodeName, VarPath);
                    }
                    if (!String.IsNullOrEmpty(sValue))
                    {
                        iVarInfoList.Add(1);
                    }
                    else
                    {
                        iVarInfoList.Add(0);
                    }

                    if (bNeedFixUp)
                    {
                        string[] sValueSplit = sValue.Split(new char[] { '\n' });
                        int count = sValueSplit.Length;
                        if (count >= 2)
                        {

                            string vuom = "";
                            vuom = sValueSplit[1];
                            vuom = vuom.Trim();
                            if (vuom == "*")
                            {
                                vuom = "";
                            }
                            count = count - (count % 2);
                            string dataz1 = "";
                            string datax1 = "";
                            string datay1 = "";
                            for (int i = 0; i < count; i = i + 2)
                            {
                                string[] sValues = sValueSplit[i].Split(new char[] { '=' });
                                if (sValues.Length == 2)
                                {
                                    if (i == 0)
                                    {
                                        dataz1 = sValues[0];
                                    }
                                    datax1 = sValues[0];
                                    datax1 = datax1.Trim();

                                    datay1 = sValues[1];
                                    datay1 = datay1.Trim();

                                    hd.Add(datax1);
                                    val.Add(datay1);

                                }
                            }

                            // Example: mask "B.T(*,*)" with names "B.T(1,1)" through "B.T(2,3)"
                            // gives newCnt = 2 - 1 + 1 = 2 and listCnt = 3 - 1 + 1 = 3; a listCnt
                            // at or below zero becomes 1. The values, names and unit are kept only
                            // when both names parse.
                            bool bstatusx = FindPairIdexes(dataz1, iStarPath, ref newCntX, ref staticY);
                            bool bstatusy = FindPairIdexes(datax1, iStarPath, ref newCntY, ref staticX);
                            if (bstatusx)
                            {
                                if (bstatusy)
                                {
                                    newCnt = newCntY - newCntX + 1;
                                    listCnt = staticX - staticY + 1;
                                    if (listCnt <= 0)
                                    {
                                        listCnt = 1;
                                    }
                                    sYVarUOMList.Add(vuom);
                                    zValName.Add(hd);
                                    zVectAllValues.Add(val);
                                }
                            }
                        }
                    }
                }
            }
            string sReturnString = string.Empty;

            if (bNeedFixUp)
            {
                string sSummarytemp = string.Empty;
                string valueX = ""; 
                string valueOne = "";
                string valueTwo="";
                double valueTwoDouble = 0;
                double valueOneDouble = 0;
                double valueXd = 0;
                try
                {
                    // Point i takes y from value i, z from second-index entry i % listCnt and x
                    // from first-index entry i / listCnt. Entries are named from the y and x
                    // parameter values when their counts match the ranges, and are bare index
                    // numbers otherwise. Example with listCnt 3: i = 4 gives z entry 1 and x entry
                    // 1. Any failure, including having no collected mask, ends the loop and keeps
                    // the points built so far.
                    for (int i = 0; i < zValName[0].Count; i++)
                    {

                        if (yIndexNames.Count == listCnt)
                        {
                            valueX = yIndexNames[i % listCnt];
                        }
                        else
                        {
                            valueX = (i % listCnt).ToString();
                        }

                        valueTwo = zVectAllValues[0][i];

                        if (xIndexNames.Count == newCnt)
                        {
                            valueOne = xIndexNames[i / listCnt];
                        }
                        else
                        {
                            valueOne = (i / listCnt).ToString();
                        }

                        valueOneDouble = Double.Parse(valueX);
                        valueX = valueOneDouble.ToString(CultureInfo.InvariantCulture);

                        valueTwoDouble = Double.Parse(valueTwo);
                        valueTwo = valueTwoDouble.ToString(CultureInfo.InvariantCulture);

                        valueXd = Double.Parse(valueOne);
                        valueOne = valueXd.ToString(CultureInfo.InvariantCulture);


                        sSummarytemp = sSummarytemp + "<dataPoint x=\"" 
                                                    + valueOne + "\" y=\"" + valueTwo + "\" z=\"" + valueX;

                        sSummarytemp += "\" label=\"\" newSegment=\"False\" xType=\"System.Double\" yType=\"System.Double\" zType=\"System.Double\" />\n";
                    }
                }
                catch (Exception)
                {
                }

                sReturnString = sSummarytemp;
            }
            return (sReturnString);
        }
        /// <summary>
        /// Applies the Cxs Settings values to the plot value. The five font settings go to
        /// SetFontHelper with their watch index, and grid style, marker size and legend visibility
        /// are set from the second watch. Values are indexed in AddWatch order, and null or DBNull
        /// entries are skipped. A legend value that converts to null counts as shown.
        /// </summary>
        private void CopyDatatoPlotComponentFn(ref IPlotValue plotValue)
        {
            if (plotValue == null)
            {
                return;
            }

            // Retrieve the plot properties from Cxs
            ICxsDataWatch dataWatch = ViewModel.CreateCxsWatch();

            dataWatch.AddWatch("Top.appModelV8.Settings.plottitlefont", "value");
            dataWatch.AddWatch("Top.appModelV8.Settings.plotlabelfont", "value");
            dataWatch.AddWatch("Top.appModelV8.Settings.plotscalefont", "value");
            dataWatch.AddWatch("Top.appModelV8.Settings.plotlegendfont", "value");
            dataWatch.AddWatch("Top.appModelV8.Settings.plottextfont", "value");

            int i = 0;
            // The values are taken from the watch before it is unloaded.
            var values = dataWatch.Values;
            dataWatch.Unload();

            if (values != null)
            {
                for (i = 0; i < values.Count(); i++)
                {
                    if ((values[i] != null) && (values[i].GetType() != typeof(DBNull)))
                    {
                        string val = CxsConverter.ValueToString(values[i]);
                        SetFontHelper(i, val);
                    }
                }
            }

            ICxsDataWatch dataWatch2 = ViewModel.CreateCxsWatch();
            dataWatch2.AddWatch("Top.appModelV8.Settings.gridstyle", "value");
            dataWatch2.AddWatch("Top.appModelV8.Settings.linestyle", "value");
            dataWatch2.AddWatch("Top.appModelV8.Settings.plotmarkersize", "value");
            dataWatch2.AddWatch("Top.appModelV8.Settings.showlegend", "value");

            var values2 = dataWatch2.Values;
            dataWatch2.Unload();

            if (values2 != null)
            {
                
                if (values2[0] != null && (values2[0].GetType() != typeof(DBNull)))
                {
                    plotValue.GridType = (GridType)CxsConverter.ValueToInt32(values2[0]).Value;
                }
                if (values2[2] != null && (values2[2].GetType() != typeof(DBNull)))
                {
                    // The marker size is narrowed through Int16 before becoming an int.
                    plotValue.MarkerSize = (int)(Int16)CxsConverter.ValueToInt32(values2[2]).Value;
                }
                if (values2[3] != null && (values2[3].GetType() != typeof(DBNull)))
                {
                    plotValue.ShowLegend = BelneLia.AspenCxs.CxsConverter.ValueToBoolean(values2[3]).GetValueOrDefault(true);
                }
            }
        }


        public void AddPlotVal(IPlotValue pPlotVal)
        {
        }

        public static void RefreshAddPlotVal(IPlotValue pPlotVal, Int64 x_start, Int64 y_start)
        {
        }
        /// <summary>
        /// Entry point for redraw messages; ProcessMessage calls it on the UI thread. Non-live,
        /// loading or orphan plots and a missing plot control are ignored. The Happ node is looked
        /// up again each time, and if it is gone the plot becomes a non-live orphan, which stops
        /// all later redraws. Active-data-changed messages are ignored. A run-completed message
        /// first makes sensitivity plots ask the document to update all forms, then redraws only
        /// when MmgSor.MMinqcmp() is non-zero.
        /// </summary>
        public void MainRedrawPlot(int nArg)
        {
            if (!_bLivePlot || _bIsLoading || _bOrphan || _plot3D == null)
            {
                return;
            }
            Apwn3DPlotScreenSubject ss = ScreenSubject as Apwn3DPlotScreenSubject;
            // A local lookup; the _happNode field keeps the node found at load.
            IHNode _happNode = null;
            try
            {
                if (ss.PlotPath != null)
                {
                    _happNode = _document.Case.InvokeAction("Top.appModelV8.Custom Actions", "HappNode", new object[] { ss.PlotPath }) as BelneLia.LanroVex.Happ.IHNode;
                }
            }
            catch (Exception)
            {

            }

            if (_happNode == null)
            {
                _bLivePlot = false;
                _bOrphan = true;
                return;
            }

            if (nArg == (int)BelneLia.LanroVex.Messaging.NmdMessageCodes.NmdMessageCodes_mh_active_data_changed)
            {
                return;
            }

            // Special case: Keep local changes - defer until rerun.
            if (nArg == (int)BelneLia.LanroVex.Messaging.NmdMessageCodes.NmdMessageCodes_mh_sim_cmplted)
            {
                if ( sensitivitySurfacePlot )
                {
                    _document.UpdateAllForms();
                }
                if (MmgSor.MMinqcmp() == 0)
                {
                    return;
                }
            }

            // UpdatePlotData rereads the adhoc plot's value before either redraw path uses it.
            UpdatePlotData(false);

            // Check to see if we need to embed user change graphics

            if (_plotHasBeenModifiedbyUser)
            {
                RedrawPlotButKeepUserChanges();
            }
            else
            {
                if ( sensitivitySurfacePlot && nArg == (int)BelneLia.LanroVex.Messaging.NmdMessageCodes.NmdMessageCodes_mh_sim_cmplted )
                {
                    // The flag is set only for RedrawPlot's duration, so a missing point block is
                    // inserted only on a completed run.
                    bfBrowserUpdate = true;
                }
                RedrawPlot();
                bfBrowserUpdate = false;
            }


        }
        /// <summary>
        /// This function is used to redraw the plot when the
        /// user has modified it and the plot is refreshed.
        /// 
        /// It also preserves the user modifications by stealing
        /// them from the plot and setting them back after the
        /// redraw occurs.
        /// </summary>
        public void RedrawPlotButKeepUserChanges()
        {
            //Steal our plot changes...
            bool wasUserModified = _plotHasBeenModifiedbyUser;
            // Rebuilds the data, then serializes the plot and loads it into an XmlDocument for
            // LoadPlotData; LoadXml throws on malformed text. The user-modified flag is saved
            // first and restored at the end, so it keeps its earlier value whatever ran in
            // between.
            CopyDatatoPlotComponent();
            var settings = new XmlWriterSettings();
            settings.Indent = true;

            string PersistXML;
            using (std.StringWriter sw = new std.StringWriter())
            {
                using (XmlWriter writer = XmlWriter.Create(sw, settings))
                {
                    SavePlotInfo(writer);
                    writer.Flush();
                }
                PersistXML = sw.ToString();
            }
            if (!String.IsNullOrEmpty(PersistXML))
            {
                var xml = new XmlDocument();
                xml.LoadXml(PersistXML);
                LoadPlotData(xml);
            }
            _plotHasBeenModifiedbyUser = wasUserModified;
        }
        public void RedrawPlot()
        {
            // A plain redraw discards the user-modified mark and clears the adhoc plot's variable
            // lists.
            CopyDatatoPlotComponent();
            _plotHasBeenModifiedbyUser = false;
            if (_AdhocPlot != null)
            {
                _AdhocPlot.ClearVariableLists();
            }
        }
        private void plotHost_ChildChanged(object sender, ChildChangedEventArgs e)
        {
        }
      
        /// <summary>
        /// Save the current local state of this screen for serialization.
        /// </summary>
        /// <returns></returns>
        public override ScreenState SaveState()
        {
            // Nothing is written back when the plot control was never built, and the base state is
            // returned either way. The subject must be an Apwn3DPlotScreenSubject.
            if (_plot3D != null)
            {
                var settings = new XmlWriterSettings();
                settings.Indent = true;

				Apwn3DPlotScreenSubject screenSubject;

                using (std.StringWriter sw = new std.StringWriter())
                {
                    using (XmlWriter writer = XmlWriter.Create(sw, settings))
                    {
                        SavePlotInfo(writer);
                        writer.Flush();
                    }
                    screenSubject = ScreenSubject as Apwn3DPlotScreenSubject;
                    screenSubject.PersistXML = sw.ToString();
                }


                // Stored as the '='-separated string that InitializeScreen decodes with
                // RibbonStateStringToStruct when the screen is reopened.
                screenSubject.PersistRibbonState = SaveRibbonPlotInfo();

                screenSubject.LivePlot = _bLivePlot;
                screenSubject.Orphan = _bOrphan;
                screenSubject.UserModified = _plotHasBeenModifiedbyUser;
                screenSubject.LivePlotSupport = _bLivePlotSupported;
                screenSubject.AdditionalPlots = _arrayAdditionalPlots;

                screenSubject.CurrentNodeName = _sCurrentNodeName;
                screenSubject.CurrentnodeType = _sCurrentnodeType;
                screenSubject.XVarPath = _sXVarPath;
                screenSubject.YVarPath = _sYVarPath;
                screenSubject.VarPaths = _sVarPaths;
                screenSubject.Plot3DAxisNames = _s3DPlotAxisNames;
                screenSubject.Plot3DAxisNamesNU = _s3DPlotAxisNamesNU;

            }

            var returnval = base.SaveState();

            return returnval;
        }

        /// <summary>
        /// Same serialization as SaveState, without storing the result. It gives an empty string
        /// when there is no plot control, and possibly incomplete text if writing fails, since
        /// SavePlotInfo swallows errors.
        /// </summary>
        public string ExportPlotInfo()
        {
            var settings = new XmlWriterSettings();
            settings.Indent = true;

            using (std.StringWriter sw = new std.StringWriter())
            {
                using (XmlWriter writer = XmlWriter.Create(sw, settings))
                {
                    SavePlotInfo(writer);
                    writer.Flush();
                }
                return sw.ToString();
            }
        }
        /// <summary>
        /// The state of the ribbons is saved to a string. A maintained string is the delimiter that separates the settings in the string
        ///  0  bSave   whether or not all the ribbons settings have been saved  ~ 
        ///  1  bfCSetLimitX true or false  
        ///  2  dLowLimitX 
        ///  3  dUpperLimitX 
        ///  4  bfCSetLimitY
        ///  5  dLowLimitY   true or false
        ///  6  dUpperLimitY 
        ///  7  bfCSetLimitZ
        ///  8  dLowLimitZ   true or false
        ///  9  dUpperLimitZ 
        /// 10  bfCTitle     true or false
        /// 11  bfCLegend    true or false
        /// 12  bfCAutoupdate true or false
        /// On the trailing or closing of the capp, the attached file (lanrovex.apwz), will carry this saved ribbon state 
        /// </summary>
        /// <returns>The ribbon properties as a state string</returns>
        public string SaveRibbonPlotInfo()
        {
            string sAllPlotRibbonValues = "";
            if (_Plot3DFormatRibbon != null)
            {
                mRibbonState.bfSave = true;
                sAllPlotRibbonValues += mRibbonState.bfSave.ToString() + sD;

                mRibbonState.bfCSetLimitX = _Plot3DFormatRibbon.cbSetLimitU3DXN.IsChecked.Value;
                sAllPlotRibbonValues += mRibbonState.bfCSetLimitX.ToString() + sD;

                mRibbonState.dLowLimitX = Convert.ToDouble(_Plot3DFormatRibbon.XAxisLowLimitTextEditBoxU3DN.Value);
                sAllPlotRibbonValues += mRibbonState.dLowLimitX.ToString("g6", CultureInfo.InvariantCulture) + sD;

                mRibbonState.dUpperLimitX = Convert.ToDouble(_Plot3DFormatRibbon.XAxisUpperLimitTextEditBoxU3DN.Value);
                sAllPlotRibbonValues += mRibbonState.dUpperLimitX.ToString("g6", CultureInfo.InvariantCulture) + sD;

                mRibbonState.bfCSetLimitY = _Plot3DFormatRibbon.cbSetLimitU3DYN.IsChecked.Value;
                sAllPlotRibbonValues += mRibbonState.bfCSetLimitY.ToString() + sD;

                mRibbonState.dLowLimitY = Convert.ToDouble(_Plot3DFormatRibbon.YAxisLowLimitTextEditBoxU3DN.Value);
                sAllPlotRibbonValues += mRibbonState.dLowLimitY.ToString("g6", CultureInfo.InvariantCulture) + sD;

                mRibbonState.dUpperLimitY = Convert.ToDouble(_Plot3DFormatRibbon.YAxisUpperLimitTextEditBoxU3DN.Value);
                sAllPlotRibbonValues += mRibbonState.dUpperLimitY.ToString("g6", CultureInfo.InvariantCulture) + sD;

                mRibbonState.bfCSetLimitZ = _Plot3DFormatRibbon.cbSetLimitU3DZN.IsChecked.Value;
                sAllPlotRibbonValues += mRibbonState.bfCSetLimitZ.ToString() + sD;

                mRibbonState.dLowLimitZ = Convert.ToDouble(_Plot3DFormatRibbon.ZAxisLowLimitTextEditBoxU3DN.Value);
                sAllPlotRibbonValues += mRibbonState.dLowLimitZ.ToString("g6", CultureInfo.InvariantCulture) + sD;

                mRibbonState.dUpperLimitZ = Convert.ToDouble(_Plot3DFormatRibbon.ZAxisUpperLimitTextEditBoxU3DN.Value);
                sAllPlotRibbonValues += mRibbonState.dUpperLimitZ.ToString("g6", CultureInfo.InvariantCulture) + sD;

                mRibbonState.bfCTitle = _Plot3DFormatRibbon.cbTitleS3DN.IsChecked.Value;
                sAllPlotRibbonValues += mRibbonState.bfCTitle.ToString() + sD;

                mRibbonState.bfCLegend = _Plot3DFormatRibbon.cbLegendS3DN.IsChecked.Value; ;
                sAllPlotRibbonValues += mRibbonState.bfCLegend.ToString() + sD;

                mRibbonState.bfCAutoupdate = _Plot3DFormatRibbon.cbAutoUpdateU3D.IsChecked.Value;
                sAllPlotRibbonValues += mRibbonState.bfCAutoupdate.ToString();
            }
            else
            {
                mRibbonState.bfSave = false;
                sAllPlotRibbonValues = mRibbonState.bfSave.ToString() + sD;
            }

            return sAllPlotRibbonValues;
        }

        /// <summary>
        /// Here we decode the string state of the ribbons and the assign it to struct
        /// Later it is easy to assign individual struct members to the ribbons
        /// </summary>
        /// <param name="sRState"></param>
        /// <returns></returns>
        public RibbonState RibbonStateStringToStruct(string sRState)
        {
            // Fields are filled by position, in the order SaveRibbonPlotInfo writes them. Extra
            // parts are ignored, missing parts keep their defaults, and a null string gives a
            // default RibbonState. Convert.ToBoolean accepts "True" or "False" in any case and
            // throws on other text; numbers are read with the invariant culture.
            RibbonState rstate = new RibbonState();
            if (sRState != null)
            {
                string[] spairs = sRState.Split(new char[] { sD });
                int i2;
                if ((i2 = spairs.Length) >= 1)
                {
                    for (int i = 0; i < spairs.Length; i++)
                    {
                        if ( i==0 )
                            rstate.bfSave = Convert.ToBoolean(spairs[i]);
                        if (i == 1)
                            rstate.bfCSetLimitX = Convert.ToBoolean(spairs[i]);
                        if (i == 2)
                            rstate.dLowLimitX = Convert.ToDouble(spairs[i], CultureInfo.InvariantCulture);
                        if (i == 3)
                            rstate.dUpperLimitX = Convert.ToDouble(spairs[i], CultureInfo.InvariantCulture);
                        if (i == 4)
                            rstate.bfCSetLimitY = Convert.ToBoolean(spairs[i]);
                        if (i == 5)
                            rstate.dLowLimitY = Convert.ToDouble(spairs[i], CultureInfo.InvariantCulture);
                        if (i == 6)
                            rstate.dUpperLimitY = Convert.ToDouble(spairs[i], CultureInfo.InvariantCulture);
                        if (i == 7)
                            rstate.bfCSetLimitZ = Convert.ToBoolean(spairs[i]);
                        if (i == 8)
                            rstate.dLowLimitZ = Convert.ToDouble(spairs[i], CultureInfo.InvariantCulture);
                        if (i == 9)
                            rstate.dUpperLimitZ = Convert.ToDouble(spairs[i],CultureInfo.InvariantCulture);
                        if (i == 10)
                            rstate.bfCTitle = Convert.ToBoolean(spairs[i]);
                        if (i == 11)
                            rstate.bfCLegend = Convert.ToBoolean(spairs[i]);
                        if (i == 12)
                            rstate.bfCAutoupdate = Convert.ToBoolean(spairs[i]);
                    }
                }
            }
            return rstate;
        }

        /// <summary>
        /// Writes a standalone XML declaration followed by the plot's XML. Any exception is
        /// swallowed, so callers can get empty or incomplete text, and nothing is written without a
        /// plot control.
        /// </summary>
        private void SavePlotInfo(XmlWriter writer)
        {
            if (_plot3D != null)
            {
                try
                {
                    writer.WriteStartDocument(true);
                    PlotSupport.WritePlotToXml(_plot3D.Plot, writer);
                    writer.WriteEndDocument();
                }
                catch (Exception)
                {
                }
            }
        }

        /// <summary>
        /// Only information messages are handled. A data-changed message passes its first data
        /// value, or 0 when it has none, to ProcessMessage as the code to act on. Any other
        /// information message ends the handling of the whole batch.
        /// </summary>
        private void cxsCase_Message(object sender, CxsMessageEventArgs e)
        {
            foreach (var msg in e.Messages)
            {
                int nArgs = 0;
                if (msg.MessageType == CxsMessageType.InformationMessage)
                {
                    switch (msg.Number)
                    {

                        case (int)NmdMessageCodes.NmdMessageCodes_mh_data_changed:
                            {
                                if (0 < msg.MessageDataCount)
                                {
                                    nArgs = System.Convert.ToInt32(msg.MessageData[0]);
                                }

                                ProcessMessage(nArgs, string.Empty);
                            }
                            break;
                        default:
                            // No messages to process.
                            return;
                    }
                }
            }
        }

        private void happLs_OnUpdateMessage(int msg_code, string msg_hint, object msg_object, int source_handle)
        {
            ProcessMessage(msg_code, msg_hint);
        }
        /// <summary>
        /// Redraw codes are marshalled with a synchronous Dispatcher.Invoke when called off the UI
        /// thread, since MainRedrawPlot touches WPF controls. The application message is the only
        /// one that clears bInReinit, after its redraw.
        /// </summary>
        private void ProcessMessage(int msg_code, string msg_hint)
        {
            if(bInReinit && msg_code != (int) BelneLia.LanroVex.Messaging.NmdMessageCodes.NmdMessageCodes_mh_appmsg)
            {
                return;
            }
            switch (msg_code)
            {
                case (int)BelneLia.LanroVex.Messaging.NmdMessageCodes.NmdMessageCodes_mh_appmsg:
                    if (!Dispatcher.CheckAccess())
                    {
                        int num = msg_code;
                        Dispatcher.Invoke((Action<int>)this.MainRedrawPlot, DispatcherPriority.Normal, new Object[] {num });
                    }
                    else
                    {
                        this.MainRedrawPlot(msg_code);
                    }
                    bInReinit = false;
                    break;
                case (int)BelneLia.LanroVex.Messaging.NmdMessageCodes.NmdMessageCodes_mh_require_refresh:
                case (int)BelneLia.LanroVex.Messaging.NmdMessageCodes.NmdMessageCodes_mh_data_changed:
                case (int)BelneLia.LanroVex.Messaging.NmdMessageCodes.NmdMessageCodes_mh_sim_cmplted:
                    if (!Dispatcher.CheckAccess())
                    {
                        int num = msg_code;
                        Dispatcher.Invoke((Action<int>)this.MainRedrawPlot, DispatcherPriority.Normal, new Object[] { num });
                    }
                    else
                    {
                        this.MainRedrawPlot(msg_code);
                    }
                    break;
                case (int)BelneLia.LanroVex.Messaging.NmdMessageCodes.NmdMessageCodes_mh_obj_deleted:
                    string sCaption = "AdhocPlot";
                    if (this._happNode != null)
                    {
                        dynamic captionText = _happNode.get_AttributeValue(65, null);
                        if (!(captionText == null))
                        {
                            sCaption = (string)(captionText);
                        }
                        dynamic parentCaptionText = _happNode.get_AttributeValue(6, null);
                        if (!(parentCaptionText == null))
                        {
                            sCaption = sCaption + " (" + (string)(parentCaptionText) + ")";
                        }
                    }
                    sCaption = sCaption + " - " + _plotID + " - " + ApwnResources.Plot;
                    break;

                case (int)BelneLia.LanroVex.Messaging.NmdMessageCodes.NmdMessageCodes_mh_var_ae_deleted:
                case (int)BelneLia.LanroVex.Messaging.NmdMessageCodes.NmdMessageCodes_mh_objman_ae_deleted:
                case (int)BelneLia.LanroVex.Messaging.NmdMessageCodes.NmdMessageCodes_mh_obj_deleted_by_deletion:
                    break;
                default:
                    break;
            }
        }

        #region INotifyPropertyChanged Members
        public event PropertyChangedEventHandler PropertyChanged;

        private void FirePropertyChangedEvent(string propName)
        {
            if (this.PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propName));
            }
        }
        #endregion

        #region Zooming Methods

        /// <summary>
        /// Steps the zoom up and sets the matching camera distance. Example: zoom 1.0 takes the 0.1
        /// step to 1.1, giving distance 1500 / 1.1 ≈ 1363.6. Zoom 9.9 takes the 0.25 step to 10.15,
        /// which is clamped to 10, giving distance 150. A zoom outside 0.1 to 10 falls back to the
        /// 0.1 step.
        /// </summary>
        protected override void ExecuteZoomInCommand()
        {
            IGraphLayout3D layout3D = _plot3D.Plot.SelectedFrame.GraphLayout as IGraphLayout3D;
            double idz = 0.10;
            double adz = Zoom;
            if ((adz >= dZoomMin) && (adz <= dZoomOrg))
            {
                idz = dZoomStepMin;
            }
            if ((adz > dZoomOrg) && (adz <= dZoomMax))
            {
                idz = dZoomStepMax;
            }
            double dz = adz + idz;
            if (dz < dZoomMin)
            {
                dz = dZoomMin;
            }
            if (dz > dZoomMax)
            {
                dz = dZoomMax;
            }
            Zoom = dz;
            layout3D.CameraDistance = GetDistanceFromZoom(dz);
            _plot3D.Refresh();
        }

        protected override bool CanExecuteZoomInCommand()
        {
            return true;
        }

        /// <summary>
        /// Mirrors zoom-in with subtraction. The step depends on the current zoom, so out and in
        /// are not inverses. Example: 1.1 is above dZoomOrg and steps down 0.25 to 0.85, while
        /// zoom-in from 0.85 goes to 0.95.
        /// </summary>
        protected override void ExecuteZoomOutCommand()
        {
            IGraphLayout3D d = _plot3D.Plot.SelectedFrame.GraphLayout as IGraphLayout3D;
            double idz = 0.10;
            double adz = Zoom;
            if ((adz >= dZoomMin) && (adz <= dZoomOrg))
            {
                idz = dZoomStepMin;
            }
            if ((adz > dZoomOrg) && (adz <= dZoomMax))
            {
                idz = dZoomStepMax;
            }
            double dz = adz - idz;
            if (dz < dZoomMin)
            {
                dz = dZoomMin;
            }
            if (dz > dZoomMax)
            {
                dz = dZoomMax;
            }
            Zoom = dz;
            d.CameraDistance =  GetDistanceFromZoom(dz);
            _plot3D.Refresh();
        }

        protected override bool CanExecuteZoomOutCommand()
        {
            return true;
        }

        private void ExecuteZoomToFullCommand()
        {
        }

        /// <summary>
        /// Percentages offered by the zoom dialog; 800% is zoom 8, inside the 0.1 to 10 range.
        /// </summary>
        public override IEnumerable<int> ListZoomDialogPercentages()
        {
            return new List<int>(new int[] { 800, 400, 200, 100, 50});
        }

        /// <summary>
        /// Every zoom change, whatever its source, recomputes the camera distance before the base
        /// handler runs.
        /// </summary>
        protected override void OnZoomChanged(double oldValue, double newValue)
        {
            IGraphLayout3D layout3D = _plot3D.Plot.SelectedFrame.GraphLayout as IGraphLayout3D;
            layout3D.CameraDistance = GetDistanceFromZoom(newValue);
            _plot3D.Refresh();
            base.OnZoomChanged(oldValue, newValue);
        }

        /// <summary>
        /// Takes the camera distance as it stands, clamps it to 150 to 15000, writes it back and
        /// sets Zoom from it. Example: distance 3000 gives zoom 0.5, and distance 100 is raised to
        /// 150 and gives zoom 10. The base handler is not called.
        /// </summary>
        protected override void OnMouseWheel(System.Windows.Input.MouseWheelEventArgs e)
        {
            IGraphLayout3D layout3D = _plot3D.Plot.SelectedFrame.GraphLayout as IGraphLayout3D;
            double dCurDistance = layout3D.CameraDistance;
            if (dCurDistance < dDistanceMin)
            {
                dCurDistance = dDistanceMin;
            }
            if (dCurDistance > dDistanceMax)
            {
                dCurDistance = dDistanceMax;
            }
            layout3D.CameraDistance = dCurDistance;
            _plot3D.Refresh();
            Zoom = GetZoomFromDistance(dCurDistance);
        }

        /// <summary>
        /// Inverse of GetDistanceFromZoom: 1500 / distance, clamped to 0.1 to 10. A zero distance
        /// gives infinity, which is clamped to 10.
        /// </summary>
        private double GetZoomFromDistance(double dDistanceIn)
        {
            double dZoomFromDistance = dDistanceMidl / dDistanceIn;
            if (dZoomFromDistance < dZoomMin)
            {
                dZoomFromDistance = dZoomMin;
            }
            if (dZoomFromDistance > dZoomMax)
            {
                dZoomFromDistance = dZoomMax;
            }
            return (dZoomFromDistance);
        }

        /// <summary>
        /// 1500 / zoom, clamped to 150 to 15000. Zoom 0.05 gives 30000, clamped to 15000, and a
        /// zero zoom gives infinity, also clamped to 15000.
        /// </summary>
        private double GetDistanceFromZoom(double dZoomIn)
        {
            double dDistanceFromZoom = dDistanceMidl / dZoomIn;
            if (dDistanceFromZoom < dDistanceMin)
            {
                dDistanceFromZoom = dDistanceMin;
            }
            if (dDistanceFromZoom > dDistanceMax)
            {
                dDistanceFromZoom = dDistanceMax;
            }
            return (dDistanceFromZoom);
        }

        #endregion


        /// <summary>
        /// Reads "a,b)" starting at pos, the star position in the mask, so the name must share the
        /// mask's prefix length. Mask "X(*,*)" with name "X(12,3)" gives 12 and 3. An index that
        /// fails to parse stays at -99999. Returns false when no ')' follows the first character
        /// after pos, or when an index fails to parse or parses as -99999.
        /// </summary>
        private bool FindPairIdexes(string sName, int pos, ref int iIndx1, ref int iIndx2)
        {
            bool retval = false;
            int firsterr = -99999;
            iIndx1 = firsterr; 
            iIndx2 = firsterr; 
            int iRpos = 0;
            string sleft2 = "";

            // sName must be at least pos characters long, or Substring throws.
            sleft2 = sName.Substring(pos);

            iRpos = sleft2.IndexOf(')');

            if (iRpos > 0)
            {
                // Convert.ToInt32 accepts surrounding spaces, so "12, 3" parses as 12 and 3. A
                // name with a single index leaves the second at -99999.
                string[] vals = sleft2.Substring(0, iRpos).Split(',');
                int len = vals.Length;
                if (len > 0)
                {
                    try
                    {
                        iIndx1 = Convert.ToInt32(vals[0]);
                    }
                    catch { }

                    if (len > 1)
                    {
                        try
                        {
                            iIndx2 = Convert.ToInt32(vals[1]);
                        }
                        catch { }
                    }
                }

                if (iIndx1 != firsterr && iIndx2 != firsterr)
                {
                    retval = true;
                }
            }
            return (retval);
        }
        #endregion
    }
}
