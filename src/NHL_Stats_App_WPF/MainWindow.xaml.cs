/*
 * Main window whose buttons run the Functions loaders synchronously on the UI thread. The fill
 * button clears the status box, then loads team data, team stats, player info and game data in
 * that order; the update button runs the player update. Each handler returns only after all its
 * downloads finish.
 */
using System.Windows;
using Newtonsoft.Json;
using System.Data.SqlClient;
using static Functions.Functions;

namespace NHL_Stats_App_WPF
{
    public partial class MainWindow : Window
    {
        public MainWindow()
        {
            InitializeComponent();
        }

        private void FillDataButton_Click(object sender, RoutedEventArgs e)
        {
            statTextBox.Clear();
            DoEvents();

            FillTeamData();
            FillTeamStats();
            FillPlayerInfo();
            FillGameData();

            UpdateStatusMessage(this, "Team Load Done");

        }

        private void UpdateDataButton_Click(object sender, RoutedEventArgs e)
        {
            UpdatePlayerInfo();
            UpdateTeamStatsfromAPI();
            UpdateStatusMessage(this, "Stat Update Done");
        }

        private void TeamDataButton_Click(object sender, RoutedEventArgs e)
        {
            // ShowDialog blocks this handler until the team data window closes.
            Window w = new TeamDataWindow();
            w.ShowDialog();
        }

        private void Datasync_Click(object sender, RoutedEventArgs e)
        {
            UpdateStatusMessage(this, "Done");
        }
    }



}
