/*
 * Backs a kernel debugger window. Commands typed into a text box are sent to a CommandLine helper
 * together with BlockName, and Up/Down recall earlier entries. Information messages raised by the
 * active document's case are appended to the view's rich text box. Messages are posted to the
 * dispatcher captured in the constructor, so construction must happen on the UI thread, and View
 * must be assigned before the first message is handled. Unload, which OnClosed also calls,
 * disposes the helper and detaches the message handler.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;
using BelneLia.AspenCxs;
using BelneLia.LanroVex.Infrastructure;
using BelneLia.LanroVex.UnmanagedWrapper;
using BelneLia.LanroVex.ViewModels;
using Microsoft.Practices.Unity;
using System.Drawing.Text;

namespace BelneLia.LanroVex.Modules.ApwnSimulation
{
    public class PlotItem
    {
        public string VariableName { get; set; }
        public string VariablePath { get; set; }
        public Color LineColor { get; set; }
        public int LineStyle { get; set; }
        public double LineWeigt { get; set; }
    }

    public class ApwnKernelDebugger_ViewModel
    {
        private SynchronizationContext _SyncContext;
        private Dispatcher _dispatcher;
        private CommandLine _helper;

        /// <summary>
        /// Runs once per process. It picks Consolas when that family is installed, otherwise Lucida
        /// Console, and every instance shares the choice through the static SelectedFont.
        /// </summary>
        static ApwnKernelDebugger_ViewModel()
        {
            var installedFonts = new InstalledFontCollection();
            var consolasFont = installedFonts.Families
                .FirstOrDefault(family => family.Name == "Consolas");
            if (consolasFont != null)
            {
                SelectedFont = "Consolas";
            }
            else
            {
                SelectedFont = "Lucida Console";
            }
        }

        private List<String> aryHistory = new List<string>();
        /// <summary>
        /// This is the recall position in aryHistory. It equals aryHistory.Count when the box is
        /// past the newest entry.
        /// </summary>
        private int m_nArrayNext;

        public ApwnKernelDebugger_ViewModel(IUnityContainer container, IApwnApplication application)
        {
            UnityContainer = container;
            Application = application;
            // The case keeps a reference to this handler until Unload removes it.
            Application.ActiveDocument.Case.Message += cxsCase_Message;
            _dispatcher = Dispatcher.CurrentDispatcher;
            _SyncContext = SynchronizationContext.Current;
            _helper = new CommandLine();
        }

        public void Unload()
        {
            if (_helper != null)
            {
                _helper.Dispose();
                _helper = null;
            }
          
            Application.ActiveDocument.Case.Message -= cxsCase_Message;
        }

        internal void OnClosed(object sender, EventArgs arg)
        {
            if(_helper != null)
            {
                // Cancels any running command before Unload disposes the helper.
                _helper.Cancel(-1);
            }
            this.Unload();
        }

        /// <summary>
        /// Display messages for the Message control
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void cxsCase_Message(object sender, CxsMessageEventArgs e)
        {
            foreach (CxsMessage msg in e.Messages)
            {
                if (msg.MessageType == CxsMessageType.Information)
                {
                    // BeginInvoke queues the append on the UI thread without blocking the event's
                    // raiser. Messages of any other type are dropped.
                    _dispatcher.BeginInvoke(new Action<string>(this.OnMessage), msg.Text);
                }
            }
        }

        #region public properties

        public IUnityContainer UnityContainer { get; protected set; }
        public IApwnApplication Application { get; private set; }
        public ApwnKernelDebugger View { get; internal set; }

        public static string SelectedFont { get; private set; }

        public string BlockName { get; set; }

        #endregion



        public void tbCommandLine_PreviewKeyUp(object sender, KeyEventArgs e)
        {
            // Get the TextBox

            TextBox textBox = sender as TextBox;
            var orgStr = string.Empty;
            // Is the Enter key pressed?
            if (e.Key == Key.Return)
            {
                orgStr = textBox.Text;
                if(orgStr != null && orgStr.Length > 0)
                {
                    _helper.RunCommand(orgStr, BlockName, false);
                }

                // Handled the Enter key, no further action is needed.

                aryHistory.Add(orgStr);
                // The entry is recorded even when the line was empty and not run. The recall
                // position moves up by one from wherever Up/Down left it.
                m_nArrayNext++;
                textBox.Text = "";

                e.Handled = true;
            }
            else if(e.Key == Key.Up)
            {
                // For example, with history [a, b] and position 2, Up shows b and sets position 1.
                // A second Up shows a and sets position 0. Further presses leave the text
                // unchanged.
                if (m_nArrayNext > 0)
                    textBox.Text = aryHistory[--m_nArrayNext];

                textBox.SelectAll();
                e.Handled = true;
            }
            else if(e.Key == Key.Down)
            {   
                if(m_nArrayNext < aryHistory.Count)
                {
                    // For example, with history [a, b] and position 1, Down sets position 2 and
                    // clears the box. From position 0, Down shows b instead.
                    if (m_nArrayNext == aryHistory.Count - 1)
                    {
                        m_nArrayNext++;
                        textBox.Text = "";
                    }                        
                    else
                        textBox.Text = aryHistory[++m_nArrayNext];
                }

                textBox.SelectAll();
                e.Handled = true;
            }
        }

        private void OnMessage(string newLine)
        {
            // An empty range at ContentEnd appends without touching existing text. Each message is
            // preceded by a line break, so the first one starts on a new line.
            TextRange tr = new TextRange(View.messageView.Document.ContentEnd, View.messageView.Document.ContentEnd);
            tr.Text = "\r\n" + newLine;

            View.messageView.ScrollToEnd();
        }

    }
}
