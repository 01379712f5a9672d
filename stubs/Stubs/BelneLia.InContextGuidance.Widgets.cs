// Stand-in for the maker's in-context guidance library, widgets part
// (BelneLia.InContextGuidance.Widgets): the settings the guidance buttons and boxes follow.
using System;
using System.Windows;
using BelneLia.InContextGuidance.CfsNet;

namespace BelneLia.InContextGuidance.Widgets
{
    /// <summary>What a guidance control asks the program to turn into a context id.</summary>
    public partial class InContextGuidanceContextIdGenerationArgs
    {
        public object HelpContext { get; set; }

        public int? HelpId { get; set; }

        public string HelpPath { get; set; }
    }

    /// <summary>The application-wide settings of the guidance controls.</summary>
    public partial class AppLevelControlSettings : DependencyObject
    {
        private static readonly AppLevelControlSettings _default = new AppLevelControlSettings();

        public static AppLevelControlSettings Default
        {
            get { return _default; }
        }

        public static readonly DependencyProperty HideInContextGuidanceButtonsProperty =
            DependencyProperty.Register("HideInContextGuidanceButtons", typeof(bool), typeof(AppLevelControlSettings), new PropertyMetadata(false));

        public bool HideInContextGuidanceButtons
        {
            get { return (bool)GetValue(HideInContextGuidanceButtonsProperty); }
            set { SetValue(HideInContextGuidanceButtonsProperty, value); }
        }

        public CfsProductName CfsUsedProductName { get; set; }

        public CfsProductVersion CfsUsedProductVersion { get; set; }

        public Func<InContextGuidanceContextIdGenerationArgs, string> InContextGuidanceContextIdGenerator { get; set; }
    }
}
