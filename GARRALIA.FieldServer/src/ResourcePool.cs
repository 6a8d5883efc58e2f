using System;
using System.Collections.Concurrent;

namespace GARRALIA.FieldServer
{
    /// <summary>
    /// A pool of resources (channels, proxies) made from one factory object: GetResource hands out
    /// a free pooled resource, or creates a new one with the create delegate when none is free.
    /// </summary>
    public class ResourcePool<TResource, TFactory>
    {
        private readonly Func<TFactory, TResource> _create;
        private readonly TFactory _factory;
        private readonly ConcurrentBag<TResource> _free = new ConcurrentBag<TResource>();

        public ResourcePool(Func<TFactory, TResource> create, TFactory factory)
        {
            _create = create;
            _factory = factory;
        }

        public TResource GetResource()
        {
            TResource resource;
            return _free.TryTake(out resource) ? resource : _create(_factory);
        }
    }
}
