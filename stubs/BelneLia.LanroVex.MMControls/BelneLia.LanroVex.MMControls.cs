// Stand-in for the maker's LanroVex controls library (BelneLia.LanroVex.MMControls): the controls,
// services and contracts the program uses from it.
using System.Collections.Generic;
using System.Windows.Controls;
using BelneLia.Engineering.GridControls;

namespace BelneLia.LanroVex.MMControls
{
    /// <summary>Units of measure: names, lists and conversions by unit type.</summary>
    public partial interface IAdbUnitsProvider
    {
        string GetSIUnits(object unitType);

        string GetDefaultDisplayUnits(object unitType);

        IEnumerable<string> GetUnitsList(object unitType);

        double? Convert(object unitType, double valueFrom, string unitsFrom, string unitsTo);

        double? ConvertFromSI(object unitsType, double sSIValue, string unitsTo);

        string GetUnitsRowName(int unitsrow);
    }

    /// <summary>Supplies and takes the values of a scroll area's grid; registered under the scroll area's name.</summary>
    public partial interface IMMScrollAreaMSDataRetriever
    {
    }

    public partial interface IDataRetrieverServiceRowsRemover
    {
    }

    public partial interface IDataRetrieverServiceCellValueEditor
    {
    }

    /// <summary>A retriever that is told which scroll area it serves.</summary>
    public partial interface IDataRetrieverServiceViewHost
    {
        MMScrollAreaMS ScrollAreaOwner { get; set; }
    }

    /// <summary>A scroll area of a form, showing a vector property in a grid.</summary>
    public partial class MMScrollAreaMS : Control
    {
        public GridControl DataGrid { get; set; }
    }
}
