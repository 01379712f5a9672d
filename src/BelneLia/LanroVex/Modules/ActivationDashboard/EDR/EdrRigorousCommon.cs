/*
 * Short-backed enums for exchanger conversion choices. The two split size-method enums reuse
 * SizeMethodEnum's numbers, so casts between them keep meaning.
 */
namespace BelneLia.LanroVex.Modules.ActivationDashboard.EDR
{
    public enum ExchangerType : short
    {
        SheelTube = 1,
        KettleReboiler,
        Thermosyphon,
        AirCooled,
        Plate
    }

    public enum ConvertMethodCatalogEnum : short
    {
        SizeExchchanger = 1,
        SpecifyExcahngerGeometry
    }

    public enum SizeMethodEnum : short
    {
        SizeInteractively = 1,
        SizeInteractiveTemplate,
        InputGeometry,
        ImportEDR
    }
    
    public  enum SizeInteractiveMethodEnum : short
    {
        SizeInteractively = 1,
        SizeInteractiveTemplate
    }

    public enum SizeGeometryMethodEnum : short
    {
        /// <summary>
        /// This starts at 3, so InputGeometry and ImportEDR keep the numbers they have in
        /// SizeMethodEnum.
        /// </summary>
        InputGeometry = 3,
        ImportEDR = 4
    }

    public enum EndPointOption
    {
        EndPoint = 0,
        EndPointWithUA
    }

    public enum EdrConvertRigorousDialogType : short
    {
        All = 0,
        SizeExchanger,
        SpecifyExcahngerGeometry
    }
}
