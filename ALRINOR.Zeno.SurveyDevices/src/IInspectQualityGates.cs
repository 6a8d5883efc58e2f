/*
 * Lets a component hold a settable quality gates inspector.
 */
namespace ALRINOR.Zeno
{
    internal interface IInspectQualityGates
    {
        IQualityGatesInspector QualityGatesInspector
        {
            get;
            set;
        }
    }
}
