using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using BelneLia.AspenCxs;
using BelneLia.LanroVex.Infrastructure;
using BelneLia.LanroVex.Infrastructure.Events;
using BelneLia.LanroVex.MMControls.CompositeEvents;
using BelneLia.LanroVex.UnmanagedWrapper;
using Microsoft.Practices.Composite.Events;
using Microsoft.Practices.Composite.Presentation.Events;
using Microsoft.Practices.Unity;

namespace BelneLia.LanroVex.Modules.ApwnApplication
{
    /// <summary>
    /// CxsCase to store all the data
    /// </summary>
    public sealed partial class ApwnDocument : DependencyObject, IApwnDocument, IDisposable, INotifyPropertyChanged
    {
        private void GothroughStreamGroupsAndSetStreamLineStyle()
        {
            // Without a case or container there is nothing to style; every early return before
            // line 73 happens before auto-run is touched.
            if (Case == null || UnityContainer == null)
            {
                return;
            }

            IStreamGroupPresenter streamGroupPresenter = UnityContainer.Resolve<IStreamGroupPresenter>();
            if (streamGroupPresenter == null)
            {
                return;
            }

            IEnumerable<StreamGroupInfo> allGroupsOrderByPriority = streamGroupPresenter.GetAllGroupsOrderByPriority();
            if (allGroupsOrderByPriority == null)
            {
                return;
            }

            List<StreamGroupInfo> lstGroupInfoOrderByPriority = allGroupsOrderByPriority.ToList();
            if (lstGroupInfoOrderByPriority.Count <= 0)
            {
                return;
            }

            //Retrieve all streams at first to loop all streams If necessary.
            List<string> lstAllStreams = streamGroupPresenter.FastQueryAllMaterialStreams().ToList();

            //key--GroupName,value--All streams of this group.
            Dictionary<string, List<string>> dicGroupNameToStreamDictionary = new Dictionary<string, List<string>>();
            // Inactive groups are left out, so a stream that belongs only to inactive groups is
            // cleared by the reset pass below. Two active groups with the same name would make Add
            // throw.
            for (int i = 0; i < lstGroupInfoOrderByPriority.Count; i++)
            {
                //If this group is not active, it means the default color.
                //don not need to add it here.Also In order to avoid copy stream for improving performance,
                //but at least we should sort GroupByPriority firstly.
                if (lstGroupInfoOrderByPriority[i].Active)
                {
                    dicGroupNameToStreamDictionary.Add(lstGroupInfoOrderByPriority[i].Name,
                                                        streamGroupPresenter.GetSelectedStreams(lstGroupInfoOrderByPriority[i].Name).ToList());
                }
            }

            // No active group and no stream: there is nothing to style or clear.
            if (dicGroupNameToStreamDictionary.Count <= 0 && lstAllStreams.Count <= 0)
            {
                return;
            }

            // Auto-run is switched off while many input values are written and restored at the
            // end, so the writes below don't each start a run. Any early return after this point
            // would leave it off.
            int autoRun = MmgSor.MMInqAutoRun();
            if (autoRun != 0)
            {
                MmgSor.MMSetAutorun(0);
            }
            // we need to consider we have set the color for a object ,and this object is in another active group,we will not
            // reset again since it will slow in this case.
            List<string> lstRefreshPFSStreams = new List<string>();
            List<string> lstSetPropertyHaveBeenStreams = new List<string>();
            for (int i = 0; i < lstGroupInfoOrderByPriority.Count; i++)
            {
                if (lstGroupInfoOrderByPriority[i].Active)
                {
                    // The dictionary holds every active group name, since it was filled from the
                    // same list with the same Active test.
                    List<string> lstObjects = dicGroupNameToStreamDictionary[lstGroupInfoOrderByPriority[i].Name];
                    if (lstObjects != null && lstObjects.Count() > 0)
                    {
                        string strLineStyle = lstGroupInfoOrderByPriority[i].LineStyle;
                        const string strLineStyleSource = "G";//For color, always Group.
                        foreach (string objectName in lstObjects)
                        {
                            // A stream already handled by a higher-priority group is skipped, so
                            // the first active group in priority order that lists a stream decides
                            // its style.
                            if(!(lstRefreshPFSStreams.Contains(objectName) || lstSetPropertyHaveBeenStreams.Contains(objectName)))
                            {
                                string objectPath = UtilitiesHelper.GetStreamObjectFullPath(objectName);
                                // in some cases, the last stream's group line style didn't reset after switch 
                                string streamLineStyle = CxsConverter.ValueToString(this.Case.BatchGet(string.Format("{0}.Input.LINESTYLE", objectPath), "value"));
                                string streamLineSource = CxsConverter.ValueToString(this.Case.BatchGet(string.Format("{0}.Input.LSSOURCE", objectPath), "value"));
                                // An empty style means no style at all, so the group style is
                                // written and the stream is queued for redraw.
                                if (string.IsNullOrEmpty(streamLineStyle))
                                {
                                    lstRefreshPFSStreams.Add(objectName);
                                    Case.BatchSet(string.Format("{0}.Input.LINESTYLE", objectPath), "value", lstGroupInfoOrderByPriority[i].LineStyle);
                                    Case.BatchSet(string.Format("{0}.Input.LSSOURCE", objectPath), "value", strLineStyleSource);
                                }
                                else
                                {
                                    // Streams whose source is "L" are left untouched here and in
                                    // the reset pass below, so neither group styling nor clearing
                                    // overrides them.
                                    if (string.Compare(streamLineSource, "L", StringComparison.InvariantCultureIgnoreCase) != 0) 
                                    {
                                        // Style already matches the group: no redraw is queued,
                                        // only the source is corrected to "G" when needed, and the
                                        // stream is marked as done.
                                        if (string.Equals(streamLineStyle, strLineStyle, StringComparison.InvariantCultureIgnoreCase))
                                        {
                                            if (string.Compare(streamLineSource, strLineStyleSource, StringComparison.InvariantCultureIgnoreCase) != 0)
                                            {
                                                Case.BatchSet(string.Format("{0}.Input.LSSOURCE", objectPath), "value", strLineStyleSource);
                                            }
                                            lstSetPropertyHaveBeenStreams.Add(objectName);
                                        }
                                        else
                                        {
                                            // A style change is queued for redraw; both the style
                                            // and its source must be written so the reset pass can
                                            // tell group styles apart.
                                            lstRefreshPFSStreams.Add(objectName);
                                            Case.BatchSet(string.Format("{0}.Input.LINESTYLE", objectPath), "value", strLineStyle);
                                            Case.BatchSet(string.Format("{0}.Input.LSSOURCE", objectPath), "value", strLineStyleSource);
                                        }                                        
                                    }
                                }
                            }

                        }
                    }
                }
            }
            //The reset code should at last or it will not work.
            foreach (string streamName in lstAllStreams)
            {
                // Membership is checked against every active group, not against the streams that
                // were set, so a stream in an active group keeps its style even when it was
                // skipped above.
                bool bIsHavingBeenAssigned = false;
                //Check if any stream belong to our group, if not, reset it.
                foreach (KeyValuePair<string, List<string>> kv in dicGroupNameToStreamDictionary)
                {
                    if (kv.Value.Contains(streamName))
                    {
                        bIsHavingBeenAssigned = true;
                        break;
                    }
                }
                if (!bIsHavingBeenAssigned)
                {
                    //If this stream is in Group0,means it is not belong to any group.
                    //We should let it use default color.
                    string objectPath = UtilitiesHelper.GetStreamObjectFullPath(streamName);
                    string sLineStyle = CxsConverter.ValueToString(this.Case.BatchGet(string.Format("{0}.Input.LINESTYLE", objectPath), "value"));
                    string sLineSource = CxsConverter.ValueToString(this.Case.BatchGet(string.Format("{0}.Input.LSSOURCE", objectPath), "value"));
                    //SKIP when it is Lquid,because if it is Liquid, color is determined by phase not by group.
                    // LINE related should clear beause the may be Group Values which is not stream value.
                    if (!string.IsNullOrEmpty(sLineStyle) && string.Compare(sLineSource, "L", StringComparison.InvariantCultureIgnoreCase) != 0)
                    {
                        Case.BatchSet(string.Format("{0}.Input.LINESTYLE", objectPath), "value", string.Empty);
                        Case.BatchSet(string.Format("{0}.Input.LSSOURCE", objectPath), "value", string.Empty);
                        // Guard against the same stream being published twice for redraw.
                        if (!lstRefreshPFSStreams.Contains(streamName))
                        {
                            lstRefreshPFSStreams.Add(streamName);
                        }
                    }
                }
            }

            // One event carries every changed stream, so the flowsheet is redrawn once rather than
            // once per stream.
            if (lstRefreshPFSStreams.Count > 0)
            {
                RefreshPFSStreamEventArgs e = new RefreshPFSStreamEventArgs() { StreamNames = lstRefreshPFSStreams };
                UnityContainer.Resolve<IEventAggregator>().GetEvent<RefreshPFSStreamEvent>().Publish(e);
            }

            // Restores the auto-run value read before the writes; a value of 0 was never changed,
            // so nothing is restored then.
            if (autoRun != 0)
            {
                MmgSor.MMSetAutorun(autoRun);
            }
        }

