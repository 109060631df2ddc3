/*
 * Saves the comparison given by the first two arguments into the configuration file, adding it to
 * any comparisons already there. It then checks the origin connection, runs the query from the
 * third argument against it and, if rows come back, shows them in a formatted grid.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Windows.Forms;

namespace DB_Comparer.Example
{
    // Arguments: origin connection string, destination connection string, SQL query.
    static class Program
    {
        static void Main(string[] args)
        {
            Serializacion serializacion = new Serializacion(Utilidades.ConfigFile);
            // DesSerializa returns null when the file can't be read as a Configuracion, so the
            // existing instance is kept.
            Configuracion.Instance = (Configuracion)serializacion.DesSerializa(typeof(Configuracion)) ?? Configuracion.Instance;
            List<clsCompareData> lista = Configuracion.Instance.ListaComparaciones ?? new List<clsCompareData>();
            lista.Add(new clsCompareData { ConnectionStringOrigen = args[0], ConnectionStringDestino = args[1] });
            Configuracion.Instance.ListaComparaciones = lista;
            Directory.CreateDirectory(Path.GetDirectoryName(Utilidades.ConfigFile));
            serializacion.Serializa(Configuracion.Instance, typeof(Configuracion));
            Console.WriteLine("Saved comparisons: " + lista.Count);

            Utilidades.TestConnection(args[0]);
            DataTable dt = Utilidades.DatosSQL(args[2], args[0]);
            // DatosSQL returns null after a failed query, and then no window opens.
            if (dt != null)
            {
                Form form = new Form { Text = Utilidades.AppName };
                DataGridView grid = new DataGridView { Dock = DockStyle.Fill, DataSource = dt, Parent = form };
                Utilidades.FormatoDataGridView(grid);
                Application.Run(form);
            }
        }
    }
}
