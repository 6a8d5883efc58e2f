/*
 * Declares callback signatures for simple, status and finished notifications, and an interface
 * that hands out items in chunks until Finished reports true.
 */
using System.Collections.Generic;

namespace GARRALIA.Util
{
    public delegate void SimpleCallback();

    public delegate void OperationStatusUpdatedHandler(Status status);

    public delegate void OperationFinishedHandler();

    public interface IChunkable<T>
    {
        IEnumerable<T> TakeNext(int chunk);
        bool Finished { get; }
    }

}
