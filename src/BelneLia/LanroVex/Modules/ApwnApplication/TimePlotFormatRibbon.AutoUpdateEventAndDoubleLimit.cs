/*
 * Declares an auto-update composite presentation event whose payload carries one checked flag, and
 * extends the time plot format ribbon tab with six dependency properties and a nested observable
 * double. Code that publishes AutoUpdateEventT passes an AutoUpdateEventArgsT, and its subscribers
 * read IsAutoUpdateChecked. Each dependency property is registered on TimePlotFormatRibbon with
 * the type ObservableCollection<UIElement>. DoubleLimit wraps one double and raises
 * PropertyChanged whenever it is assigned.
 */
using Infragistics.Windows.Ribbon;
using System;
using System.Collections.ObjectModel;
using System.Windows;
using System.ComponentModel;

namespace BelneLia.LanroVex.Modules.ApwnApplication
{
    /// <summary>
    /// Has no members of its own; publishing and subscribing come from CompositePresentationEvent.
    /// </summary>
    public class AutoUpdateEventT : Microsoft.Practices.Composite.Presentation.Events.CompositePresentationEvent<AutoUpdateEventArgsT> { }

    public class AutoUpdateEventArgsT : EventArgs
    {
        private bool _isAutoUpdateChecked = true;

        public AutoUpdateEventArgsT(bool isAutoUpdateChecked)
        {
            // The only constructor always replaces the field's initial true with the caller's
            // value.
            _isAutoUpdateChecked = isAutoUpdateChecked;
        }

        public bool IsAutoUpdateChecked
        {
            get { return _isAutoUpdateChecked; }
            set { _isAutoUpdateChecked = value; }
        }
    }

    /// <summary>
    /// Interaction logic for TimePlotFormatRibbon.xaml
    /// </summary>
    public partial class TimePlotFormatRibbon : RibbonTabItem
    {

        /// <summary>
        /// Registered under the name "TextColorItemsP", so string lookups and bindings by name must
        /// use that text rather than the field's name.
        /// </summary>
        public static readonly DependencyProperty PlotTextColorItemsProperty =
                    DependencyProperty.Register("TextColorItemsP", typeof(ObservableCollection<UIElement>),
                    typeof(TimePlotFormatRibbon));

        public static readonly DependencyProperty PlotLineColorItemsProperty =
                    DependencyProperty.Register("LineColorItems", typeof(ObservableCollection<UIElement>),
                    typeof(TimePlotFormatRibbon));

        public static readonly DependencyProperty PlotLineMarkerItemsProperty =
                    DependencyProperty.Register("LineMarkerItems", typeof(ObservableCollection<UIElement>),
                    typeof(TimePlotFormatRibbon));

        public static readonly DependencyProperty PlotLineLineItemsProperty =
                    DependencyProperty.Register("LineLineItems", typeof(ObservableCollection<UIElement>),
                    typeof(TimePlotFormatRibbon));

        public static readonly DependencyProperty PlotAxisLabelColorItemsProperty =
                    DependencyProperty.Register("AxisLabelColorItems", typeof(ObservableCollection<UIElement>),
                    typeof(TimePlotFormatRibbon));

        public static readonly DependencyProperty PlotAxisScaleColorItemsProperty =
                    DependencyProperty.Register("AxisScaleColorItems", typeof(ObservableCollection<UIElement>),
                    typeof(TimePlotFormatRibbon));

        /// <summary>
        /// Lets a double limit be bound two-way, with changes reported through
        /// INotifyPropertyChanged.
        /// </summary>
        public class DoubleLimit : INotifyPropertyChanged
        {
            private double mdlimit;

            /// <summary>
            /// Default constructor
            /// </summary>
            public DoubleLimit()
            {
                this.mdlimit = 0.0;
            }

            /// <summary>
            /// Constructor with input a double
            /// </summary>
            /// <param name="dvalue"></param>
            public DoubleLimit(double dvalue)
            {
                // Neither constructor raises PropertyChanged, since nothing can be subscribed yet.
                this.mdlimit = dvalue;
            }

            public event PropertyChangedEventHandler PropertyChanged;

            /// <summary>
            /// Get and Set double limit floating point
            /// </summary>
            public double DLimit
            {
                get
                {
                    return mdlimit;
                }
                set
                {
                    // No equality check is made, so setting 5.0 twice raises two notifications.
                    mdlimit = value;
                    // The string must match the property name exactly for bindings to refresh.
                    OnPropertyChanged("DLimit");
                }
            }

            protected void OnPropertyChanged(string propertyName)
            {
                // The event is null when nothing has subscribed, so the check avoids a
                // NullReferenceException.
                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
                }
            }
        }
    }
}
