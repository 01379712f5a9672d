/*
 * Export kinds numbered implicitly from 0 (HAPEXP_USRDEF) to 20 (HAPEXP_APRPDF), so inserting or
 * reordering members renumbers every later value.
 */
namespace BelneLia.LanroVex.Modules.TormedorDialogs
{
    public enum HAPEXPType
    {
        HAPEXP_USRDEF,
        HAPEXP_BACKUP,
        HAPEXP_REPORT,
        HAPEXP_SUMMARY,
        HAPEXP_INPUT,
        HAPEXP_INPUT_GRAPHICS,
        HAPEXP_RUNMSG,
        HAPEXP_REPORT_INPUT,
        HAPEXP_REPORT_SUMMARY,
        HAPEXP_FLOWDYN,
        HAPEXP_PDYN,
        HAPEXP_DXF,
        HAPEXP_SUMXML,
        HAPEXP_HISTORY,
        HAPEXP_PFS,
        HAPEXP_PDF,
        HAPEXP_EOATSLV,
        HAPEXP_EOATACT,
        HAPEXP_INPUT_WITH_GRAPHICS,
        HAPEXP_APRBACKUP,
        HAPEXP_APRPDF
    }
}
