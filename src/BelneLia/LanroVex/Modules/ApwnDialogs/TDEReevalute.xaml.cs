using System.Windows;

namespace BelneLia.LanroVex.Modules.ApwnDialogs
{
    /// <summary>
    /// Asks for the temperature range a pure property is evaluated again over, as a number of
    /// points or as an increment. The values start as the caller's defaults and change only on OK.
    /// </summary>
    public partial class TDEReevalute : Window
    {
        public double myTempLower;

        public double myTempUpper;

        public double myTempIncrt;

        public int myTempPoint;

        public bool IsIncrementSelected;

        public TDEReevalute(double tempLower, double tempUpper, int tempPoint, double tempIncrt, string propertyName)
        {
            InitializeComponent();
            Title = Title + " - " + propertyName;
            myTempLower = tempLower;
            myTempUpper = tempUpper;
            myTempPoint = tempPoint;
            myTempIncrt = tempIncrt;
            txtLower.Text = tempLower.ToString();
            txtUpper.Text = tempUpper.ToString();
            txtPoints.Text = tempPoint.ToString();
            txtIncrement.Text = tempIncrt.ToString();
            rbPoints.IsChecked = true;
        }

        /// <summary>
        /// Takes the values only when all four read as numbers; otherwise the dialog stays open.
        /// </summary>
        private void btnOK_Click(object sender, RoutedEventArgs e)
        {
            double lower, upper, increment;
            int points;
            if (!double.TryParse(txtLower.Text, out lower) || !double.TryParse(txtUpper.Text, out upper)
                || !int.TryParse(txtPoints.Text, out points) || !double.TryParse(txtIncrement.Text, out increment))
            {
                return;
            }
            myTempLower = lower;
            myTempUpper = upper;
            myTempPoint = points;
            myTempIncrt = increment;
            IsIncrementSelected = rbIncrement.IsChecked == true;
            DialogResult = true;
        }
    }
}
