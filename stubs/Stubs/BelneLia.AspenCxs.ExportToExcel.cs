// Stand-in for the maker's export-to-spreadsheet dialogs (BelneLia.AspenCxs.ExportToExcel).
using System.Windows;

namespace BelneLia.AspenCxs.ExportToExcel
{
    public partial class ExcelExport : Window
    {
    }

    public partial class FrmExportResultMsg : Window
    {
    }
}
