/*
 * Code-behind for a WPF window whose view model arrives through Unity property injection. Setting
 * the view model makes it the DataContext and hands the window back to it. Double-clicking a list
 * item forwards that item's Tag string to the view model.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Microsoft.Practices.Unity;
using BelneLia.AspenCxs.CxsViewModel;

namespace BelneLia.LanroVex.Modules.ApwnDialogs
{
   /// <summary>
   /// Interaction logic for NewFileDialog.xaml
   /// </summary>
   public partial class NewFileDialog : Window
   {
      public NewFileDialog()
      {
         InitializeComponent();
      }

      [Dependency]
      public IUnityContainer UnityContainer { get; set; }

      #region Properties

      /// <summary>
      /// The change callback runs on every assignment, including the injected one, so DataContext
      /// and the view model's View link always follow this property.
      /// </summary>
      public static DependencyProperty ViewModelProperty
         = DependencyProperty.Register("ViewModel", typeof(NewFileDialog_ViewModel), typeof(NewFileDialog), new FrameworkPropertyMetadata(null, OnViewModelPropertyChanged));

      #endregion

      [Dependency]
      public NewFileDialog_ViewModel ViewModel
      {
         get { return GetValue(ViewModelProperty) as NewFileDialog_ViewModel; }
         set { SetValue(ViewModelProperty, value); }
      }

      #region Property Changed Handlers

      // Anything that needs to be done when VM changes
      private static void OnViewModelPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs args)
      {
         var newFileDialog = d as NewFileDialog;
         newFileDialog.DataContext = args.NewValue;

         if (args.NewValue != null)
         {
            (args.NewValue as NewFileDialog_ViewModel).View = newFileDialog;
         }
      }

      #endregion
      private void ListView_MouseDown(object sender, MouseButtonEventArgs e)
      {
      }

      private void item_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
      {
         // ClickCount 2 separates a double click from a single one; sender must be a StackPanel
         // whose Tag holds a string.
         if (e.ClickCount == 2)
         {
            ViewModel.OnDoubleClickSelection((sender as StackPanel).Tag as string);
            e.Handled = true;
         }
      }
   }
}
