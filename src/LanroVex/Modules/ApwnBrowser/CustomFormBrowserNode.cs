/*
 * A browser node whose screens open in a pane whose name follows the node's key; missing options
 * default to reusing an existing screen.
 */
using System;
using BelneLia.LanroVex.Infrastructure;
using BelneLia.Visualisation.CommonShell;
using Microsoft.Practices.Unity;

namespace LanroVex.Modules.ApwnBrowser
{
    public class CustomFormBrowserNode : ApwnBrowserNode
    {
        public CustomFormBrowserNode(IUnityContainer container)
            : base(container)
        { }

        protected override void InternalExecuteShowScreen(ShowScreenOptions options)
        {
            if (options == null)
            {
                options = new ShowScreenOptions() { ReuseExisting = ShowScreenReuseOptions.ReuseExisting };
            }
            options.PaneName = CreatePaneName();
            base.InternalExecuteShowScreen(options);
        }

        private string CreatePaneName()
        {
            string key = KeyReadOnly;
            // Dots, hyphens, spaces and commas each become underscores, so a key of "A.B-C D"
            // gives the pane name "CustomForm_A_B_C_D".
            string suffix = key.Replace('.', '_').Replace('-', '_').Replace(' ', '_').Replace(',', '_');

            return "CustomForm_" + suffix;
        }
    }
}
