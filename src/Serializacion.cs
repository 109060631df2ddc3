using System;
using System.IO;
using System.Xml.Serialization;

namespace DB_Comparer
{
    #region Serializacion
    /// <summary>
    /// Reads and writes one XML file whose path is fixed at construction; each call creates a new
    /// serializer for the given type.
    /// </summary>
    public class Serializacion
    {
        #region Propiedades y variables de 
        private XmlSerializer serializador;
        private StreamReader lector;
        private StreamWriter escritor;
        private string rutaArchivo;
        #endregion

        #region Contrucutr de la clase

        public Serializacion(string pRutaArchivo)
        {
            rutaArchivo = pRutaArchivo;
        }

        #endregion

        #region Métodos
        // Metodo de la clase que permite serializar un objeto y guardarlo en rutaArchivo
        public void Serializa(Object pObjClase, Type tObjClase)
        {
            serializador = new XmlSerializer(tObjClase);
            // StreamWriter overwrites an existing file. If Serialize throws, Close is skipped and
            // the file stays open and partly written.
            escritor = new StreamWriter(rutaArchivo);
            serializador.Serialize(escritor, pObjClase);
            escritor.Close();
        }

        // Metodo de la clase que des serializa un objeto generico y lo retorna
        public Object DesSerializa(Type tObjClase)
        {
            // Any failure, such as a missing file, malformed XML or a type mismatch, returns null
            // instead of throwing, so callers must test for null.
            try
            {
                serializador = new XmlSerializer(tObjClase);
                lector = new StreamReader(rutaArchivo);
                return serializador.Deserialize(lector);
            }
            catch
            {
                return null;
            }
            finally
            {
                // Close runs on every path, so a failed load leaves the file free to be written.
                lector?.Close();
            }
            
        }

        #endregion
    }
    #endregion
}
