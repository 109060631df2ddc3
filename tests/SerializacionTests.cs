using System.Collections.Generic;
using System.IO;
using Xunit;

namespace DB_Comparer.Tests
{
    public class SerializacionTests
    {
        [Fact]
        public void SavedComparisonsAreReadBack()
        {
            string ruta = Path.GetTempFileName();
            Configuracion.Instance.ListaComparaciones = new List<clsCompareData>
            {
                new clsCompareData { ConnectionStringOrigen = "Data Source=a;Initial Catalog=uno", ConnectionStringDestino = "Data Source=b;Initial Catalog=dos" },
                new clsCompareData { ConnectionStringOrigen = "Data Source=c", ConnectionStringDestino = "Data Source=d" }
            };
            new Serializacion(ruta).Serializa(Configuracion.Instance, typeof(Configuracion));

            Configuracion leida = (Configuracion)new Serializacion(ruta).DesSerializa(typeof(Configuracion));

            Assert.Equal(2, leida.ListaComparaciones.Count);
            Assert.Equal("Data Source=a;Initial Catalog=uno", leida.ListaComparaciones[0].ConnectionStringOrigen);
            Assert.Equal("Data Source=b;Initial Catalog=dos", leida.ListaComparaciones[0].ConnectionStringDestino);
            Assert.Equal("Data Source=c", leida.ListaComparaciones[1].ConnectionStringOrigen);
            Assert.Equal("Data Source=d", leida.ListaComparaciones[1].ConnectionStringDestino);
            File.Delete(ruta);
        }

        [Fact]
        public void MalformedFileGivesNullAndCanBeSavedAgain()
        {
            string ruta = Path.GetTempFileName();
            File.WriteAllText(ruta, "<Configuracion><ListaComparaciones>");
            Serializacion serializacion = new Serializacion(ruta);

            Assert.Null(serializacion.DesSerializa(typeof(Configuracion)));
            serializacion.Serializa(Configuracion.Instance, typeof(Configuracion));
            Assert.NotNull(serializacion.DesSerializa(typeof(Configuracion)));
            File.Delete(ruta);
        }
    }
}
