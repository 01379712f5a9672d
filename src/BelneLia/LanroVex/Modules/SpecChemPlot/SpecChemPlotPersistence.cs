/*
 * Turns a plot control's settings into a one-line XML string with root element "Scpc", restores a
 * control from such a string, checks whether a live control still matches a stored string, and
 * rewrites the plot title inside a stored string. Saving writes the general attributes first. It
 * then writes either a Variables list (strip-chart mode) or a ProfileContent element, and last an
 * OtherSettings element. Restoring reads the same names back and changes only the properties whose
 * stored value is present and parses. Comparing chains calls on one SpecChemPlotEqualsToContext,
 * whose shared ResultEqualsTo keeps the first mismatch. Most names come from nameof, so renaming a
 * member changes the stored format.
 */
using BelneLia.LanroVex.MMControls.Plotting;
using System;
using System.Linq;
using System.Xml.Linq;

namespace BelneLia.LanroVex.Modules.SpecChemPlot
{
    internal static class SpecChemPlotPersistence
    {
        /// <summary>
        /// Throws ArgumentNullException for a null control. In StripChart mode only the variables
        /// are stored. In any other mode only the profile content is stored, and only when
        /// ProfilePlotData is not null.
        /// </summary>
        public static string SaveSettings(SpecChemPlotControl scpc)
        {
            if (scpc == null)
            {
                throw new ArgumentNullException(nameof(scpc));
            }

            var plotSettings = new XElement("Scpc");
            // SetAttributeValue writes an enum as its member name, which RestoreSettings reads
            // back with Enum.TryParse. A null value, such as a null HierarchyContext, leaves the
            // attribute out.
            plotSettings.SetAttributeValue(nameof(scpc.Mode), scpc.Mode);
            plotSettings.SetAttributeValue(nameof(scpc.HierarchyContext), scpc.HierarchyContext);
            plotSettings.SetAttributeValue(nameof(scpc.ShowMultipleYAxes), scpc.ShowMultipleYAxes);
            plotSettings.SetAttributeValue(nameof(scpc.plotControl.DisplayMode), scpc.plotControl.DisplayMode);

            if (scpc.Mode == SpecChemPlotMode.StripChart)
            {
                //Variables
                var xVars = new XElement("Variables");
                // Each variable becomes one Variable element, in AllVariables order.
                // IsSettingsSameWithPersisted matches variables by index, so this order is part of
                // the format.
                foreach (var variable in scpc.AllVariables)
                {
                    var xVar = new XElement("Variable", variable.Save());
                    xVars.Add(xVar);
                }
                plotSettings.Add(xVars);
            }
            else
            {
                // With no ProfilePlotData no ProfileContent element is written. The comparison
                // treats a null ProfilePlotData as equal only when that element is absent.
                if (scpc.ProfilePlotData != null)
                {
                    plotSettings.Add(
                      new XElement("ProfileContent", scpc.ProfilePlotData.Content.Save())
                    );
                }
            }

            var otherSettings = new XElement("OtherSettings");
            // The element is filled in place before it is attached; SaveOtherSettings only adds
            // children to it.
            SaveOtherSettings(scpc, otherSettings);
            plotSettings.Add(otherSettings);

            // DisableFormatting gives a single line with no indentation.
            return plotSettings.ToString(SaveOptions.DisableFormatting);
        }

