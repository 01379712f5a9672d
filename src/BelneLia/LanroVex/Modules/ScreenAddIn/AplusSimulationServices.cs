/*
 * Supplies an add-in with the current simulation case: its file path, its model definition text
 * and its associated information string. The case and the application are resolved once, in the
 * constructor. The model definition is produced by exporting to a scratch file in the current
 * directory, reading that file back and deleting it, with the visible-suppress setting set to 0
 * during the export and restored afterwards. Changing the associated information publishes a
 * document dirty event only when the value actually differs.
 */
using System;
using System.IO;
using ValvoTec;
using BelneLia.AspenCxs;
using BelneLia.AspenCxs.CxsViewModel;
using BelneLia.LanroVex.AddInContracts;
using BelneLia.LanroVex.Infrastructure;
using BelneLia.LanroVex.Infrastructure.Events;
using BelneLia.LanroVex.UnmanagedWrapper;
using Microsoft.Practices.Unity;
using Microsoft.Practices.Composite.Events;
using Belnelia.EnergyAnalysis.ClassLibrary;
using Microsoft.Practices.Composite.Logging;
using BelneLia.LanroVex.MMControls;
using BelneLia.Visualisation.CommonShell;
using System.Xml.Serialization;

namespace BelneLia.LanroVex.Modules.ScreenAddIn
{
    public class AplusSimulationServices : ISimulationServices
    {
        #region Constructor
        public AplusSimulationServices(IUnityContainer container)
        {
            _container = container;
            _cxsCase = _container.Resolve<CxsCase>();
            _app = _container.Resolve<IApwnApplication>();
        }
        #endregion

        #region Private Members
        private readonly IUnityContainer _container;
        private readonly IApwnApplication _app;
        #endregion

        #region Private Members
        readonly CxsCase _cxsCase;
        /// <summary>
        /// This field keeps its value between calls. If the export file is missing or cannot be
        /// read, GetCurrentModelDefinition returns the previous call's text, or an empty string on
        /// the first call.
        /// </summary>
        private string _sRetString = string.Empty;
        #endregion

        #region ISimulationServices Implementation
        public string FileName
        {
            get
            {
                return _cxsCase.CaseFullFilePath;
            }
        }

        /// <summary>
        /// Gets the current model definition in the form of a string.
        /// </summary>
        /// <returns>
        /// The model definition string.
        /// </returns>
        public string GetCurrentModelDefinition()
        {
            if (_cxsCase != null)
            {
                // A fixed scratch name in the current working directory; it is overwritten and
                // deleted on each call.
                string fnamejunk = Directory.GetCurrentDirectory() + "\\$junk.bkp";

                // The old setting is saved here so it can be restored after the export, whether or
                // not a window was found.
                int OldValue = MmgSor.MMGetVisibleSuppressM();
                MmgSor.MMSetVisibleSuppressM(0);

                // Setting Trigger for Simulation Service before Export Process
                if (_app != null)
                {
                    IShellApplication App = _app as IShellApplication;
                    ValvoTecWindow win = App.ActiveWindow as ValvoTecWindow;
                    if (win != null)
                    {
                        // The window's m_triggerfromsimservices flag is set only when the
                        // application is not already dirty.
                        if (!(win.IsAppDirty()))
                        {
                            win.m_triggerfromsimservices = true;
                        }

                        // The converted Export result is discarded. Success is judged only by
                        // whether the scratch file exists afterwards.
                        CxsConverter.ValueToBoolean(_cxsCase.InvokeAction("Top.appModelV8.Custom Actions", "Export", 1, fnamejunk));
                    }
                }

                MmgSor.MMSetVisibleSuppressM(OldValue);

                if (File.Exists(fnamejunk))
                {
                    try
                    {
                        using (var sr = new StreamReader(fnamejunk))
                        {
                            _sRetString = sr.ReadToEnd();
                        }
                        // The file is deleted only after a successful read. Read errors are
                        // swallowed, which leaves the file and the previous string in place.
                        File.Delete(fnamejunk);
                    }
                    catch (Exception)
                    {
                    }
                }
            }

            return _sRetString;
        }

        /// <summary>
        /// Gets the current associated information, such as Aspen B-JAC.
        /// </summary>
        /// <returns>
        /// This function returns a string representing the associated information.
        /// </returns>
        public string GetCurrentAssociatedInformation()
        {
            return HelperFuncs.GetACEString();
        }

        /// <summary>
        /// Sets the current associated information, such as Aspen B-JAC.
        /// </summary>
        /// <param name="sVal">
        /// The associated information to set.
        /// </param>
        /// <returns>
        ///   Always <see langword="true" />.
        /// </returns>
        public bool SetCurrentAssociatedInformation(string sVal)
        {
            // The old value is read before the set so the two can be compared afterwards.
            string currentVal = HelperFuncs.GetACEString();
            HelperFuncs.SetACEString(sVal);

            // Uses an ordinal string comparison, so setting the same text again publishes no
            // event.
            if (sVal != currentVal)
            {
                var eventAggregator = _container.Resolve<IEventAggregator>();
                var setDocumentDirtyEvent = eventAggregator.GetEvent<SetDocumentDirtyEvent>();
                setDocumentDirtyEvent.Publish(new SetDocumentDirtyEventArg { DirtyFlag = false, Source = "PllantView" });
            }

            return true;
        }
        #endregion
    }
}
