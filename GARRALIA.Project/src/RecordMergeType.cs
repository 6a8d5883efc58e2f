/*
 * Four record merge kinds; Update is first, so it is the default value.
 */
namespace GARRALIA.Project
{
  public enum RecordMergeType
  {
    Update,
    Insert,
    Error,
    Unknown
  }
}