        /// <summary>
        /// If the string does not parse into an element, the control is left unchanged. Each
        /// missing or unparsable value keeps the control's current value. OtherSettings is applied
        /// last.
        /// </summary>
        public static void RestoreSettings(SpecChemPlotControl scpc, string settings)
        {
            if (scpc == null)
            {
                throw new ArgumentNullException(nameof(scpc));
            }


            var scpcSettings = SpecPlotCurveFormat.TryParseXElement(settings);
            if (scpcSettings == null)
            {
                return;
            }

            //General
            var strMode = (string)scpcSettings.Attribute(nameof(scpc.Mode));
            if (!string.IsNullOrWhiteSpace(strMode))
            {
                // The initial value is only the out target. If TryParse fails, Mode is not
                // assigned.
                var testMode = SpecChemPlotMode.StripChart;
                if (Enum.TryParse(strMode, out testMode))
                {
                    scpc.Mode = testMode;
                }
            }

            var strHierarchyContext = (string)scpcSettings.Attribute(nameof(scpc.HierarchyContext));
            if (!string.IsNullOrWhiteSpace(strHierarchyContext))
            {
                scpc.HierarchyContext = strHierarchyContext;
            }

            // The bool? cast yields null when the attribute is absent, so ShowMultipleYAxes is
            // then kept as it is.
            var showMultipleYAxesNullable = (bool?)scpcSettings.Attribute(nameof(scpc.ShowMultipleYAxes));
            if (showMultipleYAxesNullable.HasValue)
            {
                scpc.ShowMultipleYAxes = showMultipleYAxesNullable.Value;
            }

            var strDisplayMode = (string)scpcSettings.Attribute(nameof(scpc.plotControl.DisplayMode));
            if (!string.IsNullOrWhiteSpace(strDisplayMode))
            {
                var testMode = new SpecPlotDisplayMode();
                if (Enum.TryParse(strDisplayMode, out testMode))
                {
                    // BeginInvoke queues the assignment at Render priority, so DisplayMode still
                    // has its old value when RestoreSettings returns. It changes only once the
                    // dispatcher runs the queued call.
                    scpc.Dispatcher.BeginInvoke(new System.Action(() => { scpc.plotControl.DisplayMode = testMode; }), System.Windows.Threading.DispatcherPriority.Render);
                }
            }

            //Variables
            var xVars = scpcSettings.Element("Variables");
            if (xVars != null)
            {
                // Existing variables are cleared only when a Variables element exists. An empty
                // element clears them all and adds none.
                scpc.ClearVariables();
                foreach (var xVar in xVars.Elements("Variable"))
                {
                    var variable = new SpecChemPlotVariable();
                    // The result of TryParse is not checked, so the variable is added whether or
                    // not parsing succeeded.
                    variable.TryParse((string)xVar);
                    scpc.AddVariable(variable);
                }
            }

            var profileContentSettings = scpcSettings.Element("ProfileContent");
            if (profileContentSettings != null)
            {
                var profileContent = new SpecChemProfilePlotContent();
                profileContent.TryParse((string)profileContentSettings);
                // The control gets a new data object that wraps the parsed content, even if
                // TryParse failed.
                scpc.ProfilePlotData = new SpecChemProfilePlotData(profileContent);
            }

            var otherSettings = scpcSettings.Element("OtherSettings");
            if (otherSettings != null)
            {
                RestoreOtherSettings(scpc, otherSettings);
            }
        }

