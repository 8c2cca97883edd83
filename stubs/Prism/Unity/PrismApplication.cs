// Stand-in for Prism: the application base that builds the container, loads modules and shows the shell.
using System;
using System.Linq;
using System.Windows;
using System.Windows.Markup;
using Prism.Ioc;
using Prism.Modularity;
using Prism.Regions;

[assembly: XmlnsDefinition("http://prismlibrary.com/", "Prism.Unity")]
[assembly: XmlnsDefinition("http://prismlibrary.com/", "Prism.Regions")]

namespace Prism.Unity
{
    public abstract class PrismApplication : Application
    {
        public IContainerProvider Container { get; private set; }

        protected abstract void RegisterTypes(IContainerRegistry containerRegistry);

        protected abstract Window CreateShell();

        protected virtual void ConfigureModuleCatalog(IModuleCatalog moduleCatalog)
        {
        }

        protected override void OnStartup(StartupEventArgs e)
        {
            base.OnStartup(e);

            var container = new UnityContainerAdapter();
            Container = container;
            container.RegisterSingleton<IRegionManager, RegionManager>();
            RegisterTypes(container);

            var catalog = new ModuleCatalog();
            ConfigureModuleCatalog(catalog);
            var modules = catalog.Modules.Select(m => (IModule)Activator.CreateInstance(m.ModuleType)).ToList();
            modules.ForEach(m => m.RegisterTypes(container));
            modules.ForEach(m => m.OnInitialized(container));

            // Unlike Prism, this does not set a region manager on the shell, so CreateShell must
            // call SetRegionManager for its regions to work.
            MainWindow = CreateShell();
            MainWindow.Show();
        }
    }
}
