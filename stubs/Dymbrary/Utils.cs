// Stand-in for the maker's Dymbrary library (not served): the visual tree helper and
// the auto-updater helpers, which hand on to the Squirrel stand-in.
using System;
using System.IO;
using System.Reflection;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Media;
using NLog;
using Squirrel;

namespace Dymbrary.Utils
{
    public static class DependencyObjectExtensions
    {
        public static T GetChildOfType<T>(this DependencyObject parent) where T : DependencyObject
        {
            for (var i = 0; i < VisualTreeHelper.GetChildrenCount(parent); i++)
            {
                var child = VisualTreeHelper.GetChild(parent, i);
                var result = child as T ?? child.GetChildOfType<T>();
                if (result != null) return result;
            }
            return null;
        }
    }

    public static class AutoUpdaterUtils
    {
        public static bool IsInstalledWithSquirrel(string packageId, out string executableName)
        {
            var executable = new FileInfo(Assembly.GetEntryAssembly().Location);
            executableName = executable.Name;
            var appFolder = executable.Directory;
            return appFolder.Name.StartsWith("app-") && appFolder.Parent != null && appFolder.Parent.Name == packageId;
        }

        public static Task AutoUpdate(string packageId, string rootDirectory, string updateUrl)
        {
            return Task.Run(() =>
            {
                try
                {
                    using (var updateManager = new UpdateManager(updateUrl + packageId, packageId, rootDirectory))
                    {
                        updateManager.UpdateApp();
                    }
                }
                catch (Exception ex)
                {
                    LogManager.GetCurrentClassLogger().Error(ex, "Error while updating " + packageId);
                }
            });
        }
    }
}
