/*
 * Keeps the program's settings as one shared object whose list of comparison entries maps to an
 * XML document with root element Configuracion. The Instance setter lets another Configuracion
 * object replace the shared one.
 */
using System.Collections.Generic;


using System.Xml.Serialization;
namespace DB_Comparer
{
    [XmlRoot("Configuracion")]
    public class Configuracion
    {
        #region Propiedades
        /// <summary>
        /// Null until assigned, since neither this field nor the constructor creates a list.
        /// </summary>
        private List<clsCompareData> listaComparaciones;
        public List<clsCompareData> ListaComparaciones
        {
            get
            {
                return listaComparaciones;
            }
            set
            {
                listaComparaciones = value;
            }
        }
        #endregion

        #region Static Instance

        private static Configuracion instance = new Configuracion();
        public static Configuracion Instance
        {
            get
            {
                return instance; 
            }
            set
            {
                instance = value;
            }
        }

        #endregion

        #region Consructor

        private Configuracion()
        {
        }

        #endregion

    }
}
