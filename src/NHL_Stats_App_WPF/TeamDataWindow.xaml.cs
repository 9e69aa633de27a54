/*
 * Window built from its XAML by InitializeComponent and shown as a modal dialog by the main
 * window's team data button.
 */
using System.Windows;

namespace NHL_Stats_App_WPF
{
    /// <summary>
    /// Interaction logic for WindowTeamData.xaml
    /// </summary>
    public partial class TeamDataWindow : Window
    {
        public TeamDataWindow()
        {
            InitializeComponent();
        }

        public void UpdateTeamInfo()
        {
        }

        public void UpdateTeamStats()
        {
        }


    }
}
