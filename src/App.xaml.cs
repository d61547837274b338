using System.Windows;
using H.NotifyIcon;
using Manager.Core.ViewModels;
using Manager.Core.Views;

[assembly: ThemeInfo(ResourceDictionaryLocation.None, ResourceDictionaryLocation.SourceAssembly)]

namespace Manager.Core
{
    public partial class App : Application
    {
        private void OnStartup(object sender, StartupEventArgs e)
        {
            MainWindow = new ManagerView { DataContext = ManagerViewModel.Instance };
            ManagerViewModel.Instance.Initialize();
            MainWindow.Show();
            ((TaskbarIcon)FindResource("TrayIcon")).ForceCreate();
        }

        private void OnExit(object sender, ExitEventArgs e)
        {
            ManagerViewModel.Instance.Clear();
        }
    }
}
