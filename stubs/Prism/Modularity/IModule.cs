// Stand-in for Prism: modules and the catalog that the application fills.
using System;
using System.Collections.Generic;
using Prism.Ioc;

namespace Prism.Modularity
{
    public interface IModule
    {
        void OnInitialized(IContainerProvider containerProvider);
        void RegisterTypes(IContainerRegistry containerRegistry);
    }

    public interface IModuleCatalog
    {
        /// <summary>
        /// Prism's AddModule returns the catalog; this one returns void.
        /// </summary>
        void AddModule(ModuleInfo moduleInfo);
    }

    public class ModuleInfo
    {
        public ModuleInfo(Type moduleType, string moduleName)
        {
            ModuleType = moduleType;
            ModuleName = moduleName;
        }

        public Type ModuleType { get; }
        public string ModuleName { get; }
    }

    internal class ModuleCatalog : IModuleCatalog
    {
        public List<ModuleInfo> Modules { get; } = new List<ModuleInfo>();

        public void AddModule(ModuleInfo moduleInfo) => Modules.Add(moduleInfo);
    }
}
