using System;
using System.Collections.Generic;
using System.Configuration;
using System.Globalization;
using System.Linq;
using System.Timers;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;
using TomAndJerryGame.Class;
using TomAndJerryGame.UserControls;
using Timer = System.Timers.Timer;

namespace TomAndJerryGame
{
    /// <summary>
    /// Interaction logic for TomGamePlan.xaml
    /// </summary>
    public partial class TomGamePlan : Window
    {
        /// <summary>
        /// Store the positions of the player
        /// </summary>
        private readonly Dictionary<int, string> _currentPositions = new Dictionary<int, string>();

        /// <summary>
        /// For playing tom position
        /// </summary>
        private readonly List<int> _tomPosition = new List<int>() { 1, 4, 5 };

        /// <summary>
        /// number of jerry dead
        /// </summary>
        private int _numberOfJerryDead;

        /// <summary>
        /// Selected tom object
        /// </summary>
        private string _currentTom = String.Empty;

        /// <summary>
        /// Flag for who should play
        /// </summary>
        private bool _tomsTurn = true;

        /// <summary>
        /// Timer for triggering Jerry's Turn
        /// </summary>
        private Timer _timer = new Timer(2000);

        public TomGamePlan()
        {
            InitializeComponent();
            for (int i = 1; i < 24; i++)
            {
                _currentPositions.Add(i, null);
            }
            _timer.Elapsed += OnTomCompleted;
        }

        #region Properties

        /// <summary>
        /// Gets or sets whether it's tom's or jerry's turn
        /// </summary>
        public bool TomsTurn
        {
            get { return _tomsTurn; }
            set
            {
                _tomsTurn = value;
                this.Dispatcher.BeginInvoke(new Action(() => { currentPlayerImage.Source = _tomsTurn ? new BitmapImage(new Uri("pack://application:,,,/Images/tom.jpg")) : new BitmapImage(new Uri("pack://application:,,,/Images/jerry.jpg")); }));
            }
        }

        /// <summary>
        /// Gets or set number of jerry dead
        /// </summary>
        public int NumberOfJerryDead
        {
            get { return _numberOfJerryDead; }
            set
            {
                _numberOfJerryDead = value;
                this.Dispatcher.BeginInvoke(new Action(() => { txtJerriesKilled.Text = _numberOfJerryDead.ToString(CultureInfo.InvariantCulture); }));
            }
        }

        #endregion

        #region Define Toms Jerrys
        /// <summary>
        /// Executes When window loads
        /// It creates controls for tom and jerry controls
        /// </summary>
        /// <param name="sender">Event sender</param>
        /// <param name="e">Event Arguments</param>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            CreateToms();
            CreateJerry();
        }

        /// <summary>
        /// Execute on starting of the game, it positions tom to their initial positions
        /// </summary>
        private void CreateToms()
        {
            int index = 1;
            foreach (var position in _tomPosition)
            {
                var button = new Button()
                                 {
                                     Content = new TomUc(),
                                     Height = 40,
                                     Width = 40,
                                     Name = "tom" + index
                                 };
                button.Click += TomButtonClick;
                var margin = GetButtonMargin(position);
                button.Margin = new Thickness(margin.Left - 5, margin.Top - 5, 0, 0);
                Canvas.SetZIndex(button, 4);
                mainCanvas.Children.Add(button);
                RegisterName(button.Name, button);
                _currentPositions[position] = button.Name;
                index++;
            }
        }

        /// <summary>
        /// Returns button's margin
        /// </summary>
        /// <param name="buttonNumber"></param>
        /// <returns></returns>
        private Thickness GetButtonMargin(int buttonNumber)
        {
            var button = FindControls.FindChild<Button>(this, "button" + buttonNumber);
            return button.Margin;
        }

