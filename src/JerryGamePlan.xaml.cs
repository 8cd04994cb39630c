/*
 * Runs the board window where the player moves the jerry pieces and the code answers with three
 * tom pieces, over node buttons named button1 to button23. _currentPositions maps each node number
 * to the name of the piece button on it, or null when empty, and every move updates it together
 * with a margin animation of that piece. Clicking a jerry highlights its neighbours from
 * Map.Items, and clicking a highlighted node moves the jerry and starts a two-second timer. The
 * timer handler then works out Tom's reply on the UI thread in priority order: Jerry's win check,
 * a jump that removes a jerry, a move toward two jumpable jerries, a move toward one, or a random
 * step.
 */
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
using System.Windows.Threading;
using System.Windows.Media.Imaging;
using TomAndJerryGame.Class;
using TomAndJerryGame.UserControls;
using Timer = System.Timers.Timer;

namespace TomAndJerryGame
{
    /// <summary>
    /// Interaction logic for JerryGamePlan.xaml
    /// </summary>
    public partial class JerryGamePlan : Window
    {
        /// <summary>
        /// Store the positions of the player
        /// </summary>
        private readonly Dictionary<int, string> _currentPositions = new Dictionary<int, string>();

        /// <summary>
        /// For playing tom position
        /// </summary>
        private readonly List<int> _tomPosition = new List<int>(){1,4,5 };

        /// <summary>
        /// number of jerry dead
        /// </summary>
        private int _numberOfJerryDead;

        /// <summary>
        /// Selected jerry object
        /// </summary>
        private string _currentJerry = String.Empty;

        /// <summary>
        /// Flag for who should play
        /// </summary>
        private bool _jerrysTurn = true;

        /// <summary>
        /// Timer for tiggering Tom's Turn
        /// </summary>
        private Timer _timer = new Timer(2000);

        /// <summary>
        /// Sets up an empty board and an idle timer; pieces are only placed later by Window_Loaded.
        /// </summary>
        public JerryGamePlan()
        {
            InitializeComponent();
            // Keys 1 to 23 match the node button names used throughout, and every node starts null
            // (empty) until CreateToms and CreateJerry fill it. Replacing the readonly field is
            // allowed here because readonly fields can be assigned in a constructor.
            _currentPositions = new Dictionary<int, string>()
                                {
                                    {1, null},
                                    {2, null},
                                    {3, null},
                                    {4, null},
                                    {5, null},
                                    {6, null},
                                    {7, null},
                                    {8, null},
                                    {9, null},
                                    {10,null },
                                    {11, null},
                                    {12, null},
                                    {13, null},
                                    {14, null},
                                    {15, null},
                                    {16,null },
                                    {17, null},
                                    {18, null},
                                    {19, null},
                                    {20, null},
                                    {21, null},
                                    {22, null},
                                    {23,null }
                                };
            // The timer stays disabled until NodeClick enables it after a jerry move, and
            // OnJerryCompleted stops it at the start of the handler, so one jerry move leads to
            // one tick rather than a tick every 2000 ms.
            _timer.Elapsed += OnJerryCompleted;
            _timer.Interval = 2000;
            _timer.Enabled = false;
        }

        #region Properties

        /// <summary>
        /// Gets or sets whether it's whether its jerry's
        /// or tom's turn
        /// </summary>
        public bool JerrysTurn
        {
            get { return _jerrysTurn; }
            set
            {
                // The setter is reached from OnJerryCompleted's finally block, which runs on a
                // System.Timers thread, so the image swap is queued on the Dispatcher instead of
                // touching currentPlayerImage directly.
                _jerrysTurn = value;
                this.Dispatcher.BeginInvoke(new Action(() => { currentPlayerImage.Source = _jerrysTurn ? new BitmapImage(new Uri("pack://application:,,,/Images/jerry.jpg")) : new BitmapImage(new Uri("pack://application:,,,/Images/tom.jpg")); }));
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
                // Queues the text update on the Dispatcher so the property can be set from any
                // thread; InvariantCulture keeps the number format independent of the user's
                // locale.
                this.Dispatcher.BeginInvoke(new Action(() => { txtJerriesKilled.Text = _numberOfJerryDead.ToString(CultureInfo.InvariantCulture); }));
            }
        }

