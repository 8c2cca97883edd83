/*
 * Registers one shared VxSdk and one shared Crypto with the Prism container, so every resolve of
 * IVxSdk or ICrypto returns the same instance.
 */
using Prism.Ioc;
using Prism.Modularity;
using LormeBex.Services.Crypto;
using LormeBex.Services.VxSdk;

namespace LormeBex
{
  public class CaltetoModule : IModule
  {
    public CaltetoModule() {}

    public void OnInitialized(IContainerProvider containerProvider) {}

    public void RegisterTypes(IContainerRegistry containerRegistry)
    {
      containerRegistry.RegisterSingleton<IVxSdk, VxSdk>();
      containerRegistry.RegisterSingleton<ICrypto, Crypto>();
    }
  }
}
