using System.Windows;
using LormeBex;
using Prism.Ioc;
using Prism.Modularity;
using Prism.Unity;

namespace CalneRex
{
    public partial class App : PrismApplication
    {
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
