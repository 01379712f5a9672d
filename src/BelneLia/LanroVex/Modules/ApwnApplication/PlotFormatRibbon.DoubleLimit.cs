/*
 * Declares dependency properties that hold collections of UI elements for text, line, marker and
 * axis colour choices, a font list shared across instances, and a nested DoubleLimit that wraps a
 * double and notifies bindings whenever it is set.
 */
using BelneLia.LanroVex.UnmanagedWrapper;
using Infragistics.Windows.Ribbon;
using Microsoft.Practices.Composite.Presentation.Events;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing.Text;
using System.Windows;
using System.Windows.Controls;

namespace BelneLia.LanroVex.Modules.ApwnApplication
{
    /// <summary>
    /// Interaction logic for PlotFormatRibbon.xaml
    /// </summary>
    public partial class PlotFormatRibbon : RibbonTabItem
    {
        /// <summary>
        /// Bindings and GetValue or SetValue work through the registered name, so XAML must refer
        /// to "TextColorItemsP" here rather than the field's name.
        /// </summary>
        public static readonly DependencyProperty PlotTextColorItemsProperty =
            DependencyProperty.Register("TextColorItemsP", typeof(ObservableCollection<UIElement>),
                 typeof(PlotFormatRibbon));
        public static readonly DependencyProperty PlotLineColorItemsProperty =
            DependencyProperty.Register("LineColorItems", typeof(ObservableCollection<UIElement>),
                 typeof(PlotFormatRibbon));
        public static readonly DependencyProperty PlotLineMarkerItemsProperty =
            DependencyProperty.Register("LineMarkerItems", typeof(ObservableCollection<UIElement>),
                 typeof(PlotFormatRibbon));
        public static readonly DependencyProperty PlotLineLineItemsProperty =
            DependencyProperty.Register("LineLineItems", typeof(ObservableCollection<UIElement>),
                 typeof(PlotFormatRibbon));
        public static readonly DependencyProperty PlotAxisLabelColorItemsProperty =
            DependencyProperty.Register("AxisLabelColorItems", typeof(ObservableCollection<UIElement>),
                 typeof(PlotFormatRibbon));
        public static readonly DependencyProperty PlotAxisScaleColorItemsProperty =
            DependencyProperty.Register("AxisScaleColorItems", typeof(ObservableCollection<UIElement>),
                 typeof(PlotFormatRibbon));

        /// <summary>
        /// Created once by the static initializer and shared by every ribbon instance; it
        /// enumerates the fonts installed on the system.
        /// </summary>
        static InstalledFontCollection FontNameList = new InstalledFontCollection();

        public class DoubleLimit : INotifyPropertyChanged
        {
            private double mdlimit;

            /// <summary>
            /// The parameterless form starts the limit at 0.0, so a binding sees zero until a value
            /// is set.
            /// </summary>
            public DoubleLimit()
            {
                this.mdlimit = 0.0;
            }
            public DoubleLimit(double dvalue)
            {
                this.mdlimit = dvalue;
            }
            public event PropertyChangedEventHandler PropertyChanged;

            public double DLimit
            {
                get
                {
                    return mdlimit;
                }
                set
                {
                    // The event fires on every assignment, even when the value is unchanged, so
                    // bound targets refresh each time.
                    mdlimit = value;
                    OnPropertyChanged("DLimit");
                }
            }

            protected void OnPropertyChanged(string propertyName)
            {
                // Copying the handler to a local keeps the null check and the call on the same
                // delegate if a subscriber detaches in between.
                PropertyChangedEventHandler handler = this.PropertyChanged;
                if (handler != null)
                {
                    handler(this, new PropertyChangedEventArgs(propertyName));
                }
            }

        }
    }
}
