/*
 * Maps the PSV tool's generic simulator requests onto an LanroVex case: path keys for valves,
 * scenarios, tanks and fluid properties, unit names, and text commands. The navigation and command
 * classes also read and write the case directly through CxsCaseHelper.MyDataProvider with
 * BatchGet, BatchSet and InvokeAction, so they act on whatever case that provider holds. A
 * scenario's override stream is stored as a dotted block-and-stream name, built by FullPathWithId,
 * and is expanded back into a full Top.appModelV8 path by ReferenceStreamFullPath when read. Two
 * wait methods block the caller by pumping the current dispatcher until an observed collection
 * changes size.
 */
using System;
using System.Collections;
using System.Windows.Threading;
using System.Globalization;
using BelneLia.EquipmentAnalysis.Infrastructure;
using BelneLia.EquipmentAnalysis.PSVControlResources;
using PSVSizingEngine;

using BelneLia.AspenCxs;
using BelneLia.EquipmentAnalysis.PSVModelLibrary;

namespace BelneLia.LanroVex.Modules.PSV
{
    /// <summary>
    /// Bundles the four string tables and the empty-value marker that the PSV tool uses to read and
    /// write an LanroVex case. The tables are built once in the constructor and the same
    /// instances are always returned.
    /// </summary>
    public class LanroVexPSVSimulationCommands : ISimMsgDictionary
    {
        private LanroVexPSVNavigationStrings _navStrings;
        private LanroVexPSVPropertyStrings _propStrings;
        private LanroVexUnitStrings _unitStrings;
        private LanroVexPSVCommands _commandStrings;

        public LanroVexPSVSimulationCommands()
        {
            _navStrings = new LanroVexPSVNavigationStrings();
            _propStrings = new LanroVexPSVPropertyStrings();
            _unitStrings = new LanroVexUnitStrings();
            _commandStrings = new LanroVexPSVCommands();
        }

        public ISimPSVNavigationStrings PSVNavigationStrings
        {
            get { return _navStrings; }
        }

        public ISimPSVPropertyStrings PSVPropertyStrings
        {
            get { return _propStrings; }
        }

        public ISimUnitStrings UnitStrings
        {
            get { return _unitStrings; }
        }

        public ISimPSVCommands PSVCommands
        {
            get { return _commandStrings; }
        }

        /// <summary>
        /// NaN never compares equal to itself, so callers must test for this marker with
        /// double.IsNaN, as InitializeFluidProperties does, rather than with ==.
        /// </summary>
        public double EmptyValue
        {
            get { return double.NaN; }
        }
    }

    /// <summary>
    /// Most keys are relative and are joined to a node path by the caller with a dot. PrdType has a
    /// leading dot, and the tank keys are appended with no dot at all, so each key has to be joined
    /// the way its caller expects. PSVKey, ScenarioKey and TankKey all name the same row number
    /// entry.
    /// </summary>
    public class LanroVexPSVNavigationStrings : ISimPSVNavigationStrings
    {
        public string Action_SendMessage
        {
            get { throw new System.NotImplementedException(); }
        }

        public string TopNode
        {
            get { return "Top"; }
        }

        public string Attribute_CaseKey { get { return "case_key"; } }
        public string PSVKey { get { return "Input.ROWNUMBER"; } }
        public string PSVProtectedUO { get { return "Input.PROTUNIT"; } }
        public string PSVAssociatedStream { get { return "Input.STREAMID"; } }
        public string PSVAttachedScenario { get { return "PSVScenario"; } }
        public string PSVStreamTemperature { get { return "Output.RES_TEMP"; } }

        /// <summary>
        /// Reads the valve name stored under the stream's Input.PSVALVE and replaces everything
        /// from the first ".Streams" onward with ".PSValve." and that name. For example,
        /// "A.Streams.S1" with a stored value of V1 gives "A.PSValve.V1". A path without ".Streams"
        /// makes IndexOf return -1, and Substring(0, -1) then throws ArgumentOutOfRangeException.
        /// </summary>
        public string PprPathFromStream(string streamDataPath)
        {
            var valveName = CxsCaseHelper.MyDataProvider.BatchGet(streamDataPath + ".Input.PSVALVE", "value");
            return streamDataPath.Substring(0, streamDataPath.IndexOf(".Streams")) + ".PSValve." + valveName;
        }

