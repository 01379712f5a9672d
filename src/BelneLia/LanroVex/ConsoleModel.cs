/*
 * Hosts an IronPython console behind a WPF text box and keeps a single Python scope alive across
 * every command. Commands come from key presses or script files and all go through RunCode.
 * RunCode echoes each command, handles the console's own built-in words, and hands everything else
 * to the Python engine. SetupIO must run before any command, because it creates the writer that
 * RunCode echoes through and runs the startup code that imports sys. When a transcript file is
 * set, the whole of CommandOutput is rewritten to it every ten commands, and again on
 * CloseTranscript and Dispose.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Controls;
using BelneLia.LanroVex.MMControls.Scripting;
using BelneLia.LanroVex.Modules.ApwnApplication;
using IronPython.Hosting;
using IronPython.Runtime;
using Microsoft.Scripting;
using Microsoft.Scripting.Hosting;
using Microsoft.Win32;

namespace BelneLia.LanroVex
{
    /// <summary>
    /// Bindable model for the console view; CommandText and CommandOutput raise PropertyChanged on
    /// every set, even when the value has not changed.
    /// </summary>
    public class ConsoleModel : INotifyPropertyChanged, IDisposable
    {
        #region private members

        /// <summary>
        /// Created when the object is built; Dispose shuts it down and sets it to null.
        /// </summary>
        private ScriptRuntime _pythonRuntime = Python.CreateRuntime();
        private ScriptScope _scope;
        private ScriptEngine _scriptEngine;
        private TextWriter _writer;
        private readonly CommandHistory _commandHistory = new CommandHistory();
        private string _commandText = "";
        private string _commandOutput;
        /// <summary>
        /// Buffer for the statement being built; it grows with each "..." continuation line and is
        /// replaced by any line without that prefix.
        /// </summary>
        private string _multilineCode;
        /// <summary>
        /// An empty value means no transcript is active, and FlushTranscript then does nothing.
        /// </summary>
        private string _sTransFile = string.Empty;
        /// <summary>
        /// Commands run since the last transcript save; RunCode flushes when it reaches 10.
        /// </summary>
        private int _iCmdCnt;
        #endregion

        #region constructors

        /// <summary>
        /// The engine is looked up by the "py" extension, and one scope is kept so that variables
        /// defined by one command stay visible to later ones.
        /// </summary>
        public ConsoleModel()
        {
            _scriptEngine = _pythonRuntime.GetEngine("py");
            _scope = _scriptEngine.CreateScope();
        }

        #endregion

        #region public members

        /// <summary>
        /// Built once for the type and shared by all instances.
        /// </summary>
        private static string HelpText = GetHelpText();

        /// <summary>
        /// True only while a RunScript call is working through its file, and mirrored into
        /// ScriptingSupport.ScriptRunning.
        /// </summary>
        public bool ScriptRunning { get; private set; }

        public CommandHistory CommandHistory
        {
            get { return _commandHistory; }
        }

        public string CommandText
        {
            get { return _commandText; }
            set
            {
                _commandText = value;
                OnPropertyChanged("CommandText");
            }
        }

        public string CommandOutput
        {
            get { return _commandOutput; }
            set
            {
                _commandOutput = value;
                OnPropertyChanged("CommandOutput");
            }
        }

        public void SetupIO(TextBox textBox, object apModel)
        {
            // A runtime global can be imported by scripts, so "import AP" below resolves to
            // apModel.
            _pythonRuntime.Globals.SetVariable("AP", apModel);
            ScriptSource source;
            // The relative name is resolved against the current directory. A Config.py that
            // replaces the default must import sys itself, because the banner code at the end of
            // this method uses it.
            if (File.Exists("Config.py"))
            {
                source = _scriptEngine.CreateScriptSourceFromFile("Config.py");
            }
            else
            {
                source = _scriptEngine.CreateScriptSourceFromString("import sys" + Environment.NewLine + "import AP");
            }
            source.Execute(_scope);

            _writer = new ConsoleWriter(textBox);
            using (var te = new ConsoleWriterStream(_writer))
            {
                _pythonRuntime.IO.SetOutput(te, _writer);
                _pythonRuntime.IO.SetErrorOutput(te, _writer);
            }

            // The registry value can add a shared Python library folder to sys.path.
            var sRegKey = "SOFTWARE\\BelneLia\\Aprsystem\\" + Modules.ApwnApplication.ApwnApplication.InternalVersionString + "\\mm";
            var LocalRegKey = Registry.LocalMachine.OpenSubKey(sRegKey,false);
            if (LocalRegKey != null)
            {
                var sMMcommonTop = LocalRegKey.GetValue("mmcommontop").ToString();
                LocalRegKey.Close();
                if (!string.IsNullOrEmpty(sMMcommonTop))
                {
                    // Backslashes and single quotes are escaped so that the path fits in a
                    // single-quoted Python literal; for example, C:\Top becomes
                    // sys.path.append('C:\\Top\Python\Lib').
                    var sPythonLib = "sys.path.append('" + sMMcommonTop.Replace("\\", "\\\\").Replace("'", "\\'") + @"\Python\Lib')";
                    source = _scriptEngine.CreateScriptSourceFromString(sPythonLib);
                    source.Execute(_scope);
                }
            }

            string pythonVersion = _scriptEngine.LanguageVersion.ToString();
            CommandOutput = "IronPython Console: Python " + pythonVersion + Environment.NewLine;
            source = _scriptEngine.CreateScriptSourceFromString("print(sys.copyright)");
            source.Execute(_scope);
        }

        /// <summary>
        /// Returns false when no transcript is active; otherwise it rewrites the whole file with
        /// the current output.
        /// </summary>
        public bool FlushTranscript()
        {
            return (_sTransFile != string.Empty) && SaveTranscript(_sTransFile);
        }

        public void CloseTranscript()
        {
            FlushTranscript();
            _sTransFile = String.Empty;
        }

        /// <summary>
        /// Makes sFileName the active transcript and overwrites the file with all of CommandOutput,
        /// not just the text since the last save.
        /// </summary>
        public bool SaveTranscript(string sFileName)
        {
            _sTransFile = sFileName;
            using (TextWriter tw = new StreamWriter(ResolveFilename(sFileName)))
            {
                // Each \r becomes \r\n, and the doubled \n that this creates is then collapsed;
                // for example, "a\r\nb" becomes "a\r\n\nb" and then "a\r\nb", while a lone "\r"
                // ends up as "\r\n".
                string s = CommandOutput.Replace("\r", "\r\n");
                tw.Write(s.Replace("\n\n", "\n"));
            }
            // Resets the count, so the next automatic flush in RunCode comes ten commands later.
            _iCmdCnt = 0;
            return true;
        }

        /// <summary>
        /// Runs each non-blank line as its own command, except that lines from one starting with
        /// "{" to one ending with "}" are joined with \r\n and run as a single command. Text after
        /// the "{" and before the "}" is kept; for example, the lines "{", "a=1", "b=2", "}" give
        /// RunCode("a=1\r\nb=2\r\n"). A block with no closing line is never run.
        /// </summary>
        public bool RunScript(string sScriptFile)
        {
            if (!File.Exists(sScriptFile))
            {
                CommandOutput = CommandOutput + @"Cannot open file: " + sScriptFile + Environment.NewLine;
                return false;
            }

            ScriptRunning = true;
            ScriptingSupport.ScriptRunning = true;
            var cmds = File.ReadAllLines(sScriptFile);

            string sCmd = "";

            bool bMultiLine = false;
            foreach (string sLine in cmds)
            {
                if (string.IsNullOrWhiteSpace(sLine))
                {
                    continue;
                }
                if (bMultiLine)
                {
                    if (sLine.TrimEnd().EndsWith("}"))
                    {
                        bMultiLine = false;
                        if (sLine.Trim().Length > 1)
                        {
                            string temp = sLine.TrimEnd();
                            var sTempLine = temp.Substring(0, temp.Length - 1);
                            sCmd += sTempLine + "\r\n";
                        }
                        RunCode(sCmd);
                        sCmd = "";
                    }
                    else
                    {
                        sCmd += sLine + "\r\n";
                    }

                    continue;
                }

                if (sLine.TrimStart().StartsWith("{"))
                {
                    bMultiLine = true;
                    if (sLine.Trim().Length > 1)
                    {
                        sCmd += sLine.TrimStart().Substring(1) + "\r\n";
                    }

                    continue;
                }
                RunCode(sLine.Trim());
            }

            ScriptingSupport.ScriptRunning = false;
            ScriptRunning = false;
            return true;
        }

        /// <summary>
        /// Treats each line as a composite format string filled from args; for example,
        /// "load('{0}')" with "a.txt" runs load('a.txt'), so literal braces must be written as {{
        /// and }}. There are no blocks here, and a call with no extra arguments binds to the
        /// overload above, because C# prefers the normal form over the params form.
        /// </summary>
        public bool RunScript(string sScriptFile, params string[] args)
        {
            if (!File.Exists(sScriptFile))
            {
                CommandOutput = CommandOutput + @"Cannot open file: " + sScriptFile + Environment.NewLine;
                return false;
            }

            ScriptRunning = true;
            ScriptingSupport.ScriptRunning = true;
            var cmds = File.ReadAllLines(sScriptFile);

            foreach (var cmd in cmds)
            {
                string inLine = cmd.Trim().Replace("\n", "");

                string sCmd = string.Format(inLine, args);
                if (sCmd != string.Empty)
                {
                    RunCode(sCmd);
                }
            }

            ScriptingSupport.ScriptRunning = false;
            ScriptRunning = false;
            return true;
        }

        /// <summary>
        /// Setting Handled keeps the text box from also acting on Return, Up, Down and Escape;
        /// other keys are left untouched. Escape clears the whole history, not only the current
        /// line.
        /// </summary>
        public void OnKeyDown(System.Windows.Input.KeyEventArgs e)
        {
            if (e.Key == System.Windows.Input.Key.Return)
            {
                _commandHistory.Add(CommandText);
                RunCode(CommandText);
                CommandText = "";
                e.Handled = true;
            }
            else if (e.Key == System.Windows.Input.Key.Up)
            {
                CommandText = _commandHistory.Up();
                e.Handled = true;
            }
            else if (e.Key == System.Windows.Input.Key.Down)
            {
                CommandText = _commandHistory.Down();
                e.Handled = true;
            }
            else if (e.Key == System.Windows.Input.Key.Escape)
            {
                CommandText = "";
                _commandHistory.Clear();
                e.Handled = true;
            }
        }

        #endregion

        #region private

        /// <summary>
        /// Counts every command, including built-ins and empty lines, toward the ten-command
        /// transcript flush.
        /// </summary>
        private void RunCode(string theCode)
        {
            // cls clears the output and history prints its own echoed lines, so neither gets an
            // extra echo.
            if (!theCode.Equals("cls") && !theCode.Equals("history"))
            {
                _writer.Write(">>> " + theCode + "\r\n");
            }

            if (!ExtraCommands(theCode))
            {
                RunCodeForScript(theCode);
            }
            _iCmdCnt++;

            if (_iCmdCnt >= 10)
            {
                _iCmdCnt = 0;
                FlushTranscript();
            }
        }

        /// <summary>
        /// Returns true when the command is consumed here and false when it should go to Python. An
        /// empty command counts as consumed, and lines starting with "#" are swallowed as comments.
        /// </summary>
        private bool ExtraCommands(string command)
        {
            if (command != "")
            {
                if (command.Equals("cls"))
                {
                    CommandOutput = "";
                }
                else if (command.Equals("history"))
                {
                    var sb = new StringBuilder(_commandHistory.Count);
                    foreach (var s in _commandHistory)
                    {
                        sb.AppendLine(">>> " + s);
                    }
                    CommandOutput += sb.ToString();
                }
                else if (command.Equals("help"))
                {
                    CommandOutput += HelpText;
                }
                else if (command.Equals("aphelp"))
                {
                    CommandOutput += Names.APHelpText;
                }
                else if (command.StartsWith("#"))
                {
                }
                else if (command.Equals("exit"))
                {
                    RunCodeForScript("AP.Exit()");
                }
                else if (command.Contains("wss"))
                {
                    var arr = command.Split(' ');
                    if (arr.Length > 1)
                    {
                        // "wss name" saves the output and also makes name the active transcript
                        // for later automatic flushes.
                        SaveTranscript(arr[1]);
                    }
                }
                else if (command.Contains("wsc"))
                {
                    var arr = command.Split(' ');
                    // Without a file name the command is consumed with nothing written.
                    if (arr.Length < 2)
                    {
                        return true;
                    }
                    TextWriter tw = new StreamWriter(ResolveFilename(arr[1]));
                    foreach (string s in this.CommandHistory)
                    {
                        // Skips history entries holding wsc, so the save command itself is not
                        // written into the file.
                        if (!s.Contains("wsc"))
                        {
                            tw.WriteLine(s);
                        }
                    }
                    tw.Close();
                }
                else
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// A name without a colon is taken relative to the current directory, for example log.txt
        /// becomes &lt;current dir&gt;\log.txt; a name with a drive colon is used as given.
        /// </summary>
        private string ResolveFilename(string filename)
        {
            string sCurPath = "";
            if (!filename.Contains(":"))
            {
                sCurPath = Path.Combine(Environment.CurrentDirectory, filename);
            }
            else
            {
                sCurPath = filename;
            }
            return sCurPath;
        }

        /// <summary>
        /// Wraps bare lowercase true or false arguments in double quotes. For example,
        /// "f(true,false)" first becomes f("true",false) and then f("true","false"). A quoted value
        /// no longer matches the pattern, so the loop stops. Python's True and False are left alone
        /// because the match is case-sensitive.
        /// </summary>
        private static string AddQuotationMarkForBoolParameter(string oldstr)
        {
            string strPattern = "([,\\(]{1}\\s*)(true|false){1}(\\s*[,\\)]{1})";

            Match m;
            while ((m = Regex.Match(oldstr, strPattern)) != null && m.Success)
            {
                if (m.Groups.Count == 4)
                {
                    oldstr = oldstr.Replace(m.Groups[0].Value,
                            m.Groups[1].Value + "\"" + m.Groups[2].Value + "\"" + m.Groups[3].Value);
                }
            }
            return oldstr;
        }

        private void RunCodeForScript(object args)
        {
            // The boolean quoting is applied to every line before it is compiled, including
            // continuation lines.
            string s = AddQuotationMarkForBoolParameter(args.ToString());
            try
            {
                ScriptSource source;
                // Text after the four-character "... " prefix is appended to the buffer, and the
                // whole buffer is compiled again; for example, "if x:" followed by "...
                // print(x)" runs "if x:" + newline + "    print(x)".
                if (s.StartsWith("..."))
                {
                    _multilineCode += Environment.NewLine + s.Substring(4);
                    s = _multilineCode;
                    source = _scriptEngine.CreateScriptSourceFromString(_multilineCode, SourceCodeKind.AutoDetect);
                }
                else
                {
                    // A line without the prefix starts over, dropping any incomplete statement
                    // still held in the buffer.
                    _multilineCode = s;
                    source = _scriptEngine.CreateScriptSourceFromString(_multilineCode, SourceCodeKind.InteractiveCode);
                }
                source.Execute(_scope);
            }
            catch (SyntaxErrorException ex)
            {
                // An incomplete statement is kept silently so that the next "..." line can finish
                // it; other syntax errors are printed.
                if (ex.Message == "unexpected EOF while parsing")
                {
                    _multilineCode = s;
                }
                else
                {
                    _writer.WriteLine(ex.Message);
                }
            }
            catch (UnboundNameException ex)
            {
                _writer.WriteLine(ex.Message);
            }
            catch (Exception ex)
            {
                // Errors are written out and not rethrown, so a running script goes on with its
                // next line.
                _writer.WriteLine(ex.Message);
            }
        }

        #endregion

        #region help

        /// <summary>
        /// Lists only the exact-match built-ins; wss and wsc are not included.
        /// </summary>
        private static string GetHelpText()
        {
            var sb = new StringBuilder();
            sb.AppendLine();
            sb.AppendLine("------------------------------");
            sb.AppendLine(" LanroVex Scripting Console ");
            sb.AppendLine("------------------------------");
            sb.AppendLine("Commands Available:");
            sb.AppendLine("(1) history - prints history of entered commands.");
            sb.AppendLine("(2) cls - Clears the screen.");
            sb.AppendLine("(3) help - Shows this help text.");
            sb.AppendLine("(4) aphelp - Shows LanroVex Commands help text.");
            sb.AppendLine("(5) exit - Closes the application.");
            return sb.ToString();
        }

        #endregion

        #region INotifyPropertyChanged Members

        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(string name)
        {
            // Copying the delegate first means an unsubscribe between the null check and the call
            // cannot leave a null handler to invoke.
            var handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(name));
            }
        }
        #endregion

        #region IDisposable Members

        /// <summary>
        /// Guards against disposing twice; a second Dispose call does nothing.
        /// </summary>
        private bool disposed;

        /// <summary>
        /// Call this method once you are done with this console instance
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Implementation of IDispose methods
        /// </summary>
        /// <param name="disposing">true if called from Dispose</param>
        private void Dispose(bool disposing)
        {
            if (!disposed)
            {
                if (disposing)
                {
                    // Writes a final transcript save before the writer and runtime are released.
                    CloseTranscript();
                }

                if (_writer != null)
                {
                    _writer.Dispose();
                }
                if (_pythonRuntime != null)
                {
                    _pythonRuntime.Shutdown();
                }

                _writer = null;
                _pythonRuntime = null;
                _scriptEngine = null;
                _scope = null;

                disposed = true;
            }
        }

        #endregion
    }
}
