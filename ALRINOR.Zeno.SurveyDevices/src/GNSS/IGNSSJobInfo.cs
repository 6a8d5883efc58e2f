/*
 * Declares settable job metadata: name, description and creator, all as strings.
 */
namespace ALRINOR.Zeno.GNSS
{
    internal interface IGNSSJobInfo
    {
        string Name
        {
            get;
            set;
        }

        string Description
        {
            get;
            set;
        }

        string Creator
        {
            get;
            set;
        }
    }
}
