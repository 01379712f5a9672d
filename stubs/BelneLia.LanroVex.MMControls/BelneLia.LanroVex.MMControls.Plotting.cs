// Stand-in for the maker's plotting contracts of the model-manager controls
// (BelneLia.LanroVex.MMControls.Plotting). Only the members the program calls.
using System;
using System.Xml.Linq;

namespace BelneLia.LanroVex.MMControls.Plotting
{
    /// <summary>The values of one plot: its points, variables and titles.</summary>
    public partial interface IPlotValue
    {
        string Save();
    }

    public partial class PlotValue
    {
        /// <summary>Reads a plot value written by Save; null when the text holds none.</summary>
        public static IPlotValue TryParse(string text)
        {
            return null;
        }
    }

    /// <summary>A plot the user makes up from chosen variables.</summary>
    public partial interface IAdhocPlot
    {
    }

    /// <summary>One variable of a plot.</summary>
    public partial class PlotVariableDescriptor
    {
    }

    public static partial class XmlTextExtensions
    {
        /// <summary>The element the text holds; null when it is empty or not well-formed XML.</summary>
        public static XElement TryParseXElement(this string text)
        {
            if (string.IsNullOrEmpty(text))
                return null;
            try
            {
                return XElement.Parse(text);
            }
            catch (System.Xml.XmlException)
            {
                return null;
            }
        }
    }
}
