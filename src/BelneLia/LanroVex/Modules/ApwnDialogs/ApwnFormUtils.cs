/*
 * Builds a list of file type choices. Each FileFilterElement pairs a label, a wildcard pattern and
 * a HAPEXPType value with a selection flag. BuildFileFilterArray returns a new collection of these
 * elements, and a single boolean decides which ones it holds and in what order. Each label is
 * ApwnResources text followed by the pattern in parentheses, so Filter is for display and FileType
 * holds the bare pattern.
 */
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interop;
using BelneLia.LanroVex.Localization;
using BelneLia.LanroVex.MMControls;
using Microsoft.Practices.Unity;
using BelneLia.LanroVex.Modules.TormedorDialogs;

namespace BelneLia.LanroVex.Modules.ApwnDialogs
{
    /// <summary>
    /// All four values can be reassigned after construction, and Filter is not recomputed when
    /// FileType changes.
    /// </summary>
    public class FileFilterElement
    {
        private string m_filter;
        private string m_filetype;
        private HAPEXPType m_hapThing;
        private bool m_selected;

        public FileFilterElement(string filter, string filetype, HAPEXPType hapThing)
        {
            m_filter = filter;
            m_filetype = filetype;
            m_hapThing = hapThing;
            // Every element starts unselected, whichever branch built it.
            m_selected = false;
        }

        public string Filter
        {
            get { return m_filter; }
            set { m_filter = value; }
        }

        public string FileType
        {
            get { return m_filetype; }
            set { m_filetype = value; }
        }

        public HAPEXPType HapThing
        {
            get { return m_hapThing; }
            set { m_hapThing = value; }
        }

        public bool Selected
        {
            get { return m_selected; }
            set { m_selected = value; }
        }
    }

    class FileFilterArray
    {
        /// <summary>
        /// The result keeps the order of the Add calls, so index 0 is the backup entry in both
        /// branches. A true flag yields eleven entries and a false flag yields eight.
        /// </summary>
        static public Collection<FileFilterElement> BuildFileFilterArray(bool isLanroVex)
        {
            Collection<FileFilterElement> filters = new Collection<FileFilterElement>();
            if (isLanroVex)
            {
                // Backup maps to HAPEXP_BACKUP here but to HAPEXP_APRBACKUP in the other branch,
                // so the same label carries different enum values.
                filters.Add(new FileFilterElement(ApwnResources.FileType_Backup_File + " (*.bkp)", "*.bkp", HAPEXPType.HAPEXP_BACKUP));
                filters.Add(new FileFilterElement(ApwnResources.FileType_Report_File + " (*.rep)", "*.rep", HAPEXPType.HAPEXP_REPORT));
                filters.Add(new FileFilterElement(ApwnResources.FileType_Summary_File + " (*.sum)", "*.sum", HAPEXPType.HAPEXP_SUMMARY));
                filters.Add(new FileFilterElement(ApwnResources.FileType_Input_File_Without_Graphics + " (*.inp)", "*.inp", HAPEXPType.HAPEXP_INPUT));
                // FileType can hold several patterns joined by a semicolon, so this entry matches
                // either *.inp or *.apmbd.
                filters.Add(new FileFilterElement(ApwnResources.FileType_Input_Files_With_Graphics + " (*.inp;*.apmbd)", "*.inp;*.apmbd", HAPEXPType.HAPEXP_INPUT_WITH_GRAPHICS));
                filters.Add(new FileFilterElement(ApwnResources.FileType_Run_Messages + " (*.cpm)", "*.cpm", HAPEXPType.HAPEXP_RUNMSG));
                filters.Add(new FileFilterElement(ApwnResources.FileType_XML_Results_File + " (*.xml)", "*.xml", HAPEXPType.HAPEXP_SUMXML));
                filters.Add(new FileFilterElement(ApwnResources.FileType_History_File + " (*.his)", "*.his", HAPEXPType.HAPEXP_HISTORY));
                filters.Add(new FileFilterElement(ApwnResources.FileType_Problem_Definition_File + " (*.appdf)", "*.appdf", HAPEXPType.HAPEXP_PDF));
                // The two solver report entries exist only in this branch.
                filters.Add(new FileFilterElement(ApwnResources.FileType_EO_Solver_Report_File + " (*.atslv)", "*.atslv", HAPEXPType.HAPEXP_EOATSLV));
                filters.Add(new FileFilterElement(ApwnResources.FileType_DMO_Solver_Active_Bounds_Report_File + " (*.atact)", "*.atact", HAPEXPType.HAPEXP_EOATACT));
            }
            else
            {
                // Most types here use apr-prefixed extensions, while *.cpm and *.xml are shared
                // with the other branch and keep the same HAPEXPType values.
                filters.Add(new FileFilterElement(ApwnResources.FileType_Backup_File + " (*.aprbkp)", "*.aprbkp", HAPEXPType.HAPEXP_APRBACKUP));
                filters.Add(new FileFilterElement(ApwnResources.FileType_Report_File + " (*.aprrep)", "*.aprrep", HAPEXPType.HAPEXP_REPORT));
                filters.Add(new FileFilterElement(ApwnResources.FileType_Summary_File + " (*.aprsum)", "*.aprsum", HAPEXPType.HAPEXP_SUMMARY));
                filters.Add(new FileFilterElement(ApwnResources.FileType_Input_File + " (*.aprinp)", "*.aprinp", HAPEXPType.HAPEXP_INPUT));
                filters.Add(new FileFilterElement(ApwnResources.FileType_Run_Messages + " (*.cpm)", "*.cpm", HAPEXPType.HAPEXP_RUNMSG));
                filters.Add(new FileFilterElement(ApwnResources.FileType_History_File + " (*.aprhis)", "*.aprhis", HAPEXPType.HAPEXP_HISTORY));
                filters.Add(new FileFilterElement(ApwnResources.FileType_Problem_Definition_File + " (*.aprpdf)", "*.aprpdf", HAPEXPType.HAPEXP_PDF));
                // The XML entry comes last here, but in the first branch it sits between run
                // messages and history.
                filters.Add(new FileFilterElement(ApwnResources.FileType_XML_Results_File + " (*.xml)", "*.xml", HAPEXPType.HAPEXP_SUMXML));
            }
            return filters;
        }
    }
}