        public string PrdType { get { return ".Input.PRDTYPE"; } }
        public string ScenarioKey { get { return "Input.ROWNUMBER"; } }
        public string ScenarioFluid { get { return null; } }

        public string ScenarioOverrideStream { get { return "Input.OVRIDESTREAM"; } }
        public string ScenarioOverrideStreamID { get { return "Input.REFSTREAMID"; } }

        public string ScenarioRefStream { get { return "Input.STREAMID"; } }
        public string StreamPress { get { return "Output.RES_PRES"; } }

        public string ScenarioRefStreamMassFlow { get { return "Output.RES_MASSFLOW"; } }

        public string ScenarioIsDirty { get { return "Input.ISDIRTY"; } }
        public string ScenarioRefStreamTemperature { get { return "Output.RES_TEMP"; } }

        public string ScenarioCalcOrificeSize { get { return "Input.CALCORSIZE"; } }
        public string ScenarioSelOrificeSize { get { return "Input.SELORSIZE"; } }
        public string ScenarioOrificeDesignation { get { return "Input.VALVEDES"; } }

        public string ScenarioInletPipeID { get { return "Input.INPIPEID"; } }
        public string ScenarioOutletPipeID { get { return "Input.OUTPIPEID"; } }

        public string ScenarioIsSizingCase { get { return "Input.ISSIZINGCASE"; } }

        /// <summary>
        /// Cuts the path at its last ".Streams.", so a stream path below a node yields the node's
        /// path. For example, "A.B.Streams.S1" gives "A.B". A path without that segment comes back
        /// unchanged.
        /// </summary>
        public string ExtractPsvNodeKey(string psvNodeKey)
        {
            int i = psvNodeKey.LastIndexOf(".Streams.");
            return i == -1 ? psvNodeKey : psvNodeKey.Substring(0, i);
        }

        /// <summary>
        /// Applies the same cut as ExtractPsvNodeKey.
        /// </summary>
        public string UpdateScenarioNodeKey(string dataPath)
        {
            int i = dataPath.LastIndexOf(".Streams.");
            return i == -1 ? dataPath : dataPath.Substring(0, i);
        }

        /// <summary>
        /// If the stored reference name is null or empty, ReferenceStreamFullPath returns an empty
        /// string, so the scenario then has no stream path.
        /// </summary>
        public string ScenarioReferenceStreamPath(string scenarioDataPath)
        {
            return ReferenceStreamFullPath(ScenarioReferenceStreamName(scenarioDataPath));
        }

        /// <summary>
        /// Reads the override stream id when the override flag is set, and otherwise the plain
        /// stream id.
        /// </summary>
        public string ScenarioReferenceStreamName(string scenarioDataPath)
        {
            bool flag = OverrideStreamReference(scenarioDataPath);
            string key = scenarioDataPath + "." + (flag ? ScenarioOverrideStreamID : ScenarioRefStream);
            return CxsConverter.ValueToString(CxsCaseHelper.MyDataProvider.BatchGet(key));
        }

        /// <summary>
        /// Only a stored integer of exactly 1 counts as set. A null from ValueToInt32, which
        /// GetValueOrDefault turns into 0, and any other number both count as not set.
        /// </summary>
        public bool OverrideStreamReference(string scenarioDataPath)
        {
            string tempKey = scenarioDataPath + "." + ScenarioOverrideStream;
            int? val = CxsConverter.ValueToInt32(CxsCaseHelper.MyDataProvider.BatchGet(tempKey));

            return val.GetValueOrDefault(0) == 1;
        }

