using System.Windows.Controls;

namespace TomAndJerryGame.UserControls
{
    /// <summary>
    /// Interaction logic for JerryUc.xaml
    /// </summary>
    public partial class JerryUc : UserControl
    {
        public JerryUc()
        {
            InitializeComponent();
        }
    }
}
