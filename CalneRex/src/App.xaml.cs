using System.Windows;
using CalneRex.Services.PipeClient;
using CalneRex.ViewModels;
using CalneRex.Views;
using LormeBex;
using Prism.Ioc;
using Prism.Modularity;
using Prism.Unity;

namespace CalneRex
{
    public partial class App : PrismApplication
    {
        /// <summary>
        /// ICrypto and IVxSdk come from CaltetoModule; MainView is what MainWindow navigates to.
        /// </summary>
        protected override void RegisterTypes(IContainerRegistry containerRegistry)
        {
            containerRegistry.Register<IPipeClient, PipeClient>();
            containerRegistry.RegisterForNavigation<MainView, MainViewModel>();
        }

        /// <summary>
        /// The window is resolved through the container so its IRegionManager argument is injected.
        /// </summary>
        protected override Window CreateShell()
        {
            return Container.Resolve<MainWindow>();
        }

        protected override void ConfigureModuleCatalog(IModuleCatalog moduleCatalog)
        {
            base.ConfigureModuleCatalog(moduleCatalog);

            // CaltetoModule is added by type, so it is loaded from this assembly's references.
            moduleCatalog.AddModule(new ModuleInfo(typeof(CaltetoModule), "CaltetoModule"));
        }
    }
}
