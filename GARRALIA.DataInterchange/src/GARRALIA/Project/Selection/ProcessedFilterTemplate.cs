/*
 * Abstract FilterTemplate holding a settable TransferDef; subclasses must turn it into a download
 * FilterTemplate for a given username.
 */
using GARRALIA.DataInterchange.Base;
using GARRALIA.Util.Validation;

namespace GARRALIA.Project.Selection
{
    public abstract class ProcessedFilterTemplate : FilterTemplate
    {
        public abstract FilterTemplate ProcessForDownload(string username);

        public TransferDef TransferDef
        {
            get;
            set;
        }
    }
}
