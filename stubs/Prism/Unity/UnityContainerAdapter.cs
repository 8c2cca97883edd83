// Stand-in for Prism: the container, which hands all its work to the Unity container package.
using System;
using System.Collections.Generic;
using Prism.Ioc;
using Unity;

namespace Prism.Unity
{
    public class UnityContainerAdapter : IContainerRegistry, IContainerProvider
    {
        private readonly IUnityContainer _container = new UnityContainer();
        private readonly Dictionary<string, Type> _viewModels = new Dictionary<string, Type>();

        public UnityContainerAdapter()
        {
            _container.RegisterInstance(this);
        }

        public void Register<TFrom, TTo>() where TTo : TFrom => _container.RegisterType<TFrom, TTo>();

        public void RegisterSingleton<TFrom, TTo>() where TTo : TFrom => _container.RegisterSingleton<TFrom, TTo>();

        public void RegisterForNavigation<TView, TViewModel>()
        {
            _container.RegisterType(typeof(object), typeof(TView), typeof(TView).Name);
            _viewModels[typeof(TView).Name] = typeof(TViewModel);
        }

        public T Resolve<T>() => _container.Resolve<T>();

        /// <summary>
        /// Resolves the view registered for navigation under this name, and its view model.
        /// </summary>
        internal (object View, object ViewModel) ResolveNavigationTarget(string name)
        {
            return (_container.Resolve(typeof(object), name), _container.Resolve(_viewModels[name]));
        }
    }
}