        /// <summary>
        /// Returns the first difference found. Result is false with DifferedPropertyName set to
        /// "XML Null" when the string does not parse, to the attribute or element name that failed,
        /// to "OtherSettings" when that element is missing, to "Variables" for a presence or count
        /// mismatch, or to whatever a variable's own EqualsToSettings reports. Otherwise it returns
        /// a result with Result true.
        /// </summary>
        public static ResultEqualsTo IsSettingsSameWithPersisted(SpecChemPlotControl scpc, string settings)
        {
            var equalsToContext = new SpecChemPlotEqualsToContext();
            if (scpc == null)
            {
                throw new ArgumentNullException(nameof(scpc));
            }


            var scpcSettings = SpecPlotCurveFormat.TryParseXElement(settings);
            if (scpcSettings == null)
            {
                equalsToContext.CurrentResult.Result = false;
                equalsToContext.CurrentResult.DifferedPropertyName = "XML Null";
                return equalsToContext.CurrentResult;
            }

            // The chain's order decides which name is reported when several things differ. Each
            // call after a failure returns at once.
            equalsToContext.IsPropertyEqualsToXAttribute(scpc.Mode, scpcSettings, nameof(scpc.Mode))
                            .IsPropertyEqualsToXAttribute(scpc.HierarchyContext, scpcSettings, nameof(scpc.HierarchyContext))
                            .IsPropertyEqualsToXAttribute(scpc.ShowMultipleYAxes, scpcSettings, nameof(scpc.ShowMultipleYAxes))

                            .IsPropertyEqualsToXElement(scpc.ProfilePlotData, scpcSettings, "ProfileContent")

                            .XElementHasChild(scpcSettings, "OtherSettings");

            if (!equalsToContext.CurrentResult.Result)
            {
                return equalsToContext.CurrentResult;
            }

            // otherSettings cannot be null here, because XElementHasChild above already required
            // it.
            var otherSettings = scpcSettings.Element("OtherSettings");
            var plotAttributes = scpc.plotControl.PlotAttributes;

            // Same element names and value kinds as SaveOtherSettings. Doubles are compared with
            // the invariant culture they were written in, and ChartUpdateBehavior with the same
            // false flag used when saving.
            equalsToContext
                                .IsPropertyEqualsToXElement(scpc.ChartUpdateBehavior, otherSettings, "ChartUpdateBehavior")
                                .IsPropertyEqualsToXElement(scpc.plotControl.PlotData.PlotTitle, otherSettings, "PlotTitle")
                                .IsPropertyEqualsToXElement(scpc.plotControl.PlotData.YAxisTitle, otherSettings, "YAxisTitle")
                                .IsPropertyEqualsToXElement(scpc.ShowTitle, otherSettings, "ShowTitle")
                                .IsPropertyEqualsToXElement(scpc.ShowLegend, otherSettings, "ShowLegend")
                                .IsPropertyEqualsToXElement(scpc.ShowHorizontalGridLines, otherSettings, "ShowHorizontalGridLines")
                                .IsPropertyEqualsToXElement(scpc.ShowVerticalGridLines, otherSettings, "ShowVerticalGridLines")
                                .IsPropertyEqualsToXElement(plotAttributes.TitleFontAttributes, otherSettings, "TitleFontAttributes")
                                .IsPropertyEqualsToXElement(plotAttributes.LegendFontAttributes, otherSettings, "LegendFontAttributes")
                                .IsPropertyEqualsToXElement(plotAttributes.XAxisTitleFontAttributes, otherSettings, "XAxisTitleFontAttributes")
                                .IsPropertyEqualsToXElement(plotAttributes.YAxisTitleFontAttributes, otherSettings, "YAxisTitleFontAttributes")
                                .IsPropertyEqualsToXElement(plotAttributes.XAxisScalesFontAttributes, otherSettings, "XAxisScalesFontAttributes")
                                .IsPropertyEqualsToXElement(plotAttributes.YAxisScalesFontAttributes, otherSettings, "YAxisScalesFontAttributes")
                                .IsPropertyEqualsToXElement(scpc.plotControl.PlotData.ZoomRange, otherSettings, "XAxisZoomRange")
                                .IsPropertyEqualsToXElement(scpc.plotControl.InternalGridControl.ZoomFactor, otherSettings, "TableZoomFactor")
                                .IsPropertyEqualsToXElement(scpc.plotControl.InternalFacePlateControl.ZoomFactor, otherSettings, "FacePlateZoomFactor");

            if (!equalsToContext.CurrentResult.Result)
            {
                return equalsToContext.CurrentResult;
            }

            // Variable Data.
            var variables = scpc.AllVariables.ToList();
            var xVars = scpcSettings.Element("Variables");
            // True when there is no Variables element or it has no child elements at all.
            var variablesCheck = xVars == null || !xVars.HasElements;

            // Both sides empty counts as equal, so CurrentResult keeps its true value from the
            // checks above.
            if (variables.Count == 0 && variablesCheck)
            {
            }
            else if ((variables.Count == 0 && !variablesCheck) || (variables.Count > 0 && variablesCheck))
            {
                equalsToContext.CurrentResult.Result = false;
                equalsToContext.CurrentResult.DifferedPropertyName = "Variables";
            }
            else
            {
                // xVars is not null here, because variablesCheck is false. Only Variable children
                // are counted, while HasElements above counted any child.
                var xVarsElements = xVars.Elements("Variable").ToList();

                // Example: two live variables against three stored Variable elements fails here
                // before any content is compared.
                if (variables.Count != xVarsElements.Count)
                {
                    equalsToContext.CurrentResult.Result = false;
                    equalsToContext.CurrentResult.DifferedPropertyName = "Variables";
                }
                else
                {
                    for (int i = 0; i < variables.Count; i++)
                    {
                        var variable = variables[i];
                        var xVar = xVarsElements[i];

                        // The whole result is replaced by the variable's own result, so its
                        // DifferedPropertyName is what gets reported. The loop stops at the first
                        // mismatch. When all variables match, the last variable's result is
                        // returned.
                        equalsToContext.CurrentResult = variable.EqualsToSettings((string)xVar);
                        if (!equalsToContext.CurrentResult.Result)
                        {
                            break;
                        }
                    }
                }
            }

            return equalsToContext.CurrentResult;
        }

