using GARRALIA.Ioc;

namespace GARRALIA.Project.Selection
{
    public class RegularExpressionGenerator : IRegexExampleValueGenerator
    {
        /// <summary>
        /// Registers this implementation as the standard implemenation of IRegexExampleValueGenerator
        /// </summary>
        public static void RegisterWithIoc()
        {
            // Any later registration for this interface may replace this one, depending on how
            // Factory handles duplicates.
            Factory.Register<IRegexExampleValueGenerator, RegularExpressionGenerator>();
        }

        /// <summary>
        /// Based on the regular expression passed in, generate one possible string that would satisfy
        /// the regular expression.
        /// </summary>
        /// <param name="regularExpression">The regular expressoin to generate the string to.</param>
        /// <returns>A string satisifying the regular expression.</returns>
        public string GenerateExampleString(string regularExpression)
        {
            // Xeger builds a string that matches the pattern but picks it at random, so repeated
            // calls can return different examples.
            Fare.Xeger xeger = new Fare.Xeger(regularExpression);
            return xeger.Generate();
        }
    }
}
