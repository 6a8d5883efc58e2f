namespace GARRALIA.Util
{
    /// <summary>
    /// Marks exceptions the suite raises itself, whose message is meant for the user.
    /// </summary>
    public interface InternalException
    {
    }
}
