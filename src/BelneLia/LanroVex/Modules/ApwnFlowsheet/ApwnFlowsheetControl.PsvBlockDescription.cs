/*
 * Answers the pfs control's request for a block description by building a text block of padded
 * labels and values and passing it back through pfs.SetPSVBlockDescription. Two block types are
 * handled, PSVType_PSValve and PSVType_PRD. Each one pads its localized labels to a common width
 * and builds model paths for the block and its scenarios from FlowsheetSubject. It then reads the
 * block's SCENARIO list, picks the first scenario whose ISSIZINGCASE is 1, and reads that
 * scenario's result nodes through Document.Case.InvokeAction. For PRD the stored areas are turned
 * into diameters, and any other block type gets an empty description.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using BelneLia.LanroVex.Infrastructure;

namespace BelneLia.LanroVex.Modules.ApwnFlowsheet
{
    public partial class ApwnFlowsheetControl : ApwnDocumentControl, INotifyPropertyChanged, IDisposable
    {
        /// <summary>
        /// Builds the description text of a PSV block on the flowsheet
        /// </summary>
        private void pfs_OnGetPSVBlockDescription(object sender, AxPFSCtrlLib._DPfsctrlEvents_OnGetPSVBlockDescriptionEvent args)
        {
            // When pfs is null nothing is built and no description is sent back to the control.
            if (null != this.pfs)
            {
                // Stays empty if iBlockType matches neither branch below, so the final
                // SetPSVBlockDescription call then sends an empty string.
                string sDescription = string.Empty;
                // Valve branch: title plus five labelled lines (calculated orifice, selected
                // orifice, valve designation, inlet and outlet pipe).
                if (args.iBlockType == (int) BelneLia.LanroVex.PropertiesAndUI.Happ.BlockCustomizationPageSubtype.PSVType_PSValve) 
                {
                    string title = String.Format("{0} {1}", Localization.FlowsheetResources.PSV_ReliefValveSizing, args.bstrBlockName);
                    string csizeOrfice   = Localization.FlowsheetResources.PSV_CalculatedOrifice;
                    string selsizeOrfice = Localization.FlowsheetResources.PSV_SelectedOrifice;
                    string valveDisignator = Localization.FlowsheetResources.PSV_ValveDesignation;
                    string iND = Localization.FlowsheetResources.PSV_InletPipeND;
                    string oND = Localization.FlowsheetResources.PSV_OutletPipeND;
                    // The label column width starts as the longest of the title and the five
                    // labels, so that every value can begin at the same character position.
                    int maxlength = title.Length;
                    if(csizeOrfice.Length > maxlength)
                        maxlength = csizeOrfice.Length;	
                    if(selsizeOrfice.Length > maxlength)
                        maxlength = selsizeOrfice.Length;	
                    if(valveDisignator.Length > maxlength)
                        maxlength = valveDisignator.Length;	
                    if(iND.Length > maxlength)
                        maxlength = iND.Length;	
                    if(oND.Length > maxlength)
                        maxlength = oND.Length;	
                    // Widens the column by a quarter, truncated to an integer: a longest label of
                    // 20 gives 20 + 5 = 25, and one of 18 gives 18 + (int)4.5 = 22.
                    maxlength = maxlength + (int)(maxlength*0.25);
                    // With a width of 25 this builds "{0, -25}", which left-aligns each label and
                    // pads it with trailing spaces to at least 25 characters; the title is padded
                    // the same way.
                    string fmt = "{0, -" + maxlength.ToString() + "}";
                    title = String.Format(fmt, title);
                    csizeOrfice = String.Format(fmt, csizeOrfice);
                    selsizeOrfice = String.Format(fmt, selsizeOrfice);
                    valveDisignator = String.Format(fmt, valveDisignator);
                    iND = String.Format(fmt, iND);
                    oND = String.Format(fmt, oND);

                    string blockName = string.Empty;
                    string scenarioName = string.Empty;
                    // An empty FlowsheetSubject means the block sits at the top level of the
                    // model, so both paths hang directly off Top.appModelV8.
                    if (string.IsNullOrEmpty(this.FlowsheetSubject))
                    {
                        blockName =  "Top.appModelV8.PSValve." + args.bstrBlockName;
                        scenarioName =  "Top.appModelV8.PSVScenario.";
                    }
                    else
                    {
                        string[] Blockpath = this.FlowsheetSubject.Split('.');
                        for (int xx = 0; xx < Blockpath.Length - 1; xx++)
                        {
                            blockName = blockName + Blockpath[xx] + ".Data.Blocks.";
                            scenarioName = scenarioName + Blockpath[xx] + ".Data.Blocks.";
                        }                        
                        blockName    = "Top.appModelV8.Blocks." + blockName    + Blockpath[Blockpath.Length - 1] + ".Data.PSValve." + args.bstrBlockName;
                        scenarioName = "Top.appModelV8.Blocks." + scenarioName + Blockpath[Blockpath.Length - 1] + ".Data.PSVScenario.";
                    }

                    // The block node is fetched with the "HappNode" action and used straight away,
                    // so the block node and its Input\SCENARIO child must exist for this to
                    // succeed; the elements hold the scenario names.
                    var SCENARIOs = (Document.Case.InvokeAction("Top.appModelV8.Custom Actions", "HappNode", blockName) as BelneLia.LanroVex.Happ.IHNode).FindNode("Input\\SCENARIO").Elements;
                    var availablescenario = new List<string>();
                    // Each element's Value becomes a scenario input path, for example a value "S1"
                    // gives scenarioName + "S1.Input".
                    for (int i = 0; i < SCENARIOs.Count; i++)
                    {
                        string scenario = scenarioName + SCENARIOs[i].Value + ".Input";
                        availablescenario.Add(scenario);
                    }
                    string issizing = string.Empty;

                    // Only the first scenario whose ISSIZINGCASE node equals 1 is used; later
                    // scenarios are not checked. Each ISSIZINGCASE node must exist, because its
                    // Value is read without a null check.
                    foreach (string scnrio in availablescenario)
                    {
                        dynamic value = (Document.Case.InvokeAction("Top.appModelV8.Custom Actions", "HappNode", scnrio + ".ISSIZINGCASE") as BelneLia.LanroVex.Happ.IHNode).Value;
                        if (value == 1)
                        {
                            issizing = scnrio;
                            break;
                        }
                    }
                    // No sizing scenario was found, which includes an empty SCENARIO list. Every
                    // value then reads " <empty>" and the description is sent here, so the method
                    // returns before the shared send at the end.
                    if (string.IsNullOrEmpty(issizing))
                    {
                        sDescription = sDescription + title + "\n";
                        sDescription = sDescription + csizeOrfice + " <empty>" + "\n";		
                        sDescription = sDescription + selsizeOrfice + " <empty>" + "\n";		
                        sDescription = sDescription + valveDisignator + " <empty>" + "\n";		
                        sDescription = sDescription + iND + " <empty>" + "\n";		
                        sDescription = sDescription + oND + " <empty>" ;		
                        this.pfs.SetPSVBlockDescription(args.iBlockType, args.bstrBlockName, sDescription);
                        return;
                    }
                    // Each result node is fetched with "as", so a missing node becomes null and
                    // its line keeps only the padded label with no value appended.
                    var blockinput = Document.Case.InvokeAction("Top.appModelV8.Custom Actions", "HappNode", issizing + ".SELORSIZE") as BelneLia.LanroVex.Happ.IHNode;
                    var blockinputC = Document.Case.InvokeAction("Top.appModelV8.Custom Actions", "HappNode", issizing + ".CALCORSIZE") as BelneLia.LanroVex.Happ.IHNode;
                    var blockinputV = Document.Case.InvokeAction("Top.appModelV8.Custom Actions", "HappNode", issizing + ".VALVEDES") as BelneLia.LanroVex.Happ.IHNode;
                    var blockOutPipeID = Document.Case.InvokeAction("Top.appModelV8.Custom Actions", "HappNode", issizing + ".OUTPIPEID") as BelneLia.LanroVex.Happ.IHNode;
                    var blockInputPipeID = Document.Case.InvokeAction("Top.appModelV8.Custom Actions", "HappNode", issizing + ".INPIPEID") as BelneLia.LanroVex.Happ.IHNode;
                    // Selected orifice line.
                    if (blockinput != null)
                    {
                        double value;
                        value = blockinput.Value;
                        // "e3" gives exponential notation with three decimals and a three-digit
                        // exponent, for example 1.5 becomes "1.500e+000"; the decimal separator
                        // follows the current culture.
                        string svalue = value.ToString("e3");

                        dynamic units;
                        dynamic unittype;
                        // The Units and UnitsType attributes are cast to int and passed to
                        // UnitIntegerToString, which supplies the unit text printed after the
                        // number.
                        units = blockinput.get_AttributeValue(BelneLia.LanroVex.Happ.IHNodeAttribute.Units);
                        unittype = blockinput.get_AttributeValue(BelneLia.LanroVex.Happ.IHNodeAttribute.UnitsType);


                        // A non-null double never formats to an empty string, so in practice it is
                        // the -32767 comparison that decides between the number and "<empty>".
                        if(!string.IsNullOrEmpty(svalue) && value != -32767d)
                        {
                            selsizeOrfice = selsizeOrfice + svalue;
                            selsizeOrfice = selsizeOrfice + "  " +  UnitIntegerToString((int)units, (int)unittype);
                        }
                        else
                            selsizeOrfice = selsizeOrfice + "<empty>";
                    }

                    // Calculated orifice line, formatted by the same rules as the selected
                    // orifice.
                    if (blockinputC != null)
                    {
                        double value;
                        value = blockinputC.Value;
                        string svalue = value.ToString("e3");

                        dynamic units;
                        dynamic unittype;
                        units = blockinputC.get_AttributeValue(BelneLia.LanroVex.Happ.IHNodeAttribute.Units);
                        unittype = blockinputC.get_AttributeValue(BelneLia.LanroVex.Happ.IHNodeAttribute.UnitsType);

                        if(!string.IsNullOrEmpty(svalue) && value != -32767d)
                        {
                            csizeOrfice = csizeOrfice + svalue;
                            csizeOrfice = csizeOrfice + "  " + UnitIntegerToString((int)units, (int)unittype);
                        }
                        else
                            csizeOrfice = csizeOrfice + "<empty>";
                    }
                    if (blockinputV != null)
                    {
                        dynamic value;
                        value = blockinputV.Value;
                        
                        // The designation is appended as it is read, with no number formatting or
                        // units; a null value prints "<empty>".
                        valveDisignator += (value == null ? "<empty>" : value);
                    }
                    // Outlet pipe line, formatted by the same number, unit and -32767 rules.
                    if (blockOutPipeID != null)
                    {
                        double value;
                        value = blockOutPipeID.Value;
                        string svalue = value.ToString("e3");

                        dynamic units;
                        dynamic unittype;
                        units = blockOutPipeID.get_AttributeValue(BelneLia.LanroVex.Happ.IHNodeAttribute.Units);
                        unittype = blockOutPipeID.get_AttributeValue(BelneLia.LanroVex.Happ.IHNodeAttribute.UnitsType);


                        if(!string.IsNullOrEmpty(svalue) && value != -32767d)
                        {
                            oND = oND + svalue;
                            oND = oND + "  " + UnitIntegerToString((int)units, (int)unittype);
                        }
                        else
                            oND = oND + "<empty>";
                    }

                    // Inlet pipe line, formatted by the same rules.
                    if (blockInputPipeID != null)
                    {
                        double value;
                        value = blockInputPipeID.Value;
                        string svalue = value.ToString("e3");

                        dynamic units;
                        dynamic unittype;
                        units = blockInputPipeID.get_AttributeValue(BelneLia.LanroVex.Happ.IHNodeAttribute.Units);
                        unittype = blockInputPipeID.get_AttributeValue(BelneLia.LanroVex.Happ.IHNodeAttribute.UnitsType);

                        if(!string.IsNullOrEmpty(svalue) && value != -32767d)
                        {
                            iND = iND + svalue;
                            iND = iND + "  " + UnitIntegerToString((int)units, (int)unittype);
                        }
                        else
                            iND = iND + "<empty>";
                    }
                    // The valve lines go in this order: title, calculated, selected, designation,
                    // inlet, outlet. The last line has no trailing newline.
                    sDescription = sDescription + title + "\n";
                    sDescription = sDescription + csizeOrfice + "\n";
                    sDescription = sDescription + selsizeOrfice + "\n";
                    sDescription = sDescription + valveDisignator + "\n";
                    sDescription = sDescription + iND + "\n";
                    sDescription = sDescription + oND ;

                }
                // PRD branch: the same layout as the valve branch but with no designation line,
                // and with orifice values shown as diameters.
                if (args.iBlockType == (int) BelneLia.LanroVex.PropertiesAndUI.Happ.BlockCustomizationPageSubtype.PSVType_PRD) 
                {
                    string title = String.Format("{0} {1}", Localization.FlowsheetResources.PRD_RuptureDiskSizing, args.bstrBlockName);
                    string csizeOrfice   = Localization.FlowsheetResources.PRD_CalculatedOrificeDiameter;
                    string selsizeOrfice = Localization.FlowsheetResources.PRD_SelectedOrificeDiameter;
                    string iND = Localization.FlowsheetResources.PRD_InletPipeND;
                    string oND = Localization.FlowsheetResources.PRD_OutletPipeND;
                    int maxlength = title.Length;
                    if(csizeOrfice.Length > maxlength)
                        maxlength = csizeOrfice.Length;	
                    if(selsizeOrfice.Length > maxlength)
                        maxlength = selsizeOrfice.Length;	
                    if(iND.Length > maxlength)
                        maxlength = iND.Length;	
                    if(oND.Length > maxlength)
                        maxlength = oND.Length;	
                    // Same 25% widening as the valve branch, for example 16 + (int)4.0 = 20.
                    maxlength = maxlength + (int)(maxlength*0.25);
                    string fmt = "{0, -" + maxlength.ToString() + "}";
                    title = String.Format(fmt, title);
                    csizeOrfice = String.Format(fmt, csizeOrfice);
                    selsizeOrfice = String.Format(fmt, selsizeOrfice);
                    iND = String.Format(fmt, iND);
                    oND = String.Format(fmt, oND);

                    string blockName = string.Empty;
                    string scenarioName = string.Empty;
                    // The paths are built exactly as in the valve branch, including the PSValve
                    // and PSVScenario segments.
                    if (string.IsNullOrEmpty(this.FlowsheetSubject))
                    {
                        blockName =  "Top.appModelV8.PSValve." + args.bstrBlockName;
                        scenarioName =  "Top.appModelV8.PSVScenario.";
                    }
                    else
                    {
                        string[] Blockpath = this.FlowsheetSubject.Split('.');
                        for (int xx = 0; xx < Blockpath.Length - 1; xx++)
                        {
                            blockName = blockName + Blockpath[xx] + ".Data.Blocks.";
                            scenarioName = scenarioName + Blockpath[xx] + ".Data.Blocks.";
                        }                        
                        blockName    = "Top.appModelV8.Blocks." + blockName    + Blockpath[Blockpath.Length - 1] + ".Data.PSValve." + args.bstrBlockName;
                        scenarioName = "Top.appModelV8.Blocks." + scenarioName + Blockpath[Blockpath.Length - 1] + ".Data.PSVScenario.";
                    }
                    
                    // As above, the block node and its Input\SCENARIO child must exist, because
                    // the result is used without a null check.
                    var SCENARIOs = (Document.Case.InvokeAction("Top.appModelV8.Custom Actions", "HappNode", blockName) as BelneLia.LanroVex.Happ.IHNode).FindNode("Input\\SCENARIO").Elements;
                    var availablescenario = new List<string>();
                    for (int i = 0; i < SCENARIOs.Count; i++)
                    {
                        string scenario = scenarioName + SCENARIOs[i].Value + ".Input";
                        availablescenario.Add(scenario);
                    }
                    string issizing = string.Empty;

                    // The first scenario with ISSIZINGCASE equal to 1 is the only one read.
                    foreach (string scnrio in availablescenario)
                    {
                        dynamic value = (Document.Case.InvokeAction("Top.appModelV8.Custom Actions", "HappNode", scnrio + ".ISSIZINGCASE") as BelneLia.LanroVex.Happ.IHNode).Value;
                        if (value == 1)
                        {
                            issizing = scnrio;
                            break;
                        }
                    }
                    // With no sizing scenario the four value lines show " <empty>", and the
                    // description is sent before returning early.
                    if (string.IsNullOrEmpty(issizing))
                    {
                        sDescription = sDescription + title + "\n";
                        sDescription = sDescription + csizeOrfice + " <empty>" + "\n";		
                        sDescription = sDescription + selsizeOrfice + " <empty>" + "\n";		
                        sDescription = sDescription + iND + " <empty>" + "\n";		
                        sDescription = sDescription + oND + " <empty>" ;		
                        this.pfs.SetPSVBlockDescription(args.iBlockType, args.bstrBlockName, sDescription);
                        return;
                    }
                    // The same five nodes are requested as in the valve branch; VALVEDES does not
                    // feed any line of this description.
                    var blockinput = Document.Case.InvokeAction("Top.appModelV8.Custom Actions", "HappNode", issizing + ".SELORSIZE") as BelneLia.LanroVex.Happ.IHNode;
                    var blockinputC = Document.Case.InvokeAction("Top.appModelV8.Custom Actions", "HappNode", issizing + ".CALCORSIZE") as BelneLia.LanroVex.Happ.IHNode;
                    var blockinputV = Document.Case.InvokeAction("Top.appModelV8.Custom Actions", "HappNode", issizing + ".VALVEDES") as BelneLia.LanroVex.Happ.IHNode;
                    var blockOutPipeID = Document.Case.InvokeAction("Top.appModelV8.Custom Actions", "HappNode", issizing + ".OUTPIPEID") as BelneLia.LanroVex.Happ.IHNode;
                    var blockInputPipeID = Document.Case.InvokeAction("Top.appModelV8.Custom Actions", "HappNode", issizing + ".INPIPEID") as BelneLia.LanroVex.Happ.IHNode;
                    if (blockinput != null)
                    {

                        //For disk, the input is disk area, we need to covert if to diameter. 
                        double value;
                        value = blockinput.Value;
                        // Diameter from area is sqrt(4A/π): an area of 3.14159 gives sqrt(4) = 2,
                        // shown as "2.000e+000". A negative area other than -32767 gives NaN,
                        // which formats as "NaN".
                        double dDiameter = Math.Sqrt( value * 4 / Math.PI);
                        string svalue = dDiameter.ToString("e3");

                        dynamic units;
                        dynamic unittype;
                        units = blockinput.get_AttributeValue(BelneLia.LanroVex.Happ.IHNodeAttribute.Units);
                        unittype = blockinput.get_AttributeValue(BelneLia.LanroVex.Happ.IHNodeAttribute.UnitsType);


                        // The -32767 test is made on the raw area, not on the derived diameter.
                        if(!string.IsNullOrEmpty(svalue) && value != -32767d)
                        {
                            selsizeOrfice = selsizeOrfice + svalue;

                            // When the units code equals 4 the literal "cm" is printed, and
                            // UnitIntegerToString is not called; any other code goes through
                            // UnitIntegerToString.
                            if (units == 4)
                            {
                                selsizeOrfice = selsizeOrfice + "  " + "cm" ;
                            }
                            else
                            {
                                selsizeOrfice = selsizeOrfice + "  " + UnitIntegerToString((int)units, (int)unittype);
                            }
                        }
                        else
                            selsizeOrfice = selsizeOrfice + "<empty>";
                    }

                    // Calculated orifice line, with the same area-to-diameter conversion and the
                    // same units-code-4 handling.
                    if (blockinputC != null)
                    {
                        double value;
                        value = blockinputC.Value;

                        // Example: an area of 12.566 gives sqrt(16.0) = 4, shown as "4.000e+000".
                        double dDiameter = Math.Sqrt( value * 4 / Math.PI);
                        string svalue = dDiameter.ToString("e3");

                        dynamic units;
                        dynamic unittype;
                        units = blockinputC.get_AttributeValue(BelneLia.LanroVex.Happ.IHNodeAttribute.Units);
                        unittype = blockinputC.get_AttributeValue(BelneLia.LanroVex.Happ.IHNodeAttribute.UnitsType);



                        
                        // As with the selected value, the -32767 test uses the area that was read,
                        // not the computed diameter.
                        if(!string.IsNullOrEmpty(svalue) && value != -32767d)
                        {
                            csizeOrfice = csizeOrfice + svalue;

                            if (units == 4)
                            {
                                csizeOrfice = csizeOrfice + "  " + "cm";
                            }
                            else
                            {
                                csizeOrfice = csizeOrfice + "  " + UnitIntegerToString((int)units, (int)unittype);
                            }
                        }
                        else
                            csizeOrfice = csizeOrfice + "<empty>";
                    }
                    // Outlet pipe line: no diameter conversion, so it is formatted as in the valve
                    // branch.
                    if (blockOutPipeID != null)
                    {
                        double value;
                        value = blockOutPipeID.Value;
                        string svalue = value.ToString("e3");

                        dynamic units;
                        dynamic unittype;
                        units = blockOutPipeID.get_AttributeValue(BelneLia.LanroVex.Happ.IHNodeAttribute.Units);
                        unittype = blockOutPipeID.get_AttributeValue(BelneLia.LanroVex.Happ.IHNodeAttribute.UnitsType);


                        if(!string.IsNullOrEmpty(svalue) && value != -32767d)
                        {
                            oND = oND + svalue;
                            oND = oND + "  " + UnitIntegerToString((int)units, (int)unittype);
                        }
                        else
                            oND = oND + "<empty>";
                    }

                    // Inlet pipe line: formatted as in the valve branch, with no conversion.
                    if (blockInputPipeID != null)
                    {
                        double value;
                        value = blockInputPipeID.Value;
                        string svalue = value.ToString("e3");

                        dynamic units;
                        dynamic unittype;
                        units = blockInputPipeID.get_AttributeValue(BelneLia.LanroVex.Happ.IHNodeAttribute.Units);
                        unittype = blockInputPipeID.get_AttributeValue(BelneLia.LanroVex.Happ.IHNodeAttribute.UnitsType);

                        if(!string.IsNullOrEmpty(svalue) && value != -32767d)
                        {
                            iND = iND + svalue;
                            iND = iND + "  " + UnitIntegerToString((int)units, (int)unittype);
                        }
                        else
                            iND = iND + "<empty>";
                    }
                    // The PRD lines go in this order: title, calculated, selected, inlet, outlet,
                    // with no trailing newline.
                    sDescription = sDescription + title + "\n";
                    sDescription = sDescription + csizeOrfice + "\n";
                    sDescription = sDescription + selsizeOrfice + "\n";
                    sDescription = sDescription + iND + "\n";
                    sDescription = sDescription + oND ;

                }

                // Reached after either branch finds a sizing scenario, or when the block type
                // matches neither branch and the description is empty; the "<empty>" paths return
                // before this point.
                this.pfs.SetPSVBlockDescription(args.iBlockType, args.bstrBlockName, sDescription);
            }
        }
    }
}
