/*
 * Static helpers shared across the program's windows for the application title, the settings
 * location, grid styling and SQL Server access. The SQL helpers report failures in a message box
 * instead of throwing. Callers learn of a failed query only through a null result, and of a failed
 * connection test not at all.
 */
using System;
using System.Collections.Generic;

using System.IO;
using System.Data;
using System.Data.SqlClient;
using System.Drawing;
using System.Windows.Forms;


namespace DB_Comparer
{
    public static class Utilidades
    {
        public static string AppName = "Easy Db Comparer";

        /// <summary>
        /// Built on each read under the current user's roaming application data folder, so each
        /// Windows user gets a separate settings file.
        /// </summary>
        public static string ConfigFile
        {
            get
            {
                return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "DbComparerSettings.xml");
            }
        }

        public static bool ModoTrial = true;

        /// <summary>
        /// After showing the error, returns null when the query or connection fails, so callers
        /// must check for null before using the table. The adapter opens and closes the connection
        /// itself.
        /// </summary>
        public static DataTable DatosSQL(string sql, string connectionString)
        {
            DataTable dt = new DataTable();
            try
            {
                SqlDataAdapter adapter = new SqlDataAdapter(sql, connectionString);
                adapter.Fill(dt);
            }
            catch (Exception ex)
            {
                MessageBox.Show("Unfortunately program failed: " + ex.Message);
                return null;
            }
            return dt;
        }

        public static void FormatoDataGridView(DataGridView grid)
        {
            grid.AllowUserToAddRows = false;
            grid.AllowUserToDeleteRows = false;
            grid.AllowUserToResizeRows = false;
            // With the add, delete and resize flags, this makes the grid read-only for the user,
            // since cells change only through code.
            grid.EditMode = DataGridViewEditMode.EditProgrammatically;
            grid.BorderStyle = BorderStyle.None;
            grid.CellBorderStyle = DataGridViewCellBorderStyle.None;
            grid.ColumnHeadersDefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleLeft;
            grid.ColumnHeadersDefaultCellStyle.BackColor = Color.FromArgb(223, 226, 227);
            grid.ColumnHeadersDefaultCellStyle.Font = new Font("Tahoma", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 0);
            grid.ColumnHeadersDefaultCellStyle.ForeColor = SystemColors.WindowText;
            grid.ColumnHeadersDefaultCellStyle.SelectionBackColor = SystemColors.Highlight;
            grid.ColumnHeadersDefaultCellStyle.SelectionForeColor = SystemColors.HighlightText;
            grid.ColumnHeadersDefaultCellStyle.WrapMode = DataGridViewTriState.True;
            grid.EnableHeadersVisualStyles = false;
            grid.RowHeadersVisible = false;
            grid.ShowCellErrors = false;
            grid.ShowCellToolTips = false;
            grid.ShowEditingIcon = false;
            grid.ShowRowErrors = false;
            grid.TabIndex = 0;
        }

        /// <summary>
        /// Opens a connection only to prove it works. Any exception, including one from a malformed
        /// connection string, leads to the failure message, and the using block disposes the
        /// connection either way.
        /// </summary>
        public static void TestConnection(string sqlString)
        {
            using (SqlConnection sqlConn = new SqlConnection())
            {
                try
                {
                    sqlConn.ConnectionString = sqlString;
                    sqlConn.Open();
                    MessageBox.Show("Test connection OK", AppName, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                }
                catch
                {
                    MessageBox.Show("Connection failed... Check your connection string", AppName, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
        }
    }
}
