using System.Configuration;
using System.Data.SqlClient;
using System.Windows;

namespace NHL_Stats_App_WPF
{
    public partial class App : Application
    {
        /// <summary>
        /// Reads the stats API's address and the database's connection string from App.config and
        /// opens the one shared connection before the main window starts.
        /// </summary>
        protected override void OnStartup(StartupEventArgs e)
        {
            Globals.apiBaseUrl = ConfigurationManager.AppSettings["apiBaseUrl"];
            Globals.connectionString = ConfigurationManager.ConnectionStrings["NHL"].ConnectionString;
            Globals.connection = new SqlConnection(Globals.connectionString);
            Globals.connection.Open();
            base.OnStartup(e);
        }
    }

    /// <summary>
    /// The connection string and shared connection are kept in static fields so any part of the
    /// program can reach one database connection.
    /// </summary>
    public static class Globals
    {
        public static string connectionString;
        public static System.Data.SqlClient.SqlConnection connection;
        public static string apiBaseUrl;
    }


}
