using System;
using System.Windows;
using System.Windows.Controls;

namespace BelneLia.LanroVex.Modules.ApwnDialogs
{
    /// <summary>
    /// Shows the property data site for the components chosen in DethermDialog; OK tells the
    /// caller that data was fetched and is to be imported from an IK-CAPE file.
    /// </summary>
    public class DethermBrowserDialog : Window
    {
        public DethermBrowserDialog(string url, Window owner)
        {
            Owner = owner;
            Title = "DETHERM";
            Width = 900;
            Height = 700;

            Button okButton = new Button() { Content = "OK", Width = 80, Margin = new Thickness(6), IsDefault = true };
            okButton.Click += (sender, e) => DialogResult = true;
            Button cancelButton = new Button() { Content = "Cancel", Width = 80, Margin = new Thickness(6), IsCancel = true };
            StackPanel buttons = new StackPanel() { Orientation = Orientation.Horizontal, HorizontalAlignment = HorizontalAlignment.Right };
            buttons.Children.Add(okButton);
            buttons.Children.Add(cancelButton);

            WebBrowser browser = new WebBrowser();
            DockPanel panel = new DockPanel();
            DockPanel.SetDock(buttons, Dock.Bottom);
            panel.Children.Add(buttons);
            panel.Children.Add(browser);
            Content = panel;

            if (!string.IsNullOrEmpty(url))
            {
                browser.Navigate(new Uri(url));
            }
        }
    }
}
