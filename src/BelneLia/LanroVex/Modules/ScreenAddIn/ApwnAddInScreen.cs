using System;
using System.Windows;
using System.Windows.Controls;
using BelneLia.LanroVex.AddInContracts;
using BelneLia.LanroVex.Infrastructure;
using BelneLia.Visualisation.CommonShell;
using IScreenContract = BelneLia.LanroVex.AddInContracts.IScreenContract;
using Microsoft.Practices.Unity;

namespace BelneLia.LanroVex.Modules.ScreenAddIn
{
    /// <summary>
    /// Hosts an add-in screen in the document area. The add-in type named by an AddInScreenSubject
    /// is resolved from Unity, prepared by AddInScreenInitializer, and its header and generated
    /// content are shown. Failures are shown as a text message in place of the content, and the
    /// base initialization runs afterwards.
    /// </summary>
    public class ApwnAddInScreen : ApwnDocumentControl
    {
        #region Constructors
        public ApwnAddInScreen(IUnityContainer container)
        {
            if (container == null)
            {
                // Rejects a null container at construction time, so Container is never null
                // afterwards.
                throw new ArgumentNullException("container");
            }
            Container = container;
        }
        #endregion

        #region Public Properties
        public IUnityContainer Container { get; private set; }
        public AddInScreenSubject Subject { get; private set; }
        #endregion

        #region Public Functions
        public override void InitializeScreen(IUnityContainer container, ScreenSubject screenSubject, ScreenState screenState)
        {
            // Cast the screen substance to obtain the matching type
            Subject = screenSubject as AddInScreenSubject;
            if (Subject != null)
            {
                if (Subject.AddInType != null)
                {
                    try
                    {                        
                        // The add-in is resolved by its runtime type. A result that is not an
                        // IScreenContract gives the "Cannot Load" message, while a thrown
                        // exception gives the "Error Loading" message.
                        var screenContract = container.Resolve(Subject.AddInType) as IScreenContract;
                        if (screenContract != null)
                        {
                            // The contract is initialized before its Header and content are read.
                            AddInScreenInitializer.InitializeScreenContract(screenContract, container);
                            Header = screenContract.Header;
                            Content = screenContract.GenerateAddInContent();
                        }
                        else
                        {
                            Content = "Cannot Load Add-in. Type: " + Subject.AddInType.ToString();
                        }
                    }
                    catch
                    {
                        Content = "Error Loading Add-in. Type: " + Subject.AddInType.ToString();
                    }
                }    
            }

            // Call the base to initialize the document subject
            base.InitializeScreen(container, screenSubject, screenState);
        }
        #endregion
    }
}
