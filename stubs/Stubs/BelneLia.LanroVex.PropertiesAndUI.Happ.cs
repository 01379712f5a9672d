// Stand-in for the maker's block customization pages of the engine's data tree
// (BelneLia.LanroVex.PropertiesAndUI.Happ): the page subtypes the program compares with.
namespace BelneLia.LanroVex.PropertiesAndUI.Happ
{
    /// <summary>Subtypes of the customization pages of a block; the safety ones name the device.</summary>
    public enum BlockCustomizationPageSubtype
    {
        PSVType_PSValve = 1,
        PSVType_PRD = 2
    }
}
