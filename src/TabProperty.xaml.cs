/*
 * A dialog window whose OK button sets DialogResult to true; under ShowDialog this closes the
 * window and returns true.
 */
using System.Windows;

namespace WPFDynamicTabExCs
{
    /// <summary>
    /// Interaction logic for TabProperty.xaml
    /// </summary>
    public partial class TabProperty : Window
    {
        public TabProperty()
        {
            this.InitializeComponent();
        }

        private void btnOK_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = true;
        }
    }
}
