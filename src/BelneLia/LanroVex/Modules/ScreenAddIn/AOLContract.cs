/*
 * Gives an add-in access to services of the host application: temporary file names, context help,
 * creation of measurement blocks in the Cxs model tree, temp folder and project settings, the
 * backup-recovery option and the plant-data run flag. The only state kept is the Unity container;
 * each member resolves what it needs from it at call time or calls static helpers. Measurement
 * creation reads the existing child ids under the measurement path, inserts numbered TAGNAME and
 * DESCRIPTION rows, fills all of them with one batch set, then refreshes the flowsheet view.
 */
using System;
using System.IO;
using System.Linq;
using System.Collections.Generic;
using BelneLia.AspenCxs.CxsViewModel;
using BelneLia.AspenCxs;
using Microsoft.Practices.Unity;
using Microsoft.Practices.Composite.Events;
using BelneLia.LanroVex.AddInContracts;
using BelneLia.LanroVex.Infrastructure;
using BelneLia.LanroVex.UnmanagedWrapper;
using BelneLia.LanroVex.WpfSimdll;
using BelneLia.LanroVex.MMControls;
using BelneLia.LanroVex.Infrastructure.Events;
using BelneLia.LanroVex.Modules.ApwnApplication;

namespace BelneLia.LanroVex.Modules.ScreenAddIn
{
    public class AOLContract : IAOLContract
    {
        #region Constructor
        /// <summary>
        /// The container is only stored here. A null container makes ShowHtmlHelp do nothing and
        /// CreateMeasurementBlock return true untouched, but ModifiedCase has no such check.
        /// </summary>
        public AOLContract(IUnityContainer container)
        {
            _container = container;
        }
        #endregion

        #region Private Members
        private readonly IUnityContainer _container;
        /// <summary>
        /// Root of the measurement blocks in the model tree. Each named child block holds
        /// Input.TAGNAME and Input.DESCRIPTION lists whose children are numbered rows.
        /// </summary>
        private const string MeasurementPath = "Top.appModelV8.Flowsheeting Options.Measurement";
        #endregion

        #region IAOLContract Implementation
        public string GetTempFileFullNameWOExtension()
        {
            // Joins the process's current working directory, read at call time, with the helper's
            // temp name using a backslash. No extension is added.
            return Directory.GetCurrentDirectory() + "\\" + HelperFuncs.GetTempName();
        }

        public void ShowHtmlHelp(int helpId)
        {
            try
            {
                if (_container != null)
                {
                    // The as-cast yields null if the resolved application is of another type; the
                    // following ActiveWindow access then throws, and the catch logs it.
                    var app = _container.Resolve<IApwnApplication>() as ApwnApplication.ApwnApplication;
                    var win = app.ActiveWindow as ValvoTec.ValvoTecWindow;

                    if (win != null)
                    {
                        win.OnShowHtmlHelp("apwn", helpId);
                    }
                }
            }
            catch (Exception exception)
            {
                // Help errors are logged at low priority and never rethrown to the add-in.
                SystemEnvironment.Logger.Log(exception.Message, Microsoft.Practices.Composite.Logging.Category.Exception, Microsoft.Practices.Composite.Logging.Priority.Low);
            }
        }

