/*
 * Post-processing kinds with fixed values; None (0) is the default value.
 */
namespace GARRALIA.Project
{
  public enum PostProcessingType
  {
    None = 0,
    TrimblePFO = 1,
    AlrinorLGO = 2,
  }
}
