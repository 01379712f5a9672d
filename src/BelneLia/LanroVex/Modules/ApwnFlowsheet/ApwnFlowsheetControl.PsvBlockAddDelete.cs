/*
 * Handles PSV block events raised by the flowsheet control and turns them into messages sent
 * through the active document's case. On delete, each semicolon-separated PSV name is mapped to a
 * full model path under Top.appModelV8 and gets its own DeletePSV message. On add, the stream path
 * is normalised and a create message is chosen by object type, with three MmgSor values saved
 * beforehand and restored afterwards. The begin and finish insert handlers only check pfs.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using BelneLia.Engineering.GridControls;
using BelneLia.LanroVex.UnmanagedWrapper;
using Microsoft.Practices.Unity;
using Microsoft.Win32;
using System.Windows.Threading;
using System.Windows.Forms;
using BelneLia.Visualisation.CommonShell.Infrastructure;
using BelneLia.Visualisation.CommonShell.Infrastructure.Wpf;
using BelneLia.LanroVex.Infrastructure;
using BelneLia.LanroVex.Infrastructure.Events;
using Microsoft.Practices.Composite.Events;
using System.Windows.Interop;
using BelneLia.ActivationDashboard.Infrastructure;
using BelneLia.ActivationDashboard.Infrastructure.Events;
using BelneLia.LanroVex.WpfFindComponent;
using BelneLia.LanroVex.Modules.ApwnApplication;

namespace BelneLia.LanroVex.Modules.ApwnFlowsheet
{
    /// <summary>
    /// Interaction logic for ApwnFlowsheetControl.xaml
    /// </summary>
    public partial class ApwnFlowsheetControl : ApwnDocumentControl
    {
        private void pfs_OnDeletePSVBlock(object sender, AxPFSCtrlLib._DPfsctrlEvents_OnDeletePSVBlockEvent args)
        {
            if (null == pfs) return;
            // A name list without semicolons yields one entry, and an empty string yields one
            // empty entry, which still gets a path and a message.
            String[] bstrPSVList = args.bstrPSVName.Split(';');
            String[] sStreamList = args.bstrStreamID.Split(';');

            // change [bstrPSVList] into blocks list
            for (int i = 0; i < bstrPSVList.Length; i++)
            {
                // With no subject, the PSV sits directly under the top-level PSValve collection.
                if (string.IsNullOrEmpty(FlowsheetSubject))
                {
                    bstrPSVList[i] = "Top.appModelV8.PSValve." + bstrPSVList[i];
                }
                else
                {
                    string sRef = bstrPSVList[i];

                    string subjectpath = string.Empty;
                    // Each subject segment except the last is followed by ".Data.Blocks."; the
                    // last is followed by ".Data.PSValve.". For subject "A.B" and name "P1" the
                    // result is "Top.appModelV8.Blocks.A.Data.Blocks.B.Data.PSValve.P1".
                    string[] subjectToSpilt = FlowsheetSubject.Split('.');
                    for (int j = 0; j < subjectToSpilt.Length; j++)
                    {
                        if (j == subjectToSpilt.Length - 1)
                        {
                            subjectpath += subjectToSpilt[j] + ".Data.PSValve.";
                        }
                        else
                        {
                            subjectpath += subjectToSpilt[j] + ".Data.Blocks.";
                        }
                    }
                    string gblockid = "Top.appModelV8.Blocks." + subjectpath + sRef;
                    bstrPSVList[i] = gblockid;
                }
            }

            ApwnDocument activedoc = ActiveDocument as ApwnDocument;

            // Names are converted before this check, so nothing is sent when there is no document
            // or case.
            if (null == activedoc || null == activedoc.Case) return;

            for (int i = 0; i < bstrPSVList.Length; i++)
            {
                // Adding 9, the length of ".PSValve.", to the index of its first occurrence gives
                // the bare name, so "Top.appModelV8.PSValve.P1" sends "DeletePSV P1" to that same
                // path.
                activedoc.Case.InvokeAction(bstrPSVList[i], "SendMessage", new object[] { "DeletePSV " + bstrPSVList[i].Substring(bstrPSVList[i].IndexOf(".PSValve.") + 9) });
            }
        }

        private void pfs_BeginInsertPSVBlock(object sender, EventArgs args)
        {
            if (null == pfs) return;
        }

        private void pfs_FinishInsertPSVBlock(object sender, EventArgs args)
        {
            if (null == pfs) return;
        }

        private void pfs_OnAddPSVBlock(object sender, AxPFSCtrlLib._DPfsctrlEvents_OnAddPSVBlockEvent args)
        {
            if (null == pfs) return;

            ApwnDocument activedoc = ActiveDocument as ApwnDocument;

            if (null == activedoc || null == activedoc.Case) return;

            // These three values are read before InvokeAction and written back afterwards, so the
            // action's changes to them do not persist.
            Int32 SCD = MmgSor.MMinqcpt();
            Int32 SPD = MmgSor.MMinqpgc();
            Int32 SED = MmgSor.MMinqnec();

            string bstrStreamFullPath = args.bstrStreamFullPath;
            // For example, "Data!S1" becomes "Data.S1", then "S1", then "Top.appModelV8.S1".
            bstrStreamFullPath = bstrStreamFullPath.Replace("!", ".");

            if (bstrStreamFullPath.StartsWith("Data."))
                bstrStreamFullPath = bstrStreamFullPath.Substring(5);

            bstrStreamFullPath = "Top.appModelV8." + bstrStreamFullPath;

            // Type 1 creates sizing and type 2 a rupture disk; any other type sends nothing, but
            // the saved values are still restored.
            if (1 == args.iPSVObjectType)
                activedoc.Case.InvokeAction(bstrStreamFullPath, "SendMessage", new object[] { "CreatePSVSizing" });
            else if (2 == args.iPSVObjectType)
                activedoc.Case.InvokeAction(bstrStreamFullPath, "SendMessage", new object[] { "CreateRuptureDisk" });

            // restore database
            MmgSor.MMsetcpt(SCD);
            MmgSor.MMsetpgc(SPD);
            MmgSor.MMsetnec(SED);
        }
    }
}
