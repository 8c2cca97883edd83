/*
 * Gives view models an IsBusy flag that notifies bindings. Its navigation hooks let the region
 * reuse the existing instance by default and do nothing on arrival or departure.
 */
using Prism.Mvvm;
using Prism.Regions;

namespace CalneRex.ViewModels
{
    internal class BaseViewModel : BindableBase, INavigationAware
    {
        private bool _isBusy;

        public bool IsBusy { get => _isBusy; set => SetProperty(ref _isBusy, value); }

        #region INavigationAware methods
        public virtual bool IsNavigationTarget(NavigationContext navigationContext)
        {
            return true;
        }

        public virtual void OnNavigatedFrom(NavigationContext navigationContext)
        {
        }

        public virtual void OnNavigatedTo(NavigationContext navigationContext)
        {
        }
        #endregion
    }
}
