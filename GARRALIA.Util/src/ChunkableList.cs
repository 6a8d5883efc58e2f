using System.Collections.Generic;

namespace GARRALIA.Util
{
    /// <summary>
    /// A simple class that takes an input list of T and provides an
    /// client code with chunks of T defined by the parameter passed
    /// to the TakeNext method.
    /// </summary>
    /// <typeparam name="T">The type of object to chunk.</typeparam>
    /// <remarks>
    /// This list is a list that can be chunked and in that way have multiple
    /// callers call it to get the chunk they will act upon. Each element
    /// is handed out once.
    /// </remarks>
    public class ChunkableList<T> : IChunkable<T>
    {

        /// <summary>
        /// Source is kept only for reference; all progress is held in the single shared enumerator.
        /// </summary>
        private IEnumerable<T> Source { get; set; }
        private IEnumerator<T> Enumerator { get; set; }

        public bool Finished { get; private set; }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="list">The input list to be chunked.</param>
        public ChunkableList(IEnumerable<T> list)
        {
            Source = list;
            // The enumerator is taken once, so the source is walked a single time and never
            // restarted.
            Enumerator = list.GetEnumerator();
        }

        /// <summary>
        /// Returns an iterable list with upto the chunk number of elements and
        /// sets the Finished to true if there are no more elements.
        /// </summary>
        /// <param name="chunk">The maximum number of elements in the list returned.</param>
        /// <returns>The list of elements requested comprised of the next, upto, chunk number of elements.</returns>
        public IEnumerable<T> TakeNext(int chunk)
        {
            // Not synchronized; callers on several threads must lock around this call themselves.
            var list = new List<T>();

            // A chunk of zero or less returns an empty list and does not set Finished.
            for (int i = 0; i < chunk && !Finished; i++)
            {
                // Finished turns true only on the call where MoveNext fails, so when the size is
                // an exact multiple of the chunk, one last call returns an empty list. For 6 items
                // in chunks of 3, the third call returns nothing and sets Finished.
                Finished |= !Enumerator.MoveNext();
                if (!Finished)
                {
                    list.Add(Enumerator.Current);
                }
            }

            return list;
        }
    }

    public static class IChunkableExtension
    {
        public static IChunkable<T> ToChunkableList<T>(this IEnumerable<T> list)
        {
            return new ChunkableList<T>(list);
        }
    }
}
