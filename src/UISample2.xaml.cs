/*
 * Code-behind for a WPF window whose constructor loads the layout declared in its XAML.
 */
using Microsoft.Win32;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Forms;

namespace Ixtelin.UpdateNInstallManagerUI
{
    /// <summary>
    /// Interaction logic for UISample2.xaml
    /// </summary>
    public partial class UISample2 : Window
    {
        #region Constructor

        public UISample2()
        {
            // Named XAML elements stay null until this call assigns them, so code using them must
            // come after it.
            InitializeComponent();
        }

        #endregion
    }
}
