namespace GARRALIA.Imagery.Application
{
    /// <summary>
    /// This object exists inside the nodes of the worker treeview.
    /// </summary>
    class ImageryNode
    {
        /// <summary>
        /// Starts empty rather than null, so Path is non-null until someone assigns null.
        /// </summary>
        private string m_strPath    = "";

        public string Path
        {
            get
            {
                return m_strPath;
            }

            set
            {
                m_strPath = value;
            }
        }
    } // class ImageryNode
} // namespace GARRALIA.Imagery.Application
