using System.Windows.Controls;

namespace CalneRex.Views
{
    public partial class MainView
    {
        /// <summary>
        /// This view has no logic; the XAML defines only the camera list.
        /// </summary>
        public MainView()
        {
            InitializeComponent();
        }
    }
}
