/*
 * Marks a survey record as a start, a stop or a file split.
 */
namespace ALRINOR.Zeno.GNSS
{
    internal enum SurveyRecordState
    {
        SurveyStart     = 0,
        SurveyStop      = 1,
        SurveyFilesplit	= 2
    }
}