        /// <summary>
        /// Writes the flag as 1 or 0 first. When turning it on, it asks the user to pick a stream
        /// and stores that stream's encoded name in the override stream id. An empty choice makes
        /// the method call itself with false, which writes 0 and returns, so a cancelled dialog
        /// leaves the flag cleared.
        /// </summary>
        public void OverrideStreamReference(string scenarioDataPath, bool value, IPSVMessager messager)
        {
            string overrideKey = scenarioDataPath + "." + ScenarioOverrideStream;
            int val = value ? 1 : 0;
            CxsCaseHelper.MyDataProvider.BatchSet(overrideKey, type: "value", value: val);

            if (value)
            {
                //show user what streams are available to choose from.
                int pos = scenarioDataPath.IndexOf(".PSVScenario"); //seek past the PSV name.
                // Everything before ".PSVScenario" is kept. The scenario path must contain that
                // segment, because IndexOf would give -1 and Substring(0, -1) would throw.
                string PlantStreamsPath = scenarioDataPath.Substring(0, pos);

                // Rewrites the case path into the form passed to the dialog. The root becomes
                // Plant and every ".Blocks" and ".Data" is removed. For example,
                // "Top.appModelV8.Blocks.B1.Data.X" becomes "Plant.B1.X".
                PlantStreamsPath = PlantStreamsPath.Replace("Top.appModelV8", "Plant");
                PlantStreamsPath = PlantStreamsPath.Replace(@".Blocks", "");
                PlantStreamsPath = PlantStreamsPath.Replace(@".Data", "");

                string overrideSelection = messager.ShowSelectReferenceStreamDialog(PlantStreamsPath);
                if (string.IsNullOrEmpty(overrideSelection))
                {
                    OverrideStreamReference(scenarioDataPath, false, messager);
                    return;
                }

                //ok, we need to ascertain the UID for this stream.
                var streamId = CxsCaseHelper.MyDataProvider.BatchGet(overrideSelection, type: "id");
                string overrideRefPath = scenarioDataPath + "." + ScenarioOverrideStreamID;
                // A stream nested in blocks is stored as its dotted block path and id, and any
                // other stream as its id.
                string fullPath = FullPathWithId(overrideSelection, overrideRefPath, (string) streamId);
                // ScenarioReferenceStreamName later reads this value back and
                // ReferenceStreamFullPath expands it, so the encoding written here and that
                // expansion must stay in step.
                CxsCaseHelper.MyDataProvider.BatchSet(overrideRefPath, type: "value", value: fullPath);
            }
        }

        /// <summary>
        /// Collects each block name found between ".Blocks." and the following ".Data." and joins
        /// them and streamId with dots. For example, ".Blocks.B1.Data.Blocks.B2.Data.Streams.S1"
        /// with streamId "S1" gives "B1.B2.S1". If there are no blocks, streamId alone is returned.
        /// The offset 8 is the length of ".Blocks.".
        /// </summary>
        protected string FullPathWithId(string fullStreamPath, string fullScenarioPath, string streamId)
        {
            // The offset of ".PSVScenario." in the scenario path is used to cut the stream path,
            // so the same number of leading characters is skipped in both. If the scenario path
            // lacks that segment, the offset is -1 and Substring throws.
            int start = fullScenarioPath.IndexOf(".PSVScenario.");
            string aspenpath = fullStreamPath.Substring(start);

            start = aspenpath.IndexOf(".Blocks.");
            string path = null;
            while (start != -1)
            {
                start += 8; //get past the 'blocks' part.
                // The search for ".Data." starts after the block name. If none follows, mid is -1,
                // the length passed to Substring is negative, and it throws.
                int mid = aspenpath.IndexOf(".Data.", start);
                if (path == null)
                {
                    path = aspenpath.Substring(start, mid - start);
                }
                else
                {
                    path = path + "." + aspenpath.Substring(start, mid - start);
                }
                // Keeping the text from ".Data." onward makes the next IndexOf find the following
                // ".Blocks." after this block, not this one again.
                aspenpath = aspenpath.Substring(mid);
                start = aspenpath.IndexOf(".Blocks.");
            }

            return path == null ? streamId : path + "." + streamId;
        }

        public bool StreamOverrideRequiresForceCalc
        {
            get { return true; }
        }

        /// <summary>
        /// The scenario node key is returned unchanged as the fluid data path.
        /// </summary>
        public string FluidDataPathFromScenarioNodeKey(string scenarioNodeKey)
        {
            return scenarioNodeKey;
        }

