/*
 * Lets an object check itself and return a ValidationResult.
 */
namespace GARRALIA.Util.Validation
{
    public interface IValidate
    {
        ValidationResult Validate();
    }
}
