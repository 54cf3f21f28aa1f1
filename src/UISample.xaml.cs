using System.Windows;
using System.Windows.Controls;

namespace Ixtelin.UpdateNInstallManagerUI
{
  /// <summary>
  /// Interaction logic for UISample.xaml
  /// </summary>
  public partial class UISample : Window
  {
    public UISample()
    {
      // Loads UISample.xaml; the named elements stay null until this runs.
      InitializeComponent();
    }
  }
}
