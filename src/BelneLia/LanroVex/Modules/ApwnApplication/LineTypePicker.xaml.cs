/*
 * Keeps one rectangle in a set marked as the chosen line type and lets the mouse change that
 * choice. Each choice is a rectangle named "Line" plus an index, with the same index in its Tag.
 * It is paired with a backing rectangle whose name adds "a". Highlighting paints the pair white
 * and red, and unhighlighting paints it black and white. Hovering highlights a rectangle only for
 * the moment, and a click moves the selection. On load the rectangle for LineSelect is
 * highlighted, so LineSelect should be set before the control loads.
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
    /// Interaction logic for LineTypePicker.xaml
    /// </summary>
    public partial class LineTypePicker : UserControl, INotifyPropertyChanged
    {

        #region Fields
        /// <summary>
        /// Index of the rectangle treated as current; each selection change writes it.
        /// </summary>
        private int m_iCurrentLine;
        /// <summary>
        /// Selected index, compared against each rectangle's parsed Tag by the mouse handlers.
        /// </summary>
        private int m_LineSelect;
        #endregion

        public LineTypePicker()
        {
            InitializeComponent();
            // The control listens to its own notifications, so raising Notify("LineSelect")
            // repaints the selection.
            PropertyChanged += Line_PropertyChanged;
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

            // Every "LineN" name built here must exist in the XAML, because FindName's result is
            // cast and used without a null check.
            strName = "Line" + m_iCurrentLine.ToString();
            rect = (Rectangle) this.FindName(strName);
            this.UnHighlightRectangle(rect);
            this.Line_OnSelectedChanged(m_LineSelect);
        }

        private void UserControl1_Unloaded(object sender, RoutedEventArgs e)
        {
            
        }

        public int CurrentLine
        {
            get { return m_iCurrentLine; }
            set { m_iCurrentLine = value; }
        }
        /// <summary>
        /// The setter only stores the value without raising PropertyChanged; after load the
        /// highlight follows only once Notify("LineSelect") is raised.
        /// </summary>
        public int LineSelect
        {
            get { return m_LineSelect; }
            set { m_LineSelect = value; }
        }
        private void Line_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            switch (e.PropertyName)
            {
                case "CurrentLine":
                    break;
                case "LineSelect":
                    Line_OnSelectedChanged(m_LineSelect);
                    break;

                default:
                    break;
            }
        }
        /// <summary>
        /// Ends with the rectangle for the given index highlighted and recorded as current; index
        /// 2, for example, leaves Line2 with a white stroke and Line2a with a red one.
        /// </summary>
        private void Line_OnSelectedChanged(Int32 iSelectedIndex)
        {
            Rectangle rect;
            string strName;

            this.m_iCurrentLine = iSelectedIndex;

            strName = "Line" + m_iCurrentLine.ToString();
            rect = (Rectangle)this.FindName(strName);
            this.UnHighlightRectangle(rect);

            strName = "Line" + iSelectedIndex.ToString();
            rect = (Rectangle) this.FindName(strName);
            this.HighlightRectangle(rect);
        }

        private void Line_MouseEnter(object sender, MouseEventArgs e)
        {
            this.HighlightRectangle((Rectangle)e.Source);
        }

        private void Line_MouseLeave(object sender, MouseEventArgs e)
        {
            Rectangle rect;
            int iTag = 0;

            // A Tag that does not parse as an integer leaves iTag at 0, so that rectangle is
            // treated as index 0.
            Int32.TryParse((e.Source as Rectangle).Tag.ToString(), out iTag);

            // Leaving the selected rectangle keeps its highlight, while any other rectangle loses
            // the hover highlight.
            if (iTag == m_LineSelect)
            {
                return;
            }
            else
            {
                rect = (Rectangle)e.Source;
                this.UnHighlightRectangle(rect);
            }
        }

        private void Line_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            Rectangle rect;
            string strName;

            rect = e.Source as Rectangle;
            int iTag = 0;

            Int32.TryParse((e.Source as Rectangle).Tag.ToString(), out iTag);

            // Clicking the rectangle that is already selected changes nothing.
            if (iTag == m_LineSelect)
            {
                return;
            }
            else
            {
                //改变原选中线状态
                strName = "Line" + m_LineSelect.ToString();
                rect = (Rectangle)this.FindName(strName);
                this.UnHighlightRectangle(rect);

                // 改变现在选中线状态
                strName = "Line" + iTag.ToString();
                rect = (Rectangle)this.FindName(strName);
                this.HighlightRectangle(rect);
                // Both indexes move together, so a later load highlights the same rectangle.
                m_LineSelect = iTag;
                m_iCurrentLine = iTag;
            }

        }

        private void HighlightRectangle(Rectangle rect)
        {
            string strName;
            Rectangle rectBack;

            // The backing rectangle is found by appending "a", so Line3 pairs with Line3a.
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

            // Reverses HighlightRectangle's colors for the same pair.
            rect.Stroke = Brushes.Black;
            rectBack.Stroke = Brushes.White;
        }
    }
}
