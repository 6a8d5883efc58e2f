/*
 * Post-processing states with fixed integer values from Unprocessed (0) to ManualComplete (10),
 * including several error kinds.
 */
namespace GARRALIA.Project
{
  public enum PostProcessingStatus
  {
    Unprocessed = 0,
    Partial = 1,
    OutOfTolerance = 2,
    FinalAndComplete = 3,
    BaseDataError = 4,
    DifferentialCorrectionError = 5,
    ProjectCorrectionError = 6,
    ProjectMissingCorrectionDataError = 7,
    UnexpectedError = 8,
    Unknown = 9,
    ManualComplete = 10
  }
}
