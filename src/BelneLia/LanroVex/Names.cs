/*
 * Holds the scripting command help as one string, built once by a StringBuilder when the class's
 * static field is initialized, with a banner followed by one line per command giving its name,
 * arguments and a short description.
 */
using System.Text;

namespace BelneLia.LanroVex
{
    internal static class Names
    {
        /// <summary>
        /// Each AppendLine adds Environment.NewLine after its text, so every entry sits on its own
        /// line and the result ends with a newline.
        /// </summary>
        private static string GetAPHelp()
        {
            StringBuilder sb = new StringBuilder();
            // The parameterless AppendLine adds only a newline, so the help starts with a blank
            // line that separates the banner from earlier output.
            sb.AppendLine();
            sb.AppendLine("-------------------------");
            sb.AppendLine(" LanroVex Command Help ");
            sb.AppendLine("-------------------------");
            // Entries follow the form "Name(arguments) - description"; names listed without
            // parentheses, such as Version, FilePath, StatusText and MemoryUsage, are properties
            // rather than calls.
            sb.AppendLine("Version - Returns the LanroVex version");
            sb.AppendLine("FilePath - Returns the path of current opened file");
            sb.AppendLine("StatusText - Returns the current message in the status bar");
            // Get and Set entries come in pairs for the same value, as with mode, tab, variable,
            // units, basis and setting.
            sb.AppendLine("GetMode() - Returns the current problem mode");
            sb.AppendLine("SetMode(string mode) - Sets the current problem mode");
            sb.AppendLine("LoadForm(string formPath) - Loads a form");
            sb.AppendLine("GetTab() - Returns name of active form tab");
            sb.AppendLine("SetTab(string tabName) - Sets the active tab in a form");
            sb.AppendLine("ShowVariables() - Displays a list of the scriptable variables in a form or in a table row view model ");
            sb.AppendLine("GetVariable(string varName) - Gets the variable value");
            // Square brackets mark an optional argument, here the units that may follow the value.
            sb.AppendLine("SetVariable(string varName, string/int/float value[, string units]) - Sets the variable value [and units]");
            sb.AppendLine("GetUnits(string varName) - Gets the variable units");
            sb.AppendLine("SetUnits(string varName, string units) - Sets the variable units");
            // The help describes table access as a sequence: SetTable chooses the table, SetRow
            // picks the row that variable calls then act on, and UnsetTable returns variable
            // access to the form page.
            sb.AppendLine("SetTable(string tableName) - Sets a table as the current table for variable access");
            sb.AppendLine("UnsetTable() - Restores the current form page for variable access");
            sb.AppendLine("GetRowCount() - Returns the number of rows in the current table");
            sb.AppendLine("SetRow(int row) - Sets the row index in the current table for variable access");
            sb.AppendLine("SaveTable(string colNameList, string fileName) - Saves the values of the table columns in colNameList to a tab delimeted file");
            // dialogArgs supplies answers for a dialog the button opens, so a script can run the
            // command without user input.
            sb.AppendLine("CmdButton(string buttonName, string dialogArgs) - Executes a command button and specifies the arguments for any dialog that appears");
            sb.AppendLine("NextButton() - Executes the Next button on a modal form");
            sb.AppendLine("DumpViewmodel() - Returns an xml dump of the viewmodel for the current form");
            sb.AppendLine("DumpViewmodelTo(string fileName) - Sends an xml dump of the viewmodel for the current form to file");
            sb.AppendLine("DumpProperty(string propertyName) - Returns an xml dump of the property or variable");

            // The blank source line adds nothing to the output; the file and run commands follow
            // straight after DumpProperty.
            sb.AppendLine("New(string templateFile) - Creates new case file from template");
            // The angle-bracketed option in Open and Run names the int argument that picks the
            // dialog response.
            sb.AppendLine("Open(string fileName, int option) - Opens a case file with upward compatibility dialog <option> ");
            sb.AppendLine("Save() - Saves to current case file ");
            sb.AppendLine("SaveAs(string fileName) - Saves the case to a file");
            sb.AppendLine("Export(string fileName) - Exports to a file");
            sb.AppendLine("Exit() - Closes the application ");
            sb.AppendLine("Run(int option) - Runs the active case with completion dialog <option>");
            sb.AppendLine("ReInit() - Re-initialize for new run");
            // SaveTrans names the transcript file and FlushTrans writes pending session output to
            // it, so SaveTrans comes first.
            sb.AppendLine("SaveTrans(string filename) - Specifies the file which will contain the session transcript");
            sb.AppendLine("FlushTrans() - Ensures transcript file is updated with latest session output");
            sb.AppendLine("RunScript(string fileName) - Runs a script file");
            sb.AppendLine("MemoryUsage - Returns the memory(Private Working Set) used");
            sb.AppendLine("ImportSummaryFile(string path) - Imports a summary file");
            // The block and stream commands that follow edit the flowsheet by name, each taking
            // the block name first.
            sb.AppendLine("AddBlock(string blockName, string blockType) - Add new block with specified name and block type");
            sb.AppendLine("AddInletStream(string blockName, string streamName) - Add Inlet stream to a specified block(Flowsheet/Section/GLOBAL form)");
            sb.AppendLine("AddOutletStream(string blockName, string streamName) - Add Outlet stream to a specified block(Flowsheet/Section/GLOBAL form)");
            sb.AppendLine("ChangeInletPort(string blockName, string inletStreamName, string newPortName) - Set new port name for a specified block and inlet stream (Flowsheet/Section/GLOBAL form)");
            sb.AppendLine("ChangeOutletPort(string blockName, string outletStreamName, string newPortName) - Set new port name for a specified block and outlet stream (Flowsheet/Section/GLOBAL form)");
            sb.AppendLine("FindAndSelectCompounds(string , params string[]) - Find compounds by compName and add specified compounds defined in compNames");
            sb.AppendLine("FindCompounds(string compName) - Return the number of components that have compound name or alias contain compName");
            sb.AppendLine("GetBasis(string sVarName) - Get Basis of a variable data");
            sb.AppendLine("GetVariableUnits(string sVarName) - Get a variable data’s units");
            sb.AppendLine("IsRunEnable() - Return true if Run was enabled");
            sb.AppendLine("SetBasis(string sVarName, string value) - Set Basis of a variable data");
            sb.AppendLine("SetCurrentFormAndPage() - Set the current form and page");
            // Setting values are taken as object, so any type can be passed and GetSetting returns
            // it back.
            sb.AppendLine("SetSetting(string name, object value) - Set an application setting");
            sb.AppendLine("GetSetting(string name) - Return the value of an application setting");

            // ToString copies the builder's contents into the string stored in APHelpText.
            return sb.ToString();
        }

        /// <summary>
        /// The static initializer runs GetAPHelp once, before the first read; because the field is
        /// public and not readonly, any assignment replaces the text for every later reader.
        /// </summary>
        public static string APHelpText = GetAPHelp();
    }
}