        private void OnRenameFlowsheetSectionEvent(RenameFlowsheetSectionEventArgs args)
        {
            //When use do copy flowsheet. We may copy pfs, it is not good use the deltree here
        }

        private void OnAddFlowsheetSectionEvent(AddFlowsheetSectionEventArgs args)
        {
            if (UnityContainer == null)
            {
                return;
            }

            //When I add a flowsheet section with out validation,there is no events.
            if (string.IsNullOrEmpty(args.FlowsheetSectionPath))
            {
                return;
            }

            // Listeners receive the flowsheet subject taken from the section path, not the full
            // path.
            string flowsheetName = UtilitiesHelper.RetrieveFlowshetSubjectFromPath(args.FlowsheetSectionPath);
            FlowsheetSectionChangedEventArgs flowsheetSectionChangedEventArgs = new FlowsheetSectionChangedEventArgs()
                                                                                    { FlowsheetSubject = flowsheetName };
            UnityContainer.Resolve<IEventAggregator>().GetEvent<FlowsheetSectionChangedEvent>().
                Publish(flowsheetSectionChangedEventArgs);
        }

        /// <summary>
        /// Get the object statusCode
        /// </summary>
        /// <param name="args"></param>
        private void OnPSVGetObjectStatusCodeEvent(PSVGetObjectStatusCodeEventArgs args)
        {
            if (string.IsNullOrEmpty(args.ObjectPath))
            {
                return;
            }

            // Outside relief-valve sizing mode only PSVMode is set to false, and StatusCode is
            // left as the caller set it.
            if (this.ActiveMode == ProblemModes.PSVExcelMode)
            {
                args.PSVMode = true;
                // The path must match the stored key exactly, since the lookup is by dictionary
                // key.
                if (m_dicStreamPathToStatusCode.Keys.Contains(args.ObjectPath))
                {
                    args.StatusCode = m_dicStreamPathToStatusCode[args.ObjectPath];
                }
                else
                {
                    // -1 marks a stream with no stored status code.
                    args.StatusCode = -1;//Default is -1
                }
            }
            else
            {
                args.PSVMode = false;
            }
        }