        #endregion

        #region Define Toms Jerrys
        /// <summary>
        /// Executes When window loads
        /// It creates controls for tom and jerry controls
        /// Then randomly position them
        /// </summary>
        /// <param name="sender">Event sender</param>
        /// <param name="e">Event Arguments</param>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // Toms are placed before jerries; both read their positions from the margins of the
            // node buttons found in this window.
            CreateToms();
            CreateJerry();
        }

        /// <summary>
        /// Execute on starting of the game, it positions tom to their initial positions
        /// </summary>
        private void CreateToms()
        {
            // index names the toms in _tomPosition order, so tom1 starts on node 1, tom2 on node 4
            // and tom3 on node 5; the rest of the code finds toms only by these names.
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

                var margin = GetButtonMargin(position);
                // Example: a node with margin (120, 80) puts the tom at (115, 75, 0, 0). Every
                // move in this file applies the same 5-pixel offset, so a piece lines up the same
                // way after each animation.
                button.Margin = new Thickness(margin.Left - 5, margin.Top - 5, 0, 0);
                // Toms get Z-index 4 and jerries 3, so a tom draws on top of a jerry where they
                // overlap.
                Canvas.SetZIndex(button, 4);
                mainCanvas.Children.Add(button);
                // Registering the name in the window's namescope lets Storyboard.SetTargetName
                // together with storyboard.Begin(this) resolve this button when it is animated
                // later.
                RegisterName(button.Name, button);
                // Keys are node numbers and values are button names, which is the form
                // GetCurrentPosition searches.
                _currentPositions[position] = button.Name;
                index++;
            }
        }

        /// <summary>
        /// Returns buttionn's margin
        /// </summary>
        /// <param name="buttonNumber"></param>
        /// <returns></returns>
        private Thickness GetButtonMargin(int buttonNumber)
        {
            // Every piece position is derived from the margin of the node button with the matching
            // number.
            var button = FindControls.FindChild<Button>(this,"button"+buttonNumber);
            return button.Margin;
        }

        /// <summary>
        /// Execute on starting of the game, it positions jerry to their initial positions
        /// </summary>
        private void CreateJerry()
        {
            // JerryPosition is read as a comma-separated list of node numbers, one jerry per
            // entry, named jerry1, jerry2 and so on in list order. Each entry goes through
            // Convert.ToInt32, so a non-numeric entry throws FormatException, and a missing
            // setting leaves Split called on null.
            var jerryPosition =ConfigurationManager.AppSettings["JerryPosition"];
            var positionList = jerryPosition.Split(',');
            int index = 1;
            foreach (var position in positionList)
            {
                var button = new Button()
                                 {
                                     Content = new JerryUc(),
                                     Height = 40,
                                     Width = 40,
                                     Name = "jerry"+index
                                 };
                // Only jerries get a Click handler; toms are moved by code alone.
                button.Click+=JerryButtonClick;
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

        #region Jerry-tom-1 player game logic

        /// <summary>
        /// Executes when jerry button is clicked
        /// </summary>
        /// <param name="sender">Event sender</param>
        /// <param name="e">Event Arguments</param>
        private void JerryButtonClick(object sender, RoutedEventArgs e)
        {
            // Clicks do nothing while JerrysTurn is false, which covers the time between NodeClick
            // and the end of OnJerryCompleted.
            if (this.JerrysTurn)
            {
                //Reset all the nodes
                for (int i = 1; i < 24; i++)
                {
                    // Clears earlier highlights on all 23 nodes first, so only the options of the
                    // latest selected jerry stay green; NodeClick uses that colour as its only
                    // check.
                    var button = FindControls.FindChild<Button>(this, "button" + i);
                    button.Background = new SolidColorBrush(Colors.DarkGray);
                }
                // A sender that is not a Button yields null, and then only the reset above takes
                // effect.
                var currentButton = sender as Button;
                if (currentButton != null)
                {
                    // Remembered for NodeClick, which animates and relocates whichever jerry was
                    // selected last.
                    _currentJerry = currentButton.Name;
                    // Stays -1 if the clicked jerry's name is not found on any node.
                    int currentNode = -1;
                    foreach (var position in _currentPositions)
                    {
                        if (position.Value == currentButton.Name)
                        {
                            currentNode = position.Key;
                            break;
                        }
                    }
                    // Only each path's First, the adjacent node, is highlighted, so a jerry steps
                    // one node at a time and has no jump.
                    var paths = Map.Items[currentNode];

                    foreach (var path in paths)
                    {
                        var buttonName = "button" + path.First;
                        var button = FindControls.FindChild<Button>(this, buttonName);
                        // A node that cannot be found is skipped rather than coloured.
                        if (button != null)
                        {
                            button.Background = new SolidColorBrush(Colors.LightGreen);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Execites after jerry selects a node
        /// </summary>
        /// <param name="sender">Event sender</param>
        /// <param name="e">Event Arguments</param>
        private void NodeClick(object sender, RoutedEventArgs e)
        {
            var node = sender as Button;
            // Only nodes painted LightGreen by JerryButtonClick are accepted.
            if (node != null && node.Background.ToString() == Colors.LightGreen.ToString())
            {
                // The turn passes to Tom before the animation starts, which blocks further jerry
                // clicks and shows Tom's image.
                this.JerrysTurn = false;
                // Half-second margin animation. HoldEnd keeps the final margin as the button's
                // effective Margin, which the next move reads as its From value.
                var da = new ThicknessAnimation()
                         {
                             Duration =TimeSpan.FromSeconds(0.5),
                             FillBehavior = FillBehavior.HoldEnd
                         };
                var currentJerryButton = FindControls.FindChild<Button>(this, _currentJerry);
                da.From = currentJerryButton.Margin;
                var currentNodeMargin = node.Margin;
                da.To = new Thickness(currentNodeMargin.Left - 5, currentNodeMargin.Top - 5, 0, 0);

                Storyboard.SetTargetName(da, this._currentJerry);
                Storyboard.SetTargetProperty(da, new PropertyPath(FrameworkElement.MarginProperty));

                Storyboard storyboard = new Storyboard();
                storyboard.Children.Add(da);
                // Begin(this) resolves the target name _currentJerry in this window's namescope,
                // where CreateJerry registered it.
                storyboard.Begin(this);

                // The old node is cleared before the new one is filled. GetCurrentPosition has to
                // run while the jerry's name is only at its old node; reversed, the scan could
                // find the new node first and clear it.
                _currentPositions[GetCurrentPosition(currentJerryButton.Name)] = null;
                // node.Tag must hold the node's number in a form Convert.ToInt32 accepts; it
                // becomes this jerry's new key.
                _currentPositions[Convert.ToInt32(node.Tag)] = _currentJerry;
                // Starts the two-second delay before OnJerryCompleted plays Tom's reply; the map
                // is already updated, so Tom reacts to the new position.
                _timer.Enabled = true;
                _timer.Start();

                //Reset all the nodes
                for (int i = 1; i < 24; i++)
                {
                    // Clearing highlights here means a second click on a node that was green is
                    // rejected by the colour check above.
                    var button = FindControls.FindChild<Button>(this, "button" + i);
                    button.Background = new SolidColorBrush(Colors.DarkGray);
                }
            }
        }

        /// <summary>
        /// Executes after Jerry's turn has been completed
        /// </summary>
        /// <param name="sender">Event sender</param>
        /// <param name="e">Event Arguments</param>
        private void OnJerryCompleted(object sender, ElapsedEventArgs e)
        {
            // Stopping first keeps the auto-resetting timer from firing again while the reply is
            // being worked out; NodeClick restarts it after the next jerry move.
            _timer.Stop();
            try
            {
                // Elapsed is raised on a thread-pool thread, so every board read and UI change is
                // queued to the Dispatcher.
                this.Dispatcher.BeginInvoke(new Action(() =>
                                                           {
                                                               //Check Jerry Wins
                                                               if (IsAnyTomSurrounded())
                                                               {
                                                                   // Jerry wins when any single tom has no way out.
                                                                   // Disabling the window stops all further clicks.
                                                                   MessageBox.Show("Jerry wins the match!", "You Win!",
                                                                                   MessageBoxButton.OK,
                                                                                   MessageBoxImage.Asterisk);
                                                                   this.IsEnabled = false;
                                                                   return;
                                                               }
                                                               //Check if Tom Can kill Jerry, GAME OVER
                                                               if (CheckIfTomCanKillJerry())
                                                               {
                                                                   // By this point CheckIfTomCanKillJerry has already
                                                                   // made the jump and raised NumberOfJerryDead. The
                                                                   // seventh kill ends the game: a count going from 6
                                                                   // to 7 shows the message, and lower counts leave the
                                                                   // board open. A kill also skips the approach and
                                                                   // random moves, so Tom makes one move per turn.
                                                                   if (this.NumberOfJerryDead >= 7)
                                                                   {
                                                                       MessageBox.Show("Tom wins the match!", "You Loose!",
                                                                                       MessageBoxButton.OK,
                                                                                       MessageBoxImage.Asterisk);
                                                                       this.IsEnabled = false;
                                                                       return;
                                                                   }
                                                               }
                                                               else
                                                               {
                                                                   //Check if Tom can go near 2 Jerries
                                                                   if (CheckIfTomCanGoNear2Jerries())
                                                                       return;
                                                                   //Check if Tom can go near Jerry
                                                                   if (CheckIfTomCanGoNearJerry())
                                                                       return;
                                                                   //Tom Simple Random Movement
                                                                   RandomlyMoveTom(new List<int>());
                                                               }
                                                           }));
            }
            finally
            {
                // Hands the turn back to the player. Setting the property from this thread works
                // because its setter queues the image change on the Dispatcher.
                this.JerrysTurn = true;
            }

        }

        /// <summary>
        /// Compare toms positions randomly
        /// </summary>
        /// <param name="alreadyTriedIndex">if list contains every tom game over</param>
        private bool RandomlyMoveTom(List<int> alreadyTriedIndex)
        {
            // Next(1, 4) returns 1, 2 or 3, one value per tom name.
            var r = new Random();
            var index = r.Next(1, 4);
            // alreadyTriedIndex collects the numbers of toms found with no empty neighbour. When
            // it holds all three, no tom can step and the game ends as a draw.
            if (alreadyTriedIndex.Count == 3)
            {
                MessageBox.Show("Stalemate!, there are no valid moves left for tom", "Draw", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                this.IsEnabled = false;
                return false;
            }

            // Redraws until it hits an untried tom. This ends because the count check above leaves
            // at least one of the three untried.
            while (alreadyTriedIndex.Contains(index))
            {
                index = r.Next(1, 4);
            }
            alreadyTriedIndex.Add(index);
            var buttonName = "tom" + index;
            var currentPosition = this.GetCurrentPosition(buttonName);
            var paths = Map.Items[currentPosition];
            var listOfSteppingStops = new List<int>();
            foreach (var path in paths)
            {
                // Only empty adjacent nodes qualify; a random move never jumps.
                if (_currentPositions[path.First] == null)
                {
                    listOfSteppingStops.Add(path.First);
                }
            }
            if (listOfSteppingStops.Count > 0)
            {
                // Picks one of the empty neighbours with equal chance.
                var stopIndex = r.Next(0, listOfSteppingStops.Count);
                var step = listOfSteppingStops[stopIndex];
                var da = new ThicknessAnimation()
                         {
                             Duration = TimeSpan.FromSeconds(0.5),
                             FillBehavior = FillBehavior.HoldEnd
                         };
                var tom = FindControls.FindChild<Button>(this, buttonName);
                da.From = tom.Margin;
                var nodeMargin = FindControls.FindChild<Button>(this, "button" + step).Margin;
                da.To = new Thickness(nodeMargin.Left - 5, nodeMargin.Top - 5, 0, 0);

                Storyboard.SetTargetName(da, buttonName);
                Storyboard.SetTargetProperty(da, new PropertyPath(FrameworkElement.MarginProperty));

                Storyboard storyboard = new Storyboard();
                storyboard.Children.Add(da);
                storyboard.Begin(this);
                // Clears the old node before writing the new one, for the same reason as in
                // NodeClick.
                _currentPositions[GetCurrentPosition(buttonName)] = null;
                _currentPositions[step] = buttonName;
                return true;
            }
            // Example: if tom2 has every neighbour occupied, 2 is added and the next call tries
            // tom1 or tom3. The list is shared across calls, so the draw message appears after the
            // third tom fails.
            this.RandomlyMoveTom(alreadyTriedIndex);
            return false;
        }

        /// <summary>
        /// Check if tom needs to go near jerry
        /// </summary>
        private bool CheckIfTomCanGoNearJerry()
        {
            // Checks tom1 to tom3 in order and their paths in Map order. The first empty neighbour
            // from which at least one jerry would be jumpable gets the move.
            for (int i = 1; i < 4; i++)
            {
                var buttonName = "tom" + i;
                var currentPosition = this.GetCurrentPosition(buttonName);
                var paths = Map.Items[currentPosition];
                foreach (var path in paths)
                {
                    if (_currentPositions[path.First] == null)
                    {
                        // From the candidate node, counts neighbouring jerries whose Second, the
                        // landing node beyond, exists and is empty; this is the same test
                        // CheckIfTomCanKillJerry uses for a jump. The tom's own current node still
                        // counts as occupied here.
                        var nextPaths = Map.Items[path.First];
                        var jerryNearTom = 0;
                        foreach (var nextPath in nextPaths)
                        {
                            // Contains("jerry") tests button names, so tom buttons and empty nodes
                            // are not counted.
                            if (_currentPositions[nextPath.First] != null && _currentPositions[nextPath.First].Contains("jerry"))
                            {
                                if (nextPath.Second!=null)
                                {
                                    if (_currentPositions[nextPath.Second.Value] == null)
                                        jerryNearTom++;
                                }
                            }
                        }
                        if (jerryNearTom >=1)
                        {
                            var da = new ThicknessAnimation()
                                     {
                                         Duration = TimeSpan.FromSeconds(0.5),
                                         FillBehavior = FillBehavior.HoldEnd
                                     };
                            var tom = FindControls.FindChild<Button>(this, buttonName);
                            da.From = tom.Margin;
                            var nodeMargin =
                                FindControls.FindChild<Button>(this, "button" + path.First).Margin;
                            da.To = new Thickness(nodeMargin.Left - 5, nodeMargin.Top - 5, 0, 0);

                            Storyboard.SetTargetName(da, buttonName);
                            Storyboard.SetTargetProperty(da, new PropertyPath(FrameworkElement.MarginProperty));

                            Storyboard storyboard = new Storyboard();
                            storyboard.Children.Add(da);
                            storyboard.Begin(this);
                            // Uses currentPosition captured before the move, so the tom's old node
                            // is the one cleared.
                            _currentPositions[currentPosition] = null;
                            _currentPositions[path.First] = buttonName;
                            return true;
                        }
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Check if tom needs to go near 2 jerries
        /// </summary>
        private bool CheckIfTomCanGoNear2Jerries()
        {
            // Runs the same scan as CheckIfTomCanGoNearJerry but needs two threatened jerries.
            // OnJerryCompleted calls it first, so a node threatening two jerries is preferred over
            // one threatening a single jerry.
            for (int i = 1; i < 4; i++)
            {
                var buttonName = "tom" + i;
                var currentPosition = this.GetCurrentPosition(buttonName);
                var paths = Map.Items[currentPosition];
                foreach (var path in paths)
                {
                    if (_currentPositions[path.First] == null)
                    {
                        var nextPaths = Map.Items[path.First];
                        var jerryNearTom = 0;
                        foreach (var nextPath in nextPaths)
                        {
                            if (_currentPositions[nextPath.First] != null && _currentPositions[nextPath.First].Contains("jerry"))
                            {
                                if (nextPath.Second!=null)
                                {
                                    if (_currentPositions[nextPath.Second.Value] == null)
                                        jerryNearTom++;
                                }
                            }
                        }
                        // Example: two neighbouring jerries with empty landing nodes give 2 and
                        // the move is made. If one landing node is occupied the count is 1, this
                        // method moves on, and CheckIfTomCanGoNearJerry may choose that node
                        // afterwards.
                        if (jerryNearTom >= 2)
                        {
                            var da = new ThicknessAnimation()
                                     {
                                         Duration = TimeSpan.FromSeconds(0.5),
                                         FillBehavior = FillBehavior.HoldEnd
                                     };
                            var tom = FindControls.FindChild<Button>(this, buttonName);
                            da.From = tom.Margin;
                            var nodeMargin =
                                FindControls.FindChild<Button>(this, "button" + path.First).Margin;
                            da.To = new Thickness(nodeMargin.Left - 5, nodeMargin.Top - 5, 0, 0);

                            Storyboard.SetTargetName(da, buttonName);
                            Storyboard.SetTargetProperty(da, new PropertyPath(FrameworkElement.MarginProperty));

                            Storyboard storyboard = new Storyboard();
                            storyboard.Children.Add(da);
                            storyboard.Begin(this);
                            _currentPositions[currentPosition] = null;
                            _currentPositions[path.First] = buttonName;
                            return true;
                        }
                    }
                }
            }
            return false;
        }


        /// <summary>
        /// Check if tom can Kill jerry
        /// </summary>
        private bool CheckIfTomCanKillJerry()
        {
            // Scans tom1 to tom3 and their paths. The first path whose First node holds a jerry
            // and whose Second node exists and is empty becomes a jump: the tom lands on Second
            // and the jerry on First is removed. Returning right away limits Tom to one kill per
            // turn.
            for (int i = 1; i < 4; i++)
            {
                var buttonName = "tom" + i;
                var currentPosition = this.GetCurrentPosition(buttonName);
                var paths = Map.Items[currentPosition];
                foreach (var path in paths)
                {
                    if (_currentPositions[path.First] != null && _currentPositions[path.First].Contains("jerry"))
                    {
                        if (path.Second != null)
                        {
                            if (_currentPositions[path.Second.Value] == null)
                            {
                                var da = new ThicknessAnimation()
                                         {
                                             Duration = TimeSpan.FromSeconds(0.5),
                                             FillBehavior = FillBehavior.HoldEnd
                                         };
                                var tom = FindControls.FindChild<Button>(this, buttonName);
                                da.From = tom.Margin;
                                var nodeMargin =
                                    FindControls.FindChild<Button>(this, "button" + path.Second.Value).Margin;
                                da.To = new Thickness(nodeMargin.Left - 5, nodeMargin.Top - 5, 0, 0);

                                Storyboard.SetTargetName(da, buttonName);
                                Storyboard.SetTargetProperty(da, new PropertyPath(FrameworkElement.MarginProperty));

                                Storyboard storyboard = new Storyboard();
                                storyboard.Children.Add(da);
                                storyboard.Begin(this);

                                //Simulate Jerry Death
                                da = new ThicknessAnimation()
                                     {
                                         Duration = TimeSpan.FromSeconds(1),
                                         FillBehavior = FillBehavior.HoldEnd
                                     };
                                // The jerry's name is read from the map before its entry is
                                // cleared below.
                                var killedJerry = _currentPositions[path.First];
                                var killedJerryButton = FindControls.FindChild<Button>(this, killedJerry);
                                da.From = killedJerryButton.Margin;
                                var jerryMargin = killedJerryButton.Margin;
                                // The jerry slides down by the canvas's ActualHeight over one
                                // second while keeping its left margin. The button stays in the
                                // canvas and stays registered, but after this method no map entry
                                // points to it.
                                da.To = new Thickness(jerryMargin.Left, jerryMargin.Top + this.mainCanvas.ActualHeight, 0, 0);

                                Storyboard.SetTargetName(da, killedJerry);
                                Storyboard.SetTargetProperty(da, new PropertyPath(FrameworkElement.MarginProperty));

                                storyboard = new Storyboard();
                                storyboard.Children.Add(da);
                                storyboard.Begin(this);
                                // Raising the count through the property updates the counter text;
                                // OnJerryCompleted reads it for the seven-kill check.
                                this.NumberOfJerryDead++;
                                // Order matters: the jerry's node is cleared, then the tom's old
                                // node is found and cleared while its name is still only there,
                                // and only then does the landing node take the tom.
                                _currentPositions[path.First] = null;
                                _currentPositions[GetCurrentPosition(buttonName)] = null;
                                _currentPositions[path.Second.Value] = buttonName;
                                return true;
                            }
                        }
                    }
                }
            }
            return false;
        }
        

        /// <summary>
        /// Get the current position of a player
        /// </summary>
        /// <param name="buttonName">Name of the player button</param>
        /// <returns>Player's current position</returns>
        private int GetCurrentPosition(string buttonName)
        {
            // Linear scan over the map entries. It returns the key whose value equals the name, or
            // -1 when the piece is on no node; each piece is written to one node at a time, so the
            // first match is the only one.
            var currentPosition = -1;
            foreach (var nodePosition in _currentPositions)
            {
                if (nodePosition.Value == buttonName)
                {
                    currentPosition = nodePosition.Key;
                    break;
                }
            }
            return currentPosition;
        }
        #endregion

        #region Game Over
        /// <summary>
        /// Check if tom could moe by any direction
        /// </summary>
        /// <returns></returns>
        private bool IsAnyTomSurrounded()
        {
            // Returns true on the first tom with no way out, so one trapped tom is enough for
            // Jerry's win. A tom whose Map entry lists no paths also counts as trapped.
            for (int i = 1; i < 4; i++)
            {
                var buttonName = "tom" + i;
                var currentPosition = this.GetCurrentPosition(buttonName);
                var paths = Map.Items[currentPosition];
                bool hasWayOut = false;
                foreach (var path in paths)
                {
                    // A path leads out for this cat when the neighbouring point holds no mouse, or
                    // when a mouse there has an empty landing point behind it.
                    if (_currentPositions[path.First] == null || !_currentPositions[path.First].Contains("jerry"))
                    {
                        hasWayOut = true;
                        break;
                    }
                    // A mouse with no landing point behind it, or with any piece on that point,
                    // blocks that direction, and the loop moves on to the next path.
                    if (path.Second!=null)
                    {
                        if (_currentPositions[path.Second.Value] != null)
                        {
                            continue;
                        }
                        hasWayOut = true;
                        break;
                    }
                }

                if (!hasWayOut)
                    return true;
            }

            // Reached only when all three toms have at least one way out.
            return false;
        }

        #endregion
    }
}
