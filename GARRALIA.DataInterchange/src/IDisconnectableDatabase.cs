namespace GARRALIA.DataInterchange
{
    /// <summary>
    /// Defines an interface for a Database object that is capable of releasing its underlying connection to accomodate operations that cause
    /// the database schema to be changed (such as placing a transfer definition within a personal GDB).
    /// </summary>
    public interface IDisconnectableDatabase
    {
        /// <summary>
        /// Call before changing the schema so the database no longer holds its connection open.
        /// </summary>
        void ForceConnectionRelease();
    }
}
