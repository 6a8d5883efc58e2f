/*
 * Holds the parameterless delegate type used to report that the status bar was closed.
 */
namespace ALRINOR.Zeno
{
    #region Event Handler
    public abstract class SurveyStatusbarEvents
    {
        #region ConstructorDestructor
        protected SurveyStatusbarEvents() { }
        #endregion ConstructorDestructor
        public delegate void OnStatusbarClosedEventHandler();
    }
    #endregion Event Handler
}