        /// <summary>
        /// Stream deleted from treeview.
        /// </summary>
        /// <param name="args"></param>
        private void OnPSVDeleteFromTreeViewEvent(PSVDeleteFromTreeViewEventArgs args)
        {
            // Route data is cleared only in relief-valve sizing mode; in other modes these inputs
            // stay as they are.
            if (this.ActiveMode != ProblemModes.PSVExcelMode)
            {
                return;
            }

            if (Case == null)
            {
                return;
            }

            // The stream path is used as given; each node is cleared only when it resolves, so a
            // stream lacking some of these inputs is still handled.
            string streamBasePath = args.StreamFullPath;
            CxsNode psvRoute0 = Case.ResolveNode(streamBasePath + ".Input.PSVROUTE0");
            CxsNode psvRoute1 = Case.ResolveNode(streamBasePath + ".Input.PSVROUTE1");
            CxsNode psvRoute2 = Case.ResolveNode(streamBasePath + ".Input.PSVROUTE2");
            CxsNode psvRoute3 = Case.ResolveNode(streamBasePath + ".Input.PSVROUTE3");
            CxsNode psvRoute4 = Case.ResolveNode(streamBasePath + ".Input.PSVROUTE4");
            CxsNode psvRoute5 = Case.ResolveNode(streamBasePath + ".Input.PSVROUTE5");

            CxsNode psvbx = Case.ResolveNode(streamBasePath + ".Input.PSVBX");
            CxsNode psvby = Case.ResolveNode(streamBasePath + ".Input.PSVBY");
            CxsNode psvlabelbox = Case.ResolveNode(streamBasePath + ".Input.PSVLABELBOX");
            // Emptying the six route points, the label position and the label box removes the
            // relief-valve drawing route of the removed stream.
            if (psvRoute0 != null)
            {
                psvRoute0.Value = string.Empty;
            }

            if (psvRoute1 != null)
            {
                psvRoute1.Value = string.Empty;
            }

            if (psvRoute2 != null)
            {
                psvRoute2.Value = string.Empty;
            }

            if (psvRoute3 != null)
            {
                psvRoute3.Value = string.Empty;
            }

            if (psvRoute4 != null)
            {
                psvRoute4.Value = string.Empty;
            }

            if (psvRoute5 != null)
            {
                psvRoute5.Value = string.Empty;
            }

            if (psvbx != null)
            {
                psvbx.Value = string.Empty;
            }

            if (psvby != null)
            {
                psvby.Value = string.Empty;
            }

            if (psvlabelbox != null)
            {
                psvlabelbox.Value = string.Empty;
            }

        }

        /// <summary>
        /// If need to suspend refresh, the problem here is: the sequentail.
        /// When the docs are refreshed, the ribbon States are not refreshed. 
        /// Set unSubscribe suspendRefresh
        /// UpdateRibbonButtonState and then subscribe refresh event.
        /// Use this function to determine which refresh event should be suspended.
        /// </summary>
        public bool SuspendRefresh
        {
            get;
            set;
        }

        /// <summary>
        ///  If can refresh or can not called by other thread.
        /// </summary>
        public string ObjectSolving
        {
            get;
            set;
        }


    }
}
