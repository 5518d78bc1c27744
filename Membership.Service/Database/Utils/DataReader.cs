/*
 * Steps through a DataTable's rows with a cursor that starts before the first row. GetValue reads
 * one column of the current row and gives the type's default when the column is missing or the
 * cell is DBNull.
 */
using System.Data;

namespace Database.ViewModel.Utils
{
    // Rows of a query run by ISPService.Executereader, read by column name (any case).
    public class DataReader
    {
        private readonly DataTable table;
        private int row = -1;

        public DataReader(DataTable table)
        {
            this.table = table;
        }

        public T Read<T>(string name) where T : DataReader
        {
            return (T)this;
        }

        public bool Read()
        {
            return ++row < table.Rows.Count;
        }

        public T GetValue<T>(string column)
        {
            if (!table.Columns.Contains(column) || table.Rows[row][column] == DBNull.Value)
                return default;
            // A Nullable target converts to its underlying type, so int? is converted as int.
            return (T)Convert.ChangeType(table.Rows[row][column], Nullable.GetUnderlyingType(typeof(T)) ?? typeof(T));
        }
    }
}