        public bool CreateMeasurementBlock(List<MeasurementInfo> measurements, string measurementName)
        {
            bool result = true;
            try
            {
                if (_container != null)
                {
                    var cxsViewModel = _container.Resolve<CxsDataProvider>();
                    if (cxsViewModel != null)
                    {
                        bool isNewMeasurement = false;
                        // The block's existence is decided only by the child ids of the
                        // measurement root. A null or empty list means no block exists yet.
                        string[] chileds = CxsConverter.ValueToStringArray(cxsViewModel.BatchGet(MeasurementPath, "child_ids"));
                        if (chileds == null || chileds.Length == 0)
                        {
                            isNewMeasurement = true;
                        }
                        else
                        {
                            // Contains is an exact, case-sensitive string match, so "m1" and "M1"
                            // are treated as different blocks.
                            if (!chileds.Contains(measurementName))
                            {
                                isNewMeasurement = true;
                            }
                        }

                        //and this path:Top.appModelV8.Flowsheeting Options.Measurement.CurrentUnitsOfMeasurement.Input.TAGNAME.x
                        string TagName1 = MeasurementPath + "." + measurementName + "." + "Input" + "." + "TAGNAME";
                        //and this path:Top.appModelV8.Flowsheeting Options.Measurement.CurrentUnitsOfMeasurement.Input.DESCRIPTION.x:
                        string Description1 = MeasurementPath + "." + measurementName + "." + "Input" + "." + "DESCRIPTION";
                        if (isNewMeasurement)
                        {
                            // Creates the named block first. If this fails, no rows are added and
                            // the method returns false.
                            var retVal = cxsViewModel.InvokeAction(MeasurementPath, "InsertChild", true, measurementName);
                            if (retVal.Succeeded)
                            {
                                // A new block gets rows numbered from 1. For two measurements the
                                // rows are TAGNAME.1, TAGNAME.2, DESCRIPTION.1 and DESCRIPTION.2.
                                for (int idx = 0; idx < measurements.Count; idx++)
                                {
                                    // The results of the row inserts are ignored. A failed insert
                                    // shows up only through BatchSet returning false.
                                    cxsViewModel.InvokeAction(TagName1, "InsertChild", true, (idx + 1).ToString());
                                    cxsViewModel.InvokeAction(Description1, "InsertChild", true, (idx + 1).ToString());
                                }


                                if (result)
                                {
                                    // All tag and description values go in a single batch, so one
                                    // BatchSet call writes every row.
                                    CxsBatchRequestData data = new CxsBatchRequestData();
                                    for (int idx = 0; idx < measurements.Count; idx++)
                                    {
                                        //and this path:Top.appModelV8.Flowsheeting Options.Measurement.CurrentUnitsOfMeasurement.Input.TAGNAME.x
                                        data.AddRequest(TagName1 + "." + (idx + 1).ToString(), "value", null, measurements[idx].TagName);
                                        //and this path:Top.appModelV8.Flowsheeting Options.Measurement.CurrentUnitsOfMeasurement.Input.DESCRIPTION.x:
                                        data.AddRequest(Description1 + "." + (idx + 1).ToString(), "value", null, measurements[idx].DescriptionInModel);
                                    }

                                    // A failed batch only clears the result. The flowsheet refresh
                                    // below still runs.
                                    if (!(cxsViewModel.BatchSet(data)))
                                    {
                                        result = false;
                                    }
                                }                                                          
                            }
                            else
                            {
                                result = false;
                            }
                        }
                        else
                        {
                            int startIndex;

                            // For an existing block, new rows are appended after the highest
                            // numeric row id already under TAGNAME. The DESCRIPTION rows are
                            // assumed to use the same numbering.
                            string[] tagname_chileds = CxsConverter.ValueToStringArray(cxsViewModel.BatchGet(TagName1, "child_ids"));
                            if (tagname_chileds == null || tagname_chileds.Length == 0)
                            {
                                startIndex = 1;
                            }
                            else
                            {
                                List<int> childs = new List<int>();
                                foreach (var item in tagname_chileds)
                                {
                                    int convertedValue;
                                    // Ids that are not integers are skipped. If none parse, Max
                                    // throws on the empty list, the catch returns false, and the
                                    // refresh is skipped.
                                    if (Int32.TryParse(item, out convertedValue))
                                    {
                                        childs.Add(convertedValue);
                                    }
                                }

                                // Example: existing ids "1", "2" and "x" give startIndex 3, so two
                                // new measurements land in rows 3 and 4.
                                startIndex = childs.Max() + 1;
                            }

                            for (int idx = 0; idx < measurements.Count; idx++)
                            {
                                cxsViewModel.InvokeAction(TagName1, "InsertChild", true, (startIndex + idx).ToString());
                                cxsViewModel.InvokeAction(Description1, "InsertChild", true, (startIndex + idx).ToString());
                            }

                            if (result)
                            {
                                CxsBatchRequestData data = new CxsBatchRequestData();
                                for (int idx = 0; idx < measurements.Count; idx++)
                                {
                                    //and this path:Top.appModelV8.Flowsheeting Options.Measurement.CurrentUnitsOfMeasurement.Input.TAGNAME.x
                                    data.AddRequest(TagName1 + "." + (startIndex + idx), "value", null, measurements[idx].TagName);
                                    //and this path:Top.appModelV8.Flowsheeting Options.Measurement.CurrentUnitsOfMeasurement.Input.DESCRIPTION.x:
                                    data.AddRequest(Description1 + "." + (startIndex + idx), "value", null, measurements[idx].DescriptionInModel);
                                }

                                if (!(cxsViewModel.BatchSet(data)))
                                {
                                    result = false;
                                }
                            }                                                          
                        }

                        // Runs for both new and existing blocks whenever no exception occurred, so
                        // the view shows the inserted rows even when BatchSet failed.
                        var flowsheetViewModel = _container.Resolve<MMViewModel>();
                        flowsheetViewModel.UpdateDisplay(null);
                        flowsheetViewModel.UpdateAll();
                    }
                }
            }
            catch (Exception exception)
            {
                // Any exception, including one from resolving the view models, is logged and
                // reported only as false.
                SystemEnvironment.Logger.Log(exception.Message, Microsoft.Practices.Composite.Logging.Category.Exception, Microsoft.Practices.Composite.Logging.Priority.Low);
                result = false;
            }

            return result;
        }

        public bool IsRunTimeModeValid()
        {
            // No checks are made; every run-time mode is reported as valid.
            return true;
        }

        public string AOLTempFolderPath
        {
            get
            {
                // Both temp properties pass straight through to CaseFileSettings.Default, so a
                // value set here is seen by every other reader of those settings.
                return BelneLia.LanroVex.Infrastructure.CaseFileSettings.Default.AOLTempFolderPath;
            }

            set
            {
                BelneLia.LanroVex.Infrastructure.CaseFileSettings.Default.AOLTempFolderPath = value;
            }
        }
        
        public string AOLTempProjectName
        {
            get
            {
                return BelneLia.LanroVex.Infrastructure.CaseFileSettings.Default.AOLTempProjectName;
            }

            set
            {
                BelneLia.LanroVex.Infrastructure.CaseFileSettings.Default.AOLTempProjectName = value;
            }
        }
        
        public bool ShouldRecoverFromBackup
        {
            get
            {
                // True only when the helper returns exactly 1; any other value means no recovery
                // from backup.
                return HelperFuncs.MMGRGetEmerBkpDlgOption() == 1;
            }
        }
        public void ModifiedCase()
        {
            // The aggregator is resolved on every call. Subscribers receive DirtyFlag false with
            // "AOLContract" as the source.
            var eventAggregator = _container.Resolve<IEventAggregator>();
            var setDocumentDirtyEvent = eventAggregator.GetEvent<SetDocumentDirtyEvent>();
            setDocumentDirtyEvent.Publish(new SetDocumentDirtyEventArg { DirtyFlag = false, Source = "AOLContract" });
        }
        public void SetIsRunFromPlantData(bool isRunFromPlantData)
        {
            // Forwards the flag unchanged to the native helper.
            HelperFuncs.MMRunFromPlantData(isRunFromPlantData);
        }
        #endregion
    }
}