        /// <summary>
        /// Returns the input unchanged when either argument is null or whitespace, when the string
        /// does not parse, or when it has no OtherSettings element. Otherwise it creates or
        /// replaces the PlotTitle child and returns the whole element re-serialized on one line. A
        /// whitespace-only title therefore cannot be written through this method.
        /// </summary>
        public static string UpdateSettingsPlotTitle(string settings, string plotTitle)
        {
            if (!string.IsNullOrWhiteSpace(settings)
                && !string.IsNullOrWhiteSpace(plotTitle))
            {
                var scpcSettings = BelneLia.LanroVex.MMControls.Plotting.SpecPlotCurveFormat.TryParseXElement(settings);

                if (scpcSettings != null)
                {
                    var otherSettings = scpcSettings.Element("OtherSettings");

                    if (otherSettings != null)
                    {
                        otherSettings.SetElementValue("PlotTitle", plotTitle);
                        settings = scpcSettings.ToString(SaveOptions.DisableFormatting);
                    }
                }
            }

            return settings;
        }

        /// <summary>
        /// SetElementValue creates or replaces each child, and a null value removes it. A null plot
        /// title is stored as no PlotTitle element, which RestoreOtherSettings turns back into
        /// null.
        /// </summary>
        private static void SaveOtherSettings(SpecChemPlotControl scpc, XElement settings)
        {
            // The false flag must match the one passed to EqualsToSettings in the comparison and
            // used when restoring.
            settings.SetElementValue(nameof(scpc.ChartUpdateBehavior), scpc.ChartUpdateBehavior.Save(false));
            settings.SetElementValue(nameof(scpc.plotControl.PlotData.PlotTitle), scpc.plotControl.PlotData.PlotTitle);
            settings.SetElementValue(nameof(scpc.plotControl.PlotData.YAxisTitle), scpc.plotControl.PlotData.YAxisTitle);
            settings.SetElementValue(nameof(scpc.ShowTitle), scpc.ShowTitle);
            settings.SetElementValue(nameof(scpc.ShowLegend), scpc.ShowLegend);
            settings.SetElementValue(nameof(scpc.ShowHorizontalGridLines), scpc.ShowHorizontalGridLines);
            settings.SetElementValue(nameof(scpc.ShowVerticalGridLines), scpc.ShowVerticalGridLines);

            var plotAttributes = scpc.plotControl.PlotAttributes;
            settings.SetElementValue(nameof(plotAttributes.TitleFontAttributes), plotAttributes.TitleFontAttributes.Save());
            settings.SetElementValue(nameof(plotAttributes.LegendFontAttributes), plotAttributes.LegendFontAttributes.Save());
            settings.SetElementValue(nameof(plotAttributes.XAxisTitleFontAttributes), plotAttributes.XAxisTitleFontAttributes.Save());
            settings.SetElementValue(nameof(plotAttributes.YAxisTitleFontAttributes), plotAttributes.YAxisTitleFontAttributes.Save());
            settings.SetElementValue(nameof(plotAttributes.XAxisScalesFontAttributes), plotAttributes.XAxisScalesFontAttributes.Save());
            settings.SetElementValue(nameof(plotAttributes.YAxisScalesFontAttributes), plotAttributes.YAxisScalesFontAttributes.Save());

            // Invariant culture keeps the decimal point fixed, so a value such as 1.5 is never
            // written as "1,5" under a comma locale. Restore and comparison read these values back
            // with the same culture.
            settings.SetElementValue(nameof(scpc.plotControl.PlotData.MinWindowSize), scpc.plotControl.PlotData.MinWindowSize.ToString(System.Globalization.CultureInfo.InvariantCulture));
            // The range is written through SetElementValue's conversion of the object to text.
            // RestoreOtherSettings reads it back with SpecPlotValueRange.TryParse.
            settings.SetElementValue("XAxisZoomRange", scpc.plotControl.PlotData.ZoomRange);
            settings.SetElementValue("TableZoomFactor", scpc.plotControl.InternalGridControl.ZoomFactor.ToString(System.Globalization.CultureInfo.InvariantCulture));
            settings.SetElementValue("FacePlateZoomFactor", scpc.plotControl.InternalFacePlateControl.ZoomFactor.ToString(System.Globalization.CultureInfo.InvariantCulture));
        }

