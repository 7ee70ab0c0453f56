using System;
using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.ObjectBuilder;
using SolsaTra.V1.PI;
using SolsaTra.V1.Station.Status;

namespace SolsaTra.V1.Implementations.Station.Cab
{
    /// <summary>
    /// Base of objects built in a station work item: gets the work item and the station's process
    /// image and status injected, and initialises itself once built.
    /// </summary>
    public abstract class StationComponent : IBuilderAware, IDisposable
    {
        [ServiceDependency]
        public WorkItem WI { get; set; }

        [ServiceDependency]
        public IProcessImage PI { get; set; }

        [ServiceDependency]
        public IProcessImageEvents ProcessImageEvents { get; set; }

        [ServiceDependency]
        public IStationStatus StationStatus { get; set; }

        public virtual void OnBuiltUp(string id)
        {
            InitializeCore();
        }

        public virtual void OnTearingDown()
        {
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>Called once the dependencies are injected.</summary>
        protected virtual void InitializeCore()
        {
        }

        protected virtual void Dispose(bool disposing)
        {
        }

        protected void RemoveCabEventSubscription(string topic, string handlerName)
        {
            WI.EventTopics[topic].RemoveSubscription(this, handlerName);
        }
    }
}
