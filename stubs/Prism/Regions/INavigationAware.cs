// Stand-in for Prism: the navigation hooks that view models implement.
namespace Prism.Regions
{
    public interface INavigationAware
    {
        bool IsNavigationTarget(NavigationContext navigationContext);
        void OnNavigatedFrom(NavigationContext navigationContext);
        void OnNavigatedTo(NavigationContext navigationContext);
    }

    public class NavigationContext
    {
    }

    public interface IRegionManager
    {
        void RequestNavigate(string regionName, string source);
    }
}
