// Stand-in for Prism: regions are ContentControls named with RegionName inside a window that
// SetRegionManager gave this manager; navigation puts a registered view with its view model there.
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Prism.Unity;

namespace Prism.Regions
{
    public class RegionManager : IRegionManager
    {
        public static readonly DependencyProperty RegionNameProperty = DependencyProperty.RegisterAttached("RegionName",
            typeof(string), typeof(RegionManager), new PropertyMetadata(null, OnRegionName));

        public static readonly DependencyProperty RegionManagerProperty = DependencyProperty.RegisterAttached("RegionManager",
            typeof(IRegionManager), typeof(RegionManager), new PropertyMetadata(null));

        private static readonly List<ContentControl> Regions = new List<ContentControl>();

        private readonly UnityContainerAdapter _container;

        public RegionManager(UnityContainerAdapter container)
        {
            _container = container;
        }

        public static string GetRegionName(DependencyObject obj) => (string)obj.GetValue(RegionNameProperty);

        public static void SetRegionName(DependencyObject obj, string value) => obj.SetValue(RegionNameProperty, value);

        public static IRegionManager GetRegionManager(DependencyObject obj) => (IRegionManager)obj.GetValue(RegionManagerProperty);

        public static void SetRegionManager(DependencyObject obj, IRegionManager value) => obj.SetValue(RegionManagerProperty, value);

        public void RequestNavigate(string regionName, string source)
        {
            var region = Regions.FirstOrDefault(r => GetRegionName(r) == regionName
                && Window.GetWindow(r) is Window window && GetRegionManager(window) == this);
            if (region == null)
            {
                return;
            }

            // Each navigation builds a new view and calls only OnNavigatedTo, unlike Prism, which
            // asks IsNavigationTarget whether to reuse an existing view and calls OnNavigatedFrom
            // on the one it replaces.
            var (view, viewModel) = _container.ResolveNavigationTarget(source);
            ((FrameworkElement)view).DataContext = viewModel;
            region.Content = view;
            (viewModel as INavigationAware)?.OnNavigatedTo(new NavigationContext());
        }

        private static void OnRegionName(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is ContentControl control && !Regions.Contains(control))
            {
                Regions.Add(control);
            }
        }
    }
}
