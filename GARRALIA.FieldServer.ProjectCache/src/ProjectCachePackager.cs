namespace GARRALIA.FieldServer.ProjectCache
{
    /// <summary>
    /// This delegate allows us to hook into the progress of the import.
    /// </summary>
    public delegate void ImportStatusUpdate(object sender, System.EventArgs e);
}
