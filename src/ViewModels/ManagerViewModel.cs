using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Configuration;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;
using Dymbrary.Annotations;
using Dymbrary.Localization;
using Dymbrary.Models;
using Dymbrary.Statistics;
using Dymbrary.Utils;
using Dymbrary.ViewModels;
using Dymension.LicenseCheck;
using Manager.Core.Helpers;
using Manager.Core.Models;
using Manager.Core.Resources;
using NLog;
using Prism.Commands;
using Squirrel;
using Application = System.Windows.Application;
using MessageBox = System.Windows.MessageBox;

namespace Manager.Core.ViewModels
{
    public class ManagerViewModel : BaseViewModel
    {
        public const string PackageId = "Manager";

        public static string UpdateUrl = ConfigurationManager.AppSettings["UpdateURL"];

        public static string DefaultDirectory =
            new FileInfo(Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles)) + "\\Dymension\\";

        public static bool Connected;

        public static string DataDirectory = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) +
                                             "\\Dymension\\Manager\\";

        private static readonly ManagerViewModel _instance = new ManagerViewModel();
        public static ManagerViewModel Instance
        {
            get { return _instance; }
        }

        private ObservableCollection<SoftwareViewModel> _softwares;

        #region Constructors

        private ManagerViewModel()
        {
            StatisticsManager.Initialize();
            StatisticsManager.SendPreviousStatistics();

            LogsManager.Initialize();
            Task.Run(() =>
            {
                LogsManager.SendPreviousLogs();

                Thread.Sleep(500);
                var mac = SystemHelper.GetMacAddress();
                StatisticHelper.Initialize("Manager@" + mac, Environment.MachineName + ":" + mac);
                StatisticHelper.WriteStatistic(StatisticsName.ManagerStarted, "ManagerViewModel");
            });
        }

        #endregion

        #region Logic

        #region Public

        #region Attibutes

        private bool _isInitialized;
        private bool _isLoading;
        private bool _isRefreshing;
        public bool IsLoading
        {
            get { return _isLoading; }
            set
            {
                _isLoading = value;
                OnPropertyChanged("IsLoading");
            }
        }
        public ObservableCollection<SoftwareViewModel> Softwares
        {
            get { return _softwares; }
            set
            {
                _softwares = value;
                OnPropertyChanged("Softwares");
            }
        }

        private ELanguage _currentLanguage;

        public ELanguage CurrentLanguage
        {
            get { return _currentLanguage;}
            set
            {
                _currentLanguage = value;
                LocalizableStrings.Culture = new CultureInfo(value.ToString().ToLower());
                ResourceManagerService.ChangeLocale(value.ToString().ToLower());
                OnPropertyChanged("CurrentLanguage");
            }
        }

        private ICommand _exitCommand;

        private bool _managerVisible;
        private DispatcherTimer _refreshTimer;
        private ICommand _minimizeCommand;
        private ICommand _installAll;
        private ICommand _changeLanguageCommand;
        private ICommand _refreshCommand;
        private ICommand _closeToolsCommand;

        public bool ManagerVisible
        {
            get { return _managerVisible; }
            set
            {
                _managerVisible = value;
                OnPropertyChanged("ManagerVisible");
            }
        }

        public ICommand ExitCommand
        {
            get
            {
                return _exitCommand;
            }
            set
            {
                _exitCommand = value; 
                OnPropertyChanged("ExitCommand");
            }
        }

        public ICommand MinimizeCommand
        {
            get
            {
                return _minimizeCommand;
            }
            set
            {
                _minimizeCommand = value;
                OnPropertyChanged("MinimizeCommand");
            }
        }

        public ICommand InstallAll
        {
            get
            {
                return _installAll;
            }
            set
            {
                _installAll = value;
                OnPropertyChanged("InstallAll");
            }
        }

        public ICommand ChangeLanguageCommand
        {
            get
            {
                return _changeLanguageCommand;
            }
            set
            {
                _changeLanguageCommand = value;
                OnPropertyChanged("ChangeLanguageCommand");
            }
        }

        public ICommand RefreshCommand
        {
            get { return _refreshCommand; }
            set
            {
                _refreshCommand = value;
                OnPropertyChanged("RefreshCommand");
            }
        }

        public ICommand CloseToolsCommand
        {
            get{ return _closeToolsCommand;}
            set
            {
                _closeToolsCommand = value; 
                OnPropertyChanged("CloseToolsCommand");
            }
        }

        #endregion

        #region Methods

        public void Initialize()
        {
            if (_isInitialized) return;

            IsLoading = true;

            _refreshTimer = new DispatcherTimer {Interval = TimeSpan.FromMinutes(30)};
            _refreshTimer.Tick += RefreshTimerOnTick;
            _refreshTimer.Start();


            CacheManager.Initialize(DataDirectory);
            StatisticsManager.StartService();
            LogsManager.StartService();
            InstallAll = new DelegateCommand(OnInstallAll);
            ExitCommand = new DelegateCommand(OnExit);
            MinimizeCommand = new DelegateCommand(OnMinimize);
            RefreshCommand = new DelegateCommand(Refresh);
            ChangeLanguageCommand = new DelegateCommand<ELanguage?>(OnLanguageChanged);

            Softwares = new ObservableCollection<SoftwareViewModel>();
            CloseToolsCommand = new DelegateCommand(CloseTools);

            Task.Run(() =>
            {
                var listApp = GetSoftwares();
                foreach (var soft in listApp)
                {
                    var svm = new SoftwareViewModel(soft);
                    Application.Current.Dispatcher.Invoke(() =>
                    {
                        Softwares.Add(svm);
                    });
                    svm.ResolveIsInstalled();
                }
            }).ContinueWith(task =>
            {
                _isInitialized = true;
                IsLoading = false;
            });
        }

        private void OnLanguageChanged(ELanguage? language)
        {
            if (language == null) return;
            CurrentLanguage = language.Value;
        }

        private void OnInstallAll()
        {
#if !DEBUG
            StatisticHelper.WriteStatistic(StatisticsName.AppInstalled, "InstallAll");
#endif
            foreach (var soft in Softwares)
            {
                if (soft.Status == EStatus.NotInstalled || soft.Status == EStatus.UpdateAvailable)
                {
                    Task.Run(() => soft.InstallOrUpdate());
                }
            }
        }

        private void OnMinimize()
        {
            if (Application.Current.MainWindow != null)
                Application.Current.MainWindow.WindowState = WindowState.Minimized;
            ManagerVisible = false;
        }
        private void RefreshTimerOnTick(object sender, EventArgs eventArgs)
        {
            Refresh();
        }

        private void OnExit()
        {
            if (Application.Current.MainWindow != null)
                Application.Current.MainWindow.Hide();
            ManagerVisible = false;
        }

        /// <summary>
        /// Clear en optimisant la mémoire
        /// </summary>
        public void Clear()
        {
            Application.Current.Dispatcher.Invoke(() =>
            {
                if (Softwares != null)
                {
                    Softwares.Clear();
                }

                Softwares = null;
            });

            StatisticsManager.StopService();
            LogsManager.StopService();
            _refreshTimer.Stop();
            _refreshTimer.Tick -= RefreshTimerOnTick;
            ExitCommand = null;
            _isInitialized = false;
        }

        public void Refresh()
        {
            if (!_isInitialized || _isRefreshing) return;

            _isRefreshing = true;

            Task.Run(async () =>
            {
                Connected = Common.CheckInternetConnection(10);
                if (!Connected)
                {
                    IsLoading = true;
                    foreach (var app in Softwares)
                    {
                        app.ResolveIsInstalled();
                        if (app.Status == EStatus.UpdateAvailable)
                        {
                            app.InstallOrUpdate();
                        }
                    }
                    IsLoading = false;
                    _isRefreshing = false;
                    return;
                }

                IsLoading = true;

                var listSoft = GetSoftwares(true);

                string executableName;
                if (AutoUpdaterUtils.IsInstalledWithSquirrel(PackageId, out executableName))
                {
                    Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Render, new Action(() => AutoUpdaterUtils.AutoUpdate(PackageId, DefaultDirectory, UpdateUrl)));
                }

                var listApp = listSoft.Select(soft => new SoftwareViewModel(soft)).ToList();

                var tmpListApp = new List<SoftwareViewModel>(listApp.Where(s=>s.Status != EStatus.Downloading));

                await Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Background, new Action(() =>
                {
                    foreach (var currentSoft in new ObservableCollection<SoftwareViewModel>(Softwares).Where(s=>s.Status != EStatus.Downloading))
                    {
                        int currentIndex = Softwares.IndexOf(currentSoft);
                        Softwares.Remove(currentSoft);
                        var actu = listApp.FirstOrDefault(app => app.Name == currentSoft.Name);
                        if (actu != null)
                        {
                            tmpListApp.Remove(actu);
                            Softwares.Insert(currentIndex, actu);
                            actu.ResolveIsInstalled();

                            if (actu.Status == EStatus.UpdateAvailable)
                            {
                                actu.InstallOrUpdate();
                            }
                        }
                    }

                    foreach (var newSoft in tmpListApp.Where(n => Softwares.All(s => s.Name != n.Name)))
                    {
                        Softwares.Add(newSoft);
                        newSoft.ResolveIsInstalled();
                    }
                }));
            }).ContinueWith(task =>
            {
                IsLoading = false;
                _isRefreshing = false;
            });
        }

        public void RetrieveData(bool lightVersion = false)
        {
            Connected = Common.CheckInternetConnection(10);
            if (!Connected)
            {
                return;
            }

            try
            {
                var ftpWebRequest =
                    (FtpWebRequest) WebRequest.Create(ConfigurationManager.AppSettings["UpdateFTP"]);
                ftpWebRequest.Credentials = new NetworkCredential(ConfigurationManager.AppSettings["FtpUser"],
                    Utils.DecryptString(ConfigurationManager.AppSettings["FtpPassword"], "="));
                ftpWebRequest.Method = "NLST";

                var directories = new List<string>();
                using (var ftpWebResponse = (FtpWebResponse) ftpWebRequest.GetResponse())
                {
                    using (var streamReader = new StreamReader(ftpWebResponse.GetResponseStream()))
                    {
                        var directory = streamReader.ReadLine();
                        while (!string.IsNullOrEmpty(directory))
                        {
                            directories.Add(directory);
                            directory = streamReader.ReadLine();
                        }
                    }
                }

                var tasks = new List<Task>();

                var cache = CacheManager.CurrentCache;

                foreach (var dir in Directory.GetDirectories(cache))
                {
                    if (!directories.Contains(Path.GetFileName(dir.TrimEnd(Path.DirectorySeparatorChar))))
                    {
                        CacheManager.SetNewCache();
                        cache = CacheManager.CurrentCache;
                        break;
                    }
                }

                foreach (var directory in directories)
                {
                    if (directory == PackageId) continue;
                    var localPath = Path.Combine(cache, directory);
                    if (!IsInsideFolder(cache, localPath))
                    {
                        LogManager.GetCurrentClassLogger().Warn("Ignoring listing entry outside the cache: " + directory);
                        continue;
                    }
                    var remotePath = UpdateUrl + directory;

                    if (!Directory.Exists(localPath))
                    {
                        Directory.CreateDirectory(localPath);
                    }

                    var logoTask = DownloadIfNewerAsync(new Uri(remotePath + "/logo.ico"), Path.Combine(localPath, "logo.ico"), lightVersion);
                    var descrTask = DownloadIfNewerAsync(new Uri(remotePath + "/descr.txt"), Path.Combine(localPath, "descr.txt"), lightVersion);

                    tasks.Add(logoTask);
                    tasks.Add(descrTask);
                }

                Task.WaitAll(tasks.ToArray());
            }
            catch (Exception ex)
            {
                LogManager.GetCurrentClassLogger().Error(ex);
            }
        }

        private static bool IsInsideFolder(string baseFolder, string path)
        {
            var basePath = Path.GetFullPath(baseFolder).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
            var fullPath = Path.GetFullPath(path);
            return fullPath.StartsWith(basePath, StringComparison.OrdinalIgnoreCase);
        }

        private void CleanCache(string cachePath, List<string> appsOnFtp)
        {
            foreach (var dir in Directory.GetDirectories(cachePath))
            {
                if (!appsOnFtp.Contains(Path.GetFileName(dir.TrimEnd(Path.DirectorySeparatorChar))))
                {
                    try
                    {
                        Directory.Delete(dir, true);
                    }
                    catch (Exception ex)
                    {
                        LogManager.GetCurrentClassLogger().Error(ex, "Error while cleaning the cache\n");
                        CacheManager.SetNewCache();
                    }
                }
            }
        }

        private Task DownloadIfNewerAsync(Uri address, string localPath, bool lightVersion = false)
        {
            if (!File.Exists(localPath)) return new WebClient().DownloadFileTaskAsync(address, localPath);
            
            if (!lightVersion)
            {
                var request = (HttpWebRequest)WebRequest.Create(address);
            
                request.Method = "HEAD";

                using (var response = (HttpWebResponse)request.GetResponse())
                {
                    if (response.LastModified > File.GetLastWriteTime(localPath)) // Old file or not the same
                    {
                        return  new WebClient().DownloadFileTaskAsync(address, localPath);
                    }
                }
            }
            return Task.FromResult(0);
        }

        public List<SoftwareDataModel> GetSoftwares(bool lightVersion = false)
        {
            RetrieveData(lightVersion);

            var result = new List<SoftwareDataModel>();

            try
            {
                foreach (var dir in Directory.GetDirectories(CacheManager.CurrentCache))
                {
                    if (Path.GetFileName(dir) == PackageId) continue;
                    if (!File.Exists(dir + "/descr.txt")) continue;
                    var soft = new SoftwareDataModel { Name = Path.GetFileName(dir), Icon = dir + "/logo.ico" };
                    using (
                        var fs = new FileStream(dir + "/descr.txt", FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                    {
                        using (var sr = new StreamReader(fs))
                        {
                            soft.Url = sr.ReadLine();
                            soft.Description = sr.ReadToEnd();
                        }
                    }

                    result.Add(soft);
                }
            }
            catch (Exception ex)
            {
                LogManager.GetCurrentClassLogger().Error(ex, "Error while creating the application list\n");
                CacheManager.SetNewCache();
            }

            return result;
        }

        public void CloseTools()
        {
            foreach (var soft in _softwares)
            {
                soft.ToolIsExpanded = false;
            }
        }

        public void CloseToolsExcept(SoftwareViewModel exceptThisSoft)
        {
            foreach (var soft in _softwares)
            {
                if(soft != exceptThisSoft)
                    soft.ToolIsExpanded = false;
            }
        }

        #endregion

        #endregion

        #endregion

       
    }
}
