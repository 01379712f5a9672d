/*
 * Holds two plain data classes, one for a named parameter and one for each of its component
 * entries, plus a preprocessor for CXS paths that carry embedded metadata. The preprocessor acts
 * only on a non-blank path that contains the metadata opening tag and ends with its closing tag.
 * Such a path goes to a stream-report preprocessor, which is resolved lazily from the Unity
 * container. An ordinary path, or one the delegate declines, is returned unchanged.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BelneLia.LanroVex.Infrastructure;
using BelneLia.LanroVex.MMForms.GridForms.StreamReport;
using Microsoft.Practices.Unity;
using System.Dynamic;
using Microsoft.Practices.Composite.Modularity;
using FimmtopForManaged;


namespace BelneLia.LanroVex.Modules.ApwnDialogs
{
    public class ParameterDataContainItem
    {
        private string _parameterName;

        public string parameterName
        {
            get => _parameterName;
            set => this._parameterName = value;
        }

        /// <summary>
        /// Created with the object and exposed only through a getter, so callers fill this list in
        /// place rather than replacing it.
        /// </summary>
        private List<ParameterDataItem> _ParameterDataItemList = new List<ParameterDataItem>();
        public List<ParameterDataItem> ParameterDataItemList => this._ParameterDataItemList;
    }

    public class ParameterDataItem
    {
        private string _itemComponent;
        private string _itemTemperatureUnits;
        private string _itemSource;
        private string _itemPropertyUnits;

        public string itemComponent
        {
            get => _itemComponent;
            set => this._itemComponent = value;
        }

        public string itemTemperatureUnits
        {
            get => _itemTemperatureUnits;
            set => this._itemTemperatureUnits = value;
        }

        public string itemSource
        {
            get => _itemSource;
            set => this._itemSource = value;
        }

        public string itemPropertyUnits
        {
            get => _itemPropertyUnits;
            set => this._itemPropertyUnits = value;
        }

        /// <summary>
        /// Like the parameter list, this is filled in place by callers.
        /// </summary>
        private List<string> _itemElement = new List<string>();

        public List<string> itemElement => this._itemElement;
    }
}

namespace BelneLia.LanroVex.Modules.FimmtopInteop
{
    internal class ComplexCxsPathPreprocessor : IComplexCxsPathPreprocessor
    {
        const string MetadataBegin = "<metadata";
        const string MetadataEnd = "</metadata>";

        private readonly IUnityContainer _unityContainer;
        /// <summary>
        /// Stays null until the first complex path arrives. After that the resolved instance is
        /// reused.
        /// </summary>
        private StreamReportCxsPathPreprocessor _streamReportPreprocessor;

        public ComplexCxsPathPreprocessor(IUnityContainer unityContainer)
        {
            _unityContainer = unityContainer ?? throw new ArgumentNullException("unityContainer");
        }

        public string Preprocess(string cxsPath)
        {
            // Thanks to short-circuiting, plain paths never touch the container. For "x<metadata
            // a=1/></metadata>", the delegate's output is returned if it reports success;
            // otherwise the original string is returned.
            return IsComplexCxsPath(cxsPath)
                && ResolveStreamReportCxsPathPreprocessor().Preprocess(cxsPath, out var result)
                ? result
                : cxsPath;
        }

        /// <summary>
        /// The opening tag may appear anywhere, but the closing tag must be the very last text, so
        /// trailing whitespace after it makes the path count as plain.
        /// </summary>
        private bool IsComplexCxsPath(string cxsPath)
        {
            return
                !string.IsNullOrWhiteSpace(cxsPath)
                && cxsPath.Contains(MetadataBegin)
                && cxsPath.EndsWith(MetadataEnd);
        }

        private StreamReportCxsPathPreprocessor ResolveStreamReportCxsPathPreprocessor()
        {
            return _streamReportPreprocessor ??
                (_streamReportPreprocessor = _unityContainer.Resolve<StreamReportCxsPathPreprocessor>());
        }
    }
}
