/*
 * Reports a load error as two strings: the failing object and a message.
 */
namespace GARRALIA.DataInterchange.Base
{
    public delegate void LoadErrorEventHandler(string errorObject, string errorMessage);
}
