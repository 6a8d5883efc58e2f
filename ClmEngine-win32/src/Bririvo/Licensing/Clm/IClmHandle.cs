namespace Bririvo.Licensing.Clm
{
  /// <summary>
  /// 
  /// </summary>
  public interface IClmHandle
  {
    /// <summary>
    /// 
    /// </summary>
    long RawValue { get; }
  }
}