        /// <summary>
        /// Titles are assigned without checking, while booleans, doubles and the zoom range change
        /// only when their element is present and parses. The font attributes and update behavior
        /// parse their element text in place.
        /// </summary>
        private static void RestoreOtherSettings(SpecChemPlotControl scpc, XElement settings)
        {
            scpc.ChartUpdateBehavior.TryParse((string)settings.Element(nameof(scpc.ChartUpdateBehavior)));
            // A missing PlotTitle or YAxisTitle element casts to null, so the title becomes null
            // rather than keeping its old value.
            scpc.plotControl.PlotData.PlotTitle = (string)settings.Element(nameof(scpc.plotControl.PlotData.PlotTitle));
            scpc.plotControl.PlotData.YAxisTitle = (string)settings.Element(nameof(scpc.plotControl.PlotData.YAxisTitle));
            var showTitleBooleanNullable = (bool?)settings.Element(nameof(scpc.ShowTitle));
            if (showTitleBooleanNullable.HasValue)
            {
                scpc.ShowTitle = showTitleBooleanNullable.Value;
            }
            var showLegendBooleanNullable = (bool?)settings.Element(nameof(scpc.ShowLegend));
            if (showLegendBooleanNullable.HasValue)
            {
                scpc.ShowLegend = showLegendBooleanNullable.Value;
            }
            var showHorizontalGridLinesNullable = (bool?)settings.Element(nameof(scpc.ShowHorizontalGridLines));
            if (showHorizontalGridLinesNullable.HasValue)
            {
                scpc.ShowHorizontalGridLines = showHorizontalGridLinesNullable.Value;
            }
            var showVerticalGridLinesNullable = (bool?)settings.Element(nameof(scpc.ShowVerticalGridLines));
            if (showVerticalGridLinesNullable.HasValue)
            {
                scpc.ShowVerticalGridLines = showVerticalGridLinesNullable.Value;
            }

            var plotAttributes = scpc.plotControl.PlotAttributes;
            plotAttributes.TitleFontAttributes.TryParse((string)settings.Element(nameof(plotAttributes.TitleFontAttributes)));
            plotAttributes.LegendFontAttributes.TryParse((string)settings.Element(nameof(plotAttributes.LegendFontAttributes)));
            plotAttributes.XAxisTitleFontAttributes.TryParse((string)settings.Element(nameof(plotAttributes.XAxisTitleFontAttributes)));
            plotAttributes.YAxisTitleFontAttributes.TryParse((string)settings.Element(nameof(plotAttributes.YAxisTitleFontAttributes)));
            plotAttributes.XAxisScalesFontAttributes.TryParse((string)settings.Element(nameof(plotAttributes.XAxisScalesFontAttributes)));
            plotAttributes.YAxisScalesFontAttributes.TryParse((string)settings.Element(nameof(plotAttributes.YAxisScalesFontAttributes)));

            // A null result, meaning the element is missing or unparsable, keeps the current
            // MinWindowSize.
            var minWindowSize = SpecPlotEqualMethods.GetDoubleValue(settings.Element( nameof(scpc.plotControl.PlotData.MinWindowSize)), System.Globalization.CultureInfo.InvariantCulture);
            if (minWindowSize.HasValue)
            {
                scpc.plotControl.PlotData.MinWindowSize = minWindowSize.Value;
            }

            var xAxisZoomRangetxt = (string)settings.Element("XAxisZoomRange");
            if (!string.IsNullOrWhiteSpace(xAxisZoomRangetxt))
            {
                // A null from TryParse keeps the current zoom range.
                var zoomRange = SpecPlotValueRange.TryParse(xAxisZoomRangetxt);
                if (zoomRange != null)
                {
                    scpc.plotControl.PlotData.ZoomRange = zoomRange;
                }
            }

            var zoomFactorTable = SpecPlotEqualMethods.GetDoubleValue(settings.Element("TableZoomFactor"), System.Globalization.CultureInfo.InvariantCulture);
            if (zoomFactorTable.HasValue)
            {
                scpc.plotControl.InternalGridControl.ZoomFactor = zoomFactorTable.Value;
            }
            var zoomFactorFacePlate = SpecPlotEqualMethods.GetDoubleValue(settings.Element("FacePlateZoomFactor"), System.Globalization.CultureInfo.InvariantCulture);
            if (zoomFactorFacePlate.HasValue)
            {
                scpc.plotControl.InternalFacePlateControl.ZoomFactor = zoomFactorFacePlate.Value;
            }
        }
    }

