/*
 * Runs the ribbon command that creates a multi-case project. The CanExecute handler enables the
 * command only for an active simulation document outside EO mode, with complete input and no
 * creation under way. It probes the service's status endpoint once and caches the outcome in
 * isMultiCaseRunning, then sets the button's screen tip to say why the command is on or off.
 * CreateMulticaseProject uploads the given file, clears NotCreatingMulticaseProject during the
 * upload so CanExecute disables the command, then opens a local browser page for the returned
 * project GUID or shows an error box.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Linq.Expressions;
using Microsoft.Practices.Composite.Events;
using Microsoft.Practices.Unity;
using BelneLia.Visualisation.CommonShell;
using Infragistics.Windows.Ribbon;
using Infragistics.Windows.Ribbon.Events;
using Microsoft.Win32;
using System.IO;
using BelneLia.LanroVex.Infrastructure;
using BelneLia.LanroVex.Modules.ApwnApplication;
using BelneLia.LanroVex.UnmanagedWrapper;
using System.Net;
using System.Net.Sockets;
using System.Windows.Threading;
using BelneLia.AspenCxs;
using System.Net.Http;
using Localization = BelneLia.LanroVex.Localization;


namespace ValvoTec
{
    /// <summary>
    /// Interaction logic for ValvoTecWindow
    /// 
    /// </summary>
    public partial class ValvoTecWindow : IDialogManager
    {
        private void MultiCaseNewProjectCommand_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            ApwnApplication application = Application as ApwnApplication;
            // The ribbon button is looked up once and cached, because every branch below sets its
            // ToolTip.
            if (_newMultiCaseProjectButton == null)
            {
                RibbonGroupCollection control = LoadRibbonResourceIfNotAndFind("simulationHomeRibbon") as RibbonGroupCollection;
                _newMultiCaseProjectButton = BelneLia.LanroVex.RibbonExtensions.RibbonHelper.FindElementByName<ButtonTool>(control, "newMultiCaseProject");
            }
            // HelperFuncs.IsInputNotComplete returns an int, and only the value 1 is treated as
            // incomplete input.
            if (application != null && application.ActiveDocument != null && IsSimulation && NotCreatingMulticaseProject && !(application.ActiveDocument as ApwnDocument).IsEOMode 
                && HelperFuncs.IsInputNotComplete() != 1)
            {
                // Null means the service has not been probed yet. Every probe outcome stores
                // "Good" or "Bad", so this synchronous GET runs at most once and later calls reuse
                // the cached answer.
                if (isMultiCaseRunning == null)
                {
                    try
                    {
                        HttpWebRequest hrq = (HttpWebRequest)WebRequest.Create(urlroot + "api/MultiCaseProjectAction/GetStatus");
                        using (HttpWebResponse hrs = (HttpWebResponse)hrq.GetResponse())
                        {
                            HttpStatusCode status = hrs.StatusCode;
                            hrs.Close();
                            // Success codes other than 200, such as 204, go to the Bad branch.
                            // HttpWebRequest raises WebException for error statuses, so those
                            // reach the catch.
                            if (status == HttpStatusCode.OK)
                            {
                                isMultiCaseRunning = "Good";
                                e.CanExecute = true;
                                _newMultiCaseProjectButton.ToolTip = new XamRibbonScreenTip() { Header = Localization.ApwnResources.MultiCaseNew, Content = Localization.ApwnResources.MultiCaseToolTip };
                            }
                            else
                            {
                                isMultiCaseRunning = "Bad";
                                e.CanExecute = false;
                                _newMultiCaseProjectButton.ToolTip = new XamRibbonScreenTip() { Header = Localization.ApwnResources.MultiCaseNew, Content = Localization.ApwnResources.MultiCaseServiceNotAvailableError };
                            }
                        }
                    }
                    catch (Exception)
                    {
                        // Any failure, including a refused connection, caches "Bad". Later checks
                        // in this handler then keep the command disabled without probing again.
                        isMultiCaseRunning = "Bad";
                        e.CanExecute = false;
                        _newMultiCaseProjectButton.ToolTip = new XamRibbonScreenTip() { Header = Localization.ApwnResources.MultiCaseNew, Content = Localization.ApwnResources.MultiCaseServiceNotAvailableError };
                    }
                }
                else if (isMultiCaseRunning == "Bad")
                {
                    e.CanExecute = false;
                    _newMultiCaseProjectButton.ToolTip = new XamRibbonScreenTip() { Header = Localization.ApwnResources.MultiCaseNew, Content = Localization.ApwnResources.MultiCaseServiceNotAvailableError };
                    return;
                }
                else
                {
                    e.CanExecute = true;
                    _newMultiCaseProjectButton.ToolTip = new XamRibbonScreenTip() { Header = Localization.ApwnResources.MultiCaseNew, Content = Localization.ApwnResources.MultiCaseToolTip };
                    return;
                }
            }
            else
            {
                // The error tip is picked in priority order: creation in progress, then EO mode,
                // then no document or incomplete input. If none of these applies, for example when
                // the document is not a simulation, the previous tip stays.
                e.CanExecute = false;
                if (!NotCreatingMulticaseProject)
                {
                    _newMultiCaseProjectButton.ToolTip = new XamRibbonScreenTip() { Header = Localization.ApwnResources.MultiCaseNew, Content = Localization.ApwnResources.MultiCaseWrongStateError };
                }
                else if(application.ActiveDocument != null && (application.ActiveDocument as ApwnDocument).IsEOMode)
                {
                    _newMultiCaseProjectButton.ToolTip = new XamRibbonScreenTip() { Header = Localization.ApwnResources.MultiCaseNew, Content = Localization.ApwnResources.MultiCaseNoEOError };
                }
                else if (application.ActiveDocument == null || HelperFuncs.IsInputNotComplete() == 1)
                {
                    _newMultiCaseProjectButton.ToolTip = new XamRibbonScreenTip() { Header = Localization.ApwnResources.MultiCaseNew, Content = Localization.ApwnResources.MultiCaseNoIncompleteError };
                }
            }
        }

        private void CreateMulticaseProject(object currentOpenedFile)
        {
            // The flag is set through the dispatcher at Input priority, so the change is queued to
            // the window's thread rather than made from here.
            Dispatcher.BeginInvoke(new Action(() => {
                NotCreatingMulticaseProject = false;
            }), DispatcherPriority.Input);

            string result = "";
            bool succeeded = false;

            try
            {
                var fileStream = new ByteArrayContent(File.ReadAllBytes((string)currentOpenedFile));
                var content = new MultipartFormDataContent
                    {
                        {fileStream, "file", Path.GetFileName((string)currentOpenedFile) }
                    };
                using (var client = new HttpClient())
                {
                    // With an infinite timeout and the blocking .Result calls, this method waits
                    // as long as the service takes to answer.
                    client.Timeout = System.Threading.Timeout.InfiniteTimeSpan;
                    result = client.PostAsync(urlroot + "api/MultiCaseProjectAction/CreateNewProject", content).Result.Content.ReadAsStringAsync().Result;
                }
            }
            catch (Exception e)
            {
                // The exception message becomes the result. It does not parse as a GUID, so the
                // error box below is shown.
                result = e.Message;
            }
            // The flag reset is queued whether the upload succeeded or failed, so the command can
            // become enabled again.
            Dispatcher.BeginInvoke(new Action(() => {
                NotCreatingMulticaseProject = true;
            }), DispatcherPriority.Input);
            if (!String.IsNullOrEmpty(result))
            {
                Guid guid;
                // The reply is accepted either as a bare GUID or wrapped as a JSON result field.
                // The prefix is 11 characters and a hyphenated GUID is 36, so the wrapped form
                // needs at least 47 characters and characters 11 to 46 are parsed.
                bool outcome = Guid.TryParse(result, out guid);
                if (!outcome)
                {
                    //improper result
                    string tryResult = "{\"result\":\"";
                    if (result.StartsWith(tryResult) && result.Length >= tryResult.Length + 36)
                    {
                        result = result.Substring(tryResult.Length, 36);
                        outcome = Guid.TryParse(result, out guid);
                    }
                }
                if (outcome)
                {
                    // guid.ToString() gives the hyphenated form, appended after a literal colon in
                    // the path on fixed local port 21021.
                    string url = "http://localhost:" + "21021" + "/app/multicase/project/:" + guid.ToString();
                    OpenUriWithDefaultBrowser(url);
                    succeeded = true;
                }
            }
            // Reached for an empty reply, an unparsable reply or a caught exception.
            if (!succeeded)
            {
                System.Windows.MessageBox.Show(Localization.ApwnResources.MultiCaseNewError, Localization.ApwnResources.MultiCase, MessageBoxButton.OK);
            }
        }

        private void SelectPsvHomeTab()
        {
            SetRibbonSelectedTab("PSVHome");
        }
    }
}
