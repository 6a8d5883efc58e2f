using System;
using System.Collections.Generic;

namespace GARRALIA.DataInterchange.Base
{
    /// <summary>
    /// List of all grid layers associated with this database that comprise the raster side.
    /// </summary>
    public class RasterLayerCollection : System.Collections.Generic.List<IRasterLayer>, Database.IRasterLayerCollectionInternal
    {
        protected internal RasterLayerCollection()
        {
        }
        #region Public Methods and properties
        /// <summary>
        /// Remove a layer in the collection.
        /// </summary>
        /// <remarks>
        /// The remove method will throw an exception if the layer is not found.
        /// </remarks>
        /// <param name="rasterLayerName">The name of the raster layer.</param>
        public void Remove(string rasterLayerName)
        {
            IRasterLayer toRemove = null;
            foreach (IRasterLayer item in this)
            {
                // Names are compared exactly and are case-sensitive, unlike the database and
                // attribute collections.
                if (item.Name == rasterLayerName)
                {
                    // No break, so when names repeat the last match is removed, while the indexer
                    // returns the first.
                    toRemove = item;
                }
            }
            if (toRemove == null)
            {
                throw new System.Collections.Generic.KeyNotFoundException(rasterLayerName + " is not found in the collection.");
            }
            base.Remove(toRemove);
        }
        /// <summary>
        /// Index by name. You must make sure that your raster layer names are unique.
        /// </summary>
        /// <param name="rasterLayerName">Raster layer name.</param>
        /// <returns>The RasterLayer matching the specifed name.</returns>
        public IRasterLayer this[string rasterLayerName]
        {
            get
            {
                foreach (IRasterLayer item in this)
                {
                    if (item.Name == rasterLayerName)
                    {
                        return item;
                    }
                }
                throw new System.Collections.Generic.KeyNotFoundException(rasterLayerName +
                    " is not found in the collection.");
            }
        }
        /// <summary>
        /// Check if the collection contains a raster layer with this name.
        /// </summary>
        /// <param name="rasterLayerName">The name of the raster layer to check.</param>
        /// <returns>True if a layer with the name specified is found.</returns>
        public bool Contains(string rasterLayerName)
        {
            foreach (IRasterLayer item in this)
            {
                if (item.Name == rasterLayerName)
                {
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// Count of all of the raster layers with the export parameter true.
        /// </summary>
        /// <returns>A count of all the layers that will export.</returns>
        public int NumRastersToTransfer
        {
            get
            {
                int counter = 0;
                foreach (IRasterLayer item in this)
                {
                    if (item.Export)
                    {
                        counter++;
                    }
                }
                return counter;
            }
        }
        /// <summary>
        /// Find a raster layer with a certain Changepoint name.
        /// </summary>
        /// <remarks>
        /// The find method does not return a reference to the original collection. If you make
        /// changes to the newly created collection, the original one is not affected.
        /// The newly created collection still points to the original RasterLayer.
        /// </remarks>
        /// <param name="cpName">The changepoint name you are looking for.</param>
        /// <returns>A new collection containing the found entries.</returns>
        public IRasterLayerCollection Find(string cpName)
        {
            // A new list whose entries are the same layer objects. Removing from it leaves this
            // collection unchanged.
            RasterLayerCollection newList = new RasterLayerCollection();
            foreach (IRasterLayer item in this)
            {
                if (item.CPName == cpName)
                {
                    newList.Add(item);
                }
            }
            return newList;
        }
        #endregion
    }
}
