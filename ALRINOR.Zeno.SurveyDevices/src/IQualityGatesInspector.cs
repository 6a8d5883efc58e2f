/*
 * Checks a position against quality gates and resets the inspector.
 */
namespace ALRINOR.Zeno
{
    internal interface IQualityGatesInspector
    {
        /// <summary>
        /// Pos is typed as object, so any position type can be passed.
        /// </summary>
        bool CheckQualityGates(object Pos);
        void Reset();
    }
}
