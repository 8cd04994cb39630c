using System.Windows;
using TomAndJerryGame.Class;

namespace TomAndJerryGame
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window
    {
        public MainWindow()
        {
            // The shared board graph is built before any window is created, so both game windows
            // can read Map.Items as soon as they load.
            Map.Initialize();
            InitializeComponent();
        }

        /// <summary>
        /// Button click event handler for tom's button
        /// </summary>
        /// <param name="sender">Event sender</param>
        /// <param name="e">Event Arguments</param>
        private void BtnTomClick(object sender, RoutedEventArgs e)
        {
            // The chosen game window is shown before this one closes, so the application always
            // has an open window.
            var tomGamePlan = new TomGamePlan();
            tomGamePlan.Show();
            this.Close();
        }

        /// <summary>
        /// Button click event handler for jerry's button
        /// </summary>
        /// <param name="sender">Event sender</param>
        /// <param name="e">Event Arguments</param>
        private void BtnJerryClick(object sender, RoutedEventArgs e)
        {
            var jerryGamePlan = new JerryGamePlan();
            jerryGamePlan.Show();
            this.Close();
        }
    }
}