    /// <summary>
    /// Holds the outcome of one comparison. It starts as equal with an empty name, and a failed
    /// check sets Result to false and records the name that differed.
    /// </summary>
    internal class ResultEqualsTo
    {
        internal bool Result { get; set; } = true;

        internal string DifferedPropertyName { get; set; } = System.String.Empty;
    }

    /// <summary>
    /// Fluent comparer: each method returns this. Once CurrentResult.Result is false, every later
    /// call returns without doing anything, so the first failing name is kept.
    /// </summary>
    internal class SpecChemPlotEqualsToContext
    {
        internal ResultEqualsTo CurrentResult { get; set; } = new ResultEqualsTo();

        /// <summary>
        /// Compares a value with an attribute. A null value is equal only when the attribute is
        /// missing. Strings use the current culture; bools and enums go through
        /// SpecPlotEqualMethods.
        /// </summary>
        internal SpecChemPlotEqualsToContext IsPropertyEqualsToXAttribute<T>(T pProperty, XElement pParentElement, string pAttributeName)
        {
            if (CurrentResult.Result == false)
            {
                return this;
            }
            var xAttribute = pParentElement.Attribute(pAttributeName);
            if (pProperty == null)
            {
                CurrentResult.Result = xAttribute == null;
            }
            else if (pProperty is bool)
            {
                bool propertyValue = Convert.ToBoolean(pProperty);
                CurrentResult.Result = SpecPlotEqualMethods.EqualsEx(propertyValue, xAttribute);
            }
            else if (pProperty is string)
            {
                string propertyValue = Convert.ToString(pProperty);
                CurrentResult.Result = SpecPlotEqualMethods.EqualsEx(propertyValue, xAttribute, StringComparison.CurrentCulture);
            }
            else if (pProperty is Enum)
            {
                CurrentResult.Result = SpecPlotEqualMethods.EnumEquals(pProperty, (string)xAttribute);
            }
            else
            {
                // Any other type, for example int or double, throws here. A new attribute type
                // needs its own branch above.
                throw new Exception("Type not expected inside IsPropertyEqualsToXAttribute:SpecChemPlotEqualsToContext " + typeof(T));
            }

            if (!CurrentResult.Result)
            {
                CurrentResult.DifferedPropertyName = pAttributeName;
            }
            return this;
        }

