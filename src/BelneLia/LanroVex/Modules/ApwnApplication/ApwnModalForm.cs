using System;
using System.Windows;
using Microsoft.Practices.Unity;
using BelneLia.AspenCxs.CxsViewModel;
using BelneLia.LanroVex.Infrastructure;
using BelneLia.LanroVex.MMControls;
using BelneLia.LanroVex.MMControls.CompositeEvents;

namespace BelneLia.LanroVex.Modules.ApwnApplication
{
    /// <summary>
    /// A window that shows one form on its own, for the forms asked for through DisplayFormEvent.
    /// The form gets its own child container with the document's case and the request's
    /// parameters, as a form of ApwnFormContentHost does.
    /// </summary>
    public class ApwnModalForm : Window
    {
        private readonly IUnityContainer _container;

        public ApwnModalForm(IUnityContainer container)
        {
            _container = container;
        }

        /// <summary>
        /// Builds the requested form as the window's content. Returns false when the request names
        /// no known form or the form fails to build.
        /// </summary>
        public bool Initialize(IApwnDocument document, DisplayFormEventArgs args)
        {
            Type controlType = args.FormType ?? _container.Resolve<MMFormsCatalog>().LookupControlType(args.FormProgId);
            if (controlType == null)
            {
                return false;
            }

            IUnityContainer formContainer = _container.CreateChildContainer();
            formContainer.RegisterInstance(document.Case, new ExternallyControlledLifetimeManager());
            formContainer.RegisterType(typeof(CxvSharedParameters), new ContainerControlledLifetimeManager());
            formContainer.RegisterType(typeof(CxsDataProvider), new ContainerControlledLifetimeManager());
            var shared = formContainer.Resolve<CxvSharedParameters>();
            foreach (var key in args.Parameters.Keys)
            {
                shared.Parameters.Add(new CxvParameter { Name = key, Value = args.Parameters[key] });
            }

            try
            {
                Content = formContainer.Resolve(controlType) as FrameworkElement;
            }
            catch (Exception ex)
            {
                ExceptionHelper.Log(ex, _container, SystemEnvironment.ApplicationName, "ApwnModalForm.Initialize failed to create form");
                formContainer.Dispose();
                return false;
            }

            Title = args.ShortName;
            Closed += (sender, e) => formContainer.Dispose();
            return Content != null;
        }
    }
}
