/*
 * Exercises the static registries. NamedTypeFactory maps a name to either a concrete type or an
 * IFactory, and GetOrCreate builds an instance by that name. Unknown or repeated names throw
 * InvalidOperationException. Factory resolves an interface through a registered IFactory.
 */
using System;
using GARRALIA.Ioc;
using Xunit;

namespace GARRALIA.Tests.Util
{
    public class IocTests
    {
        public interface IShape { string Name { get; } }
        public class Square : IShape { public string Name { get { return "square"; } } }
        public class Circle : IShape { public string Name { get { return "circle"; } } }
        class CircleFactory : IFactory<IShape> { public IShape Create() { return new Circle(); } }

        [Fact]
        public void NamedTypeFactory_CreatesRegisteredTypeByName()
        {
            // The registry is static and rejects a duplicate name, so these names carry a prefix
            // that other tests do not use.
            NamedTypeFactory.Register<IShape, Square>("ioc-square");
            NamedTypeFactory.Register<IShape>("ioc-circle", new CircleFactory());

            IShape first = NamedTypeFactory.GetOrCreate<IShape>("ioc-square");
            Assert.Equal("square", first.Name);
            // Registering a type gives a new instance on each call, not a cached one.
            Assert.NotSame(first, NamedTypeFactory.GetOrCreate<IShape>("ioc-square"));
            Assert.Equal("circle", NamedTypeFactory.GetOrCreate<IShape>("ioc-circle").Name);
            Assert.Throws<InvalidOperationException>(() => NamedTypeFactory.GetOrCreate<IShape>("ioc-triangle"));
            // An existing name cannot be registered again, even with a different type.
            Assert.Throws<InvalidOperationException>(() => NamedTypeFactory.Register<IShape, Circle>("ioc-square"));
        }

        [Fact]
        public void Factory_CreatesThroughRegisteredFactory()
        {
            Factory.Register<IShape>(new CircleFactory());

            Assert.Equal("circle", Factory.GetOrCreate<IShape>().Name);
        }
    }
}
