// Stand-in for the maker's case view-model library (BelneLia.AspenCxs.CxsViewModel): the data
// provider of the active case. No simulation engine is behind it: reads give no value and writes
// are not kept.
using Microsoft.Practices.Composite.Modularity;
using Microsoft.Practices.Unity;
using System.Collections.ObjectModel;

namespace BelneLia.AspenCxs.CxsViewModel
{
    /// <summary>The outcome of an action invoked on a case node.</summary>
    public partial class CxvActionResult
    {
        public bool Succeeded { get; set; }

        public string Error { get; set; }

        public object Value { get; set; }
    }

    /// <summary>Reads, writes and invokes actions on the case.</summary>
    public partial class CxsDataProvider
    {
        public virtual object BatchGet(string path, string type = "value", string units = null)
        {
            return null;
        }

        public virtual object[] BatchGet(CxsBatchRequestData data)
        {
            return new object[data.Requests.Count];
        }

        public virtual bool BatchSet(string path, string type = "value", object value = null, string units = null)
        {
            return false;
        }

        public virtual bool BatchSet(CxsBatchRequestData data)
        {
            return false;
        }

        public virtual CxvActionResult InvokeAction(string path, string action, bool refresh, params object[] args)
        {
            return new CxvActionResult { Succeeded = false };
        }
    }
}

namespace BelneLia.AspenCxs.CxsViewModel
{
    /// <summary>A stand-in module: the program's module catalog names it; it has nothing to start.</summary>
    public partial class CxsViewModelModule : IModule
    {
        public void Initialize()
        {
        }
    }
}

namespace BelneLia.AspenCxs.CxsViewModel
{
    /// <summary>One named parameter of a form.</summary>
    public partial class CxvParameter
    {
    }

    public partial class CxvParameterCollection : Collection<CxvParameter>
    {
    }

    public static partial class CxvUnityContainerExtensions
    {
        /// <summary>The object the container gives for T, or default(T) where it gives none.</summary>
        public static T TryResolve<T>(this IUnityContainer container)
        {
            return Microsoft.Practices.Composite.UnityExtensions.UnityContainerHelper.TryResolve<T>(container);
        }
    }
}