        //Tanks
        public string TankKey { get { return "Input.ROWNUMBER"; } }
        public string TankFluid { get { return "Input.REFSTREAMID"; } }
        /// <summary>
        /// Ends with a dot, and RenameTank passes the same literal as the tank root to
        /// InvokeAction.
        /// </summary>
        public string TankDirectory { get { return "Top.appModelV8.PSVTank."; } }
        public string TankUseRefStream { get { return "Input.OVRIDESTREAM"; } }
        public string TankRefStream { get { return "Input.STREAMID"; } }
        public string TankIsDirty { get { return "Input.ISDIRTY"; } }


        /// <summary>
        /// Rebuilds a full case path from a dotted name. Every piece except the last becomes a
        /// block, and the last piece is the stream. For example, "B1.X.S1" gives
        /// "Top.appModelV8.Blocks.B1.Data.Blocks.X.Data.Streams.S1". Empty input gives an empty
        /// string.
        /// </summary>
        protected string ReferenceStreamFullPath(string dataPath)
        {
            var result = string.Empty;
            if (string.IsNullOrEmpty(dataPath)) return result;
            result = "Top.appModelV8";
            // A name without dots splits into one piece, so the loop adds no block. For example,
            // "S1" gives "Top.appModelV8.Streams.S1".
            var pieces = dataPath.Split('.');

            int i = 0;
            for (; i < pieces.Length - 1; i++)
            {
                result = result + ".Blocks." + pieces[i] + ".Data";
            }
            result = result + ".Streams." + pieces[pieces.Length - 1];

            return result;
        }


        /// <summary>
        /// The keys are appended with no dot, so datapath has to end with one for them to resolve.
        /// When the tank's Input.OVRIDESTREAM holds 1, the name stored under Input.STREAMID is
        /// returned. Otherwise the caller's fluid is returned, or FormResource.str_Empty when fluid
        /// is null.
        /// </summary>
        protected string TankReferencedStreamName(string datapath, string fluid)
        {
            string tempKey = datapath + TankUseRefStream;
            var useProcessStream = CxsConverter.ValueToInt32(CxsCaseHelper.MyDataProvider.BatchGet(tempKey));
            if (useProcessStream.HasValue && (useProcessStream.Value == 1))
            {
                tempKey = datapath + TankRefStream;
                return CxsConverter.ValueToString(CxsCaseHelper.MyDataProvider.BatchGet(tempKey));
            }
            return fluid != null ? fluid : FormResource.str_Empty;
        }


        public string TankReferenceStreamPath(string tankDatapath, string fluid)
        {
            return ReferenceStreamFullPath(TankReferencedStreamName(tankDatapath, fluid));
        }


        public string ObjectName { get { return "Input.PSVALVE"; } }

    }

    /// <summary>
    /// Keys are relative to a fluid node. Entries ending in "#{0}" are format strings whose
    /// placeholder takes a component index; for example, string.Format(Fluid_Composition, 3) gives
    /// "Input.OVERALLFRAC.#3". In each phase, the critical and pseudo-critical pressures share one
    /// key. StreamName carries a leading dot.
    /// </summary>
    public class LanroVexPSVPropertyStrings : ISimPSVPropertyStrings
    {
        public string Fluid_T { get { return "Input.TEMPERATURE"; } }
        public string Fluid_P { get { return "Input.PRESSURE"; } }
        public string Fluid_SaturationP { get { return "Input.SATURA_PRES"; } }
        public string Fluid_VaporFraction { get { return "Input.VAPOR_FRAC"; } }
        public string Fluid_HeatOfVaporization { get { return "Input.DHVL"; } }
        public string Ideal_CpCvRatio { get { return "Input.CP_CV_IDEAL"; } }
        public string SemiIdeal_CpCvRatio { get { return "Input.CP_CV_SEMI"; } }
        public string Rigorous_CpCvRatio { get { return "Input.CP_CV_RIGORS"; } }


        public string Critical_P { get { throw new NotImplementedException(); } }
        public string Critical_T { get { throw new NotImplementedException(); } }

        public string Liquid_CriticalPressure { get { return "Input.PCLIQ"; } }
        public string Liquid_PseudoCriticalPressure { get { return "Input.PCLIQ"; } }
        public string Liquid_MassDensity { get { return "Input.L_MA_DENSITY"; } }
        public string Liquid_MassEnthalpy { get { return "Input.L_MA_ENTHALP"; } }
        public string Liquid_MassHeatCapacity { get { return "Input.L_MA_HEATCAP"; } }
        public string Liquid_MolecularWeight { get { return "Input.LIQUID_MW"; } }
        public string Liquid_Viscosity { get { return "Input.LIQUID_VISC"; } }
        public string Liquid_MassFlow { get { return "Input.LIQMASSFLOW"; } }

