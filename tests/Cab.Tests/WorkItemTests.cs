/*
 * These tests pin down the behaviour of the CAB WorkItem. Services are looked up through parent
 * WorkItems, and objects built through Items get constructor, property and [CreateNew] injection.
 * Event topics are shared across the WorkItem tree and filtered by publication scope, subscribers
 * marked UserInterface are posted to a context, and Dispose runs in a set order. UI extension
 * sites are covered too. Part writes its lifecycle calls to a List<string> registered as a
 * service, so the dispose test can compare the exact order of events.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Windows.Forms;
using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.CompositeUI.EventBroker;
using Microsoft.Practices.CompositeUI.UIElements;
using Microsoft.Practices.ObjectBuilder;
using Xunit;

namespace Cab.Tests
{
    public interface IFoo { }
    public class Foo : IFoo { }
    public class Helper { }
    /// <summary>
    /// Any object built with Base gets a freshly created Helper in Made.
    /// </summary>
    public class Base { [CreateNew] public Helper Made { get; set; } }

    public class Built : Base
    {
        public readonly IFoo Foo;
        public readonly Helper Helper;
        public Built(IFoo foo, Helper helper) { Foo = foo; Helper = helper; }
        [ServiceDependency] public WorkItem WI { get; set; }
        [ServiceDependency(Type = typeof(IFoo))] public object AsObject { get; set; }
        [ServiceDependency(Required = false)] public IDisposable Optional { get; set; }
    }

    public class NeedsFoo { [ServiceDependency] public IFoo Foo { get; set; } }
    public class NeedsFooInCtor { public NeedsFooInCtor(IFoo foo) { } }

    public class Sub
    {
        public readonly List<object> Got = new List<object>();
        [EventSubscription("T")] public void On(object sender, EventArgs e) { Got.Add(sender); }
        [EventSubscription("E")] public void Fail(object sender, EventArgs e) { throw new InvalidOperationException(); }
        [EventSubscription("U", Thread = ThreadOption.UserInterface)] public void OnUI(object sender, EventArgs e) { Got.Add(sender); }
    }

    public class Part : IBuilderAware, IDisposable
    {
        public string Tag;
        [ServiceDependency] public List<string> Log { get; set; }
        [ServiceDependency] public WorkItem WI { get; set; }
        /// <summary>
        /// Tag wins when it is set. Otherwise the name depends on the injected WorkItem being the
        /// root or a child, which means WI must have been injected.
        /// </summary>
        private string Name => Tag ?? (WI.Parent == null ? "root" : "child");
        public void OnBuiltUp(string id) { }
        public void OnTearingDown() { Log.Add("teardown " + Name); }
        public void Dispose() { Log.Add("dispose " + Name); }
        [EventSubscription("T")] public void On(object sender, EventArgs e) { Log.Add("fired"); }
    }

    public class WorkItemTests
    {
        [Fact]
        public void ServicesAreFoundThroughParentsAndRegisteredOncePerWorkItem()
        {
            var root = new WorkItem();
            WorkItem child = root.WorkItems.AddNew<WorkItem>();
            var foo = new Foo();
            root.Services.Add<IFoo>(foo);
            Assert.Same(foo, child.Services.Get<IFoo>());
            // A WorkItem serves itself as its WorkItem service, ahead of any parent.
            Assert.Same(child, child.Services.Get<WorkItem>());
            // The same type cannot be registered twice in one WorkItem, but a child may register
            // its own service, which then hides the parent's service for that child only.
            Assert.Throws<ArgumentException>(() => root.Services.Add<IFoo>(new Foo()));
            var own = new Foo();
            child.Services.Add<IFoo>(own);
            Assert.Same(own, child.Services.Get<IFoo>());
            Assert.Same(foo, root.Services.Get<IFoo>());
            Assert.Null(root.Services.Get<IDisposable>());
            // With true as the argument, a missing service throws instead of returning null.
            Assert.Throws<ServiceMissingException>(() => root.Services.Get<IDisposable>(true));
        }

        [Fact]
        public void BuildInjectsConstructorParametersAndProperties()
        {
            var root = new WorkItem();
            var foo = new Foo();
            root.Services.Add<IFoo>(foo);
            WorkItem wi = root.WorkItems.AddNew<WorkItem>();
            var b = wi.Items.AddNew<Built>();
            Assert.Same(foo, b.Foo);
            Assert.Same(foo, b.AsObject);
            Assert.Same(wi, b.WI);
            Assert.Null(b.Optional);
            // Made comes from [CreateNew] on the base property and is a different Helper from the
            // one passed to the constructor. Both Helpers end up in Items.
            Assert.NotSame(b.Helper, b.Made);
            Assert.True(wi.Items.Contains(b.Helper) && wi.Items.Contains(b.Made) && wi.Items.Contains(b));
        }

        [Fact]
        public void MissingRequiredServiceFailsTheBuild()
        {
            var wi = new WorkItem();
            // The build fails the same way whether the required service is a property or a
            // constructor parameter.
            Assert.Throws<ServiceMissingException>(() => wi.Items.AddNew<NeedsFoo>());
            Assert.Throws<ServiceMissingException>(() => wi.Items.AddNew<NeedsFooInCtor>());
        }

        [Fact]
        public void EventsReachSubscribersInScopeUntilRemoved()
        {
            var root = new WorkItem();
            WorkItem a = root.WorkItems.AddNew<WorkItem>();
            WorkItem b = root.WorkItems.AddNew<WorkItem>();
            var sa = a.Items.AddNew<Sub>();
            var sb = b.Items.AddNew<Sub>();
            EventTopic topic = a.EventTopics["T"];
            // Topics are shared by the whole tree, so a and root return the same EventTopic.
            Assert.Same(topic, root.EventTopics["T"]);
            // The firings trace as follows: Global reaches sa and sb, WorkItem scope on a reaches
            // only sa, and Descendants of root reaches both. WorkItem scope on root reaches
            // nobody, because root holds no Sub. After sa is removed, only sb gets the last
            // firing.
            topic.Fire("global", EventArgs.Empty, a, PublicationScope.Global);
            topic.Fire("a only", EventArgs.Empty, a, PublicationScope.WorkItem);
            topic.Fire("descendants", EventArgs.Empty, root, PublicationScope.Descendants);
            topic.Fire("root only", EventArgs.Empty, root, PublicationScope.WorkItem);
            topic.RemoveSubscription(sa, "On");
            topic.Fire("after removal", EventArgs.Empty, root, PublicationScope.Global);
            Assert.Equal(new object[] { "global", "a only", "descendants" }, sa.Got);
            Assert.Equal(new object[] { "global", "descendants", "after removal" }, sb.Got);
            // The exception thrown by a subscriber comes out of Fire.
            Assert.Throws<InvalidOperationException>(() => root.EventTopics["E"].Fire(null, EventArgs.Empty, root, PublicationScope.Global));
        }

        [Fact]
        public void UserInterfaceSubscriberIsPostedToTheContextItSubscribedOn()
        {
            var wi = new WorkItem();
            var direct = wi.Items.AddNew<Sub>();
            SynchronizationContext old = SynchronizationContext.Current;
            // The context that is current when a subscriber is built decides how its UserInterface
            // handler runs. direct was built under the previous context and is called straight
            // away, while posted is queued until Application.DoEvents pumps messages.
            SynchronizationContext.SetSynchronizationContext(new WindowsFormsSynchronizationContext());
            Sub posted;
            try
            {
                posted = wi.Items.AddNew<Sub>();
            }
            finally
            {
                SynchronizationContext.SetSynchronizationContext(old);
            }
            wi.EventTopics["U"].Fire("x", EventArgs.Empty, wi, PublicationScope.Global);
            Assert.Single(direct.Got);
            Assert.Empty(posted.Got);
            Application.DoEvents();
            Assert.Single(posted.Got);
        }

        [Fact]
        public void DisposeTearsDownChildrenFirstAndDisposesOnlyWhatItCreated()
        {
            var log = new List<string>();
            var root = new WorkItem();
            root.Services.Add(log);
            WorkItem child = root.WorkItems.AddNew<WorkItem>();
            child.Items.AddNew<Part>();
            root.Items.AddNew<Part>();
            root.Items.Add(new Part { Tag = "added" });
            WorkItem gone = root.WorkItems.AddNew<WorkItem>();
            gone.Dispose();
            Assert.False(root.WorkItems.Contains(gone));
            root.Dispose();
            root.Dispose();
            root.EventTopics["T"].Fire(null, EventArgs.Empty, root, PublicationScope.Global);
            // Children are torn down first. Only Parts made by AddNew are disposed, and the Part
            // added with Add is only torn down. The log shows the added Part torn down before the
            // Part created earlier. gone was already disposed and removed, a second Dispose adds
            // nothing, and a Fire after Dispose does not reach Part's handler.
            Assert.Equal(new[] { "teardown child", "dispose child", "teardown added", "teardown root", "dispose root" }, log);
        }

        [Fact]
        public void ExtensionSitesAddToToolStripsAndDropDowns()
        {
            var wi = new WorkItem();
            var strip = new ToolStrip();
            var menu = new ToolStripMenuItem();
            // The site is registered on a child WorkItem, but the lookups below go through the
            // parent wi and still find it.
            wi.WorkItems.AddNew<WorkItem>().UIExtensionSites.RegisterSite("strip", strip);
            wi.UIExtensionSites.RegisterSite("menu", menu);
            var item = wi.UIExtensionSites["strip"].Add(new ToolStripButton());
            // For a menu item site, items go into its DropDownItems.
            wi.UIExtensionSites["menu"].Add(new ToolStripButton());
            Assert.Same(item, strip.Items[0]);
            Assert.Single(menu.DropDownItems);
            wi.UIExtensionSites["strip"].Remove(item);
            Assert.Empty(strip.Items);
            Assert.Throws<ArgumentException>(() => wi.UIExtensionSites.RegisterSite("strip", strip));
            // Registering a name twice throws, and so does registering a plain object as a site.
            Assert.Throws<ArgumentException>(() => wi.UIExtensionSites.RegisterSite("other", new object()));
        }
    }
}
