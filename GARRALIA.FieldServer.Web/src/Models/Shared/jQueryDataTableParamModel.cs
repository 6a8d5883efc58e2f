namespace GARRALIA.FieldServer.Web.Models.Shared
{
    /// <summary>
    /// Paging, search and sort parameters posted by jQuery DataTables; property names must match
    /// the request keys for model binding.
    /// </summary>
    public class jQueryDataTableParamModel
    {
        /// <summary>
        /// Request sequence number sent by DataTable, same value must be returned in response
        /// </summary>       
        public string sEcho { get; set; }

        /// <summary>
        /// Text used for filtering
        /// </summary>
        public string sSearch { get; set; }

        /// <summary>
        /// Number of records that should be shown in table
        /// </summary>
        public int iDisplayLength { get; set; }

        /// <summary>
        /// First record that should be shown(used for paging)
        /// </summary>
        public int iDisplayStart { get; set; }

        /// <summary>
        /// Number of columns in table
        /// </summary>
        public int iColumns { get; set; }

        /// <summary>
        /// Number of columns that are used in sorting
        /// </summary>
        public int iSortingCols { get; set; }

        /// <summary>
        /// Number of the column by which to sort
        /// </summary>
        public int iSortCol_0 { get; set; }

        /// <summary>
        /// The sort direction, either asc or desc.
        /// </summary>
        public string sSortDir_0 { get; set; }

        /// <summary>
        /// Comma separated list of column names
        /// </summary>
        public string sColumns { get; set; }

        /// <summary>
        /// Retrieves the name of the column that jQuery is sorting by.
        /// </summary>
        public string SortColumn
        {
            // Uses "Timestamp" when sColumns is missing or the index is out of range.
            get
            {
                string[] columns = !string.IsNullOrEmpty(sColumns) ? sColumns.Split(',') : new string[0];
                // Index 0 also falls back to "Timestamp", so the first column is never returned by
                // name.
                return iSortCol_0 > 0 && iSortCol_0 < columns.Length ? columns[iSortCol_0] : "Timestamp";
            }
        }
    }
}
