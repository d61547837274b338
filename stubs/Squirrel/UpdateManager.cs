// Stand-in for Squirrel.Windows' UpdateManager (Squirrel.Windows is not served here).
// Installs live in rootDirectory/applicationName/app-<version>/; the server folder holds
// RELEASES ("<sha1> <name>-<version>-full.nupkg <size>" a line) and the packages it names.
using System;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net;

namespace Squirrel
{
    public class UpdateManager : IDisposable
    {
        private const string LibFolder = "lib/net45/";
        private const string FullSuffix = "-full.nupkg";
        private readonly string _urlOrPath;
        private readonly string _appDirectory;
        private readonly WebClient _webClient = new WebClient();

        public UpdateManager(string urlOrPath, string applicationName, string rootDirectory)
        {
            _urlOrPath = urlOrPath.TrimEnd('/') + "/";
            _appDirectory = Path.Combine(rootDirectory, applicationName);
        }

        public Version CurrentlyInstalledVersion()
        {
            if (!Directory.Exists(_appDirectory)) return null;
            return Directory.GetDirectories(_appDirectory, "app-*")
                .Select(dir => ParseVersion(Path.GetFileName(dir).Substring(4)))
                .Max();
        }

        public Version CheckForUpdate()
        {
            var release = AvailableUpdate();
            return release == null ? null : release.Item1;
        }

        public void UpdateApp()
        {
            var release = AvailableUpdate();
            if (release == null) return;

            var appFolder = Path.Combine(_appDirectory, "app-" + release.Item1);
            using (var package = new ZipArchive(new MemoryStream(_webClient.DownloadData(_urlOrPath + release.Item2))))
            {
                foreach (var entry in package.Entries.Where(e => e.FullName.StartsWith(LibFolder) && e.Name != ""))
                {
                    var path = Path.Combine(appFolder, entry.FullName.Substring(LibFolder.Length));
                    Directory.CreateDirectory(Path.GetDirectoryName(path));
                    entry.ExtractToFile(path, true);
                }
            }
        }

        public void Dispose()
        {
            _webClient.Dispose();
        }

        // The newest release on the server, with its package file, when it is above the installed version.
        private Tuple<Version, string> AvailableUpdate()
        {
            var newest = _webClient.DownloadString(_urlOrPath + "RELEASES")
                .Split(new[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries)
                .Select(line => line.Split(' ')[1])
                .Where(file => file.EndsWith(FullSuffix))
                .Select(file =>
                {
                    var name = file.Substring(0, file.Length - FullSuffix.Length);
                    return Tuple.Create(ParseVersion(name.Substring(name.LastIndexOf('-') + 1)), file);
                })
                .OrderByDescending(release => release.Item1)
                .FirstOrDefault();
            var installed = CurrentlyInstalledVersion();
            return newest != null && (installed == null || newest.Item1 > installed) ? newest : null;
        }

        private static Version ParseVersion(string text)
        {
            Version version;
            return Version.TryParse(text, out version) ? version : null;
        }
    }
}
