/*
 * Checks that a second registration under the same interface, even with the flag set, leaves the
 * first instance in place, and that resolving by the concrete class throws.
 */
using System;
using Xunit;

public class LocatorTests
{
    private interface IService { }
    private class Service : IService { }

    [Fact]
    public void ServiceResolvesByTheTypeItWasRegisteredAs()
    {
        var locator = new Locator();
        var first = new Service();
        locator.Register<IService>(first);
        locator.Register<IService>(new Service(), true);

        // Resolving by the interface returns the first registered instance, so the later call with
        // true did not replace it.
        Assert.Same(first, locator.Resolve<IService>());
        Assert.Throws<NotImplementedException>(() => locator.Resolve<Service>());
    }
}
