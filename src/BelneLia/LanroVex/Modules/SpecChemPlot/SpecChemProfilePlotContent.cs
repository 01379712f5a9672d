using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Xml.Linq;
using BelneLia.LanroVex.MMControls.Plotting;
using Microsoft.Practices.Unity;

namespace BelneLia.LanroVex.Modules.SpecChemPlot
{
    /// <summary>
    /// The profile plot data.
    /// </summary>
    public class SpecChemProfilePlotContent
    {
        /// <summary>
        /// Gets or sets a value indicating whether [i s b op].
        /// </summary>
        /// <value>
        ///   <c>true</c> if [i s b op]; otherwise, <c>false</c>.
        /// </value>
        public bool bfBOp = false;

        /// <summary>
        /// Raised for every change to YAxisVectors, for example once for the Clear and once for
        /// each Add in OverwriteContent.
        /// </summary>
        public event EventHandler YAxisVectorsChanged;

        /// <summary>
        /// Called when [y axis vectors changed].
        /// </summary>
        protected virtual void OnYAxisVectorsChanged()
        {
            // While bfBOp is set, changes to the Y vectors raise no event; OverwriteContent clears
            // the flag only after it has finished replacing the vectors.
            if (bfBOp)
            {
                return;
            }
            if (this.YAxisVectorsChanged != null)
            {
                this.YAxisVectorsChanged.Invoke(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Handles the CollectionChanged event of the Y axis vectors.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="NotifyCollectionChangedEventArgs"/> instance containing the event data.</param>
        private void _yAxisVectors_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            this.OnYAxisVectorsChanged();
        }

        /// <summary>
        /// The vertical vectors.
        /// </summary>
        private ObservableCollection<SpecChemProfilePlotVector> _yAxisVectors;

        /// <summary>
        /// Gets or sets the X axis vector.
        /// </summary>
        /// <value>The X axis vector.</value>
        [DefaultValue(null)]
        public SpecChemProfilePlotVector XAxisVector { get; set; }

        /// <summary>
        /// Gets the Y axis vectors.
        /// </summary>
        /// <value>The vector list.</value>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public IList<SpecChemProfilePlotVector> YAxisVectors
        {
            get
            {
                // The collection is created the first time it is read, so the CollectionChanged
                // handler is attached exactly once.
                if (_yAxisVectors == null)
                {
                    _yAxisVectors = new ObservableCollection<SpecChemProfilePlotVector>();
                    _yAxisVectors.CollectionChanged += this._yAxisVectors_CollectionChanged;
                }

                return _yAxisVectors;
            }
        }

        /// <summary>
        /// Gets the X axisPoints count.
        /// </summary>
        /// <value>The X axisPoints count.</value>
        public int XAxisPointsNumber
        {
            get
            {
                // The point count comes from the X vector when there is one, otherwise from the
                // first Y vector, and is 0 when neither exists.
                if (this.XAxisVector != null)
                {
                    return this.XAxisVector.DataPoints.Count();
                }

                SpecChemProfilePlotVector vector = this.YAxisVectors.FirstOrDefault();
                if (vector != null)
                {
                    return vector.DataPoints.Count();
                }

                return 0;
            }
        }

        /// <summary>
        /// Gets or sets the X axis name.
        /// </summary>
        /// <value>The X axis name.</value>
        [DefaultValue(null)]
        public string XAxisName { get; set; }

        /// <summary>
        /// Gets or sets the Y axis name.
        /// </summary>
        /// <value>The Y axis name.</value>
        [DefaultValue(null)]
        public string YAxisName { get; set; }

        /// <summary>
        /// Gets or sets the factory key.
        /// </summary>
        /// <value>The factory key.</value>
        [DefaultValue(null)]
        public string FactoryKey { get; set; }

        /// <summary>
        /// Gets or sets the factory settings.
        /// </summary>
        /// <value>The factory settings.</value>
        [DefaultValue(null)]
        public string FactorySettings { get; set; }

        /// <summary>
        /// Gets the block path settings.
        /// </summary>
        /// <value>The block path settings.</value>
        public string BlockPathSettings
        {
            get
            {
                string path = string.Empty;
                if (!string.IsNullOrEmpty(this.FactorySettings))
                {
                    XElement xElement = SpecPlotCurveFormat.TryParseXElement(this.FactorySettings);
                    XElement xElement1 = xElement?.Element("OtherSettings");
                    XElement xElement2 = xElement1?.Element("BlockPath");
                    path = xElement2 != null ? (string) xElement2 : path;
                }
                return path;
            }
        }

        /// <summary>
        /// Saves this instance.
        /// </summary>
        /// <returns></returns>
        public string Save()
        {
            XElement element = new XElement("SpecChemProfilePlotContent");
            element.SetAttributeValue("XAxisName", this.XAxisName);
            element.SetAttributeValue("YAxisName", this.YAxisName);
            element.SetAttributeValue("FactoryKey", this.FactoryKey);
            element.SetAttributeValue("FactorySettings", this.FactorySettings);

            if (this.XAxisVector != null)
            {
                element.SetElementValue("XAxisVector", this.XAxisVector.Save());
            }

            XElement element1 = new XElement("YAxisVectors");
            foreach (SpecChemProfilePlotVector plotVector in this.YAxisVectors)
            {
                element1.Add(new XElement("Vector", plotVector.Save()));
            }

            element.Add(element1);
            // The settings string and each vector are stored as attribute or element text, so they
            // are escaped once more inside this XML.
            return element.ToString(SaveOptions.DisableFormatting);
        }

        /// <summary>
        /// Parses the specified text.
        /// </summary>
        /// <param name="text">The text.</param>
        public void TryParse(string text)
        {
            // Unreadable text leaves this instance unchanged. Y vectors that were read are added
            // to the ones already present.
            XElement xElement = SpecPlotCurveFormat.TryParseXElement(text);
            if (xElement == null)
            {
                return;
            }

            this.XAxisName = (string)xElement.Attribute("XAxisName");
            this.YAxisName = (string)xElement.Attribute("YAxisName");

            this.FactoryKey = (string)xElement.Attribute("FactoryKey");
            this.FactorySettings = (string)xElement.Attribute("FactorySettings");

            string xAxisVector = (string)xElement.Element("XAxisVector");
            if (!string.IsNullOrWhiteSpace(xAxisVector))
            {
                SpecChemProfilePlotVector vector = new SpecChemProfilePlotVector();
                vector.TryParse(xAxisVector);
                this.XAxisVector = vector;
            }

            XElement yAxisVectors = xElement.Element("YAxisVectors");
            if (yAxisVectors != null)
            {
                foreach (XElement vectorElement in yAxisVectors.Elements("Vector"))
                {
                    SpecChemProfilePlotVector yAxisVector = new SpecChemProfilePlotVector();
                    yAxisVector.TryParse((string)vectorElement);
                    this.YAxisVectors.Add(yAxisVector);
                }
            }
        }

        /// <summary>
        /// Equalses to settings.
        /// </summary>
        /// <param name="settings">The settings.</param>
        /// <returns></returns>
        public bool EqualsToSettings(string settings)
        {
            XElement content = SpecPlotCurveFormat.TryParseXElement(settings);
            if (content == null)
            {
                return false;
            }

            // FactoryKey and FactorySettings are not compared, so contents built by different
            // factories can still count as equal.
            if (!this.XAxisName.EqualsEx(content.Attribute("XAxisName"), StringComparison.CurrentCulture))
            {
                return false;
            }

            if (!this.YAxisName.EqualsEx(content.Attribute("YAxisName"), StringComparison.CurrentCulture))
            {
                return false;
            }

            XElement xAxisVector = content.Element("XAxisVector");
            if (this.XAxisVector == null && xAxisVector != null)
            {
                return false;
            }

            if (this.XAxisVector != null)
            {
                if (!this.XAxisVector.EqualsToSettings((string)xAxisVector))
                {
                    return false;
                }
            }

            XElement yAxisVectors = content.Element("YAxisVectors");
            bool isYAxisVectorsEmpty = (yAxisVectors == null) || (!yAxisVectors.HasElements);

            // A missing YAxisVectors element and an empty one are treated the same.
            if (this.YAxisVectors.Count == 0)
            {
                if (!isYAxisVectorsEmpty)
                {
                    return false;
                }
            }
            else
            {
                if (isYAxisVectorsEmpty)
                {
                    return false;
                }

                List<XElement> vecterElements = yAxisVectors.Elements("Vector").ToList();
                if (this.YAxisVectors.Count != vecterElements.Count)
                {
                    return false;
                }

                // The vectors are compared in order, so the same vectors in a different order
                // count as a difference.
                for (int i = 0; i < this.YAxisVectors.Count; i++)
                {
                    SpecChemProfilePlotVector vector = this.YAxisVectors[i];
                    XElement vecElemnt = vecterElements[i];

                    if (!vector.EqualsToSettings((string)vecElemnt))
                    {
                        return false;
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Checks the changes.
        /// </summary>
        /// <param name="unityContainer">The unity container.</param>
        public void CheckChanges(IUnityContainer unityContainer)
        {
            if (unityContainer == null)
            {
                throw new ArgumentNullException("unityContainer");
            }

            // Content with no factory key or settings is static and is never rebuilt.
            if (string.IsNullOrWhiteSpace(this.FactoryKey))
            {
                return;
            }

            if (string.IsNullOrWhiteSpace(this.FactorySettings))
            {
                return;
            }

            ISpecChemProfilePlotContentFactory factory = SpecChemProfilePlotContentFactoryProvider.GetFactory(this.FactoryKey);
            //Check whether the enabled factory can create content
            if (factory == null)
            {
                return;
            }
            // The count passed is the current number of points, so the factory rebuilds the
            // content only when the stage count has changed.
            if (factory.NeedsUpdate(unityContainer, this.FactorySettings, XAxisPointsNumber))
            {
                SpecChemProfilePlotContent newContent = factory.Create(unityContainer, this.FactorySettings);
                // When the factory cannot build content, the old curves are kept.
                if (newContent != null)
                {
                    this.OverwriteContent(newContent);
                }
            }
        }

        /// <summary>
        /// Overwrites the content.
        /// </summary>
        /// <param name="other">The other.</param>
        private void OverwriteContent(SpecChemProfilePlotContent other)
        {
            if (!string.IsNullOrWhiteSpace(other.XAxisName))
            {
                this.XAxisName = other.XAxisName;
            }

            if (!string.IsNullOrWhiteSpace(other.YAxisName))
            {
                this.YAxisName = other.YAxisName;
            }

            // The X vector is always replaced, even by null; the axis names are replaced only when
            // the new ones are not blank.
            this.XAxisVector = other.XAxisVector;

            // The Y vectors are replaced in place rather than swapped for a new collection, so
            // subscribers to YAxisVectorsChanged stay attached.
            this.YAxisVectors.Clear();
            foreach (SpecChemProfilePlotVector yAxisVector in other.YAxisVectors)
            {
                this.YAxisVectors.Add(yAxisVector);
            }
            // Clearing the flag here means later changes to the Y vectors raise
            // YAxisVectorsChanged again.
            this.bfBOp = false;
        }

        /// <summary>
        /// Determines whether [is stage b op settings] [the specified settings].
        /// </summary>
        /// <param name="settings">The settings.</param>
        /// <returns>
        ///   <c>true</c> if [is stage b op settings] [the specified settings]; otherwise, <c>false</c>.
        /// </returns>
        private bool IsStageBOp(ref string settings)
        {
            XElement xElement = SpecPlotCurveFormat.TryParseXElement(settings);
            if (xElement == null)
            {
                return false;
            }

            XElement xElement1 = xElement.Element("OtherSettings");
            if (xElement1 == null)
            {
                return false;
            }

            string type = (string)xElement1.Element("Type");
            if (string.IsNullOrEmpty(type))
            {
                return false;
            }
            // This repeats the factory's batch-operation test but does not check that Mode is
            // ProfilePlot.
            if (string.IsNullOrEmpty((string)xElement1.Element("NStagePath")) &&  type == "StageBOp")
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Called when an block is renamed.
        /// </summary>
        /// <param name="unityContainer">The unity container.</param>
        /// <param name="oldPath">The old alias path.</param>
        /// <param name="newPath">The new alias path.</param>
        internal void OnObjectRenamed(IUnityContainer unityContainer, string oldPath, string newPath)
        {
            if (unityContainer == null)
            {
                throw new ArgumentNullException("unityContainer");
            }

            if (string.IsNullOrWhiteSpace(this.FactoryKey))
            {
                return;
            }

            if (string.IsNullOrWhiteSpace(this.FactorySettings))
            {
                return;
            }

            ISpecChemProfilePlotContentFactory factory = SpecChemProfilePlotContentFactoryProvider.GetFactory(this.FactoryKey);
            //Check whether the enabled factory can create content
            if (factory == null)
            {
                return;
            }
            string newSettings = factory.GetNewSettingsOnObjectRenamed(unityContainer, oldPath, newPath, this.FactorySettings);
            // The content is rebuilt only when the rename actually changed the settings text.
            if(!string.Equals(newSettings, this.FactorySettings))
            {
                this.FactorySettings = newSettings;
                SpecChemProfilePlotContent newContent = factory.Create(unityContainer, this.FactorySettings);
                if (newContent != null)
                {
                    // The flag is set before OverwriteContent, but OverwriteContent clears it
                    // again once it has finished.
                    this.bfBOp = IsStageBOp(ref newSettings);
                    this.OverwriteContent(newContent);
                }
            }
        }
    }
}
