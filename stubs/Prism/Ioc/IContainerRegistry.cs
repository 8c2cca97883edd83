// Stand-in for Prism: the container interfaces that modules and the application use.
namespace Prism.Ioc
{
    public interface IContainerRegistry
    {
        void Register<TFrom, TTo>() where TTo : TFrom;
        void RegisterSingleton<TFrom, TTo>() where TTo : TFrom;
        /// <summary>
        /// Registers the view under its class name, with the view model that navigation gives it.
        /// </summary>
        void RegisterForNavigation<TView, TViewModel>();
    }

    public interface IContainerProvider
    {
        T Resolve<T>();
    }
}
