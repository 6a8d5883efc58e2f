/*
 * Transfer definition export kinds; SelectionCriteria defaults to Standard.
 */
namespace GARRALIA.Project
{
  public enum TransferDefExportType
  {
    Attachment,
    DataOnly,
    Standard,
  }
}
