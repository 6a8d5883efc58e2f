namespace GARRALIA.Imagery.Application
{
    /// <summary>
    /// This object exists inside the drive nodes of the imagery explorer's tree view: the drive's root path.
    /// </summary>
    class DriveNode
    {
        private string m_strPath = "";

        public string Path
        {
            get { return m_strPath; }
            set { m_strPath = value; }
        }
    }
}