        public string Vapor_CriticalPressure { get { return "Input.PCVAP"; } }
        public string Vapor_PseudoCriticalPressure { get { return "Input.PCVAP"; } }
        public string Vapor_MassFraction { get { return "Input.V_MASS_FRAC"; } }
        public string Vapor_MassDensity { get { return "Input.V_MA_DENSITY"; } }
        public string Vapor_MassEnthalpy { get { return "Input.V_MA_ENTHAL2"; } }
        public string Vapor_MassHeatCapacity { get { return "Input.V_MA_HEATCAP"; } }
        public string Vapor_MolecularWeight { get { return "Input.VAPOR_MW"; } }
        public string Vapor_Viscosity { get { return "Input.VAPOR_VISC"; } }
        public string Vapor_ZFactor { get { return "Input.V_ZFACTOR"; } }
        public string Vapor_MassFlow { get { return "Input.VAPMASSFLOW"; } }

        public string Overall_CriticalPressure { get { return "Input.PCMIX"; } }
        public string Overall_PseudoCriticalPressure { get { return "Input.PCMIX"; } }
        public string Overall_Density { get { return "Input.OVDENSITY"; } }
        public string Overall_Mass_Heat_Capacity { get { return "Input.OVMASSCP"; } }
        public string Overall_Mass_Enthalpy { get { return "Input.OVMASSENTH"; } }
        public string Overall_Mass_Entropy { get { return "Input.OVENTROPY"; } }
        public string Overall_MassFlow { get { return "Input.OVMASSFLOW"; } }
        public string Overall_MolecularWeight { get { return "Input.OVMW"; } }

        public string NumComponents { get { return "Input.NCOMP"; } }
        public string Fluid_Composition { get { return "Input.OVERALLFRAC.#{0}"; } }
        public string Fluid_StoredComposition { get { return "Input.FIREFRAC.#{0}"; } }
        public string Composition { get { return "Input.OVERALLFRAC.#{0}"; } }
        public string StreamName { get { return ".Input.STREAMID"; } }

        public string Component_MolecularWeight { get { return "Input.COMPMOLWT.#{0}"; } }
        public string Liquid_MassEntropy { get { return "Input.LIQMASSENTRO"; } }
        public string Liquid_SurfaceTension { get { return "Input.LIQSIGMA"; } }

        public string Vapor_MassEntropy { get { return "Input.VAPMASSENTRO"; } }

        public string Fluid_ComponentName { get { throw new NotImplementedException(); } }
    }

    /// <summary>
    /// Heat capacity and entropy use "kJ/kg-K" though their names say _C. A kelvin step and a
    /// degree Celsius step are the same size, so the numbers are the same in either unit.
    /// </summary>
    public class LanroVexUnitStrings : ISimUnitStrings
    {
        public string Length_m { get { return "meter"; } }
        public string Length_in { get { return "in"; } }
        public string Area_cm2 { get { return "sqcm"; } }
        public string Temperature_C { get { return "C"; } }
        public string Pressure_kPa { get { return "kPa"; } }
        public string MassDensity_kg_m3 { get { return "kg/cum"; } }
        public string MassEnthalpy_kJ_kg { get { return "kJ/kg"; } }
        public string MassHeatCapacity_kJ_kg_C { get { return "kJ/kg-K"; } }
        public string MolarEnthalpy_kJ_kgmol { get { return "kJ/kmol"; } }
        public string Viscosity_cP { get { return "cP"; } }
        public string MassFlow_kg_h { get { return "kg/hr"; } }
        public string MassEntropy_kJ_kg_C { get { return "kJ/kg-K"; } }
        public string SurfaceTension_dyn_cm { get { return "dyne/cm"; } }
    }

