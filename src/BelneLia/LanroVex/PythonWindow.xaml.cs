/*
 * Hosts an IronPython console window bound to a ConsoleModel. The constructor creates a
 * ScriptingCommands object from the model and passes it, with the output text box, to the model's
 * SetupIO. When the window loads, it sets the current form and page and focuses the input box.
 * Closing the window disposes the model and unloads the commands.
 */
using System;
using System.Windows;
using System.Windows.Input;
using BelneLia.LanroVex.Infrastructure;
using BelneLia.LanroVex.Localization;
using BelneLia.LanroVex.Scripting;

namespace BelneLia.LanroVex
{
    public partial class PythonWindow : Window
    {
        private readonly ConsoleModel _python;
        private readonly ScriptingCommands _command;

        public PythonWindow()
        {
            InitializeComponent();
        }

        public PythonWindow(ConsoleModel viewModel)
        {
            InitializeComponent();
            _python = viewModel;
            DataContext = viewModel;

            // Start IronPython
            _command = new ScriptingCommands(viewModel);
            // _command must be created before this call, because SetupIO receives it together with
            // the output box.
            _python.SetupIO(pythonOutput,_command);

            Loaded += (sender1, e1) =>
                          {
                              // Runs on each Loaded event, after the constructor has wired the
                              // model and commands.
                              _command.SetCurrentFormAndPage();
                              Keyboard.Focus(pythonInput);
                          };

            // make sure the text insert is always visible
            pythonOutput.TextChanged += (sender2, e2) => pythonOutput.ScrollToEnd();

            // Capture special keys (history navigation)
            pythonInput.PreviewKeyDown += (sender3, e3) =>
                                              {
                                                  _python.OnKeyDown(e3);
                                                  // The model gets the key first, so history recall
                                                  // can replace the text; the caret then moves to the
                                                  // end of it, or to 0 when the text is empty.
                                                  if (e3.Key == Key.Up || e3.Key == Key.Down)
                                                  {
                                                      pythonInput.SelectionStart = string.IsNullOrEmpty(pythonInput.Text)
                                                                                       ? 0
                                                                                       : pythonInput.Text.Length;
                                                  }
                                              };
        }

        protected override void  OnClosed(EventArgs e)
        {
            base.OnClosed(e);
            _python.Dispose();
            _command.UnLoad();
        }

        public void RunScript(string sScriptFile)
        {
            // The script runs with an empty argument array. A false result shows an error box
            // whose message ends with the script path.
            if (!_command.RunScript(sScriptFile, new string[0]))
            {
                string Message = ApwnResources.CannotOpenScriptFile + sScriptFile;
                MMMessageBox.Show(Message, Localization.ApwnResources.LanroVex_Scripting_Title, MMMessageBoxButton.OK, MMMessageBoxImage.Error, false, 1, "apwn.chm", -1);        }
        }
    }
}
