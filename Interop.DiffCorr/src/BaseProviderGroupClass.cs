// Stand-in for the correction engine's BaseProviderGroup coclass, whose native server is not on
// these machines: a plain managed group that holds its name and its providers in memory, so that
// 040 can make a new group of base stations and add it to the group array.
namespace DiffCorr
{
    public class BaseProviderGroupClass : BaseProviderGroup
    {
        public virtual string Name { get; set; }

        public virtual BaseProviderSet Providers { get; set; }
    }
}
