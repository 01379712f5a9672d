// Stand-in for the second view data of the maker's form view-model library
// (BelneLia.CydaRa.CxsViewModel.ViewDataV2): the contract through which the forms read the
// engine's data tree, which the program implements.
using System.Collections.Generic;

namespace BelneLia.CydaRa.CxsViewModel.ViewDataV2
{
    /// <summary>Hands out the data tree node of a cxs path; null where there is none.</summary>
    public partial interface IHappDataAccessor
    {
        IHappDataNode GetHappNode(string cxsPath);
    }

    /// <summary>A node of the engine's data tree as the forms see it.</summary>
    public partial interface IHappDataNode
    {
        string Name { get; set; }

        object Value { get; set; }

        int ChildrenCount { get; }

        IEnumerable<IHappDataNode> Children { get; }

        object GetAttributeValue(HappDataNodeAttribute nodeAttribute);

        void SetAttributeValue(HappDataNodeAttribute nodeAttribute, object value);

        IHappDataNode AppendNewChild();

        void RemoveChild(int index);

        void ClearChildren();
    }

    /// <summary>The program's configuration switches.</summary>
    public partial interface IAppConfig
    {
        /// <summary>Whether the configuration key is switched on.</summary>
        bool IsRegistryOpen(string registryKey);
    }

    /// <summary>The attribute numbers of a data tree node that the forms read.</summary>
    public enum HappDataNodeAttribute : short
    {
    }
}
