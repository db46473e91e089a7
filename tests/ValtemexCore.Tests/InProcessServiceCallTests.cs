/*
 * Runs a process through IProxyFactory in process. A small registry binds IPriceProcess to
 * PriceProcess, and the tests check that Call returns the bound class's result and rethrows its
 * exceptions. BeginCall reports a failure through ExceptionOccurred instead of its callback.
 */
using System;
using System.Threading;
using VALTEMEX.Core;
using VALTEMEX.Service.Proxy;
using VALTEMEX.Service.Proxy.Registry;
using Xunit;

namespace ValtemexCore.Tests
{
    public interface IPriceProcess
    {
        decimal GetPrice(string item);
    }

    public class PriceProcess : IPriceProcess
    {
        public decimal GetPrice(string item)
        {
            if (item == null)
            {
                throw new ArgumentNullException(nameof(item));
            }

            // For "scale", 5 characters times 1.5 gives the 7.5 the first test expects.
            return item.Length * 1.5m;
        }
    }

    public class PriceRegistry : IRegistry
    {
        public void Register(IContainer container)
        {
            container.Register<IPriceProcess, PriceProcess>(false);
        }
    }

    public class InProcessServiceCallTests
    {
        private static IProxyFactory Factory()
        {
            // Both registries are registered on the shared Container.Current each time a test
            // calls this.
            Container.Current.Register<ServiceProxyRegistry>();
            Container.Current.Register<PriceRegistry>();
            return Container.Current.Resolve<IProxyFactory>();
        }

        [Fact]
        public void Call_reaches_the_class_the_registry_bound_and_returns_its_result()
        {
            var price = Factory().CreateProxy<IPriceProcess>().Call(x => x.GetPrice("scale"));

            Assert.Equal(7.5m, price);
        }

        [Fact]
        public void An_exception_inside_Call_reaches_the_caller_and_one_inside_BeginCall_raises_ExceptionOccurred()
        {
            var proxy = Factory().CreateProxy<IPriceProcess>();
            Assert.Throws<ArgumentNullException>(() => proxy.Call(x => x.GetPrice(null)));

            Exception reported = null;
            var callbackRan = false;
            var done = new ManualResetEventSlim();
            proxy.ExceptionOccurred += (sender, e) => { reported = e.Argument; done.Set(); };
            // Either path sets done, so the wait ends whichever one runs. The callback flag then
            // shows that the callback did not run.
            proxy.BeginCall(x => x.GetPrice(null), result => { callbackRan = true; done.Set(); });

            // The ten-second bound keeps a failing test from hanging.
            Assert.True(done.Wait(TimeSpan.FromSeconds(10)));
            Assert.IsType<ArgumentNullException>(reported);
            Assert.False(callbackRan);
        }
    }
}
