/*
 * Writes downloaded players and games into the Players and Games tables through the shared
 * Globals.connection, which must already be open. Each public method hands its SQL text and its
 * arguments, in order, to RunStatement, which binds the n-th argument to @pn and runs the
 * statement once.
 */
using System;
using System.Data.SqlClient;
using NHL_Stats_App_WPF;

namespace Functions
{
    public partial class Functions
    {
        public static void FillPlayerInfo(int id, string fullName, string jerseyNumber, string code, string name, string type, string abbreviation, int teamID)
        {
            RunStatement("INSERT INTO Players (PlayerID, FullName, JerseyNumber, PositionCode, PositionName, PositionType, PositionAbbreviation, TeamID) VALUES (@p0, @p1, @p2, @p3, @p4, @p5, @p6, @p7)",
                id, fullName, jerseyNumber, code, name, type, abbreviation, teamID);
        }

        public static void UpdatePlayerInfo(int id, string fullName, string jerseyNumber, string code, string name, string type, string abbreviation, int teamID)
        {
            // The id is still passed first, so it stays @p0 and is used only in the WHERE clause;
            // if no row has that PlayerID, nothing changes and no error is raised.
            RunStatement("UPDATE Players SET FullName = @p1, JerseyNumber = @p2, PositionCode = @p3, PositionName = @p4, PositionType = @p5, PositionAbbreviation = @p6, TeamID = @p7 WHERE PlayerID = @p0",
                id, fullName, jerseyNumber, code, name, type, abbreviation, teamID);
        }

        public static void FillGameData(int gamePk, string type, int season, DateTime date, int venueID)
        {
            RunStatement("INSERT INTO Games (GamePk, GameType, Season, GameDate, VenueID) VALUES (@p0, @p1, @p2, @p3, @p4)",
                gamePk, type, season, date, venueID);
        }

        // Runs one statement on the shared connection, its values passed as @p0, @p1, ...
        private static void RunStatement(string sql, params object[] values)
        {
            using (SqlCommand command = new SqlCommand(sql, Globals.connection))
            {
                for (int i = 0; i < values.Length; i++)
                {
                    // A null argument becomes DBNull so the column is written as SQL NULL; a
                    // parameter whose value is plain null is not sent at all, and the statement
                    // then fails.
                    command.Parameters.AddWithValue("@p" + i, values[i] ?? DBNull.Value);
                }
                command.ExecuteNonQuery();
            }
        }
    }
}
