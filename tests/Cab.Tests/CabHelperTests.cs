/*
 * These tests cover the WorkItem helpers for registering services and the station components built
 * on a CAB WorkItem. Fake<T> answers every interface call through a RealProxy, so the station's
 * services can be registered without real implementations. The component records whether injection
 * happened before InitializeCore, and it removes its own event subscription by topic and method
 * name.
 */
using System;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;
using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.CompositeUI.EventBroker;
using SolsaTra.V1.Implementations.Station.Cab;
using SolsaTra.V1.PI;
using SolsaTra.V1.Station.Status;
using Xunit;

namespace Cab.Tests
{
    public interface IA { }
    public interface IB { }
    public class Impl : IA, IB { }
    public class Impl2 : IA { }

    public class Component : StationComponent
    {
        public bool InjectedBeforeInit;
        public int Hits;
        /// <summary>
        /// This is true only if all four services were injected by the time initialization runs.
        /// </summary>
        protected override void InitializeCore() { InjectedBeforeInit = WI != null && PI != null && ProcessImageEvents != null && StationStatus != null; }
        [EventSubscription("T")] public void On(object sender, EventArgs e) { Hits++; }
        public void Unsubscribe() { RemoveCabEventSubscription("T", "On"); }
    }

    /// <summary>Interface fake answering every call with null.</summary>
    internal sealed class Fake<T> : RealProxy
    {
        private Fake() : base(typeof(T)) { }
        public static T Create() => (T)new Fake<T>().GetTransparentProxy();
        /// <summary>
        /// Every call returns a ReturnMessage with a null return value and no out arguments.
        /// </summary>
        public override IMessage Invoke(IMessage msg) => new ReturnMessage(null, null, 0, null, (IMethodCallMessage)msg);
    }

    public class CabHelperTests
    {
        [Fact]
        public void AddServiceRegistersEveryTypeAndAddNewServiceOnlyTheListedOnes()
        {
            var wi = new WorkItem();
            var x = new Impl();
            // The instance is registered under each listed type, including object and its own
            // class.
            WorkItemExtensions.AddService<Impl, IA, IB, object>(wi, x);
            Assert.True(wi.GetService<IA>() == x && wi.GetService<IB>() == x && wi.GetService<object>() == x && wi.GetService<Impl>() == x);

            var wi2 = new WorkItem();
            // Only IA is registered, not Impl, but the new object still goes into Items.
            Impl n = wi2.AddNewService<Impl, IA>();
            Assert.Same(n, wi2.Services.Get<IA>());
            Assert.Null(wi2.Services.Get<Impl>());
            Assert.True(wi2.Items.Contains(n));
            Assert.Same(wi2.AddNewService<Impl2>(), wi2.Services.Get<Impl2>());
            // Impl is listed as a service type itself, so it is registered as both Impl and IB.
            Impl n3 = wi2.AddNewService<Impl, Impl, IB>();
            Assert.True(wi2.Services.Get<Impl>() == n3 && wi2.Services.Get<IB>() == n3);
            // IA is already registered in wi2, so a second registration throws.
            Assert.Throws<ArgumentException>(() => wi2.AddNewService<Impl2, IA>());
        }

        [Fact]
        public void StationComponentIsInitializedAfterInjectionAndBuildUpDoesNotKeepIt()
        {
            var wi = new WorkItem();
            wi.Services.Add(Fake<IProcessImage>.Create());
            wi.Services.Add(Fake<IProcessImageEvents>.Create());
            wi.Services.Add(Fake<IStationStatus>.Create());
            // BuildUp injects the services and runs initialization but does not add the object to
            // Items, unlike CreateNew.
            Component built = wi.BuildUp(new Component());
            Assert.True(built.InjectedBeforeInit);
            Assert.False(wi.Items.Contains(built));
            Assert.True(wi.Items.Contains(wi.CreateNew<Component>()));
            wi.EventTopics["T"].Fire(null, EventArgs.Empty, wi, PublicationScope.Global);
            built.Unsubscribe();
            wi.EventTopics["T"].Fire(null, EventArgs.Empty, wi, PublicationScope.Global);
            // Only the first Fire reaches built, because it unsubscribed in between. The component
            // made by CreateNew is subscribed as well, but its count is not checked.
            Assert.Equal(1, built.Hits);
        }
    }
}
