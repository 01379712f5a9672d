/*
 * Implements IABEIntegration by resolving the CxsCase and IApwnApplication from the Unity
 * container and answering queries about the active simulation document. A CalcFully message from
 * the case sets a flag. IsSimulationRunUpToDate clears that flag when it rebuilds the report
 * summary, so the summary is rebuilt at most once per full calculation, and only while the
 * interactive load setting is 1. The other queries read the active ApwnDocument: selected blocks
 * (gathered on the UI thread), its data share, its problem mode, and the transfer flags on its top
 * record. Disposing removes the case message handler.
 */
using System;
using Microsoft.Practices.Unity;

using BelneLia.Adb.Interfaces;
using BelneLia.Adb.Acs;
using BelneLia.AspenCxs;
using BelneLia.LanroVex.AddInContracts;
using BelneLia.LanroVex.Infrastructure;
using BelneLia.LanroVex.UnmanagedWrapper;
using BelneLia.LanroVex.Modules.ApwnApplication;


using System.IO;

namespace BelneLia.LanroVex.Modules.ScreenAddIn
{
    /// <summary>
    /// Class implementing IABEIntegration interface
    /// </summary>
    public class ABEIntegration : IABEIntegration, IDisposable
    {
        private readonly IUnityContainer _container;
        private readonly CxsCase _cxsCase;
        private readonly IApwnApplication _app;
        /// <summary>
        /// Starts true so the first up-to-date check after construction can rebuild the summary;
        /// cxsCase_Message sets it and IsSimulationRunUpToDate clears it.
        /// </summary>
        private bool _bReportNeedsUpDating;

#pragma warning disable CS0414
        private string _sRetString = string.Empty;
#pragma warning restore CS0414
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="container">UnityContainer</param>
        public ABEIntegration(IUnityContainer container)
        {
            this._container = container;
            _cxsCase = _container.Resolve<CxsCase>();
            _app = _container.Resolve<IApwnApplication>();
            _bReportNeedsUpDating = true;

            // Subscribed here and removed in Dispose(bool); with no resolved case, no CalcFully
            // messages are ever seen.
            if (_cxsCase != null) _cxsCase.Message += cxsCase_Message;
        }

        /// <summary>
        /// Catch the cxsmessage
        /// </summary>
        /// <param name="sender">cxscase object</param>
        /// <param name="e">CxsMessages object</param>
        void cxsCase_Message(object sender, CxsMessageEventArgs e)
        {
            // One CalcFully message anywhere in the batch is enough to set the flag; other message
            // types leave it as it was.
            foreach (CxsMessage msg in e.Messages)
            {
                if (msg.MessageType == CxsMessageType.CalcFully)
                {
                    _bReportNeedsUpDating = true;
                }
            }
        }

        /// <summary>
        /// Whether Simulation Run Is Up To Date
        /// </summary>
        /// <returns>bool value</returns>
        public bool IsSimulationRunUpToDate()
        {
            // Out of date if MMinqpgc is positive or any of MMinqcpt, MMinqrsl or MMinqgpd returns
            // zero; these are checked before the case null check.
            if ((MmgSor.MMinqpgc()>0) || (MmgSor.MMinqcpt()==0) || (MmgSor.MMinqrsl()==0)||(MmgSor.MMinqgpd()==0)) return false;
            if (_cxsCase == null) return false;
            // Reads the value attribute of Top.Solver.InteractivelyLoad as an integer; the summary
            // is rebuilt only when it equals 1.
            var loadMode = CxsConverter.ValueToInt32(_cxsCase.BatchGet("Top.Solver.InteractivelyLoad", "value"));
            if (_bReportNeedsUpDating && loadMode == 1)
            {
                // Captures four MmgSor values before SimReportSum and writes each back through its
                // matching setter afterwards, so they hold their pre-report values when the method
                // returns.
                int targetCalcPerformed = MmgSor.MMinqcpt();
                int pgcstate = MmgSor.MMinqpgc();
                int necState = MmgSor.MMinqnec();
                int solutionRelated = MmgSor.MMinqrsl();

                SimHelper.SimReportSum();

                MmgSor.MMsetcpt(targetCalcPerformed);
                MmgSor.MMsetpgc(pgcstate);
                MmgSor.MMsetnec(necState);
                MmgSor.MMsetrsl(solutionRelated);

                _bReportNeedsUpDating = false;
            }

            return true;
        }

        /// <summary>
        /// Gets selected objects
        /// </summary>
        /// <returns>List of objects selected.</returns>
        public string[] GetSelectedObjects()
        {
            ApwnDocument apwnDoc = _app.ActiveDocument as ApwnDocument;
            if (apwnDoc == null) return null;
            System.Windows.Application.Current.Dispatcher.Invoke(new Action(() => 
            {
                // Cleared first so a null result means GetSelectedObjects stored nothing for this
                // call.
                apwnDoc.arrayOfPartialFlowsheetBlocksToCost = null;
                apwnDoc.GetSelectedObjects();
            }));
            
            return apwnDoc.arrayOfPartialFlowsheetBlocksToCost;
            
        }

        /// <summary>
        /// Returns ADB Top
        /// </summary>
        /// <returns>AdbTop reference</returns>
        public IAdbTop GetAdbTop()
        {
            ApwnDocument doc = _app.ActiveDocument as ApwnDocument;
            if (doc == null) return null;
            return doc.AspenDataShare;
        }

        /// <summary>
        /// Gets .apwz file name as per fix made for CR C4CSG-109
        /// </summary>
        /// <returns></returns>
        public string GetSimulationName()
        {
            // Returns null when there is no case or no file name; for example a case file
            // Plant.apwz yields Plant.
            if (_cxsCase?.CaseFileName != null)
                return Path.GetFileNameWithoutExtension(_cxsCase.CaseFileName); //returns FileName without extension
            else
                return null;
        }

        /// <summary>
        /// Returns if run type is valid
        /// </summary>
        /// <returns>bool</returns>
        public bool IsRunTimeModeValid()
        {
            return true;
        }

        /// <summary>
        /// Returns if operating mode is safety
        /// </summary>
        /// <returns>bool</returns>
        public bool IsInSafetyEnvironment()
        {
            ApwnDocument doc = _app.ActiveDocument as ApwnDocument;
            if (doc == null) return false;
            return doc.ActiveMode == ProblemModes.APE;
        }

        /// <summary>
        /// IsABEMappingDone details
        /// </summary>
        /// <returns>bool</returns>
        public bool IsABEMappingDone()
        {
            // Stays false when there is no active ApwnDocument; otherwise the flag is picked by
            // mode: AbeSeTransfer in APE mode, AbeSimTransfer in any other mode.
            bool isMapped = false;
            if(GetAdbTop()!=null)
            {
                var topRecord = new AcsTopRecord(GetAdbTop());
                if (IsInSafetyEnvironment()) isMapped = topRecord.AbeSeTransfer;
                else isMapped = topRecord.AbeSimTransfer;
            }
            return isMapped;
        }

        /// <summary>
        /// Destructor
        /// </summary>
        ~ABEIntegration()
        {
            Dispose();
        }

        /// <summary>
        /// To clear the initialized resources.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
        }

        /// <summary>
        /// Both callers pass true, so the message handler is always removed once either one runs.
        /// </summary>
        private void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (_cxsCase != null) _cxsCase.Message -= cxsCase_Message;
            }
        }
    }
}
