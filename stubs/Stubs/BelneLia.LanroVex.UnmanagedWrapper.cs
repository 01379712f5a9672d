// Stand-in for the simulation engine wrapper (BelneLia.LanroVex.UnmanagedWrapper): the calls into
// the native engine. No engine here: each call returns the default. The engine's document object,
// which the application creates by its ProgID, is COM-visible so that Windows can register it.
using System.Collections.Generic;
using BelneLia.Adb.Interfaces;

// Only the engine's document object below is registered for COM from this assembly.
[assembly: System.Runtime.InteropServices.ComVisible(false)]

namespace BelneLia.LanroVex.UnmanagedWrapper
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using AxPFSCtrlLib;
    using BelneLia.LanroVex.Aosapfs;

    /// <summary>
    /// The engine's document object, which the application creates by its ProgID
    /// ("Apwn.Document.IP." + the internal version) and attaches its case to. COM-visible, so that
    /// Windows registers it from this assembly (regasm, see the README); it holds nothing itself.
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(true)]
    [System.Runtime.InteropServices.ProgId("Apwn.Document.IP." + InternalVersion)]
    [System.Runtime.InteropServices.Guid("89a323c5-de36-4910-b1e7-3e567466f3b0")]
    [System.Runtime.InteropServices.ClassInterface(System.Runtime.InteropServices.ClassInterfaceType.AutoDispatch)]
    public partial class ApwnDocumentObject
    {
        /// <summary>The engine's internal version, which the program's InternalVersionString gives.</summary>
        public const string InternalVersion = "1.0";
    }

    /// <summary>The product's name and version as the engine reports them.</summary>
    public static partial class MMVersionHelper
    {
        public static string MVGetI18nProductNameM() { return "ValvoTec"; }

        /// <summary>Whether this is the properties-only variant; the stand-in is the full program.</summary>
        public static bool MVIsAspenProperties() { return false; }

        public static string DCGetLicenceInfoM()
        {
            return string.Empty;
        }

        public static string MDgetudefM()
        {
            return string.Empty;
        }

        public static string MVGetBuildNumberM()
        {
            return string.Empty;
        }

        public static string MVGetCopyRightYear()
        {
            return string.Empty;
        }

        public static string MVGetDashM()
        {
            return string.Empty;
        }

        public static string MVGetProductNameM()
        {
            return string.Empty;
        }

        public static string MVGetVersionDescriptionM()
        {
            return string.Empty;
        }

        public static string MVGetVersionStringM()
        {
            return string.Empty;
        }

        public static int MVGetProductCodeM()
        {
            return 0;
        }

        public static int MVGetCaseVersion() { return 0; }
    }

    /// <summary>The engine's summary grid calls: evaluate and size equipment. No engine: nothing is done.</summary>
    public static partial class SummaryGridWrapper
    {
        public static bool EvaluateEquipment(List<string> equipments, IntPtr callback, IntPtr window, out string errorMessage)
        {
            errorMessage = null;
            return false;
        }

        public static bool SizeEquipment(List<string> equipments, IntPtr callback, IntPtr window, out string errorMessage)
        {
            errorMessage = null;
            return false;
        }

        /// <summary>Maps the blocks to cost equipment; no cost engine here, so nothing is mapped.</summary>
        public static bool MapUnitOps(List<string> unitOps, IntPtr callback, IntPtr window, out string errorMessage)
        {
            errorMessage = null;
            return false;
        }

        public static bool UnMapUnitOps(List<string> unitOps, IntPtr callback, IntPtr window, out string errorMessage)
        {
            errorMessage = null;
            return false;
        }
    }

    /// <summary>The property packages the engine can import and export. No engine: none.</summary>
    public static partial class ImportPackageHelp
    {
        public static bool CheckPackageName(string name) { return false; }
        public static void ExportCapeOpen(string name, string description) { }
        public static ObservableCollection<PackageDetailCompItem> GetComponents() { return new ObservableCollection<PackageDetailCompItem>(); }
        public static ObservableCollection<PackageDetailCompItem> GetProperties() { return new ObservableCollection<PackageDetailCompItem>(); }
        public static ObservableCollection<PackageDetailCompItem> GetProperties1() { return new ObservableCollection<PackageDetailCompItem>(); }
        public static ObservableCollection<PackageDetailCompItem> GetPhases() { return new ObservableCollection<PackageDetailCompItem>(); }
        public static ObservableCollection<PackageTreeNodes> LoadThermoSystemData(string kind) { return new ObservableCollection<PackageTreeNodes>(); }
        public static string GetProIdFromStr(string clsid) { return null; }
        public static void GetDatasFromInterface(string package, string thermoSystem, string path) { }
        public static void GetDatasFromInterface1(string package, string thermoSystem, string path) { }

        public static void FinishImport() { }

        /// <summary>The package being imported: its case, description and file; no import is under way here.</summary>
        public static string GetCaseName() { return null; }
        public static string GetPackageDescription() { return null; }
        public static string GetFilePath() { return null; }
    }

    /// <summary>A component or property of a property package.</summary>
    public partial class PackageDetailCompItem
    {
        public string Name { get; set; }
    }

    /// <summary>A node of the property package tree: a package, a thermo system or a folder.</summary>
    public partial class PackageTreeNodes
    {
        private readonly ObservableCollection<PackageTreeNodes> _children = new ObservableCollection<PackageTreeNodes>();

        public string Name { get; set; }
        public string PackName { get; set; }
        public string Path { get; set; }
        public string Character { get; set; }
        public string HelpURL { get; set; }
        public string COVersion { get; set; }
        public string m_CLSID;
        public PackageTreeNodes Parent { get; set; }
        public ObservableCollection<PackageTreeNodes> Children { get { return _children; } }
    }

    /// <summary>A physical property the engine knows: its engine name and its description.</summary>
    public partial class StreamPropertyInfo
    {
        public string EngineName { get; set; }
        public string DisplayName { get; set; }
    }

    /// <summary>A component of the case as the engine lists it.</summary>
    public partial class ComponentItem
    {
        public string Name { get; set; }

        public string Casno { get; set; }
    }

    /// <summary>The engine's object lists and settings.</summary>
    public static partial class MmgSor
    {
        public static List<ComponentItem> GetComponentInfoM() { return new List<ComponentItem>(); }
        public static int MMinqcpt() { return 0; }
        public static int MMinqpgc() { return 0; }
        public static int MMinqnec() { return 0; }
        public static void MMsetcpt(int value) { }
        public static void MMsetpgc(int value) { }
        public static void MMsetnec(int value) { }

        public static IAdbTop GetActiveDocAdbTop() { return null; }

        public static int MMinqrsl() { return 0; }
        public static int MMinqgpd() { return 0; }
        public static void MMsetrsl(int value) { }
        public static int MMGetVisibleSuppressM() { return 0; }
        public static void MMSetVisibleSuppressM(int value) { }

        public static void CreateAnalysisSumbuf()
        {
        }

        public static void DeleteAnalysisSumbuf()
        {
        }

        public static void MoveAnalysisSumbuf()
        {
        }

        /// <summary>The engine's hint for the next run step; no engine here, so none.</summary>
        public static string GRinquireexc()
        {
            return null;
        }

        public static string GRinquirenxt()
        {
            return null;
        }

        public static int GRinquirerdy()
        {
            return 0;
        }

        public static int GRinquireust()
        {
            return 0;
        }

        public static int HAQueryRunStatusM()
        {
            return 0;
        }

        public static int MMGetSuppressM()
        {
            return 0;
        }

        public static int MMInqBestInput()
        {
            return 0;
        }

        public static int MMinqautorun()
        {
            return 0;
        }

        public static int MMinqcmp()
        {
            return 0;
        }

        public static int MMinqeop()
        {
            return 0;
        }

        public static int MMinqeoresults()
        {
            return 0;
        }

        public static int MMinqsmf()
        {
            return 0;
        }

        public static int MMGCanEnableUIThreadInEngSimulation()
        {
            return 0;
        }

        public static void GRsetmodM(int value)
        {
        }

        public static void MMSetBestInput(int value)
        {
        }

        public static void MMSetIs64bitAccessDriverPresent(int value)
        {
        }

        public static void MMsetautorun(int value)
        {
        }

        public static void MMseteop(int value)
        {
        }

        public static void MMseteoresults(int value)
        {
        }

        public static void MMsetsimrsl(int value)
        {
        }

        public static void MMsetsmf(int value)
        {
        }

        public static void SetCanned(int value)
        {
        }

        public static int HasErrorRunStatus(int kind, int id)
        {
            return 0;
        }

        public static void MMDumpFnnFiles(string fileName, string tempPath)
        {
        }

        public static void MMHappDialog(string title)
        {
        }

        public static int MMSBcancan(string path, int index, int first, int second)
        {
            return 0;
        }

        public static bool SolverThreadIsActive()
        {
            return false;
        }

        private static int _autoRun;
        private static int _edt;
        public static int HasErrorRunStatus(int lastRunCode, bool overlaysShown) { return 0; }
        /// <summary>Whether the last file the case was asked to open was there but in no format it reads (the case sets it).</summary>
        public static bool InvalidFormat() { return InvalidFormatOpened; }
        internal static bool InvalidFormatOpened;
        public static int MMInqAutoRun() { return _autoRun; }
        public static void MMSetAutorun(int value) { _autoRun = value; }
        public static void MMReconnectDataShare() { }
        public static int MMinqedt() { return _edt; }
        public static void MMsetedt(int value) { _edt = value; }
        public static int MMinqeorsl() { return 0; }

        /// <summary>Whether the column analyzer is on; no engine here, so 0 (off).</summary>
        public static int GRinqcolumnanalyzerM()
        {
            return 0;
        }

        /// <summary>Whether the engine's yes/no dialog of a run is up (1) or not (0); no engine here, so not.</summary>
        public static int MMGRInqIsSbSimYesNoDlgRaised() { return 0; }
    }

    /// <summary>The engine's parameter data calls. No engine: reads give nothing, writes do nothing.</summary>
    public partial class SmgeHelper
    {
        public static int Load_estimation_result_M { get; set; }
        public static int Load_reg_result_M { get; set; }
        public static int Load_retrieved_result_M { get; set; }
        public static int Purge_incomplete_params_M { get; set; }

        public static void MMLSfixsmg() { }
        public static void SimBeginWaitCursorM() { }
        public static void SimEndWaitCursorM() { }
        public static void CleanIwpInputParametersM(int cleanType) { }
        public static void SetReturnCurrent(int value) { }
        public static void SuspendMessageBox(int state) { }
        /// <summary>Creates a record in the engine's data; 0 (failed) without an engine.</summary>
        public static int SMCreateRecordM(int kind, string name, ref string id) { return 0; }
        public static string GetScalarValue(string field, string name, string component, int setno, int element, int attribute, int type) { return null; }
        public static void SetScalarValue(string field, string name, string component, string value, int setno, int element, int count, int attribute, int type) { }
        public static string GetPureComponentValue(string parameter, string field, string row, string component) { return null; }
        public static bool CheckRowIsEmpty(string parameter, string row, string component) { return true; }
        public static void SetPureComponentValue(string parameter, string field, string row, string component, string value, bool overwrite, int paramSet) { }
        public static void SetRegressionDBValue(string regression, string parameter, string componentI, string componentJ, string[] values) { }

        public IList<StreamPropertyInfo> GetAllPhysicalProperties() { return new List<StreamPropertyInfo>(); }
        public IList<string> GetPropertyAllowedComponents(StreamPropertyInfo property) { return new List<string>(); }
        public IList<string> GetPropertyAllowedSubstreams(StreamPropertyInfo property) { return new List<string>(); }
        public IList<string> GetPropertyAllowedPhases(StreamPropertyInfo property) { return new List<string>(); }
        public IList<string> GetPropertyAllowedBaseComponents(StreamPropertyInfo property) { return new List<string>(); }
        public IList<string> GetPropertyAllowedBasis(StreamPropertyInfo property) { return new List<string>(); }
        public IList<string> GetPressureUnitsList() { return new List<string>(); }
        public IList<string> GetTemperatureUnitsList() { return new List<string>(); }
        public string GetDefaultPressureUnits() { return null; }
        public string GetDefaultTemperatureUnits() { return null; }

        /// <summary>Creates (or updates) the property set for global data; no engine, so none is made and the id stays.</summary>
        public string CreatePropSetForGlobalData(string propSetId, string property, string component, string substream, string phase,
            string waterBasis, string baseComponent, string liquid2Component, double? temperature, string temperatureUnits,
            double? pressure, string pressureUnits)
        {
            return propSetId;
        }

        public void SMSetGlobalPropsetM() { }

        /// <summary>The one-based row of the definition removed from the plot variable group; 0 when none was found.</summary>
        public static int RemoveDefineFromPLOTVG(string definedVariableId)
        {
            return 0;
        }

        public static void SMSetIsFlowsheetMoveSelection(bool value) { }

        /// <summary>The variables of the node that the find attribute lists; none without the engine.</summary>
        public static ObservableCollection<PropertyItem> SMFetchFindVariablesWithIds(string searchString, object node, int rowNum, string findAttribute, bool useAlias)
        {
            return new ObservableCollection<PropertyItem>();
        }

        /// <summary>The names of the unit types, one a units row; none without the engine.</summary>
        public static ObservableCollection<string> SMGetUnitRowNames()
        {
            return new ObservableCollection<string>();
        }

        /// <summary>Creates the accessed variable in the container; 0, none created, without the engine.</summary>
        public static int SMAutoCreateVariableAcessing(string containerType, string containerId, string dataPath, string containerName, string variableType, string variableName, string id, int row, int canFV, ref string outVariableId)
        {
            return 0;
        }
    }

    /// <summary>The engine's thermodynamic data engine (TDE) calls. No engine: nothing is loaded or found.</summary>
    public static partial class TDEDialogHelp
    {
        public static bool IsTDEdllSetUp() { return false; }
        public static bool LoadTDE() { return false; }
        public static bool InitTDEFunctions() { return false; }
        public static void RetrieveTDEVersion(out string version, out string build) { version = null; build = null; }

        public static int GetComponentInfos(ref int seek, out string name, out string alias, out string casn)
        {
            name = null;
            alias = null;
            casn = null;
            return 0;
        }

        public static bool GetValueFromTDE(string name, string formula, string casn, int hasScale, double boilPoint, double molWeight, double liquidDensity,
            double heatOfFormation, double gibbsOfFormation, int hasMolStructure, string molStructurePath, int hasVapPres, double[] vapPresValues, double[] vapPresT, double[] vapPresUncert,
            int hasAntoine, int antoine, int hasCpData, double[] cpValues, double[] cpT, double[] cpUncert, int hasCpCoe, int cpCoe,
            int hasLiqRho, double[] liqRhoValues, double[] liqRhoT, double[] liqRhoUncert)
        {
            return false;
        }

        public static void GetUserDefinedScaleFromVaribaleExplorer(string component, out double boilPoint, out double molWeight, out double liquidDensity,
            out double heatOfFormation, out double gibbsOfFormation, out string boilPointUnit, out string keyName, out string record)
        {
            boilPoint = molWeight = liquidDensity = heatOfFormation = gibbsOfFormation = 0;
            boilPointUnit = keyName = record = null;
        }

        public static void CnvUserDefinedScaleUnitHelper(ref double boilPoint, string unit) { }

        public static bool GetUserDefinedDataNumFromVaribaleExplorer(string component, string property, out int count, out double tmin, out string units)
        {
            count = 0;
            tmin = 0;
            units = null;
            return false;
        }

        public static bool GetUserDefinedDataValueFromVaribaleExplorer(string property, double[] values, out string propId, double[] temperatures,
            out string names, double[] uncertainties, out string type, double tmin, string units)
        {
            propId = names = type = null;
            return false;
        }

        public static void CnvUserDefinedDataUnitHelper(string property, int count, double[] values, string propId, double[] temperatures,
            string names, double[] uncertainties, string type) { }

        public static bool GetValueStatus() { return false; }

        public static bool GetMixValueFromTDE(ref string name1, string alias1, ref string casn1, ref string name2, string alias2, ref string casn2, int dataType, int dataId)
        {
            return false;
        }

        public static bool GetMixValueStatus() { return false; }

        public static bool GetTernaryValueFromTDE(ref string name1, string alias1, ref string casn1, ref string name2, string alias2, ref string casn2,
            ref string name3, string alias3, ref string casn3, int dataType, int dataId)
        {
            return false;
        }

        public static bool GetTernaryValueStatus() { return false; }

        public static void GetMolefileFromVaribaleExplorer(string component, ref string molefileName) { }

        public static bool GetValueFromTDE(string name, string alias, string casn, int i1, int i2, int i3, int i4, int i5, int i6, int i7,
            string s1, int i8, string s2, string s3, string s4, int i9, int i10, int i11, string s5, string s6, string s7,
            int i12, int i13, int i14, string s8, string s9, string s10)
        {
            return false;
        }

        public static bool GetMixValueFromTDE(ref string name1, string alias1, ref string casn1, ref string name2, string alias2, ref string casn2, string s1, string s2)
        {
            return false;
        }

        public static bool GetTernaryValueFromTDE(ref string name1, string alias1, ref string casn1, ref string name2, string alias2, ref string casn2,
            ref string name3, string alias3, ref string casn3, string s1, string s2)
        {
            return false;
        }

        public static bool IsAPEDdllSetUp() { return false; }
        public static bool LoadAPED() { return false; }
        public static bool InitAPEDFunctions() { return false; }
        public static void TDEResizeForm(double width, double height) { }
        public static void GetGlobalDefaultProperty(out string globalProperty) { globalProperty = null; }
        /// <summary>Creates a data regression case of the data set's form with the property method; not created without the engine.</summary>
        public static bool CreateRegressionCase(string caseId, string dataSetForm, string propertyMethod) { return false; }
        public static void ChangeRunModeToDRS() { }

        public static ObservableCollection<string> GetPurePropertiesList() { return new ObservableCollection<string>(); }
        public static ObservableCollection<MixTureTreeNodes> LoadMixTureTreeNodesData(bool consistencyTest) { return new ObservableCollection<MixTureTreeNodes>(); }
        public static ObservableCollection<MixTureTreeNodes> LoadMixTureTreeNodesDataForTernary(bool consistencyTest) { return new ObservableCollection<MixTureTreeNodes>(); }

        /// <summary>Whether the pure property has data on the tab (1 parameters, 2 data, 3 values, 4 results), and how many records.</summary>
        public static bool CheckPureTabAvalilable(string property, int tab, out int recordCount) { recordCount = 0; return false; }
        public static bool RetrieveSinglePurePropDIPPRFamily(out string family, out string subFamily) { family = null; subFamily = null; return false; }

        public static bool RetrieveSinglePureProp(string property, out string name, out string description, out string unit, out double nominalValue,
            out int variables, double[] designParameterValues, ObservableCollection<string> designParameterDescriptions)
        {
            name = null;
            description = null;
            unit = null;
            nominalValue = 0;
            variables = 0;
            return false;
        }

        public static bool RetrieveSinglePurePropDataInfo(string property, bool predictedValues, out string name, out string unit, out int recordCount, out int variables)
        {
            name = null;
            unit = null;
            recordCount = 0;
            variables = 0;
            return false;
        }

        public static void RetrieveSinglePurePropDataDetail(string property, bool predictedValues, double[] values, double[] values1, double[] values2,
            double[] uncertainties, int[] status, ObservableCollection<string> citations) { }

        public static bool RetrieveSinglePurePropCitation(string property, string citationKey, out string citation, out string propertyName, out int pairType)
        {
            citation = null;
            propertyName = null;
            pairType = 0;
            return false;
        }

        public static bool RetrieveSinglePurePropEvaluatedResultsInfo(string property, out string citation, out string unit, out int pointCount, out int variables)
        {
            citation = null;
            unit = null;
            pointCount = 0;
            variables = 0;
            return false;
        }

        public static void RetrieveSinglePurePropEvaluatedResultsDetail(string property, double[] results, double[] results1, double[] results2) { }
        public static void RetrieveSinglePurePropParamName(string property, out string parameterName) { parameterName = null; }
        public static bool TDEReEvaluateHelper(string property, double lower, double upper, int points, double increment, double[] temperatures, double[] values) { return false; }

        public static void RetrieveSingleDataSet(string nodeName, int resultType, out string nodeType, out int propertyNameCount, out int unitCount, out string type, out bool legalData)
        {
            nodeType = null;
            propertyNameCount = 0;
            unitCount = 0;
            type = null;
            legalData = false;
        }

        public static void RetrieveSingleDataSetNodeNameShort(string nodeName, int resultType, out string shortName) { shortName = null; }

        /// <summary>Adds the points of a mixture data set to the caller's lists; no points without the engine.</summary>
        public static void RetrieveSingleDataSetDetail(string nodeName, int resultType, System.Collections.ArrayList values, System.Collections.ArrayList x1,
            System.Collections.ArrayList temperatures, System.Collections.ArrayList pressures, System.Collections.ArrayList uncertainties,
            System.Collections.ArrayList uncertaintiesX1, System.Collections.ArrayList uncertaintiesT, System.Collections.ArrayList uncertaintiesP,
            System.Collections.ArrayList x2, System.Collections.ArrayList y2, System.Collections.ArrayList uncertaintiesX2, System.Collections.ArrayList uncertaintiesY2) { }

        public static void RetrieveNodesSummary(string nodeName, int resultType, out string nodeType, out string component1, out string component2, out string number)
        {
            nodeType = null;
            component1 = null;
            component2 = null;
            number = null;
        }

        public static void RetrieveNodesSummary2(string nodeName, int resultType, out string points, out string year, out string isothermal, out string isobaric)
        {
            points = null;
            year = null;
            isothermal = null;
            isobaric = null;
        }

        public static bool PureParamSaveToForm(string property) { return false; }
        public static bool PureDataSaveToForm(string property, int resultType, bool replace) { return false; }
        public static bool BinarySaveToForm(string nodeName, int resultType, string formName, bool replace) { return false; }
        public static bool TernarySaveToForm(string nodeName, int resultType, string formName, bool replace) { return false; }

        public static void PrepareConsistencyTestHelper() { }
        public static void CallConsistencyTestHelper(string nodeName, int resultType) { }

        public static void RetrieveConsistencyTestResult(string nodeName, int resultType, out double overall, out double herington, out double vanNess,
            out double point, out double infinite, out double eos, out double endPoint, out int points)
        {
            overall = herington = vanNess = point = infinite = eos = endPoint = 0;
            points = 0;
        }

        public static void RetrieveConsistencyTestResultHerington(string nodeName, int resultType, double[] result, out int testOption) { testOption = 0; }
        public static void RetrieveConsistencyTestResultVanNess(string nodeName, int resultType, double[] result) { }
        public static void RetrieveConsistencyTestResultPoint(string nodeName, int resultType, double[] result) { }
        public static void RetrieveConsistencyTestResultInfinite(string nodeName, int resultType, double[] result) { }
        public static void RetrieveConsistencyTestResultEOS(string nodeName, int resultType, double[] result) { }
        public static void RetrieveConsistencyTestResultEND(string nodeName, int resultType, double[] result) { }
        public static void RetrieveConsistencyTestErrorMessage(string nodeName, int resultType, int test, out string message) { message = null; }

        /// <summary>Fills the caller's arrays with the points of every consistency-test plot; nothing to fill without the engine.</summary>
        public static void RetrieveConsistencyTestPlotAllData(string nodeName, int resultType, double[] calcPoints, double[] exptPoints4, double[] heringtonArea,
            double[] vanNessCalcs1, double[] vanNessCalcs2, double[] vanNessCalcs3, double[] vanNessCalcs4,
            double[] calcPoints1, double[] calcPoints2, double[] calcPoints3, double[] calcPoints4, double[] calcPoints5, double[] calcPoints6, double[] calcPoints7,
            double[] infiniteCalcs1, double[] infiniteCalcs2, double[] infiniteCalcs3, double[] exptPoints, double[] exptPoints2, double[] exptPoints3,
            double[] exptPoints5, double[] exptPoints6, double[] exptPoints7, double[] exptPoints8, double[] calcPoints8, double[] calcPoints9,
            double[] resultExpCoord, out int testOption)
        {
            testOption = 0;
        }
    }

    /// <summary>The engine's property database helpers.</summary>
    public static partial class APEDHelpers
    {
        /// <summary>Which database the registry key names; 0 when none is installed.</summary>
        public static int GetAspenDB(string registryPath) { return 0; }

        /// <summary>Reads the property database editor's configuration; no configuration here: 0, and no check asked.</summary>
        public static int ReadAPEDConfigurationFile(string registryKey, out bool isLicenseCheck) { isLicenseCheck = false; return 0; }
    }

    /// <summary>The engine's helpers: profile strings and object lists.</summary>
    /// <summary>Shows a help topic of a help file, as the engine asks.</summary>
    public delegate void HtmlHelpCallback(string helpFile, int helpCode);

    public static partial class HelperFuncs
    {
        private static HtmlHelpCallback _htmlHelpCallback;

        /// <summary>Keeps the shell's handler the engine calls to show its help.</summary>
        public static void SetHtmlHelpCallback(HtmlHelpCallback callback)
        {
            _htmlHelpCallback = callback;
        }

        public static string GetProfileStringValue(string section, string key, string defaultValue) { return defaultValue; }
        public static Dictionary<string, string> MMGetListAllObjectsOfaGivenType(int type) { return new Dictionary<string, string>(); }

        /// <summary>The units row of a unit type name; 0 when the engine knows none.</summary>
        public static int Fnduntrow(string unitType) { return 0; }

        public static string MMGRInqSIUnit(int unitsRow) { return null; }

        public static string GetUserUnit(int unitsRow) { return null; }

        public static string GetUnitList(int unitsRow) { return null; }

        public static string GetUnitRowName(int unitsRow) { return null; }

        public static int ConvertValue(int unitsRow, double valueFrom, string unitsFrom, string unitsTo, out double valueTo)
        {
            valueTo = 0;
            return 0;
        }

        public static double ConvertValueSIToName(int unitsRow, string unitsTo, double siValue) { return 0; }

        /// <summary>The web-help address of a help id of a help file; null without the engine's help map.</summary>
        public static void GetHtml5HelpMapUrlMM(string helpFileName, string helpId, out string fullUrl)
        {
            fullUrl = null;
        }

        /// <summary>The current date and time as a compact text, for names that must be unique per run.</summary>
        public static string GenerateDateString()
        {
            return System.DateTime.Now.ToString("yyyyMMddHHmmss", System.Globalization.CultureInfo.InvariantCulture);
        }

        public static string GetACEString() { return null; }
        public static void SetACEString(string value) { }
        public static int MMGRGetEmerBkpDlgOption() { return 0; }
        public static void MMRunFromPlantData(bool isRunFromPlantData) { }

        /// <summary>A new temporary file name; the stand-in takes it from the system.</summary>
        public static string GetTempName() { return System.IO.Path.GetFileNameWithoutExtension(System.IO.Path.GetRandomFileName()); }

        public static void AddWaitItem(int kind, bool first, bool second)
        {
        }

        /// <summary>Whether the embedded AI is enabled (1) or not (0); no engine here, so not.</summary>
        public static int EmbeddedAIEnabled()
        {
            return 0;
        }

        public static string GetLMProfileString(string section, string key)
        {
            return string.Empty;
        }

        public static int IsInputNotComplete()
        {
            return 0;
        }

        public static int MMGRinqmod()
        {
            return 0;
        }

        public static void SetDialogsSuppressed(bool suppressed)
        {
        }

        public static void SetForceRefreshForms(int value)
        {
        }

        public static void SetGlobalError(int value)
        {
        }

        public static void CAInitCBFuncsM(CASectionCallback register, CASectionCallback unregister) { }
        public static void CheckInTrackingKeysAll() { }
        /// <summary>Whether the folder is an engine run folder; no engine, so none is.</summary>
        public static bool CheckMMDir(string directory, bool showMessage) { return false; }
        public static void DisposeDataGridCage(string cageKey) { }
        public static bool GetDialogsSuppressed() { return _dialogsSuppressed; }
        private static bool _dialogsSuppressed;
        public static int GetProfileIntValue(string section, string key, int defaultValue) { return defaultValue; }
        public static string GetShellSettingsFile() { return null; }
        public static void InitializeWaitStruct() { }
        public static int MMHierClrflag() { return 0; }
        public static int MMPauseRefresh() { return 0; }
        public static void ReleaseWait(int item) { }
        public static void ReleaseWaitStruct() { }
        public static void RemoveCostDir(string directory, bool recursive) { }
        public static string ReplaceEnvironmentVariables(string text) { return text == null ? null : Environment.ExpandEnvironmentVariables(text); }
        public static void SESetStringSetting(string key, string value, bool persist) { }
        public static void SetAuxFileCB(AuxFileActionCallback callback) { }
        public static bool SetDataGridCage(string cageKey, int rows, int columns, int headerHeight, int[] rowsHeight, int[] columnsWidth, string[] columnsLabel, string[] contents, int[] align, int[] style) { return false; }
        public static void SetupDataGridCage(string cageKey) { }
        public static void SetGlobalTableValue(string key, object value) { }
        /// <summary>Checks the licence out and waits for the engine's document. No licence server here:
        /// the check-out always fails (false), whatever is passed.</summary>
        public static bool WaitForDocumentM(WaitCallback wait, SplashScreenCloseCallback splashClose, WaitErrorCallback waitError, bool automated) { return false; }

        /// <summary>The engine's data tree node at the path; null without the engine.</summary>
        public static object PathToIHNode(string path) { return null; }

        /// <summary>Checks out the licence feature for usage tracking; no licence server here, so refused (non-zero).</summary>
        public static int TrackEDRFeature(string feature) { return -1; }

        public static int UnTrackEDRFeature(string feature) { return -1; }

        /// <summary>The engine's mark of a missing value.</summary>
        public static double DNan()
        {
            return double.NaN;
        }

        /// <summary>A parameter value as a legend shows it.</summary>
        public static void HelperFormatParamValue(double value, out string text)
        {
            text = value.ToString("G6", System.Globalization.CultureInfo.CurrentCulture);
        }

        /// <summary>
        /// The streams of a user-defined stream group: the entries of its stream list in the active
        /// case, as the stream groups dialog writes them (no engine here to evaluate a condition).
        /// </summary>
        public static IEnumerable<string> MMGetSelectedStreamsByGroupName(string groupName)
        {
            var provider = BelneLia.AspenCxs.CxsCaseHelper.MyDataProvider;
            string path = "Top.appModelV8.Setup.Stream-Groups." + groupName + ".Input.STREAM_LIST";
            var streams = new List<string>();
            foreach (string id in BelneLia.AspenCxs.CxsConverter.ValueToStringCollection(provider.BatchGet(path, "child_ids")) ?? new Collection<string>())
                streams.Add(BelneLia.AspenCxs.CxsConverter.ValueToString(provider.BatchGet(path + "." + id, "value")));
            return streams;
        }

        /// <summary>The name of the engine's cost backup file; no engine here, so none.</summary>
        public static string GetEmrBkpFile()
        {
            return null;
        }

        /// <summary>The name of the engine's cost folder; no engine here, so none.</summary>
        public static string GetEmrCostDir()
        {
            return null;
        }

        /// <summary>Whether the engine asks for every form to be refreshed; no engine here, so 0 (no).</summary>
        public static int GetForceRefreshForms()
        {
            return 0;
        }

        /// <summary>Whether a run goes ahead with incomplete input (1) or not (0); no engine here, so not.</summary>
        public static int GetRunAnyWayValue() { return 0; }

        public static void MMGetVarGrpIds(out IList<string> groupIds) { groupIds = null; }

        public static void MMGetFVNVarIdNamesGivenGroupId(string groupId, out IList<string> variableIdNames) { variableIdNames = null; }

        public static void MMGetVarAttrGivenGroupIdAndVarName(string groupId, string variableName, string attributeName, out string value) { value = null; }
    }

    /// <summary>One row of the save-to-database tree.</summary>
    public partial class TdeSaveItemData : System.ComponentModel.INotifyPropertyChanged
    {
        private bool _save;

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        public bool Save
        {
            get { return _save; }
            set
            {
                _save = value;
                var handler = PropertyChanged;
                if (handler != null)
                    handler(this, new System.ComponentModel.PropertyChangedEventArgs("Save"));
            }
        }

        public string Column1 { get; set; }

        public string Column2 { get; set; }
    }

    /// <summary>The component list of the case's component specification.</summary>
    public static partial class ComponentSpecificationWrapper
    {
        public static bool IsReady { get { return false; } }

        public static string GetComponentID(int row) { return null; }
        public static string GetComponentType(int row) { return null; }
        public static string GetComponentName(int row) { return null; }
        public static string GetComponentAlias(int row) { return null; }
        public static string GetComponentCASN(int row) { return null; }

        public static bool IsDefaultedComponentID(int row) { return false; }
        public static bool IsDefaultedComponentType(int row) { return false; }
        public static bool IsDefaultedComponentName(int row) { return false; }
        public static bool IsDefaultedComponentAlias(int row) { return false; }
        public static bool IsDefaultedComponentCASN(int row) { return false; }

        public static bool UpdateComponentID(int row, string value, ref string errorMessage) { return false; }
        public static bool UpdateComponentID(int row, string value, bool fromGrid, ref string errorMessage) { return false; }
        public static bool UpdateComponentType(int row, string value, ref string errorMessage) { return false; }
        public static bool UpdateComponentName(int row, string value, ref string errorMessage) { return false; }
        public static bool UpdateComponentAlias(int row, string value, ref string errorMessage) { return false; }
        public static bool UpdateComponentCASN(int row, string value, ref string errorMessage) { return false; }

        public static bool DeleteComponents(IEnumerable<int> rows, ref string errorMessage) { return false; }
    }
    /// <summary>The engine's flowsheet helpers.</summary>
    public static partial class MMPFSHelper
    {
        /// <summary>The user's favourites folder of the file dialogs; null without the engine.</summary>
        public static string GetFavoritesPath() { return null; }

        /// <summary>The stored drawing text of the flowsheet at the hierarchy path; null when there is none.</summary>
        public static string GetHierarchyModelPFSVData(string hierarchyName)
        {
            return null;
        }

        /// <summary>The reconcile values of the streams at a node (or of the blocks below it), by path; no engine here, so none.</summary>
        public static System.Collections.Generic.Dictionary<string, string> FindNodeStreamsReconcile(object node)
        {
            return new System.Collections.Generic.Dictionary<string, string>();
        }

        public static System.Collections.Generic.Dictionary<string, string> TraversalBlocksReconcileNodes(object node)
        {
            return new System.Collections.Generic.Dictionary<string, string>();
        }

        public static bool CanReconcileObjects()
        {
            return false;
        }

        public static List<string> GetAllHierarchies()
        {
            return new List<string>();
        }

        public static Dictionary<string, Dictionary<string, string>> GetAllPSVScenarios()
        {
            return new Dictionary<string, Dictionary<string, string>>();
        }

        public static Dictionary<string, string> GetDisconnectedPSVBlocks(bool all)
        {
            return new Dictionary<string, string>();
        }

        public static bool IsBlockHierarchy(string path)
        {
            return false;
        }

        public static string GetHierarchyBlockList(string hierarchyPath) { return null; }
        public static string GetHierarchyList() { return null; }
        public static string GetHierarchyStreamList(string hierarchyPath) { return null; }
        public static string GetSelectedBlockListForCosting(BelneLia.LanroVex.Aosapfs.IAModel flowsheet, ref int reserved) { return null; }
        public static bool IsValidHierarchyModel2(object hierarchyNode) { return false; }
        /// <summary>Whether the engine shows the model of the node; without the engine nothing is hidden.</summary>
        public static bool IsModelVisible(object node) { return true; }
        public static string GetBlockBaseTypeName(string blockPath) { return null; }
        public static string GetNodeDescription(string nodePath, bool isSubObject) { return null; }
        public static int GetNodeStatusCode(string nodePath) { return 0; }
        public static string GetNodeStatusByPath(string activePath) { return null; }
        public static Dictionary<string, string> TraversalReconcileNodes() { return new Dictionary<string, string>(); }

        /// <summary>The blocks of a hierarchy with their types as item text; none without the engine.</summary>
        public static string GetHierarchyBlockAndTypeList(string hierarchyPath) { return null; }

        /// <summary>The streams of the given type in all hierarchies ("a.b" to "s1;s2;"); none without the engine.</summary>
        public static Dictionary<string, string> GetAllHierarchiesStreamList(string streamType, bool includeTopLevel) { return new Dictionary<string, string>(); }

        public static bool IsValidHierachyModel(BelneLia.LanroVex.Aosapfs.IAModel model) { return false; }
        public static string GetNextSectionId(BelneLia.LanroVex.Aosapfs.IAModel model) { return null; }
        public static bool IsStreamNameExisted(BelneLia.LanroVex.Aosapfs.IAModel model, string streamName, bool isHierarchy) { return false; }
        public static bool IsModelTypeController(string modelType) { return false; }
        /// <summary>Adds a block ("id!type") to the model; no engine here, so none is added.</summary>
        public static bool AddBlock(BelneLia.LanroVex.Aosapfs.IAModel model, bool isHierarchy, string blockIdAndType, ref string errorMessage) { return false; }

        public static void GetHierarchyModel(string nodePath, IAModel rootModel, ref object hierarchyModel) { }
        public static void LoadHierarchyModelPFSVData(AxPfsctrl pfs, string hierarchyName) { }
        public static void SaveHierarchyModelPFSVData(AxPfsctrl pfs, string hierarchyName) { }
        public static void CapeOpenCOEditModel(IAModel model) { }
        public static void CopyBirdcage(int beadNumber, ref object birdcage) { }
        public static void SetModelTypeChanged(string dataPath, IAModel rootModel, string modelType) { }
        public static void CopyObject(AxPfsctrl pfs, IAModel rootModel, bool copy) { }
        public static int CanPaste() { return 0; }
        public static void CheckConflict() { }

        public static uint NodeGetReconcileOption(IAModel model, ref bool tpSpecified, ref bool cfSpecified, ref bool allVisitedSpecified) { return 0; }
        public static void ReconcileModel(IAModel model, uint longCode) { }
        public static bool GetGroupReconcileOption(IAModel rootModel, ref int modelType, ref bool tpSpecified, ref bool cfSpecified, ref bool allVisitedSpecified, ref bool arbitraryRecycleTear) { return false; }
        public static void GroupReconcileModel(IAModel rootModel, uint longCode, List<string> nodesWithH2oMixSpec) { }
        public static Dictionary<string, string> GetNodesGroupReconcileBeforeInformation() { return new Dictionary<string, string>(); }
        public static Dictionary<string, string> GetNodesGroupReconcileAfterInformation() { return new Dictionary<string, string>(); }
        public static uint GetReconcileAllOption(ref bool tpSpecified, ref bool cfSpecified, ref bool allVisitedSpecified) { return 0; }
        public static void ReconcileAll(uint longCode) { }
        public static bool IsStreamNeedReconcile(IAModel stream) { return false; }

        public static bool IsInitSection(IAModel rootModel, ref string sectionName, ref bool isInitSection) { return false; }
        public static bool NewAndChangeSection(IAModel rootModel, string sectionId, ref bool idSame) { return false; }
        public static void ChangeSection(IAModel rootModel, string sectionId) { }
        public static string GetSectionList(IAModel rootModel, ref string currentSection) { return string.Empty; }
        public static void SetCurrentSection(IAModel rootModel, string section) { }

        public static string GetStreamTypeName(IAModel stream) { return string.Empty; }
        public static void GetStreamInfo(IAModel stream, ref int row, ref int column, ref int row1, ref int column1, ref int labelOffset, ref string streamRef, ref string productName, ref string direction, ref string portDatum, ref string typeName) { }
        public static string GetDefaultBlockName(IAModel rootModel, bool isRootLevel) { return null; }
        public static string GetDefaultStreamId(IAModel rootModel, bool hierarchy) { return null; }
        public static bool IsPortAvailableForBlock(string blockPath) { return false; }
        public static string CreateNewStream(IAModel rootModel, bool isRootLevel, string path, string productname = null, string parameterType = null) { return null; }
        public static void BindStreamToBlock(int row, int column, int row1, int column1, int labelOffset, string streamRef, string productName, string direction, string portDatum, string blockId, string streamId, string path) { }
        public static void HighlightNewBlock(IAModel rootModel, string blockId) { }
        public static bool CanJoinStreams(IAModel rootModel, ref string message) { return false; }
        public static void JoinStreams(IAModel rootModel) { }
        public static void BreakStream(string streamId, string newName, string oldName, string prefix, IAModel rootModel) { }
        public static void GetStreamClass(IAModel stream, out string streamClassName, out bool classNameExists) { streamClassName = null; classNameExists = false; }
        public static void SaveStreamClass(IAModel stream, string streamClassId) { }
        public static void ExportFileWizardHierarchy(IAModel selectedModel, IAModel rootModel) { }

        public static bool GetBatchProcessFlag(string hierarchyPath) { return false; }
        public static void SetBatchProcessFlag(string hierarchyPath, bool batch, bool children) { }
        public static List<string> GetAllChildHierarchies(string hierarchyPath) { return new List<string>(); }
        public static int GetModelProcessType(string modelName) { return 0; }

        public static void AddBlock(IAModel rootModel, string blockType, string blockName) { }
        public static void DeleteBlock(IAModel rootModel, string blockName) { }
        public static void AddStream(IAModel rootModel, string streamType, string streamName) { }
        public static void DeleteStream(IAModel rootModel, string streamName) { }
        public static void AddConnection(IAModel rootModel, string streamId, string blockId, string portName) { }
        public static void DeleteConnection(IAModel rootModel, string streamId, string blockId, string portName) { }

        public static Dictionary<string, string> TraversalBlockReconcileNodes(object node) { return new Dictionary<string, string>(); }
    }

    /// <summary>The engine's cost evaluation of a case.</summary>
    public partial class EconomicAnalysisHelp
    {
        /// <summary>Writes the results of one block to a file and gives its path; null without an engine.</summary>
        public string GenerateBlockResults(string blockId) { return null; }

        /// <summary>The cost engine's states.</summary>
        public enum ECStatus
        {
            ecNone = 0,
            ecValidated = 5,
            ecEvaluating = 6
        }

        private static int _activeStatus;

        /// <summary>Whether the economic analysis is active for the case, as last set.</summary>
        public static object GetEcnomicActiveStatus() { return _activeStatus; }
        public static void SetEcnomicActiveStatus(int status) { _activeStatus = status; }
        public static void SetGRStatus(int status) { }

        public bool IsConnected() { return false; }
        public void SetInputChanged() { }
        public bool SendAspenICARUSReportIsEnabled() { return false; }
        public void SendAspenICARUSReport(long hwnd, string caseFileName) { }

        public static string CostRecordScenarioName() { return null; }
        public static string GetICFileName(string filePath) { return null; }

        public bool CanExecute() { return false; }
        public string CloseScenario() { return null; }
        public int DeleteScenario() { return 0; }
        public int Evaluate(IntPtr callback, int mode) { return 0; }
        public bool GetIsDone() { return false; }
        public void GetStatus(out int status, out string reason) { status = 0; reason = null; }
        public bool IsIcariusInstalled() { return false; }
        public bool IsPartialFlowsCostingEnabled() { return false; }
        public void LMSEBlock(string[] blockIds, string path, int automatic, out int retc, out string errMsg, IntPtr callback) { retc = 0; errMsg = null; }
        public int Load(IntPtr callback) { return 0; }
        public int Map(IntPtr callback) { return 0; }
        public void MapSizeEvaluteUnitOpsSilent(string[] blockIds, out int retc, out string errMsg, IntPtr callback) { retc = 0; errMsg = null; }
        public bool NeedsLoading() { return false; }
        public void OpenInvestmentAnalysis() { }
        public int RestoreCosting(int hwnd, string fullPath, ref int status, out string errMsg, string newFile, string previousScenario) { errMsg = null; return 0; }
        public void SaveScenarioAs(string fileName, out int ret, out string output) { ret = 0; output = null; }
        public string ScenarioName() { return null; }
        public void SetStopEvaluating(bool stop) { }
        public void SetWndPtr(int hwnd) { }
        public int Size(IntPtr callback) { return 0; }
        public void UpdateIcarusStatus() { }
        public void UpdateShellStatus() { }

        /// <summary>Whether the licence allows the cost evaluation; no licence server here, so refused.</summary>
        public bool IsEnabled() { return false; }

        public bool IsIcarusDirty() { return false; }

        /// <summary>Marks the cost scenario as modified (nonzero) or not; no cost engine here.</summary>
        public void SetIsDirty(int isDirty)
        {
        }
    }

    /// <summary>How a variable is accessed in a variable group.</summary>
    public enum VarAcessType
    {
        ADD,
        DELETE,
        Accessible
,        Add     }

    /// <summary>The engine's energy analysis of a case.</summary>
    public partial class EnergyAnalysisHelp
    {
        /// <summary>Whether the energy analysis is installed, and enabled; no engine here, so not.</summary>
        public bool IsInstalled() { return false; }

        public bool IsEnabled() { return false; }

        /// <summary>Whether the licence allows activating the energy analysis; refused likewise.</summary>
        public bool IsEnabledForActivation() { return false; }
    }

    /// <summary>The engine's export of a case to dynamics.</summary>
    public partial class DynamcisHelper
    {
        /// <summary>Whether the case can go to dynamics (non-zero) or not; the stand-in has no engine, so not.</summary>
        public static int CanExportDynamicsFlowDriven()
        {
            return 0;
        }

        public static int CanRunPressureChecker()
        {
            return 0;
        }

        public static void RunPressureChecker()
        {
        }

        public void ExportDynamicsFlowDriven(string filePath)
        {
        }

        public void ExportDynamicsPressureDriven(string filePath)
        {
        }

        public void UpdateDynamicsFlowDriven(string filePath)
        {
        }

        public void UpdateDynamicsPressureDriven(string filePath)
        {
        }
    }

    /// <summary>The engine's simulation calls.</summary>
    public static partial class SimHelper
    {
        public static void SimBndopt(int option)
        {
        }

        public static void SimReportSum()
        {
        }

        /// <summary>Writes the text to the engine's control panel; no engine here.</summary>
        public static void Echo(string text) { }

        /// <summary>Whether the block is in a batch hierarchy (1) or not (0); no engine here, so not.</summary>
        public static int SimIsBlockInBatchHierarchyM(string blockId) { return 0; }
    }

    /// <summary>Reads the status a batch run of the engine left in its status file; 0 without the engine.</summary>
    public static partial class JobStatus
    {
        public static int GetAPRunStatus(string statusFilePath)
        {
            return 0;
        }
    }
    /// <summary>One row of the TDE result grids: a row index and up to seven column texts.</summary>
    public partial class TdeConfigItemData
    {
        public string RowIndex { get; set; }
        public string Column1 { get; set; }
        public string Column2 { get; set; }
        public string Column3 { get; set; }
        public string Column4 { get; set; }
        public string Column5 { get; set; }
        public string Column6 { get; set; }
        public string Column7 { get; set; }

        public string Column8 { get; set; }
        public string Column9 { get; set; }
        public string Column10 { get; set; }
        public string Column11 { get; set; }
        public string Column12 { get; set; }
        public string TernaryColumn1 { get; set; }
        public string TernaryColumn2 { get; set; }
        public string TernaryColumn5 { get; set; }
        public string TernaryColumn6 { get; set; }
        public string TernaryColumn7 { get; set; }
        public string TernaryColumn8 { get; set; }
    }

    /// <summary>A node of the TDE mixture trees: its name, level and description.</summary>
    public partial class MixTureTreeNodes
    {
        public string Name { get; set; }
        public int Level { get; set; }
        public string About { get; set; }

        public System.Collections.ObjectModel.ObservableCollection<MixTureTreeNodes> Children { get; } = new System.Collections.ObjectModel.ObservableCollection<MixTureTreeNodes>();
    }

    /// <summary>The engine's application functions; the stand-in has no engine behind it.</summary>
    public static partial class HappFuncs
    {
        public static bool HappCanExecuteEOSyncErrorsCommandM()
        {
            return false;
        }

        public static void HappDialogM(string dialogName)
        {
        }

        public static string HappNameM()
        {
            return string.Empty;
        }

        public static void HappRunM(int command)
        {
        }

        /// <summary>Raised with each update message the engine sends its live-data listeners (code, hint, object, source handle).</summary>
        public static event Action<int, string, object, int> UpdateMessage;

        /// <summary>Tells the live-data listeners that the simulation completed.</summary>
        public static void HappFireCalculationCompleted()
        {
            Action<int, string, object, int> handler = UpdateMessage;
            if (handler != null)
                handler((int)BelneLia.LanroVex.Messaging.NmdMessageCodes.NmdMessageCodes_mh_sim_cmplted, string.Empty, null, 0);
        }
    }

    /// <summary>Runs equation-oriented script commands in the engine; the stand-in has no engine.</summary>
    public static partial class EOScript
    {
        public static void EOCommand(string command)
        {
        }

        /// <summary>Runs the equation-oriented command on the engine's thread; no engine here.</summary>
        public static void EOCommandThreaded(string command) { }
    }

    /// <summary>The engine's callback when a column-analysis section is registered or unregistered.</summary>
    public delegate void CASectionCallback(string fullBlockPath, string option, string section);

    /// <summary>The engine's callback for an action on the side files of a case.</summary>
    public delegate void AuxFileActionCallback(int code, string caseFile, string recoveryFile);

    /// <summary>The engine's callbacks while it waits for a document.</summary>
    public delegate int WaitCallback(int code, ValueType arg);
    public delegate void SplashScreenCloseCallback();
    public delegate int WaitErrorCallback(string message, string key);

    /// <summary>The numbers of the engine's messages.</summary>
    public enum MessageId
    {
        StatusMessage = 1,
        RefreshMessage,
        ClosedocViaAutomation,
        FileOpen,
        FileSave,
        ObjectSolving,
        OpenPSVEntry,
        ShowDataBrowser,
        ShowStreamPlot,
        SpecialSimulationSeparator,
        TaskError,
        TdeVisualize,
        WaitProcessBegin,
        WaitProcessEnd,
        DataShareMessage
    }

    /// <summary>The engine's run status bits.</summary>
    [Flags]
    public enum enum_RUNSTATUS
    {
        RUNSTATUS_GOOD = 0x1,
        RUNSTATUS_CONVERGED = 0x2,
        RUNSTATUS_RESULTS_AVAILABLE = 0x4,
        RUNSTATUS_RETURN_LICENSE = 0x8
    }

    /// <summary>The parts of the column analysis a refresh message names.</summary>
    public enum AnalysisComponents
    {
        Convergence = 1,
        Summary,
        Properties,
        Hydraulics
    }

    /// <summary>The engine's run classes.</summary>
    public enum RunClass
    {
        RUN_CLASS_FLOWSHEET,
        RUN_CLASS_ESTIMATION,
        RUN_CLASS_REGRESSION,
        RUN_CLASS_ECON,
        RUN_CLASS_UTILITY,
        RUN_CLASS_ENVIRO
    }

    /// <summary>How the engine solves a flowsheet.</summary>
    public enum APlusSolutionMethod
    {
        Undefined,
        SM,
        EO,
        Mixed
    }

    /// <summary>When the cost engine is asked to work.</summary>
    public enum FRMode
    {
        feRun = 1,
        feEcon = 2
    }

    /// <summary>The kinds of file the engine exports (the program's save-file types: ControlPanel = 6).</summary>
    public enum ExportFileType
    {
        ControlPanel = 6
    }

    /// <summary>The styles of the engine's file dialog.</summary>
    public enum FileDialogStyle
    {
        APFileSaveAs
    }

    /// <summary>The engine's run control panel; no engine here: nothing runs and every query gives the default.</summary>
    public partial class ControlPanel : IDisposable
    {
        public ControlPanel(EOOptions options) { }

        public static void AllowPopInputMsg(bool allow) { }
        public static void EORun() { }
        public static int GetRunClass() { return 0; }
        /// <summary>Whether the engine runs in its normal (not equation-oriented) mode; with no engine, the normal mode.</summary>
        public static bool IsNormalRun() { return true; }
        public static void RunAuto(bool inOpenOrNew) { }
        public static void RunNormal() { }

        public void Dispose() { }
        public string GetComBoxItemList(int combo) { return null; }
        public int GetParadigm() { return 0; }
        public int GetStrategy() { return 0; }
        public void InitializeRunMode(int mode) { }
        public void OnChangeObjCombo(int combo, string key) { }
        public void OnChangeRunModeCombo(string key) { }
        public string RefreshComboItem(int combo) { return null; }
        public void SetFlowsheetClass() { }
        public void SetRunMode(int mode) { }
        public void SetScope(string scope, string tag, bool hadScope) { }
        public void SetStrategy(int strategy) { }

        public static bool IsSimInEOMode() { return false; }

        public string GetScopeFullName() { return null; }
    }

    public partial class EDRHeatExchangerHelp
    {
        /// <summary>Ends the exchanger design session; none runs here.</summary>
        public void endBjac() { }

        public bool IsEnabled() { return false; }

        public void setRunStat(bool runBefore) { }

        /// <summary>Runs the exchanger design on the case file; no engine here, so 0.</summary>
        public int RunEDRHeatExchanger(string fileName) { return 0; }

        public void GetBjacVer(out string iniFile) { iniFile = null; }
    }

    /// <summary>The property database editor's set-up; no editor is installed here.</summary>
    public static partial class APEDInstalled
    {
        public static int GetAPEDInstalled() { return 0; }
        public static void GetAPEDMessage(int code, out string message) { message = null; }
        public static void InitializeAped(out int code, out bool startEditor, out string message, out string messagePath)
        {
            code = 0;
            startEditor = false;
            message = null;
            messagePath = null;
        }
    }

    /// <summary>The "don't ask again" answers the engine keeps; none are kept here.</summary>
    public static partial class DontAskAgain
    {
        public static int? GetSettingValue(string key, int defaultValue) { return null; }
        public static void SetSettingValue(string key, int value, int scope, int flags, IntPtr owner) { }
    }

    /// <summary>The engine's registry and global helpers; no engine here.</summary>
    public static partial class UtilityHelper
    {
        public static void CreateStartupdirEntryInRegistor() { }
        /// <summary>The files stored with the case; none are known without the engine.</summary>
        public static List<string> ExtractAssociatedFileList(string casePath) { return new List<string>(); }
        public static void SetFlowsheetModeGlobalPointer(string mode) { }
        /// <summary>The engine's global text of the name; none without the engine.</summary>
        public static string StringGetGlobalPointer(string name) { return null; }
    }

    /// <summary>How the engine's file dialog treats the current folder.</summary>
    public enum FileDialogChangeDir
    {
        ChangeDir,
        NoChangeDir
    }
    /// <summary>The codes of the engine's wait cursor.</summary>
    public static partial class AppProgressIndicator
    {
        public const int Clear = 0;
        public const int Set = 1;
    }

    /// <summary>The engine's product codes.</summary>
    public enum ProductCodeConstants
    {
        PC_APIWEB = 1
    }

    /// <summary>A variable the engine's find hands out: its name, its path alias and the units row of its type.</summary>
    public partial class PropertyItem
    {
        public string Name { get; set; }

        public string Alias { get; set; }

        public int UnitRow { get; set; }
    }

    /// <summary>The engine's codes for the document's wait cursor.</summary>
    public static partial class WaitCursorFlag
    {
        public const int NORMAL = 0;
        public const int WAIT = 1;
    }

    /// <summary>The engine's stream summary.</summary>
    public static partial class StreamSummaryWrapper
    {
        /// <summary>The unit rows of a property; no engine here, so none.</summary>
        public static List<int> GetUnitRows(string propertyEngineName)
        {
            return new List<int>();
        }
    }

    /// <summary>The engine's equation-oriented variables of a block.</summary>
    public static partial class EOVariableUtils
    {
        /// <summary>The EO parameter of the block that the variable path names; no engine here, so none.</summary>
        public static string GetEOBlockParameters(string blockName, string variablePath)
        {
            return string.Empty;
        }

        /// <summary>The EO variable of the block that the variable path names; no engine here, so none.</summary>
        public static string GetEOBlockVariables(string blockName, string variablePath)
        {
            return string.Empty;
        }
    }

    /// <summary>The kinds of TDE results: pure component, binary and ternary mixture.</summary>
    public enum TDEResultType { Pure = 1, Binary_Mixed = 2, Ternary_Mixed = 3 }

    /// <summary>The tabs of the pure component results.</summary>
    public enum TDEResultsTabType { ParametersTab = 1, ExperimentalDataTab = 2, PredictedValuesTab = 3, EvaluatedResultsTab = 4 }
    /// <summary>What a stream summary form on the flowsheet reports on.</summary>
    public enum StreamReportType
    {
        FlowsheetReport = 0,
        FlowsheetBlockReport = 1,
        BLOCK = 2,
        STREAM = 3
    }

    /// <summary>The messages the host sends the engine's run.</summary>
    public enum MessageFromAptsim
    {
        StopPending,
        StopPoints
    }

    /// <summary>The kinds of the engine's iteration profile nodes.</summary>
    public enum IterationProfileNodeType
    {
        Convergence = 2
    }

    /// <summary>The engine's equation-oriented variable import and export; no engine here.</summary>
    public static partial class EoVariableIOHelp
    {
        public static bool CanEoVariableIO() { return false; }

        public static int GetLocalHost() { return 0; }
    }

    /// <summary>The engine's ids of blocks in the calculation sequence; no engine here.</summary>
    public static partial class IDHelper
    {
        /// <summary>Whether the block has input and results; none here.</summary>
        public static bool GetBlockStatus(int nodeType, string id) { return false; }

        /// <summary>The data path of the block; none here.</summary>
        public static string GetBlockPath(int nodeType, string id) { return null; }
    }

    public partial class EOOptions
    {
        public string UpdateResultStatus() { return null; }
        public string UpdateSynchStatus() { return null; }
        public bool IsAbortEnable() { return false; }
        public bool IsCloseEnable() { return false; }
        public bool IsNoCreepEnable() { return false; }
        public bool IsPresolveUseEnable() { return false; }
        public bool IsPostsolveUseEnable() { return false; }
        public void SetPresolveUseEnable(bool value) { }
        public void SetPostsolveUseEnable(bool value) { }
        public void EOOptionsAbort() { }
        public void EOOptionsClose() { }
        public void EOOptionsNoCreep() { }
    }

    public partial class FlareAnalysisHelp
    {
        public bool IsEnabled() { return false; }

        public bool RunFlareAnalysis(string fileName) { return false; }
    }
}