    /// <summary>
    /// Builds the text commands sent to the case and performs the dirty checks, renames and
    /// blocking waits directly on the case. The flash commands format numbers with the invariant
    /// culture, so the decimal separator is a point in any user locale.
    /// </summary>
    public class LanroVexPSVCommands : ISimPSVCommands
    {
        /// <summary>
        /// Flashes only when both temperature and pressure are set. A fluid missing either one
        /// still holds the NaN empty marker and is left untouched.
        /// </summary>
        public void InitializeFluidProperties(IPPPFluid fluid)
        {
            if (!double.IsNaN(fluid.Temperature()) && !double.IsNaN(fluid.Pressure()))
            {
                fluid.TPFlash(fluid.Temperature(), fluid.Pressure());
            }
        }

        public bool NeedsFluidReset
        {
            get { return false; }
        }

        // Actual LanroVex properties:
        public string Flash_ConstH(double P)
        {
            return "IsenthalpicFlash " + P.ToString(CultureInfo.InvariantCulture);
        }
        public string Flash_ConstS(double P)
        {
            return "IsentropicFlash " + P.ToString(CultureInfo.InvariantCulture);
        }
        /// <summary>
        /// Arguments follow the parameter order, each after a single space. For example,
        /// Flash_PVf(500, 0.5) gives "PVFlash 500 0.5".
        /// </summary>
        public string Flash_PVf(double P, double Vf)
        {
            return "PVFlash " + P.ToString(CultureInfo.InvariantCulture) + " " + Vf.ToString(CultureInfo.InvariantCulture);
        }
        public string Flash_PH(double P, double H)
        {
            return "PHFlash " + P.ToString(CultureInfo.InvariantCulture) + " " + H.ToString(CultureInfo.InvariantCulture);
        }
        public string Flash_PS(double P, double S)
        {
            return "PSFlash " + P.ToString(CultureInfo.InvariantCulture) + " " + S.ToString(CultureInfo.InvariantCulture);
        }
        public string Flash_TP(double T, double P)
        {
            return "TPFlash " + T.ToString(CultureInfo.InvariantCulture) + " " + P.ToString(CultureInfo.InvariantCulture);
        }
        /// <summary>
        /// Takes the same arguments in the same order as Flash_TP under its own command name.
        /// </summary>
        public string Flash_TP_Fire(double T, double P)
        {
            return "TPFlashFire " + T.ToString(CultureInfo.InvariantCulture) + " " + P.ToString(CultureInfo.InvariantCulture);
        }
        public string Flash_TVf(double T, double Vf)
        {
            return "TVFlash " + T.ToString(CultureInfo.InvariantCulture) + " " + Vf.ToString(CultureInfo.InvariantCulture);
        }

        // True if the specified stream is dirty.
        public bool StreamIsDirty(string streamDatapath, string nodeDatapath)
        {
            
            // With either path missing there is nothing to compare, so the stream is reported as
            // dirty.
            if ((streamDatapath == null) || (nodeDatapath == null))
            {
                return true;
            }
            try
            {
                // Reads, in one batch, the stream's current enthalpy flow and outlet pressure and
                // the node's stored reference copy of each. Watt and Pa are requested for both
                // members of a pair, so each pair is compared in the same unit.
                var caseData = new CxsBatchRequestData();
                const string varimgPath = ".Output.HMX_FLOW.MIXED";
                const string varimnPath = ".Input.REFSTRENTH";
                const string varimgPath2 = ".Output.PRES_OUT.MIXED";
                const string varimnPath2 = ".Input.REFSTRPRS";

                caseData.AddRequest(new CxsBatchRequest(streamDatapath + varimgPath, "value", "Watt"));
                caseData.AddRequest(new CxsBatchRequest(nodeDatapath + varimnPath, "value", "Watt"));
                caseData.AddRequest(new CxsBatchRequest(streamDatapath + varimgPath2, "value", "Pa"));
                caseData.AddRequest(new CxsBatchRequest(nodeDatapath + varimnPath2, "value", "Pa"));

                // The batch result follows request order: 0 and 1 are the stream and reference
                // heat flows, and 2 and 3 are the stream and reference pressures.
                var rows = new object[2 * 2];
                var rest = CxsCaseHelper.MyDataProvider.BatchGet(caseData);
                rows[0] = rest[0];
                rows[1] = rest[1];
                rows[2] = rest[2];
                rows[3] = rest[3];

                // The same 1e-5 value is passed for both tolerance arguments of
                // MyMath.ValuesDiffer in both comparisons, the heat-flow pair included.
                const double pressTol = 1.0e-5;

                double heatFlow  = Convert.ToDouble(rows[0]);
                double heatFlowa = Convert.ToDouble(rows[1]);
                double press = Convert.ToDouble(rows[2]);
                double press2 = Convert.ToDouble(rows[3]);

                // The stream counts as dirty as soon as either pair differs.
                return MyMath.ValuesDiffer(heatFlow, heatFlowa, pressTol, pressTol) || MyMath.ValuesDiffer(press, press2, pressTol, pressTol);                
            }
            catch (Exception)
            {               
                return true;  // we will assume something differed, as no good values were present.
            }
        }


