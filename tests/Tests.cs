/*
 * Tests the round trip of the saved comparison list through Serializacion and the Utilidades
 * helpers that reach a database or show a message box. SerializacionTests writes to a temporary
 * file and uses the shared Configuracion.Instance. UtilidadesTests gets one ServidorSql fixture
 * for the whole class: a Python script run as a child process, whose address becomes the
 * connection string. Mensaje runs each helper call and captures the text of the message box that
 * the call shows.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

namespace DB_Comparer.Tests
{
    public class SerializacionTests
    {
        /// <summary>
        /// xUnit makes a new instance for each test, so each test gets its own empty temporary
        /// file.
        /// </summary>
        private readonly string ruta = Path.GetTempFileName();

        [Fact]
        public void SavedComparisonsAreReadBack()
        {
            // This replaces the list on the shared singleton, so later readers of Instance see
            // these two entries.
            Configuracion.Instance.ListaComparaciones = new List<clsCompareData>
            {
                new clsCompareData { ConnectionStringOrigen = "a", ConnectionStringDestino = "b" },
                new clsCompareData { ConnectionStringOrigen = "c", ConnectionStringDestino = "d" }
            };
            new Serializacion(ruta).Serializa(Configuracion.Instance, typeof(Configuracion));

            List<clsCompareData> lista = ((Configuracion)new Serializacion(ruta).DesSerializa(typeof(Configuracion))).ListaComparaciones;

            // The joined text matches only if both entries come back in their saved order with
            // both strings intact.
            Assert.Equal("a b c d", string.Join(" ", lista.ConvertAll(c => c.ConnectionStringOrigen + " " + c.ConnectionStringDestino)));
        }

        [Fact]
        public void MalformedFileGivesNullAndCanBeSavedAgain()
        {
            // The XML is cut off with its elements unclosed, so reading it fails.
            File.WriteAllText(ruta, "<Configuracion><ListaComparaciones>");
            Serializacion serializacion = new Serializacion(ruta);

            Assert.Null(serializacion.DesSerializa(typeof(Configuracion)));
            // Saving writes a complete document over the broken file, and reading it again then
            // gives an object.
            serializacion.Serializa(Configuracion.Instance, typeof(Configuracion));
            Assert.NotNull(serializacion.DesSerializa(typeof(Configuracion)));
        }
    }

    // Runs the SQL Server stand-in of stubs/ on a free loopback port, its data in a new folder.
    public class ServidorSql : IDisposable
    {
        private readonly string carpeta = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
        private readonly Process proceso;
        public readonly string ConnectionString;

        public ServidorSql()
        {
            Directory.CreateDirectory(carpeta);
            string stub = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "sqlserver.py");
            proceso = Process.Start(new ProcessStartInfo("python3", $"\"{stub}\" 0 \"{carpeta}\"") { UseShellExecute = false, RedirectStandardOutput = true });
            string direccion = proceso.StandardOutput.ReadLine().Substring("listening on ".Length).Replace(':', ',');
            // The five-second timeout bounds how long the failed-connection test waits.
            ConnectionString = $"Data Source={direccion};Initial Catalog=pruebas;Connect Timeout=5";
        }

        // Runs the call and returns the text of the message box it shows, closing the box.
        public static string Mensaje(Action accion)
        {
            string texto = null;
            // This is a Windows Forms timer, whose ticks run on this thread only while a message
            // loop pumps, such as the one a modal message box runs during accion. If no box
            // appears, texto stays null.
            Timer timer = new Timer { Interval = 50 };
            timer.Tick += (sender, e) =>
            {
                if (Application.OpenForms.Count > 0)
                {
                    Form box = Application.OpenForms[0];
                    // The text is read by reflection from a non-public field named msgbox_text on
                    // the first open form.
                    texto = (string)box.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(box);
                    box.Close();
                }
            };
            timer.Start();
            accion();
            timer.Dispose();
            return texto;
        }

        public void Dispose()
        {
            proceso.Kill();
            // Waiting for the exit ends the process before its data folder is deleted.
            proceso.WaitForExit();
            Directory.Delete(carpeta, true);
        }
    }

    /// <summary>
    /// One ServidorSql is created for all tests in this class and disposed after them.
    /// </summary>
    public class UtilidadesTests : IClassFixture<ServidorSql>
    {
        private readonly string conexion;

        public UtilidadesTests(ServidorSql servidor)
        {
            conexion = servidor.ConnectionString;
        }

        [Fact]
        public void DatosSQLReturnsTheRows()
        {
            DataTable dt = null;
            string texto = ServidorSql.Mensaje(() =>
            {
                // The result of this setup call is ignored. It runs inside Mensaje so that any
                // error box would be captured.
                Utilidades.DatosSQL("CREATE TABLE t (id INTEGER, nombre TEXT); INSERT INTO t VALUES (1, 'Clientes'), (2, NULL)", conexion);
                dt = Utilidades.DatosSQL("SELECT id, nombre FROM t ORDER BY id", conexion);
            });

            Assert.Null(texto);
            Assert.Equal(2, dt.Rows.Count);
            // The values are expected as strings, "1" and not 1, and the SQL NULL as DBNull.
            Assert.Equal(new object[] { "1", "Clientes" }, dt.Rows[0].ItemArray);
            Assert.Equal(new object[] { "2", DBNull.Value }, dt.Rows[1].ItemArray);
        }

        [Fact]
        public void DatosSQLShowsTheErrorAndReturnsNull()
        {
            // The table starts non-null, so the null check below shows that DatosSQL returned
            // null.
            DataTable dt = new DataTable();

            string texto = ServidorSql.Mensaje(() => dt = Utilidades.DatosSQL("SELECT * FROM falta", conexion));

            Assert.Null(dt);
            // Mono's SqlException.Message repeats the server's message after a line break.
            Assert.StartsWith("Unfortunately program failed: no such table: falta", texto);
        }

        [Fact]
        public void TestConnectionShowsOkOrFailure()
        {
            // The stand-in listens on 127.0.0.1 alone, so nothing listens on 127.0.0.2 at its port.
            Assert.Equal("Test connection OK", ServidorSql.Mensaje(() => Utilidades.TestConnection(conexion)));
            Assert.Equal("Connection failed... Check your connection string", ServidorSql.Mensaje(() => Utilidades.TestConnection(conexion.Replace("127.0.0.1", "127.0.0.2"))));
            // A string that isn't a connection string at all gives the same message.
            Assert.Equal("Connection failed... Check your connection string", ServidorSql.Mensaje(() => Utilidades.TestConnection("mal")));
        }

        [Fact]
        public void FormatoDataGridViewMakesTheGridReadOnly()
        {
            DataGridView grid = new DataGridView();

            Utilidades.FormatoDataGridView(grid);

            // All four flags must be false for the OR to be false.
            Assert.False(grid.AllowUserToAddRows || grid.AllowUserToDeleteRows || grid.AllowUserToResizeRows || grid.RowHeadersVisible);
            Assert.Equal(DataGridViewEditMode.EditProgrammatically, grid.EditMode);
        }
    }
}
