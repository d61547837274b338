/*
 * Backs the tray icon's menu with three commands that show the main window, hide it, or shut the
 * application down. Show and hide also set the shared ManagerViewModel.Instance.ManagerVisible
 * flag, so the tray and the manager's own minimize and exit commands agree on whether the window
 * is visible.
 */
using System.Security.Policy;
using System.Windows;
using System.Windows.Input;
using Dymbrary.Statistics;
using Dymbrary.Utils;
using Dymbrary.ViewModels;
using Manager.Core.Helpers;
using Prism.Commands;

namespace Manager.Core.ViewModels
{
    /// <summary>
    /// Provides bindable properties and commands for the NotifyIcon.
    /// </summary>
    public class NotifyIconViewModel : BaseViewModel
    {
        #region Public Properties

        /// <summary>
        /// Shows the main window.
        /// </summary>
        public ICommand ShowCommand { get; set; }

        /// <summary>
        /// Hides the main window.
        /// </summary>
        public ICommand HideCommand { get; set; }

        /// <summary>
        /// Shuts down the application.
        /// </summary>
        public ICommand ExitCommand { get; set; }
        #endregion

        /// <summary>
        /// The commands are built once here, and their auto-property setters raise no change
        /// notification, so a binding sees only the commands present when it first reads them.
        /// </summary>
        public NotifyIconViewModel()
        {
            ExitCommand = new DelegateCommand(OnExitApplication);
            HideCommand = new DelegateCommand(OnHideWindow);
            ShowCommand = new DelegateCommand(OnShowWindow);
        }
        
        /// <summary>
        /// WindowState is set back to Normal after Show because the manager's minimize command
        /// leaves the window Minimized. Show alone does not undo that. A statistic is written on
        /// each opening.
        /// </summary>
        private void OnShowWindow()
        {
            ManagerViewModel.Instance.ManagerVisible = true;
            Application.Current.MainWindow.Show();
            Application.Current.MainWindow.WindowState = WindowState.Normal;
            StatisticHelper.WriteStatistic(StatisticsName.WindowOpened, "WindowOpened");
        }

        private void OnHideWindow()
        {
            if (Application.Current.MainWindow != null)
                Application.Current.MainWindow.Hide();
            ManagerViewModel.Instance.ManagerVisible = false;
        }

        /// <summary>
        /// This is the only command here that ends the process; hiding keeps the tray icon alive.
        /// </summary>
        private void OnExitApplication()
        {
            Application.Current.Shutdown();
        }
    }
}
