/*
 * Builds the columns of the SAMixture read-only scroll area that shows one mixture data set in
 * TDEResultView. The method first works out a set of column headings. Each starts from a default
 * and is overwritten for five exact property names. It then picks one of three layouts from
 * btnCheck and tdeResultType. When btnCheck is checked, every value column is followed by its
 * uncertainty column. When it is not, no uncertainty columns are added, and field names are
 * renumbered while their property paths keep the original data columns. Headings are built from
 * the component name fields as they stand at call time, so those fields must be set before the
 * call.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using Microsoft.Practices.Composite.Events;
using Microsoft.Practices.Composite.Modularity;
using BelneLia.LanroVex.MMControls;
using Microsoft.Practices.Unity;
using BelneLia.LanroVex.Infrastructure;
using BelneLia.LanroVex.Localization;
using BelneLia.LanroVex.UnmanagedWrapper;
using BelneLia;
using BelneLia.AspenCxs;
using System.Runtime.InteropServices.ComTypes;
using System.IO.Packaging;

namespace BelneLia.LanroVex.Modules.ApwnDialogs
{
    public partial class TDEResultView : ApwnDocumentControl, INotifyPropertyChanged, IRibbonEmbeddable
    {
        /// <summary>
        /// Rebuilds the column set of SAMixture from scratch for one mixture data set. PropNameIdx
        /// is both the heading of the property column and the key that picks the layout. The
        /// literals "Binary VLE", "Ternary VLE", "Binary LLE", "Ternary LLE" and "Azeotropic data"
        /// are compared exactly, so any other text keeps the default headings (mole fraction, T, P,
        /// property) with PropUnit in brackets.
        /// </summary>
        private void BuildFieldsForMixtureSingleData(string PropNameIdx, string PropUnit)
        {
            // Set before the fields are cleared and re-added, so that the rebuild does not move
            // the current cell.
            SAMixture.doNotMoveCell = true;
            // Every call starts from an empty field list. Columns are added in display order, so
            // the order of the Add calls below is the left-to-right order of the table.
            SAMixture.MMFields.Clear();
            // The headings read these copies once, so a later change to a component name shows
            // only after another call to this method.
            string strCompiName = this._myComponentName;
            // The second component's name feeds labelTernaryVapor, ternaryColumn5 and
            // ternaryColumn7.
            string strCompiName1 = this._myComponentName2;
            string strCompiName2 = this._myComponentName3;

            #region Labels
            // Heading for Column1 and the first component's composition. Concatenating a null name
            // gives the resource text followed by a trailing space.
            string molFracVapor = ApwDlgRes.TDEResultView_MMScrollAreaReadOnlyField_MoleFraction + " " + strCompiName;
            // No branch below overwrites this heading, so the uncertainty of the first composition
            // column has no unit in every layout.
            string uncertaintly = ApwDlgRes.TDEResultView_MMScrollAreaReadOnlyField_Uncertainly;
            // No branch overwrites temprature or uncertaintl1, so temperature is headed in K, and
            // its uncertainty too, for every property name.
            string temprature = ApwDlgRes.TDEResultView_MMScrollAreaReadOnlyField_Temprature + " (K)";
            string uncertaintl1 = ApwDlgRes.TDEResultView_MMScrollAreaReadOnlyField_Uncertainly + " (K)";
            // Default heading for the Column5 slot. The VLE and azeotropic branches overwrite it
            // with a vapour mole fraction, while both LLE branches keep pressure here.
            string pressure = ApwDlgRes.TDEResultView_MMScrollAreaReadOnlyField_Pressure + " (N/sqm)";
            // Uncertainty heading for Column6, in the same unit as the default pressure heading.
            string pressure1 = ApwDlgRes.TDEResultView_MMScrollAreaReadOnlyField_Uncertainly + " (N/sqm)";
            // Property heading with its unit. For example, PropNameIdx "Density" with PropUnit
            // "kg/cum" gives "Density (kg/cum)". A null unit leaves empty brackets.
            string variableProp = PropNameIdx + " (" + PropUnit + ")";
            // Uncertainty heading for Column7's property, in the same unit. The unchecked layout
            // never uses it, because it has no uncertainty columns.
            string variable = ApwDlgRes.TDEResultView_MMScrollAreaReadOnlyField_Uncertainly + " (" + PropUnit + ")";

            // The second component's composition heading only gets a default when a third
            // component is named. It stays empty for binary data unless a ternary branch below
            // overwrites it.
            string labelTernaryVapor = string.Empty;
            // IsNullOrEmpty treats a null and an empty third name alike, and both count as no
            // third component.
            if (!string.IsNullOrEmpty(_myComponentName3))
            {
                // Heading for TernaryColumn1, built from the second component's name in the same
                // way as molFracVapor.
                labelTernaryVapor = ApwDlgRes.TDEResultView_MMScrollAreaReadOnlyField_MoleFraction + " " + strCompiName1;
            }
            // These two headings exist only for ternary data and stay empty otherwise. They are
            // used only inside the matching "Ternary VLE" and "Ternary LLE" checks further down.
            string ternaryColumn5 = string.Empty;
            // Filled only by the Ternary LLE branch and read only where PropNameIdx is "Ternary
            // LLE".
            string ternaryColumn7 = string.Empty;

            // The variable names describe the default layout, not what each column holds. For VLE
            // and azeotropic data the "pressure" slot becomes the vapour mole fraction, and the
            // property slot becomes total pressure in N/sqm. The uncertainty heading beside the
            // vapour fraction then has no unit, because a mole fraction has none.
            if (PropNameIdx == "Binary VLE")
            {
                // String.Format puts the first component's name into the resource's format text,
                // so Column1 is headed as the liquid-phase composition.
                molFracVapor = String.Format(ApwDlgRes.TDEResultView_MMScrollAreaReadOnlyField_LiquidMoleFraction, strCompiName);
                // The Column5 slot now holds the first component's vapour composition, not
                // pressure.
                pressure = String.Format(ApwDlgRes.TDEResultView_MMScrollAreaReadOnlyField_VaporMoleFraction, strCompiName);
                pressure1 = ApwDlgRes.TDEResultView_MMScrollAreaReadOnlyField_Uncertainly;
                // The property slot, Column7, is headed as total pressure with a fixed unit.
                // PropUnit is ignored here.
                variableProp = ApwDlgRes.TDEResultView_MMScrollAreaReadOnlyField_TotalPressure + " (N/sqm)";
                // Keeps the uncertainty heading of Column7 in step with its new unit.
                variable = ApwDlgRes.TDEResultView_MMScrollAreaReadOnlyField_Uncertainly + " (N/sqm)";
            }
            else if (PropNameIdx == "Ternary VLE")
            {
                // Ternary VLE sets the same first-component headings as Binary VLE and adds one
                // liquid and one vapour heading for the second component.
                molFracVapor = String.Format(ApwDlgRes.TDEResultView_MMScrollAreaReadOnlyField_LiquidMoleFraction, strCompiName);
                // Overwrites the default heading of TernaryColumn1 with the second component's
                // liquid composition.
                labelTernaryVapor = String.Format(ApwDlgRes.TDEResultView_MMScrollAreaReadOnlyField_LiquidMoleFraction, strCompiName1);

                pressure = String.Format(ApwDlgRes.TDEResultView_MMScrollAreaReadOnlyField_VaporMoleFraction, strCompiName);
                // Heading for TernaryColumn5. It is used only by the layouts that add that column
                // for Ternary VLE.
                ternaryColumn5 = String.Format(ApwDlgRes.TDEResultView_MMScrollAreaReadOnlyField_VaporMoleFraction, strCompiName1);
                // The vapour composition uncertainty is unitless, matching the Binary VLE case.
                pressure1 = ApwDlgRes.TDEResultView_MMScrollAreaReadOnlyField_Uncertainly;
                variableProp = ApwDlgRes.TDEResultView_MMScrollAreaReadOnlyField_TotalPressure + " (N/sqm)";
                variable = ApwDlgRes.TDEResultView_MMScrollAreaReadOnlyField_Uncertainly + " (N/sqm)";
            }
            else if (PropNameIdx == "Binary LLE")
            {
                // For LLE, Column1 is the composition of the first liquid phase.
                molFracVapor = String.Format(ApwDlgRes.TDEResultView_MMScrollAreaReadOnlyField_Liquid1MoleFraction, strCompiName);
                // The property slot, Column7, holds the second liquid phase's composition of the
                // first component, so temperature and pressure keep their default headings.
                variableProp = String.Format(ApwDlgRes.TDEResultView_MMScrollAreaReadOnlyField_Liquid2MoleFraction, strCompiName);
                // A mole fraction has no unit, so the Column8 heading drops PropUnit.
                variable = ApwDlgRes.TDEResultView_MMScrollAreaReadOnlyField_Uncertainly;
            }
            else if (PropNameIdx == "Ternary LLE")
            {
                // Ternary LLE repeats the Binary LLE headings and adds liquid 1 and liquid 2
                // headings for the second component.
                molFracVapor = String.Format(ApwDlgRes.TDEResultView_MMScrollAreaReadOnlyField_Liquid1MoleFraction, strCompiName);
                // The second component's liquid 1 composition, shown in TernaryColumn1.
                labelTernaryVapor = String.Format(ApwDlgRes.TDEResultView_MMScrollAreaReadOnlyField_Liquid1MoleFraction, strCompiName1);

                variableProp = String.Format(ApwDlgRes.TDEResultView_MMScrollAreaReadOnlyField_Liquid2MoleFraction, strCompiName);
                // The second component's liquid 2 composition, shown in TernaryColumn7 after the
                // Column7/Column8 pair.
                ternaryColumn7 = String.Format(ApwDlgRes.TDEResultView_MMScrollAreaReadOnlyField_Liquid2MoleFraction, strCompiName1);
                variable = ApwDlgRes.TDEResultView_MMScrollAreaReadOnlyField_Uncertainly;
            }
            else if (PropNameIdx == "Azeotropic data")
            {
                // Azeotropic data gets exactly the Binary VLE headings. Unlike the ternary names,
                // it is not matched by any later check, so it never adds extra columns.
                molFracVapor = String.Format(ApwDlgRes.TDEResultView_MMScrollAreaReadOnlyField_LiquidMoleFraction, strCompiName);
                pressure = String.Format(ApwDlgRes.TDEResultView_MMScrollAreaReadOnlyField_VaporMoleFraction, strCompiName);
                pressure1 = ApwDlgRes.TDEResultView_MMScrollAreaReadOnlyField_Uncertainly;
                variableProp = ApwDlgRes.TDEResultView_MMScrollAreaReadOnlyField_TotalPressure + " (N/sqm)";
                variable = ApwDlgRes.TDEResultView_MMScrollAreaReadOnlyField_Uncertainly + " (N/sqm)";
            }
            #endregion

            // Full layout for non-ternary results: the row number, then four value columns, each
            // followed by its uncertainty column. FieldName and PropertyPath match one to one
            // here, from Column1 to Column8.
            if ((btnCheck.IsChecked == true) && (this.tdeResultType != (int)TDEResultType.Ternary_Mixed))
            {
                // The row number column binds to RowIndex and has a fixed width of 50. Every other
                // column sizes to its cells; the Width of 1 there only acts as a starting value.
                this.SAMixture.MMFields.Add(new MMScrollAreaReadOnlyField()
                {
                    HorizontalContentAlignment = System.Windows.HorizontalAlignment.Right,
                    FieldName = "Column0",
                    Label = ApwDlgRes.TDEResultView_MMScrollAreaReadOnlyField_No,
                    PropertyPath = "RowIndex",
                    IsFieldFixed = true,
                    Width = 50
                });

                // First value column. It shows Column1 under molFracVapor, whose text depends on
                // the branch taken above.
                this.SAMixture.MMFields.Add(new MMScrollAreaReadOnlyField()
                {
                    HorizontalContentAlignment = System.Windows.HorizontalAlignment.Right,
                    FieldName = "Column1",
                    Label = molFracVapor,
                    PropertyPath = "Column1",
                    IsFieldFixed = true,
                    WidthMode = FieldSizeMode.SizeToCells,
                    Width = 1
                });

                // Uncertainty of Column1, headed without a unit.
                this.SAMixture.MMFields.Add(new MMScrollAreaReadOnlyField()
                {
                    HorizontalContentAlignment = System.Windows.HorizontalAlignment.Right,
                    FieldName = "Column2",
                    Label = uncertaintly,
                    PropertyPath = "Column2",
                    IsFieldFixed = true,
                    WidthMode = FieldSizeMode.SizeToCells,
                    Width = 1
                });

                // Temperature column, in K in every layout.
                this.SAMixture.MMFields.Add(new MMScrollAreaReadOnlyField()
                {
                    HorizontalContentAlignment = System.Windows.HorizontalAlignment.Right,
                    FieldName = "Column3",
                    Label = temprature,
                    PropertyPath = "Column3",
                    IsFieldFixed = true,
                    WidthMode = FieldSizeMode.SizeToCells,
                    Width = 1
                });

                // Uncertainty of temperature.
                this.SAMixture.MMFields.Add(new MMScrollAreaReadOnlyField()
                {
                    HorizontalContentAlignment = System.Windows.HorizontalAlignment.Right,
                    FieldName = "Column4",
                    Label = uncertaintl1,
                    PropertyPath = "Column4",
                    IsFieldFixed = true,
                    WidthMode = FieldSizeMode.SizeToCells,
                    Width = 1
                });

                // Column5 holds pressure by default, or the first component's vapour composition
                // for VLE and azeotropic data.
                this.SAMixture.MMFields.Add(new MMScrollAreaReadOnlyField()
                {
                    HorizontalContentAlignment = System.Windows.HorizontalAlignment.Right,
                    FieldName = "Column5",
                    Label = pressure,
                    PropertyPath = "Column5",
                    IsFieldFixed = true,
                    WidthMode = FieldSizeMode.SizeToCells,
                    Width = 1
                });

                // Uncertainty of Column5. Its unit is dropped whenever Column5 holds a
                // composition.
                this.SAMixture.MMFields.Add(new MMScrollAreaReadOnlyField()
                {
                    HorizontalContentAlignment = System.Windows.HorizontalAlignment.Right,
                    FieldName = "Column6",
                    Label = pressure1,
                    PropertyPath = "Column6",
                    IsFieldFixed = true,
                    WidthMode = FieldSizeMode.SizeToCells,
                    Width = 1
                });

                // Column7 holds the property named by PropNameIdx, total pressure for VLE and
                // azeotropic data, or liquid 2 composition for LLE.
                this.SAMixture.MMFields.Add(new MMScrollAreaReadOnlyField()
                {
                    HorizontalContentAlignment = System.Windows.HorizontalAlignment.Right,
                    FieldName = "Column7",
                    Label = variableProp,
                    PropertyPath = "Column7",
                    IsFieldFixed = true,
                    WidthMode = FieldSizeMode.SizeToCells,
                    Width = 1
                });

                // Last column of this layout, which always has nine columns: the row number plus
                // four value and uncertainty pairs.
                this.SAMixture.MMFields.Add(new MMScrollAreaReadOnlyField()
                {
                    HorizontalContentAlignment = System.Windows.HorizontalAlignment.Right,
                    FieldName = "Column8",
                    Label = variable,
                    PropertyPath = "Column8",
                    IsFieldFixed = true,
                    WidthMode = FieldSizeMode.SizeToCells,
                    Width = 1
                });
            }
            else if ((btnCheck.IsChecked == true) && (this.tdeResultType == (int)TDEResultType.Ternary_Mixed))
            {
                // The ternary layout starts like the full layout but puts the second component's
                // composition pair right after Column2. For Ternary VLE the order is No, Column1,
                // Column2, TernaryColumn1, TernaryColumn2, Column3, Column4, Column5, Column6,
                // TernaryColumn5, TernaryColumn6, Column7, Column8, which makes 13 columns.
                this.SAMixture.MMFields.Add(new MMScrollAreaReadOnlyField()
                {
                    HorizontalContentAlignment = System.Windows.HorizontalAlignment.Right,
                    FieldName = "Column0",
                    Label = ApwDlgRes.TDEResultView_MMScrollAreaReadOnlyField_No,
                    PropertyPath = "RowIndex",
                    IsFieldFixed = true,
                    Width = 50
                });

                // Same Column1 field as the full layout.
                this.SAMixture.MMFields.Add(new MMScrollAreaReadOnlyField()
                {
                    HorizontalContentAlignment = System.Windows.HorizontalAlignment.Right,
                    FieldName = "Column1",
                    Label = molFracVapor,
                    PropertyPath = "Column1",
                    IsFieldFixed = true,
                    WidthMode = FieldSizeMode.SizeToCells,
                    Width = 1
                });

                // Uncertainty of the first component's composition.
                this.SAMixture.MMFields.Add(new MMScrollAreaReadOnlyField()
                {
                    HorizontalContentAlignment = System.Windows.HorizontalAlignment.Right,
                    FieldName = "Column2",
                    Label = uncertaintly,
                    PropertyPath = "Column2",
                    IsFieldFixed = true,
                    WidthMode = FieldSizeMode.SizeToCells,
                    Width = 1
                });

                // Always added in this layout. Its heading is labelTernaryVapor, which is empty
                // when neither a third name nor a ternary branch set it.
                this.SAMixture.MMFields.Add(new MMScrollAreaReadOnlyField()
                {
                    HorizontalContentAlignment = System.Windows.HorizontalAlignment.Right,
                    FieldName = "TernaryColumn1",
                    Label = labelTernaryVapor,
                    PropertyPath = "TernaryColumn1",
                    IsFieldFixed = true,
                    WidthMode = FieldSizeMode.SizeToCells,
                    Width = 1
                });

                // The second component's composition reuses the plain uncertainty heading, with no
                // unit, just like the first component's.
                this.SAMixture.MMFields.Add(new MMScrollAreaReadOnlyField()
                {
                    HorizontalContentAlignment = System.Windows.HorizontalAlignment.Right,
                    FieldName = "TernaryColumn2",
                    Label = uncertaintly,
                    PropertyPath = "TernaryColumn2",
                    IsFieldFixed = true,
                    WidthMode = FieldSizeMode.SizeToCells,
                    Width = 1
                });

                // Temperature follows the composition pairs of both components.
                this.SAMixture.MMFields.Add(new MMScrollAreaReadOnlyField()
                {
                    HorizontalContentAlignment = System.Windows.HorizontalAlignment.Right,
                    FieldName = "Column3",
                    Label = temprature,
                    PropertyPath = "Column3",
                    IsFieldFixed = true,
                    WidthMode = FieldSizeMode.SizeToCells,
                    Width = 1
                });

                // Uncertainty of temperature, in K.
                this.SAMixture.MMFields.Add(new MMScrollAreaReadOnlyField()
                {
                    HorizontalContentAlignment = System.Windows.HorizontalAlignment.Right,
                    FieldName = "Column4",
                    Label = uncertaintl1,
                    PropertyPath = "Column4",
                    IsFieldFixed = true,
                    WidthMode = FieldSizeMode.SizeToCells,
                    Width = 1
                });

                // Pressure, or the first vapour composition for Ternary VLE.
                this.SAMixture.MMFields.Add(new MMScrollAreaReadOnlyField()
                {
                    HorizontalContentAlignment = System.Windows.HorizontalAlignment.Right,
                    FieldName = "Column5",
                    Label = pressure,
                    PropertyPath = "Column5",
                    IsFieldFixed = true,
                    WidthMode = FieldSizeMode.SizeToCells,
                    Width = 1
                });

                // Uncertainty of Column5.
                this.SAMixture.MMFields.Add(new MMScrollAreaReadOnlyField()
                {
                    HorizontalContentAlignment = System.Windows.HorizontalAlignment.Right,
                    FieldName = "Column6",
                    Label = pressure1,
                    PropertyPath = "Column6",
                    IsFieldFixed = true,
                    WidthMode = FieldSizeMode.SizeToCells,
                    Width = 1
                });
                // Only Ternary VLE has a second vapour fraction, so it sits right after the first
                // vapour fraction. For other ternary property names, Column5 and Column6 keep
                // whatever headings the label region set.
                if (PropNameIdx == "Ternary VLE")
                {
                    // Second component's vapour composition, taking its heading from the Ternary
                    // VLE branch.
                    this.SAMixture.MMFields.Add(new MMScrollAreaReadOnlyField()
                    {
                        HorizontalContentAlignment = System.Windows.HorizontalAlignment.Right,
                        FieldName = "TernaryColumn5",
                        Label = ternaryColumn5,
                        PropertyPath = "TernaryColumn5",
                        IsFieldFixed = true,
                        WidthMode = FieldSizeMode.SizeToCells,
                        Width = 1
                    });

                    // Reuses the uncertainty heading of the vapour fraction column before it. In
                    // the Ternary VLE branch above, that heading was set without a unit.
                    this.SAMixture.MMFields.Add(new MMScrollAreaReadOnlyField()
                    {
                        HorizontalContentAlignment = System.Windows.HorizontalAlignment.Right,
                        FieldName = "TernaryColumn6",
                        Label = pressure1,
                        PropertyPath = "TernaryColumn6",
                        IsFieldFixed = true,
                        WidthMode = FieldSizeMode.SizeToCells,
                        Width = 1
                    });
                }
                // Property column. For Ternary LLE it holds the first component's liquid 2
                // composition.
                this.SAMixture.MMFields.Add(new MMScrollAreaReadOnlyField()
                {
                    HorizontalContentAlignment = System.Windows.HorizontalAlignment.Right,
                    FieldName = "Column7",
                    Label = variableProp,
                    PropertyPath = "Column7",
                    IsFieldFixed = true,
                    WidthMode = FieldSizeMode.SizeToCells,
                    Width = 1
                });

                // Uncertainty of the property column. For Ternary LLE it is unitless.
                this.SAMixture.MMFields.Add(new MMScrollAreaReadOnlyField()
                {
                    HorizontalContentAlignment = System.Windows.HorizontalAlignment.Right,
                    FieldName = "Column8",
                    Label = variable,
                    PropertyPath = "Column8",
                    IsFieldFixed = true,
                    WidthMode = FieldSizeMode.SizeToCells,
                    Width = 1
                });

                // Ternary LLE places the second component's liquid 2 fraction after Column8, so it
                // comes after the first component's liquid 2 pair.
                if (PropNameIdx == "Ternary LLE")
                {
                    // For Ternary LLE the order ends Column7, Column8, TernaryColumn7,
                    // TernaryColumn8, which also gives 13 columns. Any other property name in this
                    // layout gives 11.
                    this.SAMixture.MMFields.Add(new MMScrollAreaReadOnlyField()
                    {
                        HorizontalContentAlignment = System.Windows.HorizontalAlignment.Right,
                        FieldName = "TernaryColumn7",
                        Label = ternaryColumn7,
                        PropertyPath = "TernaryColumn7",
                        IsFieldFixed = true,
                        WidthMode = FieldSizeMode.SizeToCells,
                        Width = 1
                    });

                    // Reuses the liquid 2 uncertainty heading, which the Ternary LLE branch set
                    // without a unit.
                    this.SAMixture.MMFields.Add(new MMScrollAreaReadOnlyField()
                    {
                        HorizontalContentAlignment = System.Windows.HorizontalAlignment.Right,
                        FieldName = "TernaryColumn8",
                        Label = variable,
                        PropertyPath = "TernaryColumn8",
                        IsFieldFixed = true,
                        WidthMode = FieldSizeMode.SizeToCells,
                        Width = 1
                    });
                }
            }
            else
            {
                // Layout without uncertainties. FieldName runs Column0 to Column4 in display
                // order, but each PropertyPath keeps the data column it reads. For example, Binary
                // VLE shows No, Column1 (liquid fraction), Column3 under the name Column2, Column5
                // under Column3, and Column7 under Column4, which makes five columns.
                this.SAMixture.MMFields.Add(new MMScrollAreaReadOnlyField()
                {
                    HorizontalContentAlignment = System.Windows.HorizontalAlignment.Right,
                    FieldName = "Column0",
                    Label = ApwDlgRes.TDEResultView_MMScrollAreaReadOnlyField_No,
                    PropertyPath = "RowIndex",
                    IsFieldFixed = true,
                    Width = 50
                });

                // The first composition column keeps the same name and path as in the other
                // layouts.
                this.SAMixture.MMFields.Add(new MMScrollAreaReadOnlyField()
                {
                    HorizontalContentAlignment = System.Windows.HorizontalAlignment.Right,
                    FieldName = "Column1",
                    Label = molFracVapor,
                    PropertyPath = "Column1",
                    IsFieldFixed = true,
                    WidthMode = FieldSizeMode.SizeToCells,
                    Width = 1
                });
                // Here the second-component column depends on whether a third component name is
                // present, not on tdeResultType. A named third component alone is enough to add
                // it, whatever the data type.
                if (!string.IsNullOrEmpty(_myComponentName3))
                {
                    // Placed right after Column1, so both liquid or liquid 1 compositions sit side
                    // by side.
                    this.SAMixture.MMFields.Add(new MMScrollAreaReadOnlyField()
                    {
                        HorizontalContentAlignment = System.Windows.HorizontalAlignment.Right,
                        FieldName = "TernaryColumn1",
                        Label = labelTernaryVapor,
                        PropertyPath = "TernaryColumn1",
                        IsFieldFixed = true,
                        WidthMode = FieldSizeMode.SizeToCells,
                        Width = 1
                    });
                }
                // Named Column2 but bound to the data's Column3, the temperature.
                this.SAMixture.MMFields.Add(new MMScrollAreaReadOnlyField()
                {
                    HorizontalContentAlignment = System.Windows.HorizontalAlignment.Right,
                    FieldName = "Column2",
                    Label = temprature,
                    PropertyPath = "Column3",
                    IsFieldFixed = true,
                    WidthMode = FieldSizeMode.SizeToCells,
                    Width = 1
                });

                // Named Column3 but bound to Column5, which holds pressure or the first vapour
                // composition.
                this.SAMixture.MMFields.Add(new MMScrollAreaReadOnlyField()
                {
                    HorizontalContentAlignment = System.Windows.HorizontalAlignment.Right,
                    FieldName = "Column3",
                    Label = pressure,
                    PropertyPath = "Column5",
                    IsFieldFixed = true,
                    WidthMode = FieldSizeMode.SizeToCells,
                    Width = 1
                });
                // The extra ternary columns need both a third component name and the matching
                // property name. Without both, a ternary data set shows only the first component's
                // vapour or liquid 2 fraction.
                if (!string.IsNullOrEmpty(_myComponentName3) && PropNameIdx == "Ternary VLE")
                {
                    // The second vapour composition follows the first, as in the ternary layout.
                    this.SAMixture.MMFields.Add(new MMScrollAreaReadOnlyField()
                    {
                        HorizontalContentAlignment = System.Windows.HorizontalAlignment.Right,
                        FieldName = "TernaryColumn5",
                        Label = ternaryColumn5,
                        PropertyPath = "TernaryColumn5",
                        IsFieldFixed = true,
                        WidthMode = FieldSizeMode.SizeToCells,
                        Width = 1
                    });
                }
                // Named Column4 but bound to Column7, the property, total pressure or liquid 2
                // composition.
                this.SAMixture.MMFields.Add(new MMScrollAreaReadOnlyField()
                {
                    HorizontalContentAlignment = System.Windows.HorizontalAlignment.Right,
                    FieldName = "Column4",
                    Label = variableProp,
                    PropertyPath = "Column7",
                    IsFieldFixed = true,
                    WidthMode = FieldSizeMode.SizeToCells,
                    Width = 1
                });
                // With a third component and Ternary LLE, the layout is No, Column1,
                // TernaryColumn1, temperature, pressure, Column7, TernaryColumn7, which makes
                // seven columns.
                if (!string.IsNullOrEmpty(_myComponentName3) && PropNameIdx == "Ternary LLE")
                {
                    // Added last, after the first component's liquid 2 composition.
                    this.SAMixture.MMFields.Add(new MMScrollAreaReadOnlyField()
                    {
                        HorizontalContentAlignment = System.Windows.HorizontalAlignment.Right,
                        FieldName = "TernaryColumn7",
                        Label = ternaryColumn7,
                        PropertyPath = "TernaryColumn7",
                        IsFieldFixed = true,
                        WidthMode = FieldSizeMode.SizeToCells,
                        Width = 1
                    });
                }
            }
        }
    }
}