        /// <summary>
        /// Works like the attribute version on a child element, and also handles ranges, doubles,
        /// profile data, font attributes and the update behavior. For the last three, a missing
        /// element is a mismatch rather than an exception.
        /// </summary>
        internal SpecChemPlotEqualsToContext IsPropertyEqualsToXElement<T>(T pProperty, XElement pParentElement, string pElementName)
        {
            if (CurrentResult.Result == false)
            {
                return this;
            }

            var xElement = pParentElement.Element(pElementName);

            // Only reference types can be null here. A bool or double property always goes on to
            // the type checks below.
            if (pProperty == null)
            {
                CurrentResult.Result = xElement == null;
            }
            else if (pProperty is bool)
            {
                bool propertyValue = Convert.ToBoolean(pProperty);
                CurrentResult.Result = SpecPlotEqualMethods.EqualsEx(propertyValue, xElement);
            }
            else if (pProperty is string)
            {
                string propertyValue = Convert.ToString(pProperty);
                CurrentResult.Result = SpecPlotEqualMethods.EqualsEx(propertyValue, xElement, StringComparison.CurrentCulture);
            }
            else if (pProperty is Enum)
            {
                CurrentResult.Result = SpecPlotEqualMethods.EnumEquals(pProperty, (string)xElement);
            }
            else if (pProperty is SpecPlotValueRange)
            {
                CurrentResult.Result = SpecPlotEqualMethods.EqualsEx(pProperty as SpecPlotValueRange, (string)xElement);
            }
            else if (pProperty is double)
            {
                var doubleValue = Convert.ToDouble(pProperty);
                CurrentResult.Result = SpecPlotEqualMethods.EqualsEx(doubleValue, xElement, System.Globalization.CultureInfo.InvariantCulture);
            }
            else if (pProperty is SpecChemProfilePlotData)
            {
                var profilePlotData = pProperty as SpecChemProfilePlotData;
                CurrentResult.Result = xElement != null && profilePlotData.Content.EqualsToSettings((string)xElement);
            }
            else if (pProperty is SpecPlotFontAttributes)
            {
                var fontAttribute = pProperty as SpecPlotFontAttributes;
                CurrentResult.Result = xElement != null && fontAttribute.EqualsToSettings((string)xElement);
            }
            else if (pProperty is RuntimeChartUpdateBehavior)
            {
                var chartUpdateBehavior = pProperty as RuntimeChartUpdateBehavior;
                CurrentResult.Result = xElement != null && chartUpdateBehavior.EqualsToSettings((string)xElement, false);
            }
            else
            {
                throw new Exception("Type not expected inside IsPropertyEqualsToXElement:SpecChemPlotEqualsToContext " + typeof(T));
            }

            if (!CurrentResult.Result)
            {
                CurrentResult.DifferedPropertyName = pElementName;
            }
            return this;
        }

        /// <summary>
        /// Fails with the child's name when the parent has no child of that name.
        /// </summary>
        internal SpecChemPlotEqualsToContext XElementHasChild(XElement pParentElement, string pChildElementName)
        {
            if (CurrentResult.Result == false)
            {
                return this;
            }

            if (pParentElement.Element(pChildElementName) == null)
            {
                CurrentResult.Result = false;
                CurrentResult.DifferedPropertyName = pChildElementName;
            }
            return this;
        }
    }
}
