/*
 * Three index kinds; the default value zero is Primary.
 */
namespace GARRALIA.FieldServer
{
    public enum IndexType
    {
        Primary,
        Secondary,
        Hidden,
    }
}