        //Copies the stream's current enthalpy flow and pressure into the node's
        //reference values, so the node matches the stream again.
        public void StreamIsDirty(string streamDatapath, bool value, string nodeDatapath = "")
        {
            // Nothing is read or written when either path is null or the node path is empty, which
            // includes the default empty node path.
            if ((streamDatapath == null) || (nodeDatapath == null) || nodeDatapath == "")
            {
                return;
            }
            var caseData = new CxsBatchRequestData();
            const string varimgPath = ".Output.HMX_FLOW.MIXED";
            const string varimgPath2 = ".Output.PRES_OUT.MIXED";
            caseData.AddRequest(new CxsBatchRequest(streamDatapath + varimgPath, "value", "Watt"));
            caseData.AddRequest(new CxsBatchRequest(streamDatapath + varimgPath2, "value", "Pa"));
            var objects = new object[2];
            // objects[0] is the heat flow and objects[1] the pressure, matching the order of the
            // two requests above.
            objects = CxsCaseHelper.MyDataProvider.BatchGet(caseData);
            caseData = new CxsBatchRequestData();
            const string varimnPath = ".Input.REFSTRENTH";
            const string varimnPath2 = ".Input.REFSTRPRS";
            // The values are written back in the units they were read in, so a getter call made
            // before the stream changes compares equal pairs and reports clean.
            caseData.AddRequest(new CxsBatchRequest(nodeDatapath + varimnPath,"value", "Watt", objects[0]));
            caseData.AddRequest(new CxsBatchRequest(nodeDatapath + varimnPath2,"value", "Pa", objects[1]));            
            CxsCaseHelper.MyDataProvider.BatchSet(caseData);
        }

        public string Create_PSV
        {
            get { throw new NotImplementedException(); }
        }

        public string Delete_PSV
        {
            get { throw new NotImplementedException(); }
        }

        /// <summary>
        /// A null name gives the bare "CreateEmergencyScenario". Any other name follows after one
        /// space.
        /// </summary>
        public string PSVCreate_Scenario(string name)
        {
            return "CreateEmergencyScenario" + (name == null ? "" : " " + name);
        }

        public string PSVDelete_Scenario(PsvModelKey Key)
        {
            throw new NotImplementedException();
        }

        public string PSVDelete_Scenario(PsvModelKey Key, string name)
        {
            // The name comes before the key. For example, name S1 with key value 7 gives
            // "DeleteEmergencyScenario S1 7". A null name formats as empty, leaving two spaces in
            // a row.
            return String.Format("DeleteEmergencyScenario {0} {1}", name, Key.Value);
        }

        public string NodeKeyToDeleteScenario(string prdNodeKey, string scenarioNodeKey)
        {
            return scenarioNodeKey;
        }

        public string PSVDuplicate_Scenario(PsvModelKey Key)
        {
            return "DuplicateEmergencyScenario " + Key.Value;
        }

        /// <summary>
        /// Renames by setting the node's id directly and returns BatchSet's result.
        /// </summary>
        public bool RenameScenario(string dataPath, string name)
        {
            return CxsCaseHelper.MyDataProvider.BatchSet(dataPath, type: "id", value: name);
        }

        /// <summary>
        /// dataPath is the full key written, not a node path. The flag is stored as 1 or 0, the
        /// same integer form the override flag uses.
        /// </summary>
        public void IsSizingCase(string dataPath, bool value)
        {
            int val = value ? 1 : 0;
            CxsCaseHelper.MyDataProvider.BatchSet(dataPath, type: "value", value: val);
        }

