/*
 * Assigns fixed help files and ids to a few known dialogs when they load. InContextGuidanceManager
 * calls it for windows the AOL agent did not handle. Any other window is left untouched, and the
 * first matching type wins.
 */
using System.Windows;
using BelneLia.LanroVex.MMControls;
using BelneLia.Visualisation.CommonShell.RibbonTools;
using BelneLia.AspenCxs.ExportToExcel;

namespace BelneLia.LanroVex.Modules.InContextGuidance
{
    internal static class SpecialWindowsAgent
    {
        public static void OnWindowLoaded(Window w)
        {
            if (w is SaveWorkspaceLayoutDialog)
            {
                MMInContextGuidance.SetHelpFile(w, "plotwiz.chm");
                MMInContextGuidance.SetHelpId(w, 9);
                return;
            }

            if (w is ManageSavedLayoutsDialog)
            {
                MMInContextGuidance.SetHelpFile(w, "plotwiz.chm");
                MMInContextGuidance.SetHelpId(w, 10);
                return;
            }

            // Both export windows share the same help file and id.
            if (w is ExcelExport || w is FrmExportResultMsg)
            {
                MMInContextGuidance.SetHelpFile(w, "userguide2.chm");
                MMInContextGuidance.SetHelpId(w, 1001);
                return;
            }
        }
    }
}
