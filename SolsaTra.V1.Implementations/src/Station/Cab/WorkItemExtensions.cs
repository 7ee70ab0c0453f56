using Microsoft.Practices.CompositeUI;

namespace SolsaTra.V1.Implementations.Station.Cab
{
    /// <summary>Work item helpers used by the station, its modules and their components.</summary>
    public static class WorkItemExtensions
    {
        /// <summary>Builds a new T and keeps it in the work item's items (torn down with it).</summary>
        public static T CreateNew<T>(this WorkItem wi)
        {
            return wi.Items.AddNew<T>();
        }

        /// <summary>Injects, subscribes and initialises <paramref name="obj"/> without keeping it in the work item.</summary>
        public static T BuildUp<T>(this WorkItem wi, T obj)
        {
            return (T)wi.Builder.BuildUp(obj.GetType(), obj, null);
        }

        public static T GetService<T>(this WorkItem wi)
        {
            return wi.Services.Get<T>(true);
        }

        public static void AddService<T1>(this WorkItem wi, T1 service)
        {
            wi.Services.Add<T1>(service);
        }

        public static void AddService<T1, T2>(this WorkItem wi, T1 service) where T1 : T2
        {
            wi.AddService(service);
            wi.Services.Add<T2>(service);
        }

        public static void AddService<T1, T2, T3>(this WorkItem wi, T1 service) where T1 : T2, T3
        {
            wi.AddService<T1, T2>(service);
            wi.Services.Add<T3>(service);
        }

        /// <summary>Registers the same instance under every type argument.</summary>
        public static void AddService<T1, T2, T3, T4>(this WorkItem wi, T1 service) where T1 : T2, T3, T4
        {
            wi.AddService<T1, T2, T3>(service);
            wi.Services.Add<T4>(service);
        }

        /// <summary>Builds a TImpl into the items and registers it as a service under TImpl.</summary>
        public static TImpl AddNewService<TImpl>(this WorkItem wi)
        {
            return wi.AddNewService<TImpl, TImpl>();
        }

        /// <summary>Builds a TImpl into the items and registers it under TReg only (not TImpl).</summary>
        public static TImpl AddNewService<TImpl, TReg>(this WorkItem wi) where TImpl : TReg
        {
            TImpl service = wi.Items.AddNew<TImpl>();
            wi.Services.Add<TReg>(service);
            return service;
        }

        public static TImpl AddNewService<TImpl, TReg1, TReg2>(this WorkItem wi) where TImpl : TReg1, TReg2
        {
            TImpl service = wi.AddNewService<TImpl, TReg1>();
            wi.Services.Add<TReg2>(service);
            return service;
        }
    }
}
