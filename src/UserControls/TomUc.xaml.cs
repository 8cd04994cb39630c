using System.Windows.Controls;

namespace TomAndJerryGame.UserControls
{
    /// <summary>
    /// Interaction logic for TomUc.xaml
    /// </summary>
    public partial class TomUc : UserControl
    {
        public TomUc()
        {
            InitializeComponent();
        }
    }
}