        /// <summary>
        /// Execute on starting of the game, it positions jerry to their initial positions
        /// </summary>
        private void CreateJerry()
        {
            var jerryPosition = ConfigurationManager.AppSettings["JerryPosition"];
            var positionList = jerryPosition.Split(',');
            int index = 1;
            foreach (var position in positionList)
            {
                var button = new Button()
                                 {
                                     Content = new JerryUc(),
                                     Height = 40,
                                     Width = 40,
                                     Name = "jerry" + index
                                 };
                var margin = GetButtonMargin(Convert.ToInt32(position));
                button.Margin = new Thickness(margin.Left - 5, margin.Top - 5, 0, 0);
                Canvas.SetZIndex(button, 3);
                mainCanvas.Children.Add(button);
                RegisterName(button.Name, button);
                _currentPositions[Convert.ToInt32(position)] = button.Name;
                index++;
            }
        }
        #endregion

        #region Tom-jerry-1 player game logic

        /// <summary>
        /// Executes when tom button is clicked
        /// </summary>
        /// <param name="sender">Event sender</param>
        /// <param name="e">Event Arguments</param>
        private void TomButtonClick(object sender, RoutedEventArgs e)
        {
            if (this.TomsTurn)
            {
                ResetNodes();
                var currentButton = sender as Button;
                if (currentButton != null)
                {
                    _currentTom = currentButton.Name;
                    foreach (var path in Map.Items[GetCurrentPosition(_currentTom)])
                    {
                        // A cat steps to an empty neighbour, or jumps a neighbouring mouse onto
                        // the empty point behind it.
                        int? node = null;
                        if (_currentPositions[path.First] == null)
                            node = path.First;
                        else if (IsJerry(path.First) && path.Second != null && _currentPositions[path.Second.Value] == null)
                            node = path.Second;
                        if (node != null)
                        {
                            FindControls.FindChild<Button>(this, "button" + node).Background = new SolidColorBrush(Colors.LightGreen);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Executes after tom selects a node
        /// </summary>
        /// <param name="sender">Event sender</param>
        /// <param name="e">Event Arguments</param>
        private void NodeClick(object sender, RoutedEventArgs e)
        {
            var node = sender as Button;
            if (node != null && node.Background.ToString() == Colors.LightGreen.ToString())
            {
                this.TomsTurn = false;
                var currentPosition = GetCurrentPosition(_currentTom);
                var step = Convert.ToInt32(node.Tag);
                MovePlayer(_currentTom, new Thickness(node.Margin.Left - 5, node.Margin.Top - 5, 0, 0), 0.5);

                // A point two along a line is lit only behind a mouse, so landing there kills it
                var jumpedPath = Map.Items[currentPosition].FirstOrDefault(path => path.Second == step);
                if (jumpedPath != null)
                {
                    //Simulate Jerry Death
                    var killedJerry = _currentPositions[jumpedPath.First];
                    var jerryMargin = FindControls.FindChild<Button>(this, killedJerry).Margin;
                    MovePlayer(killedJerry, new Thickness(jerryMargin.Left, jerryMargin.Top + this.mainCanvas.ActualHeight, 0, 0), 1);
                    this.NumberOfJerryDead++;
                    _currentPositions[jumpedPath.First] = null;
                }
                _currentPositions[currentPosition] = null;
                _currentPositions[step] = _currentTom;
                ResetNodes();

                //Check Tom Wins
                if (this.NumberOfJerryDead >= 7)
                {
                    MessageBox.Show("Tom wins the match!", "You Win!", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                    this.IsEnabled = false;
                    return;
                }
                // Jerry's reply runs after 2000 ms, once the cat's animation has finished
                _timer.Start();
            }
        }

        /// <summary>
        /// Executes after Tom's turn has been completed
        /// </summary>
        /// <param name="sender">Event sender</param>
        /// <param name="e">Event Arguments</param>
        private void OnTomCompleted(object sender, ElapsedEventArgs e)
        {
            _timer.Stop();
            this.Dispatcher.BeginInvoke(new Action(() =>
                                                       {
                                                           //Jerry Simple Random Movement, GAME OVER as a draw when none can move
                                                           if (!RandomlyMoveJerry())
                                                               return;
                                                           //Check Jerry Wins
                                                           if (IsAnyTomSurrounded())
                                                           {
                                                               MessageBox.Show("Jerry wins the match!", "You Loose!",
                                                                               MessageBoxButton.OK,
                                                                               MessageBoxImage.Asterisk);
                                                               this.IsEnabled = false;
                                                               return;
                                                           }
                                                           this.TomsTurn = true;
                                                       }));
        }

        /// <summary>
        /// Moves a random jerry that can move to one of its empty neighbours
        /// </summary>
        /// <returns>false when no jerry can move</returns>
        private bool RandomlyMoveJerry()
        {
            var r = new Random();
            var movableJerries = _currentPositions
                .Where(position => IsJerry(position.Key) && Map.Items[position.Key].Any(path => _currentPositions[path.First] == null))
                .Select(position => position.Key)
                .ToList();
            if (movableJerries.Count == 0)
            {
                MessageBox.Show("Stalemate!, there are no valid moves left for jerry", "Draw", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                this.IsEnabled = false;
                return false;
            }
            var currentPosition = movableJerries[r.Next(0, movableJerries.Count)];
            var buttonName = _currentPositions[currentPosition];
            var listOfSteppingStops = Map.Items[currentPosition]
                .Where(path => _currentPositions[path.First] == null)
                .Select(path => path.First)
                .ToList();
            var step = listOfSteppingStops[r.Next(0, listOfSteppingStops.Count)];
            var margin = GetButtonMargin(step);
            MovePlayer(buttonName, new Thickness(margin.Left - 5, margin.Top - 5, 0, 0), 0.5);
            _currentPositions[currentPosition] = null;
            _currentPositions[step] = buttonName;
            return true;
        }

        /// <summary>
        /// Slides a player's button to a new margin
        /// </summary>
        /// <param name="buttonName">Name of the player button</param>
        /// <param name="to">Margin at the end of the slide</param>
        /// <param name="seconds">Duration of the slide</param>
        private void MovePlayer(string buttonName, Thickness to, double seconds)
        {
            var da = new ThicknessAnimation()
                     {
                         Duration = TimeSpan.FromSeconds(seconds),
                         FillBehavior = FillBehavior.HoldEnd
                     };
            da.From = FindControls.FindChild<Button>(this, buttonName).Margin;
            da.To = to;

            Storyboard.SetTargetName(da, buttonName);
            Storyboard.SetTargetProperty(da, new PropertyPath(FrameworkElement.MarginProperty));

            Storyboard storyboard = new Storyboard();
            storyboard.Children.Add(da);
            storyboard.Begin(this);
        }

        /// <summary>
        /// Reset all the nodes
        /// </summary>
        private void ResetNodes()
        {
            for (int i = 1; i < 24; i++)
            {
                var button = FindControls.FindChild<Button>(this, "button" + i);
                button.Background = new SolidColorBrush(Colors.DarkGray);
            }
        }

        /// <summary>
        /// Whether a jerry stands on the node
        /// </summary>
        /// <param name="node">Node number</param>
        private bool IsJerry(int node)
        {
            return _currentPositions[node] != null && _currentPositions[node].Contains("jerry");
        }

        /// <summary>
        /// Get the current position of a player
        /// </summary>
        /// <param name="buttonName">Name of the player button</param>
        /// <returns>Player's current position</returns>
        private int GetCurrentPosition(string buttonName)
        {
            foreach (var nodePosition in _currentPositions)
            {
                if (nodePosition.Value == buttonName)
                    return nodePosition.Key;
            }
            return -1;
        }
        #endregion

        #region Game Over
        /// <summary>
        /// Check if any tom is trapped by jerries
        /// </summary>
        private bool IsAnyTomSurrounded()
        {
            for (int i = 1; i < 4; i++)
            {
                // A path leads out when its neighbour holds no jerry, or when a jerry there has an
                // empty point behind it.
                var paths = Map.Items[GetCurrentPosition("tom" + i)];
                if (!paths.Any(path => !IsJerry(path.First) || (path.Second != null && _currentPositions[path.Second.Value] == null)))
                    return true;
            }
            return false;
        }
        #endregion
    }
}
