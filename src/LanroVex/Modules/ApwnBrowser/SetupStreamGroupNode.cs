/*
 * A browser node for a stream group that displays the group's name in localized form. TextReadOnly
 * passes the node text through GetStreamGroupResourceText, which maps the built-in group names to
 * resource strings and hands back every other name unchanged.
 */
using System;
using BelneLia.AspenCxs.CxsViewModel;
using BelneLia.LanroVex.Localization;
using Microsoft.Practices.Unity;


namespace LanroVex.Modules.ApwnBrowser
{
    public class SetupStreamGroupNode : ApwnBrowserNode
    {
        public SetupStreamGroupNode(IUnityContainer container)
            : base(container)
        { }

        /// <summary>
        /// Gets the localized readable node text.
        /// </summary>
        public override string TextReadOnly
        {
            get
            {
                return GetStreamGroupResourceText(Text);
            }
        }

        /// <summary>
        /// Get resource text for stream group name.
        /// </summary>
        /// <param name="groupName">Stream group name.</param>
        /// <returns>Resource text for stream group name.</returns>
        public static string GetStreamGroupResourceText(string groupName)
        {
            if (!String.IsNullOrEmpty(groupName))
            {
                // Matching ignores case, so "FEEDS" and "Feeds" both get the Feeds resource text.
                // The name "initial" maps to the resource for initialized streams.
                switch (groupName.ToLowerInvariant())
                {
                case "all":
                    return GridFormsResources.StreamReport_StreamGroup_BuiltIn_All;
                case "feeds":
                    return GridFormsResources.StreamReport_StreamGroup_BuiltIn_Feeds;
                case "initial":
                    return GridFormsResources.StreamReport_StreamGroup_BuiltIn_Initialized;
                case "products":
                    return GridFormsResources.StreamReport_StreamGroup_BuiltIn_Products;
                case "tears":
                    return GridFormsResources.StreamReport_StreamGroup_BuiltIn_Tears;
                case "boundary":
                    return GridFormsResources.StreamReport_StreamGroup_BuiltIn_Boundary;
                case "charge":
                    return GridFormsResources.StreamReport_StreamGroup_BuiltIn_Charge;
                }
            }
            // Null, empty and user-defined group names all reach this line and are returned
            // exactly as given.
            return groupName;
        }
    }
}
