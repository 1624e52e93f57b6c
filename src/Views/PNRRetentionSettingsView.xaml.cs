using System.Windows.Controls;

namespace Travelport.AutoPNRRetention.Views
{
    /// <summary>
    /// The settings dialog's content; its DataContext is a PNRRetentionSettingsViewModel.
    /// </summary>
    public partial class PNRRetentionSettingsView : UserControl
    {
        public PNRRetentionSettingsView()
        {
            InitializeComponent();
        }
    }
}