        public bool NameIsValid(string name)
        {
            // Names of up to 8 characters are accepted. A null name throws.
            return (name.Length <= 8);
        }

        /// <summary>
        /// Upper-cases using the current culture and does not shorten the name, so a long name can
        /// still fail NameIsValid. A null name becomes an empty string.
        /// </summary>
        public string NameFixUpName(string name)
        {
            return name != null ? name.ToUpper() : "";
        }

        /// <summary>
        /// For example, level "Error", count 2 and message "x" give "AddStatus Error 2 View x".
        /// </summary>
        public string PSVAddStatus(string level, int count, string message)
        {
            return "AddStatus " + level + " " + count + " View " + message;
        }

        public string PSVClearStatus
        {
            get { return "ClearStatuses"; }
        }

        public bool ValveRenameSucceeded(string datapath, bool result)
        {
            return result;
        }

        public string Create_Tank
        {
            get { return "Top.appModelV8.Custom Actions"; }
        }

        /// <summary>
        /// Key 4 gives "PST-4".
        /// </summary>
        public string Delete_Tank(int Key)
        {
            return "PST-" + Key;
        }

        /// <summary>
        /// String == compares ordinally, so an unchanged name returns false without touching the
        /// case, while a change only in letter case still renames. Otherwise the tank root is asked
        /// to rename the child from its current id, and the action's Succeeded flag is returned.
        /// </summary>
        public bool RenameTank(string datapath, string newName)
        {
            string oldname = (string)CxsCaseHelper.MyDataProvider.BatchGet(datapath, type: "id");

            if (oldname == newName)
                return false;

            return CxsCaseHelper.MyDataProvider.InvokeAction("Top.appModelV8.PSVTank.", "RenameChild", false, oldname, newName).Succeeded;
        }

        /// <summary>
        /// Anything other than a PRDModel returns at once. Otherwise the current scenario count is
        /// recorded and the empty action is invoked at Input priority until that count changes.
        /// Each invoke lets queued dispatcher work ahead of it run first. The loop has no limit and
        /// ends only when ScenarioModels grows or shrinks.
        /// </summary>
        public void WaitForScenarioConstruction(object prdModel)
        {
            var model = prdModel as PRDModel;
            if (model == null) return;

            int count = model.ScenarioModels.Count;
            do
            {
                // need new scenario to be built
                Dispatcher.CurrentDispatcher.Invoke(_emptyAction, DispatcherPriority.Input);
            }
            while (model.ScenarioModels.Count == count);

        }

        /// <summary>
        /// Empty strings raise ArgumentNullException just as null does, and an empty container
        /// raises InvalidOperationException. After sending "DeletePSV" and the name through the
        /// case's SendMessage action, it pumps the dispatcher as WaitForScenarioConstruction does
        /// until modelContainer's count differs from the recorded one.
        /// </summary>
        public void DeletePSVFromCaseAndWait(string cxsPath, string psvName, IList modelContainer)
        {
            if (String.IsNullOrEmpty(cxsPath)) throw new ArgumentNullException("cxsPath");
            if (String.IsNullOrEmpty(psvName)) throw new ArgumentNullException("psvName");
            if (modelContainer == null) throw new ArgumentNullException("modelContainer");

            int count = modelContainer.Count;
            if (count == 0)
            {
                throw new InvalidOperationException();
            }
            CxsCaseHelper.MyDataProvider.InvokeAction(cxsPath, "SendMessage", false, "DeletePSV " + psvName);

            do
            {
                // need the PSV to be removed
                Dispatcher.CurrentDispatcher.Invoke(_emptyAction, DispatcherPriority.Input);
            }
            while (modelContainer.Count == count);
        }

        /// <summary>
        /// Has no body. Invoking it only makes the dispatcher process its queue up to this call.
        /// </summary>
        private static void _emptyAction()
        {

        }

        public double MaxFloatingPointNumber
        {
            get { return 1e+39; }
        }

        public double EmptyFloatingPointNumber
        {
            get { return -32767d; }
        }

    }

}
