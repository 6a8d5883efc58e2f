/*
 * Keeps string pairs sorted by key and shows itself as a count, such as "3 queries".
 */
using System.Collections.Generic;

namespace GARRALIA.DataInterchange.Base
{
    public class SummaryQueryList : SortedList<string, string>
    {
        public override string ToString()
        {
            return this.Count + " queries";
        }
    }
}
