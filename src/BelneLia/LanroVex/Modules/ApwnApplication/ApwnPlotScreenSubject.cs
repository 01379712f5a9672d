#region Using directives

using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Xml.Linq;
using BelneLia.LanroVex.MMControls.CompositeEvents;
using BelneLia.LanroVex.MMControls.Plotting;
using BelneLia.Visualisation.CommonShell;
#endregion


namespace BelneLia.LanroVex.Modules.ApwnApplication
{
    /// <summary>
    /// Implements <see cref="IScreenSubject"/> for plot content.
    /// </summary>
    public class ApwnPfsPlotScreenSubject : ScreenSubject
    {
        /// <summary>
        /// Each list starts empty, so a subject that has not been filled in still gives empty
        /// collections to enumerate.
        /// </summary>
        private PlotVariableDescriptorCollection _independentVariableList = new PlotVariableDescriptorCollection();

        private PlotVariableDescriptorCollectionCollection _dependentVariableLists = new PlotVariableDescriptorCollectionCollection();

        private PlotVariableDescriptorCollection _parametricVariableList = new PlotVariableDescriptorCollection();

        private DependentVariableParentCollection _dependentVariableParent = new DependentVariableParentCollection();

        /// <summary>
        /// Gets or sets DisplayPlotEventArgs.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public DisplayPlotEventArgs DisplayPlotArgs
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets CurrentnodeType for the screen subject
        /// </summary>
        public string CurrentnodeType
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets CurrentNodeName for the screen subject
        /// </summary>
        public string CurrentNodeName
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets xVariablePath value for the screen subject
        /// </summary>
        public string XVarPath
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets variablePaths for the screen subject
        /// </summary>
        public string VarPaths
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets XVariableUOM for the screen subject
        /// </summary>
        public string XVarUOM
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets YVariableUOM for the screen subject
        /// </summary>
        public string YVarsUOM
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets Key value for the screen subject.
        /// </summary>
        public string Key
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets Title value for the screen subject.
        /// </summary>
        public string Title
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets PlotID value for the screen subject.
        /// </summary>
        public string PlotID
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets PersistXML value for the screen subject.
        /// </summary>
        public string PersistXML
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets PlotData value for the screen subject
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public System.Collections.ArrayList PlotData
        {
            get;
            set;
        }

        /// <summary>
        /// The nullable flags leave room for a third state, distinct from true and false, when the
        /// value has not been set.
        /// </summary>
        public bool? UserModified
        {
            get;
            set;
        }

        public string PlotPath
        {
            get;
            set;
        }

        public bool? LivePlot
        {
            get;
            set;
        }

        public bool? Orphan
        {
            get;
            set;
        }

        public bool? LivePlotSupport
        {
            get;
            set;
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public IAdhocPlot AHPlot
        {
            get;
            set;
        }
        
        public bool? isAdsPlot
        {
            get;
            set;
        }

        public PlotVariableDescriptorCollection IndependentVariableList
        {
            get
            {
                // The setter replaces the whole collection and accepts null, so callers holding
                // the old instance will not see later changes.
                return this._independentVariableList;
            }

            set
            {
                this._independentVariableList = value;
            }
        }

        public PlotVariableDescriptorCollectionCollection DependentVariableLists
        {
            get
            {
                return this._dependentVariableLists;
            }

            set
            {
                this._dependentVariableLists = value;
            }
        }

        public PlotVariableDescriptorCollection ParametricVariableList
        {
            get
            {
                return this._parametricVariableList;
            }

            set
            {
                this._parametricVariableList = value;
            }
        }

        /// <summary>
        /// Gets or sets DependentVariableParent
        /// </summary>
        public DependentVariableParentCollection DependentVariableParent
        {
            get
            {
                return this._dependentVariableParent;
            }

            set
            {
                this._dependentVariableParent = value;
            }
        }

    }

    public class DependentVariableParentCollection : Collection<string>
    {

        public DependentVariableParentCollection()
            : base()
        {
        }

        public DependentVariableParentCollection(IList<string> strs)
        {
            // A null list gives an empty collection instead of an exception.
            if (strs != null)
                foreach (string str in strs)
                    this.Add(str);
        }
    }


    public class PlotVariableDescriptorCollection : Collection<PlotVariableDescriptor>
    {

        public PlotVariableDescriptorCollection()
            : base()
        {
        }

        public PlotVariableDescriptorCollection(IList<PlotVariableDescriptor> variables)
        {
            // Items are added in source order and duplicates are kept; the list is copied, so
            // later changes to the source do not show here.
            if (variables != null)
                foreach (PlotVariableDescriptor variable in variables)
                    base.Add(variable);
        }
    }

    public class PlotVariableDescriptorCollectionCollection : Collection<PlotVariableDescriptorCollection>
    {
        public PlotVariableDescriptorCollectionCollection()
            : base()
        {
        }

        public PlotVariableDescriptorCollectionCollection(IList<PlotVariableDescriptorCollection> variableCollection)
        {
            // The inner collections are added as references, so changes to one of them are visible
            // through both containers.
            if (variableCollection != null)
                foreach (PlotVariableDescriptorCollection variableCollect in variableCollection)
                    this.Add(variableCollect);
        }
    }


    /// <summary>
    /// Implements <see cref="IScreenState"/> for plot content.
    /// </summary>
    public class ApwnPfsPlotScreenState : ScreenState
    {
        /// <summary>
        /// Gets or sets the X-Y values of the "current data point" for plots which support this.
        /// </summary>
        [DefaultValue(null)]
        public string CurrentPlotValueInText { get; set; }

        /// <summary>
        /// Gets or sets the X-Y values of the "addition data points" for plots which support this.
        /// </summary>
        [DefaultValue(null)]
        public string AdditinalPlotValuesInText { get; set; }

        /// <summary>
        /// Saves array of plot values as XML text. We allow this method to be called with null argument, null is
        /// returned in this case.
        /// </summary>
        public static string SavePlotValues(IEnumerable<IPlotValue> pvs)
        {
            // Null and empty input both yield null rather than an empty root element, so callers
            // can treat a null state as "no points".
            if (pvs != null && pvs.Any())
            {
                var document = new XElement("PlotValues");

                foreach (var plotValue in pvs)
                {
                    // Each value is stored as the text content of its own Item element, which
                    // escapes any markup that Save returns.
                    document.Add(new XElement("Item", plotValue.Save()));
                }

                // Formatting is disabled so the result stays on one line, without indentation
                // whitespace.
                return document.ToString(SaveOptions.DisableFormatting);
            }

            return null;
        }

        /// <summary>
        /// Executes a retrive operation, trying to parse some text as plot values. Enumeration returning method
        /// syntax is used to implement this.
        /// </summary>
        public static IEnumerable<IPlotValue> TryParsePlotValues(string text)
        {
            // Because this is an iterator, parsing only starts when the caller enumerates the
            // result, and it runs again on each enumeration.
            var document = text.TryParseXElement();
            // Text that does not parse gives an empty sequence instead of an exception.
            if (document != null)
            {
                foreach (var item in document.Elements("Item"))
                {
                    // Items whose text is not a valid plot value are skipped, so the result can
                    // hold fewer values than the saved Item count.
                    var plotValue = PlotValue.TryParse((string)item);
                    if (plotValue != null)
                        yield return plotValue;
                }
            }
        }

    }
}
