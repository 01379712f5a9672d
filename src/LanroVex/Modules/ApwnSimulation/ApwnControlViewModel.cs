/*
 * Acts as the view model for the simulation control panel. It keeps every engine message in an
 * in-memory byte stream, shows a trimmed copy of that stream in a rich text view, highlights the
 * sequence node being calculated, and saves or restores both the sequence tree and the messages as
 * one XML string. Engine messages arrive through `cxsCase_Message`, often on a worker thread.
 * Display work is posted to the UI thread through the captured sync context or dispatcher. While a
 * run is in progress, a 200 ms timer does the redraw, so the worker thread only sets a flag. Start
 * and stop events are reference counted to decide when a run has really ended. Commands typed
 * during a run are queued and sent one per stop. `Initialize` must run before `Messages`, `Save`
 * or `Clear`, because they use the stream without a null check.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Drawing.Text;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Threading;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Xml;
using BelneLia.AspenCxs;
using BelneLia.LanroVex.Infrastructure;
using BelneLia.LanroVex.Infrastructure.Events;
using BelneLia.LanroVex.UnmanagedWrapper;
using BelneLia.LanroVex.MMControls.CompositeEvents;
using Microsoft.Practices.Composite.Events;
using Microsoft.Practices.Composite.Presentation.Commands;
using Microsoft.Practices.Unity;
using BelneLia.LanroVex.MMControls;
using BelneLia.LanroVex.WpfSimdll;
using BelneLia.LanroVex.Localization;
using BelneLia.LanroVex.Modules.ApwnApplication;
using BelneLia.LanroVex.Modules.ApwnSimulation;
using BelneLia.LanroVex.Modules.ActivationDashboard;

namespace LanroVex.Modules.ApwnSimulation
{
    /// <summary>
    /// Derives from the sequence node type, so `Sequence`, `_sequence`, `Find` and the stop point
    /// methods used below come from that base and act on this object's own tree.
    /// </summary>
    public class ApwnControlViewModel : ApwnControlSequenceNode, IApwnSimulationViewModel
    {
        // Sync context for dealing with non UI thread messages
        private readonly SynchronizationContext _SyncContext;
        /// <summary>
        /// Created lazily by the `ShowFindNodeForm` getter, so the same command instance is
        /// returned on every read; `cxsCase_Message` relies on this when it raises
        /// CanExecuteChanged on it.
        /// </summary>
        private ICommand _showFindNodeForm;

        public ControlPanelView View { get; set; }
        public ICommand ShowFindNodeForm
        {
            get
            {
                if (_showFindNodeForm == null)
                    _showFindNodeForm = new DelegateCommand<object>(showFindNodeForm_CommandExecute, CanShowFindNodeForm);
                return _showFindNodeForm;
            }
        }

        /// <summary>
        /// Opens a modal find dialog listing every non-empty node name in the tree, owned by the
        /// window that hosts `View`. After the dialog closes, it selects the node whose text
        /// matches the chosen name.
        /// </summary>
        private void showFindNodeForm_CommandExecute(object parameter)
        {
            var findDlg = new ControlPaneFindNodeDlg(GetNodeCollection(Sequence));
            findDlg.Owner = Window.GetWindow(View);
            findDlg.ShowDialog();
            Find(findDlg.SelectedName).IsSelected = true;
        }

        /// <summary>
        /// Enabled only when the tree has at least one top-level node; an empty or null sequence
        /// disables the find command.
        /// </summary>
        private bool CanShowFindNodeForm(object parameter)
        {
            if (Sequence == null || Sequence.Count < 1)
                return false;
            return true;
        }

        /// <summary>
        /// Walks the tree depth first in pre-order and yields node texts, skipping empty ones. For
        /// a root "" with children "A" (child "A1") and "B", it yields A, A1, B. The root's empty
        /// text is skipped, but its children are still visited.
        /// </summary>
        private IEnumerable<string> GetNodeCollection(IEnumerable<ApwnControlSequenceNode> nodes)
        {
            foreach (ApwnControlSequenceNode child in nodes)
            {
                if (!string.IsNullOrEmpty(child.Text))
                    yield return child.Text;
                if (child.Sequence.Count > 0)
                {
                    foreach (string name in GetNodeCollection(child.Sequence))
                        yield return name;
                }
            }
        }

        /// <summary>
        /// Backing field for `simIsRunning`; the tick handler, `OnMessage` and `OnAnimateSequence`
        /// all branch on it.
        /// </summary>
        private bool _simIsRunning;
        /// <summary>
        /// Counts start events minus stop events; a run is treated as finished only when this falls
        /// back to zero. It is reset to zero when a document closes.
        /// </summary>
        private int _startReference = 0;
        /// <summary>
        /// Set when a message arrives while a view is attached, so that `Load` of the same view
        /// knows to scroll to the end; cleared by `Unload`.
        /// </summary>
        private bool isNeedUpdateScrollPosition = false;
        private ControlPanelView ctrlPanelView;
        /// <summary>
        /// True between the start and stop calculation bar messages; message 1373 refreshes the
        /// convergence panel only while this is set.
        /// </summary>
        private bool _isInCalculating = false;
        /// <summary>
        /// Chooses the message font once for all instances: Consolas if that family is installed,
        /// otherwise Lucida Console.
        /// </summary>
        static ApwnControlViewModel()
        {
            InstalledFontCollection fonts = new InstalledFontCollection();
            SelectedFont = fonts.Families.FirstOrDefault(family => family.Name == "Consolas") != null ? "Consolas" : "Lucida Console";
        }

        /// <summary>
        /// No-op delegate passed to `Dispatcher.Invoke` at Render priority, so the calling thread
        /// waits for pending render work (up to a timeout) without running anything itself.
        /// </summary>
        private static readonly Action EmptyDelegate = () => { };
        /// <summary>
        /// Guards `OnAnimateSequence()` so that at most one queued Running(true) call is pending on
        /// the dispatcher at a time.
        /// </summary>
        private bool _isAnimatingSequence = false;
        private ApwnKernelDebugger _debugger;
        /// <summary>
        /// Index into `aryHistory` for Up/Down navigation; a value equal to the history count means
        /// the box is past the newest entry.
        /// </summary>
        int m_nArrayNext;
        readonly List<string> aryHistory = new List<string>();
        /// <summary>
        /// Commands typed while a run is in progress, other than stop and pause. `OnSimStopped`
        /// sends one per stop event. All access is under `eoQueueKey`.
        /// </summary>
        private readonly Queue<string> eoCommands = new Queue<string>();
        private readonly object eoQueueKey = new object();
        /// <summary>
        /// Guards `_newMessage`, which worker threads set and the timer tick reads and clears.
        /// </summary>
        private readonly object _messageLock = new object();
        /// <summary>
        /// Set by `OnStopPending` during a run. While it is set, messages from other threads are
        /// not shown and the tick handler skips node animation. `OnSimStopped` clears it once the
        /// count reaches zero.
        /// </summary>
        private bool stopPressed;
        /// <summary>
        /// Id of the node most recently reported during a run. The tick handler animates it, and
        /// `OnSimStopped` animates it once more after the run ends, then clears it.
        /// </summary>
        private string lastNodeId;
        /// <summary>
        /// Must be constructed on the UI thread: the dispatcher and
        /// `SynchronizationContext.Current` captured here are the targets for all later posted
        /// work.
        /// </summary>
        public ApwnControlViewModel(IUnityContainer container, IApwnApplication application)
        {
            UnityContainer = container;
            Application = application;
             _dispatcher = Dispatcher.CurrentDispatcher;
            // Capture the current sync context - this is necessary as the OnMessage function 
            // for the cxscase component when in calculation mode is not called on the UI thread!!!
            _SyncContext = SynchronizationContext.Current;
            // Render priority timer at 200 ms that, during a run, redraws the highlighted node and
            // reloads messages when new ones have arrived; it is started on run start and stopped
            // when the start count returns to zero.
            _controlPanelUpdater = new DispatcherTimer(DispatcherPriority.Render);
            _controlPanelUpdater.Interval = TimeSpan.FromMilliseconds(200);
            _controlPanelUpdater.Tick += new EventHandler(_controlPanelUpdater_Tick);
            SimulationCommands = container.Resolve<IApwnSimulationCommands>() as ApwnSimulationCommands;
            if (container != null)
            {
                var eventAggregator = container.Resolve<IEventAggregator>();
                eventAggregator.GetEvent<DocumentClosedEvent>().Subscribe(OnDocumentClosedEvent);
            }
            var eventAggregatetmp = container.Resolve<IEventAggregator>();
            eventAggregatetmp.GetEvent<UpdateDisplayEvent>().Subscribe(OnUpdateDisplayEvent);
        }

        /// <summary>
        /// Both start and stop of the timer from outside are ignored unless a run is in progress,
        /// so callers need not check the run state themselves.
        /// </summary>
        internal void StartControlPanelUpdater()
        {
            // we could be called for whatever reason even if we aren't even running
            if (_controlPanelUpdater != null && simIsRunning)
            {
                _controlPanelUpdater.Start();
            }
        }

        internal void StopControlPanelUpdater()
        {
            // we could be called for whatever reason even if we aren't running
            if (_controlPanelUpdater != null && simIsRunning)
            {
                _controlPanelUpdater.Stop();
            }
        }

        /// <summary>
        /// The timer already fires on the dispatcher thread, yet the work is still queued through
        /// BeginInvoke at Render priority. Nothing happens until a view is attached.
        /// </summary>
        private void _controlPanelUpdater_Tick(object sender, EventArgs e)
        {
            // While a simulation runs, the animated node and the pending messages
            // are refreshed on the UI thread every time the timer fires.
            if (ctrlPanelView != null)
            {
                _dispatcher.BeginInvoke(DispatcherPriority.Render, (Action)(() =>
                {
                    // Animates `lastNodeId` on every tick, even when no new messages arrived, so
                    // the highlight follows the engine while output is quiet.
                    if (!stopPressed)
                    {
                        DoAnimateSequence(lastNodeId);
                    }
                    // The flag is read and reset in one locked step, so a message flagged by a
                    // worker thread after this point is picked up on the next tick, not lost.
                    bool newMsg = false;
                    lock (_messageLock)
                    {
                        newMsg = _newMessage;
                        _newMessage = false;
                    }
                    if (!newMsg)
                        return;

                    LoadViewMessageFrom_msOut();
                    RollVerticalScroll();

                }
                ));
            }
        }

        /// <summary>
        /// Raises PropertyChanged only when the value actually changes, so repeated starts during
        /// one run notify bindings once.
        /// </summary>
        public bool simIsRunning
        {
            get { return _simIsRunning; }
            set
            {
                if (value != _simIsRunning)
                {
                    _simIsRunning = value;
                    OnPropertyChanged("simIsRunning");
                }
            }
        }

        public static string SelectedFont { get; private set; }

        /// <summary>
        /// A closed document resets the start/stop count, so a stop event that never arrived cannot
        /// keep a later run counted as still going.
        /// </summary>
        private void OnDocumentClosedEvent(DocumentClosedEventArgs args)
        {
            _startReference = 0;
        }

        /// <summary>
        /// Forwards the display update to the attached view; the event is ignored while no view is
        /// loaded.
        /// </summary>
        private void OnUpdateDisplayEvent(UpdateDisplayEventArgs args)
        {
            if (ctrlPanelView != null)
            {
                ctrlPanelView.UpdateDisplay();
            }
        }

        #region IApwnSimulationViewModel Members

        public IUnityContainer UnityContainer { get; protected set; }

        public IApwnApplication Application { get; private set; }

        public IApwnDocument Document { get; private set; }

        /// <summary>
        /// Binds the panel to a document and restores saved state from `strLoad`. A null document
        /// releases the current one instead. The tree and current node are cleared first in both
        /// cases.
        /// </summary>
        public void Initialize(string strLoad, IApwnDocument document)
        {
            if (_sequence != null)
                _sequence.Clear();
            _currentSeqNode = null;
            // With no document, `Release` unsubscribes and disposes the stream, so later calls
            // that read `_msOut` need another `Initialize` first.
            if (document == null)
            {
                Release();
                return;
            }

            Document = document;
            //Add event handler to track the number of simulation running and stop
            (document as ApwnDocument).SimStarted += new ApwnDocument.OnSimStarted(ApwnControlViewModel_SimStarted);
            (document as ApwnDocument).SimStoped += new ApwnDocument.OnSimStoped(ApwnControlViewModel_SimStoped);

            // The stream, its writer and the engine message subscription are created together,
            // only when no stream exists yet, so repeated Initialize calls without Release reuse
            // the same buffer.
            if (_msOut == null)
            {
                document.Case.Message += new EventHandler<CxsMessageEventArgs>(cxsCase_Message);
                _msOut = new MemoryStream();
                _sw = new StreamWriter(_msOut);
            }

            // Defaults to the whole input. It is replaced by the Messages element's content when
            // found, or set to null if the XML cannot be parsed.
            string messages = strLoad;
            if (!String.IsNullOrEmpty(strLoad))
            {
                using (XmlReader reader = XmlReader.Create(new StringReader(strLoad)))
                {
                    try
                    {
                        reader.Read();
                        // Expected layout is ControlPanel containing Tree then Messages; the Tree
                        // content is the Sequence XML that `Save` writes.
                        reader.ReadStartElement("ControlPanel");
                        if (!reader.IsEmptyElement)
                        {
                            if (reader.Name == "Tree")
                            {
                                // ReadInnerXml moves the reader past Tree, which is why the
                                // following Name check can see the Messages element.
                                string sequenceXml = reader.ReadInnerXml();
                                if (!String.IsNullOrEmpty(sequenceXml))
                                    OnSetSequence(sequenceXml);
                            }
                            if (reader.Name == "Messages")
                            {
                                messages = reader.ReadInnerXml();
                                // ReadInnerXml returns the text still escaped, so the angle
                                // bracket entities written by `Save` are turned back into
                                // characters here.
                                messages = messages.Replace("&gt;", ">");
                                messages = messages.Replace("&lt;", "<");
                            }
                        }
                    }
                    catch (XmlException)
                    {
                        messages = null;
                    }
                }
            }
            // Restored messages go in front of whatever the stream already holds, separated by a
            // blank line. Stored "X" plus loaded "Y" becomes "Y", CRLF, CRLF, "X".
            if (!string.IsNullOrEmpty(messages))
            {
                _msOut.Seek(0, SeekOrigin.Begin);
                string sOld = new StreamReader(_msOut).ReadToEnd();

                // The old content is read out first and then the stream is truncated, because a
                // MemoryStream cannot insert bytes at the front.
                _msOut.SetLength(0);
                _msOut.Seek(0, SeekOrigin.Begin);

                _sw.Write(messages);
                _sw.Write("\r\n\r\n");
                _sw.Write(sOld);
                _sw.Flush();
            }
        }

        /// <summary>
        /// Undoes `Initialize`. It detaches the run event handlers and the engine message handler,
        /// then disposes the writer and stream. The fields are nulled so the next `Initialize`
        /// creates and subscribes them again.
        /// </summary>
        public void Release()
        {
            if (Document != null)
            {
                try
                {
                    // Remove event handler to track the number of 
                    // simulation running and stop
                    (Document as ApwnDocument).SimStarted -= new ApwnDocument.OnSimStarted(ApwnControlViewModel_SimStarted);
                    (Document as ApwnDocument).SimStoped -= new ApwnDocument.OnSimStoped(ApwnControlViewModel_SimStoped);
                }
                catch (Exception ex)
                {
                    ExceptionHelper.Log(ex, UnityContainer, SystemEnvironment.ApplicationName, "ControlPanleView.Release", false);
                }

                if (_msOut != null)
                {
                    if (Document.Case != null)
                    {
                        Document.Case.Message -= new EventHandler<CxsMessageEventArgs>(cxsCase_Message);
                    }

                    if (_sw != null)
                    {
                        // Disposing a StreamWriter also closes the stream beneath it; the explicit
                        // stream Dispose afterwards has no further effect on that same stream.
                        _sw.Dispose();
                    }
                    _sw = null;
                    if (_msOut != null)
                    {
                        _msOut.Dispose();
                    }
                    _msOut = null;
                }

                Document = null;
            }
        }

        /// <summary>
        /// Stop events may come from any thread, so the reference count and UI changes are
        /// marshalled to the dispatcher at Input priority.
        /// </summary>
        private void ApwnControlViewModel_SimStoped()
        {
            // Queue up the funciton to be executed in the UI thread
            _dispatcher.BeginInvoke(DispatcherPriority.Input, (Action)OnSimStopped);
        }

        /// <summary>
        /// Handles one stop event on the UI thread. Most of the work runs only when the start count
        /// reaches zero, so nested starts need a matching number of stops. Each call also sends at
        /// most one queued command.
        /// </summary>
        public void OnSimStopped()
        {
            // Clamped at zero so a stop without a matching start, or after a document close reset,
            // cannot make the count negative.
            _startReference--;
            if (_startReference < 0)
                _startReference = 0;

            if (_startReference == 0)
            {
                if (simIsRunning)
                {
                    // The flag is cleared before reloading, so `LoadViewMessageFrom_msOut` uses
                    // the 200000 byte limit instead of the 5000 byte running limit. The full text
                    // is then shown and the scroll bar restored.
                    simIsRunning = false;
                    _controlPanelUpdater.Stop();
                    lock (_messageLock)
                    {
                        _newMessage = false;
                    }
                    lock (_msOut)
                    {
                        _msOut.Seek(0, SeekOrigin.Begin);
                        if (ctrlPanelView != null)
                        {
                            LoadViewMessageFrom_msOut();
                            ctrlPanelView.messageView.VerticalScrollBarVisibility = ScrollBarVisibility.Auto;
                            RollVerticalScroll();
                        }
                        _msOut.Seek(0, SeekOrigin.End);
                    }
                }
                // Reset even when no run was flagged, so a stop request left over from a start
                // code that did not set run mode does not suppress the next run's messages.
                stopPressed = false;
                // `simIsRunning` is already false here, so this call posts the highlight at once
                // for the last node reported during the run.
                if (lastNodeId != null)
                {
                    OnAnimateSequence(lastNodeId);
                    lastNodeId = null;
                }
            }

            // Now check if there are any pending commands in the queue; and if there are then execute the next one

            string cmd = null;
            // Only one queued command leaves per stop event. If it starts another run, the next
            // command waits for that run's stop.
            lock (eoQueueKey)
            {
                if (eoCommands.Count > 0)
                    cmd = eoCommands.Dequeue();
            }
            if (!string.IsNullOrEmpty(cmd))
            {
                try
                {
                    // Queued commands go through the same threaded PARSE call used for typed
                    // commands; any exception from it is swallowed.
                    EOScript.EOCommandThreaded("PARSE " + cmd);
                }
                catch (Exception)
                {
                }
            }
        }

        /// <summary>
        /// Every start code increments the count, but only the listed codes switch the panel into
        /// run mode, hide the scroll bar and start the timer.
        /// </summary>
        private void ApwnControlViewModel_SimStarted(int rcode)
        {
            _startReference++;
            // For the listed codes, the previous run's stop request and last node are discarded
            // before the timer begins animating.
            switch (rcode)
            {
                case 1:
                case 31:
                case 33:
                case 34:
                case 39:
                case 4097:
                case 4099:
                    simIsRunning = true;
                    stopPressed = false;
                    lastNodeId = null;
                    if (ctrlPanelView != null)
                    {
                        ctrlPanelView.messageView.VerticalScrollBarVisibility = ScrollBarVisibility.Hidden;
                        ctrlPanelView.messageView.ScrollToEnd();
                        RollVerticalScroll();
                    }
                    _controlPanelUpdater.Start();
                    break;
                // Other codes only scroll to the end, and only when no run is already in progress
                // and a view is attached.
                default:
                    if (!simIsRunning && ctrlPanelView != null)
                    {
                        ctrlPanelView.messageView.ScrollToEnd();
                        RollVerticalScroll();
                    }
                    break;
            }

            // Make any changes to the energy analysis based on the case files/run settings.
            if (Document != null)
            {
                // The energy analysis auto-run flag is only refreshed for return code 1, in
                // simulation mode, and when IsCalvoVan is false.
                if (rcode == 1 && !SystemEnvironment.IsCalvoVan)
                {
                    if (Document.ActiveMode == ProblemModes.Sim)
                    {
                        var energyAgent = UnityContainer.Resolve<BelneLia.ActivationDashboard.Infrastructure.Contracts.IEnergyAnalysisAgent>() as EnergyAnalysisAgent;
                        if (energyAgent != null)
                        {
                            bool flag = energyAgent.IsAutoRun();
                            (Document as ApwnDocument).IsEnergyAnalysisAutoRun = flag;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Has an effect only during a run; outside a run the stop request is not recorded.
        /// </summary>
        public void OnStopPending()
        {
            if (simIsRunning) stopPressed = true;
        }

        /// <summary>
        /// Returns the whole stream decoded by a StreamReader, then leaves the position at the end
        /// so later writes append.
        /// </summary>
        public string Messages()
        {
            _msOut.Seek(0, SeekOrigin.Begin);
            string ret = new StreamReader(_msOut).ReadToEnd();
            _msOut.Seek(0, SeekOrigin.End);
            return ret;
        }

        /// <summary>
        /// Builds the XML that `Initialize` reads back: ControlPanel holding Tree/Sequence/Children
        /// with each top-level node's own Save output, then Messages with the full message text.
        /// </summary>
        public string Save()
        {
            _msOut.Seek(0, SeekOrigin.Begin);
            string messages = "";
            var sr = new StreamReader(_msOut);
            try
            {
                messages = sr.ReadToEnd();
                _msOut.Seek(0, SeekOrigin.End);
            }
            catch (Exception)
            {
                sr.DiscardBufferedData();
                _msOut.Seek(0, SeekOrigin.Begin); // try again to read the messages
                // If reading the whole text fails, a shorter version is built instead: a small
                // head block plus the last tenth of the stream, capped at 1000000 bytes. For a
                // 5000000 byte stream, msgLen is 500000, the head is 5001 chars, and the tail
                // starts 500000 bytes before the end.
                int msgLen = (int)_msOut.Length / 10;
                if (_msOut.Length > 10000000)
                    msgLen = 1000000; // show messages up to 1 MB out of 10
                var ch = new char[msgLen / 100 + 1];
                sr.ReadBlock(ch, 0, ch.Length);
                messages = new string(ch);
                _msOut.Seek(-msgLen, SeekOrigin.End);
                messages += sr.ReadToEnd();
                _msOut.Seek(0, SeekOrigin.End);
            }
            // Any exception while writing is swallowed, so the returned string holds whatever
            // elements were written before it.
            using (StringWriter str = new StringWriter())
            {
                using (XmlWriter writer = XmlWriter.Create(str))
                {
                    try
                    {
                        writer.WriteStartElement("ControlPanel");
                        // Save sequence
                        writer.WriteStartElement("Tree");
                        writer.WriteStartElement("Sequence");
                        // The Children element is written only when there are top-level nodes; an
                        // empty tree saves as an empty Sequence element, which `OnSetSequence`
                        // wraps in a new root.
                        if (_sequence != null && _sequence.Count > 0)
                        {
                            writer.WriteStartElement("Children");
                            var seqNodeEnum = _sequence.GetEnumerator();
                            while (seqNodeEnum.MoveNext())
                            {
                                ApwnControlSequenceNode node = seqNodeEnum.Current;
                                node.Save(writer);
                            }
                            writer.WriteEndElement();
                        }
                        writer.WriteEndElement();
                        writer.WriteEndElement();

                        // Save messages
                        writer.WriteStartElement("Messages");
                        // WriteValue escapes angle brackets as entities, which `Initialize` turns
                        // back with its two Replace calls.
                        writer.WriteValue(messages);
                        writer.WriteEndElement();
                        writer.WriteEndElement();
                    }
                    catch (Exception)
                    {
                    }
                    writer.Flush();
                }
                return str.ToString();
            }
        }

        /// <summary>
        /// Only clears the pending scroll flag; the view reference and stream stay as they are.
        /// </summary>
        public void Unload(object view)
        {
            isNeedUpdateScrollPosition = false;
        }

        /// <summary>
        /// Called when a view is shown. It sets the simulation mode flag from the view's active
        /// document. When the view is already attached, it only scrolls if messages came in
        /// meanwhile. A newly attached view gets the font, the stored text and the current node
        /// highlight.
        /// </summary>
        public void Load(object view)
        {
            var dlgView = view as ControlPanelView;
            if (dlgView != null && dlgView.ActiveApwnDocument.ActiveMode == ProblemModes.Sim)
            {
                IsSimulationMode = true;
            }
            else
            {
                IsSimulationMode = false;
            }
           
            // Equals with a null `dlgView` and a null current view counts as the same, so loading
            // null twice does nothing beyond the optional scroll.
            if (!Equals(ctrlPanelView, dlgView))
                ctrlPanelView = dlgView;
            else
            {
                if (isNeedUpdateScrollPosition)
                    RollVerticalScroll();
                return;
            }

            if (dlgView != null)
            {
                dlgView.messageView.FontFamily = new FontFamily(SelectedFont);
                // Load the stored messages only when no simulation is running;
                // while running, the control panel updater refreshes them.
                if (!simIsRunning)
                    LoadViewMessageFrom_msOut();
                else
                    dlgView.messageView.VerticalScrollBarVisibility = ScrollBarVisibility.Hidden;
                RollVerticalScroll();
                // Re-applies the highlight of the node that was current before the view changed; a
                // null text clears any highlight.
                OnAnimateSequence(_currentSeqNode == null ? null : _currentSeqNode.Text);
            }
        }

        /// <summary>
        /// Scrolls the message viewer to the bottom. It passes the document's symbol count from
        /// start to end as a large vertical offset, and the scroll viewer limits it to its range.
        /// </summary>
        private void RollVerticalScroll()
        {
            if (ctrlPanelView == null)
            {
                return;
            }
            double maxPosition = ctrlPanelView.messageView.Document.ContentStart.GetOffsetToPosition(ctrlPanelView.messageView.Document.ContentEnd);
            ctrlPanelView.messageViewScrollViewer.ScrollToVerticalOffset(maxPosition);
        }

        /// <summary>
        /// Truncates the stored messages and empties the attached view; messages saved or reloaded
        /// afterwards start from nothing.
        /// </summary>
        public void Clear()
        {
            _msOut.SetLength(0);
            _msOut.Seek(0, SeekOrigin.Begin);

            if (ctrlPanelView != null)
            {
                TextRange range = new TextRange(ctrlPanelView.messageView.Document.ContentStart, ctrlPanelView.messageView.Document.ContentEnd);
                range.Text = "";
                ctrlPanelView.messageView.ScrollToEnd();
            }
        }

        /// <summary>
        /// Lets other modules write a line through the same path as engine content messages,
        /// including thread routing and run-time buffering.
        /// </summary>
        public void WriteLine(string text)
        {
            OnMessage(text);
        }

        /// <summary>
        /// Runs on whichever thread raises the engine event. Content text is buffered directly.
        /// Every view or tree change is posted to the UI sync context with the message as state.
        /// </summary>
        private void cxsCase_Message(object sender, CxsMessageEventArgs e)
        {
            foreach (CxsMessage msg in e.Messages)
            {
                switch (msg.MessageType)
                {
                    // Content is dropped entirely, not even stored, while a kernel debugger window
                    // is open.
                    case CxsMessageType.Content:
                        if (_debugger == null)
                        {
                            OnMessage(msg.Text);
                        }
                        break;
                    // The convergence panel is reset for a new calculation unless the active
                    // document has SaveFlag set.
                    case CxsMessageType.StartDisplayCalculationBar:
                        _isInCalculating = true;
                        _SyncContext.Post((state) =>
                        {
                            if (ctrlPanelView != null)
                            {
                                ApwnDocument doc = Application.ActiveDocument as ApwnDocument;
                                if (doc != null && !doc.SaveFlag)
                                {
                                    ctrlPanelView.ResetConvergencePanel();
                                }
                            }
                        }, msg);
                        break;
                    // All three end variants clear the calculating flag and zoom the convergence
                    // panel to full; the find command is told to requery its CanExecute state.
                    case CxsMessageType.StopDisplayCalculationBar:
                    case CxsMessageType.StopDisplayCalculationBarException:
                    case CxsMessageType.KillDisplayCalculationBar:
                        _isInCalculating = false;
                        (ShowFindNodeForm as DelegateCommand<object>).RaiseCanExecuteChanged();
                        _SyncContext.Post((state) =>
                        {
                            if (ctrlPanelView != null)
                            {
                                ctrlPanelView.ZoomFullConvergencePanel();
                            }
                        }, msg);
                        break;
                    // System messages are dispatched by number; numbers not listed below are
                    // ignored.
                    case CxsMessageType.SystemMessage:
                        switch (msg.Number)
                        {
                            // Uses the first data item as a mode. Mode 118 truncates the stored
                            // messages at once on this thread. Mode 109 posts a view reload and
                            // tree reset. Other modes, or a message with no data, change nothing.
                            case 1005:
                                {
                                    if (msg.MessageDataCount <= 0)
                                        break;
                                    // Convert.ToInt32 accepts the boxed value whether it arrives
                                    // as a number or a numeric string.
                                    int mode = Convert.ToInt32(msg.MessageData[0]);
                                    // Only clear all when reseting simulation, NOT setting convergence, 
                                    // reinitialization, or some other resets
                                    if (mode == 118)
                                        lock (_msOut) _msOut.SetLength(0);
                                    else if (mode == 109)
                                    {
                                        _SyncContext.Post((obj) =>
                                        {
                                            if (ctrlPanelView != null)
                                            {
                                                // Reloads after clearing, so the view shows whatever
                                                // the stream holds at the time the posted callback
                                                // runs.
                                                ctrlPanelView.messageView.Document.Blocks.Clear();
                                                LoadViewMessageFrom_msOut();
                                            }
                                            // Clear and reload control seq as well when reseting sim
                                            if (Sequence != null && Sequence.Count > 0)
                                            {
                                                // An existing tree keeps its first root but loses
                                                // that root's children; with no tree, a fresh root
                                                // is made so later sequence updates have somewhere
                                                // to go.
                                                if (Sequence[0].Sequence != null)
                                                    Sequence[0].Sequence.Clear();
                                            }
                                            else
                                            {
                                                ObservableCollection<ApwnControlSequenceNode> t = new ObservableCollection<ApwnControlSequenceNode>();
                                                t.Add(ApwnControlSequenceNode.NewRoot(Sequence));
                                                Sequence = t;
                                            }
                                            if (ctrlPanelView != null)
                                                ctrlPanelView.ResetConvergencePanel();
                                        }, null);
                                    }
                                }
                                break;
                            // The first data item is the Sequence XML; it replaces the tree on the
                            // UI thread.
                            case 1006:
                                {
                                    _SyncContext.Post((state) =>
                                    {
                                        CxsMessage m = (CxsMessage)state;
                                        OnSetSequence((string)m.MessageData[0]);
                                    }, msg);
                                }
                                break;
                            // Adds a stop point: the second data item is a string and the first an
                            // int, matching the parameter order of `AddStopPoint`. Message 1010
                            // removes one with the same layout.
                            case 1009:
                                {
                                    _SyncContext.Post((state) =>
                                       {
                                           CxsMessage m = (CxsMessage)state;
                                           AddStopPoint((string)m.MessageData[1], (int)m.MessageData[0]);
                                       }, msg);
                                }
                                break;
                            case 1010:
                                {
                                    _SyncContext.Post((state) =>
                                      {
                                          CxsMessage m = (CxsMessage)state;
                                          DelStopPoint((string)m.MessageData[1], (int)m.MessageData[0]);
                                      }, msg);
                                }
                                break;
                            // Removes all stop points; no message data is read.
                            case 1011:
                                {
                                    _SyncContext.Post((state) =>
                                    {
                                        RemoveAllStoppoints();
                                    }, msg);
                                }
                                break;
                            // Prefers the second data item as the node id and falls back to the
                            // first. Unlike the other system messages, it is called directly on
                            // the event thread, and `OnAnimateSequence` does the marshalling.
                            case 1000:
                                OnAnimateSequence(msg.MessageDataCount > 1 ? msg.MessageData[1] as string :
                                               msg.MessageDataCount > 0 ? msg.MessageData[0] as string : null);
                                break;
                            // Acts only when a second data item equals "Kernel Debugger". The
                            // message text is then posted as the block name: non-empty text opens
                            // the debugger, empty text closes it.
                            case 1016:
                                {
                                    if (msg.MessageData.Count <= 1 || (msg.MessageData.Count > 1 ? (string)msg.MessageData[1] : null) != "Kernel Debugger")
                                    {
                                        break;
                                    }
                                    _SyncContext.Post(OnShowKernelDebugger, msg.Text);
                                }
                                break;
                            // Refreshes the convergence panel only while between start and stop
                            // calculation bar messages, so late messages after a stop are ignored.
                            case 1373:
                                _SyncContext.Post((state) =>
                                {
                                    if (_isInCalculating && ctrlPanelView != null)
                                        ctrlPanelView.RefreshConvergencePanel();
                                }, msg);
                                break;
                            default:
                                break;
                        }
                        break;
                    default:
                        break;
                }
            }
        }

        /// <summary>
        /// Set by worker threads during a run and consumed by the timer tick; guarded by
        /// `_messageLock`.
        /// </summary>
        private bool _newMessage = false;
        private readonly DispatcherTimer _controlPanelUpdater;

        /// <summary>
        /// Appends text to the stream, then picks how it reaches the screen. On the UI thread it is
        /// drawn at once. From another thread during a run, only a flag is set for the timer. From
        /// another thread outside a run, drawing is queued to the dispatcher. Stored text is kept
        /// even while a stop is pending.
        /// </summary>
        private void OnMessage(string text)
        {
            // Always write to the Memory Stream, but only update the screen later on if the simulation is not running
            // and it is safe to do so.
            lock (_msOut) // Need to explicitly lock terminal buffer as multiple threads can call in here simultaneously
            {
                // Messages are joined with a single carriage return and no separator before the
                // first one, so "A" then "B" is stored as "A", CR, "B";
                // `LoadViewMessageFrom_msOut` relies on this separator when trimming.
                if (_msOut.Length > 0)
                    _sw.Write('\r');
                _sw.Write(text);
                _sw.Flush();
            }

            // With no view attached, only the stream is updated; `Load` later shows the stored
            // text.
            if (ctrlPanelView != null)
            {
                var cdispatch = Dispatcher.CurrentDispatcher;
                if (cdispatch != _dispatcher)
                {
                    // If we are getting messages while the Stop button is pressed, ignore them as
                    // we are going to clear the display as soon as the simulation shuts down
                    if (stopPressed)
                        return;
                    // While the simulation runs, only flag that there are new messages;
                    // the control panel updater displays them.
                    if (simIsRunning)
                    {
                        lock (_messageLock)
                        {
                            _newMessage = true;
                        }
                    }
                    else
                        _dispatcher.BeginInvoke(DispatcherPriority.Input, (Action<string>)DoOnMessage, text);
                }
                else
                {
                    DoOnMessage(text);
                }
                // Not reached when a pending stop makes the method return early, so dropped
                // messages do not ask for a scroll.
                isNeedUpdateScrollPosition = true;
            }
        }

        /// <summary>
        /// Queued from other threads, so the run state is checked again when it executes. Output
        /// that arrives after a run starts is left for the timer.
        /// </summary>
        private void DoOnMessage(string text)
        {
            if (ctrlPanelView != null && !simIsRunning)
            {
                AppendNewToViewMessage(text);
                RollVerticalScroll();
            }
        }

        /// <summary>
        /// Byte limits on how much of the stream is shown: 5000 during a run, keeping timer redraws
        /// small, and 200000 otherwise. `AppendNewToViewMessage` also compares the stream length
        /// against the larger one.
        /// </summary>
        private const int MessageMaxLengthAtRunning = 5000;
        private const int MessageMaxLength = 200000;

        #endregion

        /// <summary>
        /// Parses Sequence/Children XML into top-level nodes by calling `Create` until it returns
        /// null. A single node with empty text becomes the tree as is; anything else, including no
        /// nodes, is wrapped in a new root. An XmlException keeps the nodes read before it.
        /// </summary>
        private void OnSetSequence(string sequenceXML)
        {
            if (sequenceXML == null)
                return;
            ObservableCollection<ApwnControlSequenceNode> seq;
            using (XmlReader reader = XmlReader.Create(new StringReader(sequenceXML)))
            {
                seq = new ObservableCollection<ApwnControlSequenceNode>();
                reader.Read();
                reader.ReadStartElement("Sequence");
                if (!reader.IsEmptyElement)
                {
                    try
                    {
                        reader.ReadStartElement("Children");
                        if (!reader.IsEmptyElement)
                        {
                            // `Create` is expected to consume one node element and return null at
                            // the end of the children list, ending the loop.
                            ApwnControlSequenceNode node = ApwnControlSequenceNode.Create(reader);
                            while (node != null)
                            {
                                seq.Add(node);
                                node = ApwnControlSequenceNode.Create(reader);
                            }
                            reader.ReadEndElement();
                        }
                        reader.ReadEndElement();
                    }
                    catch (XmlException)
                    {
                    }
                }
            }
            if (seq.Count == 1 && seq[0].Text == string.Empty)
                _sequence = seq;
            else
            {
                ObservableCollection<ApwnControlSequenceNode> s = new ObservableCollection<ApwnControlSequenceNode>();
                s.Add(ApwnControlSequenceNode.NewRoot(seq));
                _sequence = s;
            }

            // PropertyChanged for Sequence is raised through the dispatcher because this method
            // can run off the UI thread.
            _dispatcher.BeginInvoke(new Action<string>(OnPropertyChanged), "Sequence");
            if (_currentSeqNode != null)
            {
                OnAnimateSequence();
            }
        }

        /// <summary>
        /// Re-marks the current node as running after the tree is replaced, then blocks the calling
        /// thread for up to 40 ms so the highlight can render.
        /// </summary>
        private void OnAnimateSequence()
        {
            if (_currentSeqNode != null && !_isAnimatingSequence)
            {
                // Set before queuing and cleared inside the queued action, so repeated calls
                // before it runs queue nothing more.
                _isAnimatingSequence = true;

                _dispatcher.BeginInvoke(DispatcherPriority.Input, (Action)(() =>
                {
                    if (_currentSeqNode != null)
                        _currentSeqNode.Running(true);
                    _isAnimatingSequence = false;
                }));
            }
            // Pause for a bit for the animation to appear - this is ok as we are always running in a worker thread
            _dispatcher.Invoke(DispatcherPriority.Render, TimeSpan.FromMilliseconds(40), EmptyDelegate);
        }

        private ApwnControlSequenceNode _currentSeqNode;
        private readonly Dispatcher _dispatcher;
        private MemoryStream _msOut;
        private StreamWriter _sw;
        /// <summary>
        /// When a simulation is running, only the node id is stored and the control panel updater
        /// animates the sequence node on the GUI; otherwise the node is animated right away.
        /// </summary>
        /// <param name="nodeId">Id of the node being calculated.</param>
        private void OnAnimateSequence(string nodeId)
        {
            lastBlockExecuted = nodeId;
            if (simIsRunning)
            {
                lastNodeId = nodeId;
            }
            else
            {
                _SyncContext.Post((obj) =>
                {
                    string nodeId1 = obj as string;
                    DoAnimateSequence(nodeId1);
                }, nodeId);
            }
            if (!simIsRunning)
            {
                try
                {
                    _dispatcher.Invoke(DispatcherPriority.Render, TimeSpan.FromMilliseconds(50), EmptyDelegate);
                }
                catch (Exception)
                {
                }
            }
        }

        /// <summary>
        /// Moves the highlight to the node whose text equals `nodeId`. With current "A" and id "B",
        /// A is set not running, B is looked up and set running. A null id clears the highlight. An
        /// id with no matching node leaves none highlighted.
        /// </summary>
        private void DoAnimateSequence(string nodeId)
        {
            if (_currentSeqNode != null && (nodeId == null || _currentSeqNode.Text != nodeId))
            {
                _currentSeqNode.Running(false);
                _currentSeqNode = null;
            }
            if (_currentSeqNode == null && nodeId != null)
                _currentSeqNode = Find(nodeId);
            if (_currentSeqNode != null)
                _currentSeqNode.Running(true);
        }

        /// <summary>
        /// Posted from message 1016 with the message text. An empty text unloads and closes any
        /// open debugger; a non-empty text resolves a new debugger for that block and shows it
        /// modally.
        /// </summary>
        private void OnShowKernelDebugger(object toDebug)
        {
            string toDebugStr = toDebug as string;
            if (string.IsNullOrEmpty(toDebugStr))
            {
                if (_debugger != null)
                {
                    _debugger.ViewModel.Unload();
                    if (_debugger.IsLoaded)
                    {
                        _debugger.Close();
                    }
                    _debugger = null;
                }
            }
            else
            {
                _debugger = UnityContainer.Resolve<ApwnKernelDebugger>();
                _debugger.Title += toDebug;
                _debugger.ViewModel.BlockName = toDebugStr;
                // ShowDialog blocks this posted callback until the window closes; content messages
                // are not buffered while `_debugger` is non-null.
                _debugger.ShowDialog();
            }
        }

        #region History and Queuing

        /// <summary>
        /// Runs the typed command, or queues it while a simulation is running (except stop and pause),
        /// and walks through the command history with the Up and Down keys.
        /// </summary>
        public void tbCommandLine_PreviewKeyUp(object sender, System.Windows.Input.KeyEventArgs e)
        {
            // Return runs or queues the typed text. Up and Down move through the history. Other
            // keys pass through unhandled.
            TextBox tb = sender as TextBox;

            if (e.Key == Key.Return)
            {
                string command = tb.Text;
                if (!string.IsNullOrEmpty(command))
                {
                    try
                    {
                        bool canExec = true;
                        // The run check and enqueue happen under the queue lock, the same lock
                        // `OnSimStopped` takes to dequeue. Stop and pause are compared without
                        // regard to case and are always sent at once.
                        lock (eoQueueKey)
                        {
                            if (_simIsRunning && string.Compare(command, "stop", true) != 0 && string.Compare(command, "pause", true) != 0)
                            {
                                canExec = false;
                                eoCommands.Enqueue(command);
                            }
                        }
                        if (canExec)
                            EOScript.EOCommandThreaded("PARSE " + command);
                    }
                    catch (Exception)
                    {
                    }
                }

                // The entry is added to history whether or not it was empty, and the box is
                // cleared and the key marked handled.
                aryHistory.Add(command);
                m_nArrayNext++;
                tb.Text = "";
                e.Handled = true;
            }
            else
                if (e.Key == Key.Up)
                {
                    // Up steps back one entry when not already at the oldest. With history "a","b"
                    // and index 2, one Up shows "b" (index 1) and another shows "a" (index 0).
                    if (m_nArrayNext > 0)
                        tb.Text = aryHistory[--m_nArrayNext];
                    tb.SelectAll();
                    e.Handled = true;
                }
                else if (e.Key == Key.Down)
                {
                    // Down steps forward. From the newest entry it moves past the end and clears
                    // the box: with "a","b" at index 1, Down sets the index to 2 and empties the
                    // text.
                    if (m_nArrayNext < aryHistory.Count)
                    {
                        if (m_nArrayNext == aryHistory.Count - 1)
                        {
                            m_nArrayNext++;
                            tb.Text = "";
                        }
                        else
                            tb.Text = aryHistory[++m_nArrayNext];
                    }
                    tb.SelectAll();
                    e.Handled = true;
                }
        }
        #endregion

        /// <summary>
        /// Static, so it holds the last node id reported to any instance, whether or not a run is
        /// in progress.
        /// </summary>
        public static string lastBlockExecuted { get; private set; }

        /// <summary>
        /// Replaces the view's whole text with the stream's content, or with only its tail when it
        /// exceeds the current byte limit. The position is left at the end so appends continue. The
        /// text is loaded as plain text into the document's full range.
        /// </summary>
        private void LoadViewMessageFrom_msOut()
        {
            if (ctrlPanelView == null || _msOut == null)
            {
                return;
            }
            lock (_msOut)
            {
                _msOut.Seek(0, SeekOrigin.Begin);
                TextRange range = new TextRange(ctrlPanelView.messageView.Document.ContentStart, ctrlPanelView.messageView.Document.ContentEnd);
                int maxMsgLength = simIsRunning ? MessageMaxLengthAtRunning : MessageMaxLength;
                if (_msOut.Length > maxMsgLength)
                {
                    byte[] buf = new byte[maxMsgLength];
                    // Reads only the last maxMsgLength bytes. With 12000 bytes stored during a
                    // run, the window is bytes 7000 to 11999. The lock above covers it, because
                    // worker threads append to the stream through OnMessage.
                    _msOut.Seek(-maxMsgLength, SeekOrigin.End);
                    _msOut.Read(buf, 0, maxMsgLength);
                    // The tail usually starts mid-message, so display begins at the first CR in
                    // the window. With no CR, the whole window is shown. The CR found is kept as
                    // the first character.
                    int startPos = Array.IndexOf(buf, (byte)'\r'); // Message is overflowed from the first '\r', show from there.
                    if (startPos < 0)
                        startPos = 0;
                    using (MemoryStream mem = new MemoryStream(buf, startPos, maxMsgLength - startPos))
                    {
                        mem.Position = 0;
                        range.Load(mem, DataFormats.Text);
                    }
                }
                else
                {
                    range.Load(_msOut, DataFormats.Text);
                }
                _msOut.Seek(0, SeekOrigin.End);
            }
        }

        /// <summary>
        /// Adds one message to the end of the view, after a CRLF. Once the stream is past 200000
        /// bytes, each append first deletes the view's leading text up to the first CR in the first
        /// text run. The stream itself is not trimmed here, so this repeats on every later append.
        /// </summary>
        private void AppendNewToViewMessage(string newMsg)
        {
            if (_msOut != null && _msOut.Length > MessageMaxLength)
            {
                //remove lines from the first to the second "<return>", and delete the first "<return>"
                TextPointer p0 = ctrlPanelView.messageView.Document.ContentStart;
                while (p0 != null)
                {
                    if (p0.GetPointerContext(LogicalDirection.Forward) == TextPointerContext.Text)
                    {
                        string s = p0.GetTextInRun(LogicalDirection.Forward);
                        // The search starts at index 1 so a CR at the very start of the run is
                        // skipped; with no further CR, the whole first run is removed.
                        int iend = s.IndexOf('\r', 1);
                        TextPointer p1 = p0.GetPositionAtOffset(iend != -1 ? iend : s.Length);
                        TextRange range0 = new TextRange(ctrlPanelView.messageView.Document.ContentStart, p1);
                        range0.Text = "";
                        break;
                    }
                    p0 = p0.GetNextContextPosition(LogicalDirection.Forward);
                }
            }
            TextRange range = new TextRange(ctrlPanelView.messageView.Document.ContentEnd, ctrlPanelView.messageView.Document.ContentEnd);
            range.Text = "\r\n" + newMsg;
        }

        public IApwnSimulationCommands SimulationCommands { get; private set; }

        private DelegateCommand<object> _showConvergenceMonitorCommand;
        /// <summary>
        /// The Show Convergence Monitor, Clear, Check Result, Options, Pause, Step and Run commands
        /// below are each created once on first read and reused after that.
        /// </summary>
        public ICommand ShowConvergenceMonitorCommand
        {
            get
            {
                return _showConvergenceMonitorCommand ?? (_showConvergenceMonitorCommand = new DelegateCommand<object>(ShowConvergenceMonitorPane));
            }
        }

        /// <summary>
        /// Toggles the pane; the property setter does the layout changes.
        /// </summary>
        private void ShowConvergenceMonitorPane(object args)
        {
            IsConvergencePaneExpanded = !IsConvergencePaneExpanded;
        }

        private DelegateCommand<object> _clearControlPanelCommand;
        public ICommand ClearControlPanelCommand
        {
            get
            {
                return _clearControlPanelCommand ?? (_clearControlPanelCommand = new DelegateCommand<object>(ExecuteClearControlPanel));
            }
        }

        /// <summary>
        /// Clears both the stored messages and the attached view through `Clear`.
        /// </summary>
        private void ExecuteClearControlPanel(object arg)
        {          
            Clear();
        }

        private DelegateCommand<object> _checkResultCommand;
        public ICommand CheckResultCommand
        {
            get
            {
                return _checkResultCommand ?? (_checkResultCommand = new DelegateCommand<object>(ExecuteCheckResult));
            }
        }

        /// <summary>
        /// Publishes a navigation event to the run status tab. Properties mode targets the
        /// properties results path; any other mode targets the simulation results summary path.
        /// Nothing happens without an active document.
        /// </summary>
        private void ExecuteCheckResult(object arg)
        {
            var activeDocument = Application.ActiveDocument;
			if (activeDocument != null && activeDocument.ActiveMode == ProblemModes.Prop)
            {
                UnityContainer.Resolve<IEventAggregator>().GetEvent<NavigateToEvent>().Publish(new NavigateToEventArgs() { Group = NavigationGroupKeys.PropertiesGroup, Path = string.Format("{0}.{1}", ApwnResources.BrowserResults, ApwnResources.BrowserRunStatus), TabName = ApwnResources.StatusTabHeader });
            }
            else if (activeDocument != null)
            {
                UnityContainer.Resolve<IEventAggregator>().GetEvent<NavigateToEvent>().Publish(new NavigateToEventArgs() { Group = NavigationGroupKeys.SimulationGroup, Path = string.Format("{0}.{1}", ApwnResources.BrowserResultsSummary, ApwnResources.BrowserRunStatus), TabName = ApwnResources.StatusTabHeader });
            }
        }
        
        private ICommand _optionsCommand;

        public ICommand OptionsCommand
        {
            get
            {
                return _optionsCommand ?? (_optionsCommand = new DelegateCommand<object>(ExecuteOptionsCommand));
            }
        }

        /// <summary>
        /// Looks up the run settings dialog type by name through the forms catalog. When it
        /// resolves to a Window, the dialog is shown modally over the panel's window. The active
        /// document's run commands are refreshed after it closes.
        /// </summary>
        private void ExecuteOptionsCommand(object arg)
        {            
            // The IsCalvoVan flag picks which run settings dialog type is looked up. Run commands
            // are refreshed after it closes.
            var controlType = UnityContainer.Resolve<MMFormsCatalog>().LookupControlType(SystemEnvironment.IsCalvoVan ? "WpfSimdll.RunSettingsDlgAP" : "WpfSimdll.RunSettingsDlg");
            if (controlType != null)
            {
                Window runSetDialog = UnityContainer.Resolve(controlType) as Window;
                if (runSetDialog != null)
                {
                    var app = Application as ApwnApplication;
                    runSetDialog.Owner = Window.GetWindow(View);
                    runSetDialog.WindowStartupLocation = WindowStartupLocation.CenterOwner;
                    runSetDialog.ShowDialog();
                    (app.ActiveDocument as ApwnDocument).RefreshRunCommands();
                }
            }         
        }

        private ICommand _pauseEOCommand;
        public ICommand PauseEOCommand
        {
            get
            {
                return _pauseEOCommand ?? (_pauseEOCommand = new DelegateCommand<object>(ExecutePauseEOCommand));
            }
        }

        private void ExecutePauseEOCommand(object arg)
        {
            // Pause, step and run use EOCommand, not the EOCommandThreaded call used for typed
            // commands, and are sent whether or not a run is in progress.
            EOScript.EOCommand("PARSE pause");
        }

        private ICommand _stepEOCommand;
        public ICommand StepEOCommand
        {
            get
            {
                return _stepEOCommand ?? (_stepEOCommand = new DelegateCommand<object>(ExecuteStepEOCommand));
            }
        }

        private void ExecuteStepEOCommand(object arg)
        {
            EOScript.EOCommand("PARSE step");
        }

        private ICommand _runEOCommand;
        public ICommand RunEOCommand
        {
            get
            {
                return _runEOCommand ?? (_runEOCommand = new DelegateCommand<object>(ExecuteRunEOCommand));
            }
        }

        private void ExecuteRunEOCommand(object arg)
        {
            EOScript.EOCommand("PARSE run");
        }
        private bool _isConvergencePaneExpanded;
        /// <summary>
        /// Setting this also lays out the panel by hand. Expanding gives the message area its
        /// remembered width, or two fifths of the container, and shows the convergence panel.
        /// Collapsing remembers the current width, fills the container and hides the convergence
        /// panel.
        /// </summary>
        public bool IsConvergencePaneExpanded
        {
            get
            {
                return _isConvergencePaneExpanded;
            }
            set
            {
                _isConvergencePaneExpanded = value;
                OnPropertyChanged("IsConvergencePaneExpanded");

                // Manually resize control because the control is not a direct child of auto diaplay grid
                if (_isConvergencePaneExpanded)
                {
                    if (ctrlPanelView != null)
                    {
                        if (ctrlPanelView.expMessage.IsExpanded)
                        {
                            // The remembered width is reused only when it still fits inside the
                            // container; otherwise a 1000 wide container gives 1000 / 5 * 2 = 400.
                            if (ctrlPanelView.resizableMsg.Tag != null && (double)ctrlPanelView.resizableMsg.Tag < ctrlPanelView.dpMessage.ActualWidth)
                            {
                                ctrlPanelView.resizableMsg.Width = (double)ctrlPanelView.resizableMsg.Tag;
                            }
                            else
                            {
                                ctrlPanelView.resizableMsg.Width = ctrlPanelView.dpMessage.ActualWidth / 5 * 2;
                            }
                            ctrlPanelView.resizableMsg.IsResizeEnable = true;
                        }
                        if (ctrlPanelView._convergencePanel != null) ctrlPanelView._convergencePanel.Visibility = Visibility.Visible;
                    }
                }
                else
                {
                    if (ctrlPanelView != null)
                    {
                        if (ctrlPanelView.expMessage.IsExpanded)
                        {
                            // The current width is stored in Tag so the next expand can restore
                            // it; resizing is disabled while the message area fills the whole
                            // width.
                            ctrlPanelView.resizableMsg.Tag = ctrlPanelView.resizableMsg.ActualWidth;
                            ctrlPanelView.resizableMsg.Width = ctrlPanelView.dpMessage.ActualWidth;
                            ctrlPanelView.resizableMsg.IsResizeEnable = false;
                        }
                        if (ctrlPanelView._convergencePanel != null) ctrlPanelView._convergencePanel.Visibility = Visibility.Collapsed;
                    }
                }
            }
        }

        private bool _isSimulationMode;
        /// <summary>
        /// Set by `Load` from the attached view's document mode; true only for simulation mode,
        /// false when no view is given.
        /// </summary>
        public bool IsSimulationMode
        {
            get { return _isSimulationMode; }
            set 
            { 
                _isSimulationMode = value; 
                OnPropertyChanged("IsSimulationMode");            
            }
        }
    }
}
