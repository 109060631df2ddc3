/*
 * Holds the two connection strings of a comparison in private fields, which plain accessors read
 * and write with no checks.
 */
namespace DB_Comparer
{
    // One saved comparison: the connection strings of the two databases it compares.
    public class clsCompareData
    {
        #region Propiedades
        private string connectionStringOrigen;
        /// <summary>
        /// Any value, null included, is stored as given; Program fills it from args[0].
        /// </summary>
        public string ConnectionStringOrigen
        {
            get
            {
                return connectionStringOrigen;
            }
            set
            {
                connectionStringOrigen = value;
            }
        }

        private string connectionStringDestino;
        public string ConnectionStringDestino
        {
            get
            {
                return connectionStringDestino;
            }
            set
            {
                connectionStringDestino = value;
            }
        }
        #endregion
    }
}
