namespace GARRALIA.Util
{
    /// <summary>
    /// Boolean Callback method signature.
    /// </summary>
    /// <returns>Result of boolean callback.</returns>
    public delegate bool BooleanCallback();
}
