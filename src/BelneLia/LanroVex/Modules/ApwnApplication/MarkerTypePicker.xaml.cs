/*
 * Keeps one rectangle in a set marked as the chosen marker type and lets the mouse change that
 * choice. Each choice is a rectangle named "Marker" plus an index, with that index stored in its
 * Tag. A backing rectangle with "a" appended to the name is painted along with it: white and red
 * when highlighted, black and white when not. Hover gives a temporary highlight, and a left click
 * moves the selection. On load the rectangle for MarkerSelect is highlighted, so that value should
 * be assigned before the control is shown.
 */
using Microsoft.Practices.Composite.Events;
using Microsoft.Practices.Unity;
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;

namespace BelneLia.LanroVex.Modules.ApwnApplication
{
    /// <summary>
    /// Interaction logic for MarkerTypePicker.xaml
    /// </summary>
    public partial class MarkerTypePicker : UserControl, INotifyPropertyChanged
    {

        #region Fields
        /// <summary>
        /// Index of the marker rectangle treated as current; each selection change writes it.
        /// </summary>
        private int m_iCurrentMarker;
        /// <summary>
        /// Selected marker index, matched against the parsed Tag of the rectangle under the mouse.
        /// </summary>
        private int m_MarkerSelect;
        #endregion

        public MarkerTypePicker()
        {
            InitializeComponent();
            // Subscribing to its own event lets Notify("MarkerSelect") repaint the highlight.
            PropertyChanged += Marker_PropertyChanged;
            this.Loaded += UserControl1_Loaded;
            this.Unloaded += UserControl1_Unloaded;
        }

        public event PropertyChangedEventHandler PropertyChanged;
        protected void Notify(string propName)
        {
            if (this.PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propName));
        }

        private void UserControl1_Loaded(object sender, RoutedEventArgs e)
        {
            Rectangle rect;
            string strName;

            // FindName must find "MarkerN" here, because its result is cast and dereferenced with
            // no null check.
            strName = "Marker" + m_iCurrentMarker.ToString();
            rect = (Rectangle) this.FindName(strName);
            this.UnHighlightRectangle(rect);
            this.Marker_OnSelectedChanged(m_MarkerSelect);
        }

        private void UserControl1_Unloaded(object sender, RoutedEventArgs e)
        {
            
        }

        public int CurrentMarker
        {
            get { return m_iCurrentMarker; }
            set { m_iCurrentMarker = value; }
        }
        /// <summary>
        /// Assigning this only stores the index; nothing repaints until Notify("MarkerSelect") is
        /// raised or the control loads.
        /// </summary>
        public int MarkerSelect
        {
            get { return m_MarkerSelect; }
            set { m_MarkerSelect = value; }
        }
        private void Marker_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            switch (e.PropertyName)
            {
                case "CurrentMarker":
                    break;
                case "MarkerSelect":
                    Marker_OnSelectedChanged(m_MarkerSelect);
                    break;

                default:
                    break;
            }
        }
        /// <summary>
        /// Leaves the marker for the given index highlighted and current; index 4, for example,
        /// gives Marker4 a white stroke and Marker4a a red one.
        /// </summary>
        private void Marker_OnSelectedChanged(Int32 iSelectedIndex)
        {
            Rectangle rect;
            string strName;

            this.m_iCurrentMarker = iSelectedIndex;

            strName = "Marker" + m_iCurrentMarker.ToString();
            rect = (Rectangle)this.FindName(strName);
            this.UnHighlightRectangle(rect);

            strName = "Marker" + iSelectedIndex.ToString();
            rect = (Rectangle) this.FindName(strName);
            this.HighlightRectangle(rect);
        }

        private void Marker_MouseEnter(object sender, MouseEventArgs e)
        {
            this.HighlightRectangle((Rectangle)e.Source);
        }

        private void Marker_MouseLeave(object sender, MouseEventArgs e)
        {
            Rectangle rect;
            int iTag = 0;

            // Tag text that is not an integer yields 0 from TryParse, so that rectangle acts as
            // index 0.
            Int32.TryParse((e.Source as Rectangle).Tag.ToString(), out iTag);

            // The selected marker stays highlighted when the mouse leaves it; others drop the
            // hover highlight.
            if (iTag == m_MarkerSelect)
            {
                return;
            }
            else
            {
                rect = (Rectangle)e.Source;
                this.UnHighlightRectangle(rect);
            }
        }

        private void Marker_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            Rectangle rect;
            string strName;

            rect = e.Source as Rectangle;
            int iTag = 0;

            Int32.TryParse((e.Source as Rectangle).Tag.ToString(), out iTag);

            // A click on the marker already selected is ignored.
            if (iTag == m_MarkerSelect)
            {
                return;
            }
            else
            {
                //改变原选中符号状态
                strName = "Marker" + m_MarkerSelect.ToString();
                rect = (Rectangle)this.FindName(strName);
                this.UnHighlightRectangle(rect);

                // 改变现在选中符号状态
                strName = "Marker" + iTag.ToString();
                rect = (Rectangle)this.FindName(strName);
                this.HighlightRectangle(rect);
                // Selection and current index are kept equal, so the next load highlights this
                // marker.
                m_MarkerSelect = iTag;
                m_iCurrentMarker = iTag;
            }

        }

        private void HighlightRectangle(Rectangle rect)
        {
            string strName;
            Rectangle rectBack;

            // The partner rectangle's name is this name plus "a", as in Marker1 and Marker1a.
            strName = rect.Name;
            strName += "a";
            rectBack = (Rectangle)this.FindName(strName);

            rect.Stroke = Brushes.White;
            rectBack.Stroke = Brushes.Red;
        }

        private void UnHighlightRectangle(Rectangle rect)
        {
            string strName;
            Rectangle rectBack;

            strName = rect.Name;
            strName += "a";
            rectBack = (Rectangle)this.FindName(strName);

            // Restores the unselected colors on both rectangles of the pair.
            rect.Stroke = Brushes.Black;
            rectBack.Stroke = Brushes.White;
        }


    }
}
