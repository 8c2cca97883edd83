using System.Windows.Controls;
using CalneRex.ViewModels;

namespace CalneRex.Views
{
    public partial class MainView
    {
        /// <summary>
        /// The XAML binds everything to MainViewModel, the DataContext that navigation gives it.
        /// </summary>
        public MainView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// SelectedItems is no bindable property, so the selection is handed to the command here.
        /// </summary>
        private void Cameras_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            ((MainViewModel)DataContext).SelectionChangedCmd.Execute(cameras.SelectedItems);
        }
    }
}
