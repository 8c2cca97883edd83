/*
 * Hosts the shell with its region manager attached. On Loaded it navigates the MainView region to
 * the view registered as MainView.
 */
using System.Windows;
using Prism.Regions;

namespace CalneRex
{
    internal partial class MainWindow
    {
        public MainWindow(IRegionManager regionManager)
        {
            InitializeComponent();
            RegionManager.SetRegionManager(this, regionManager);
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            RegionManager.GetRegionManager(this).RequestNavigate("MainView", "MainView");
        }
    }
}
