using System;
using System.IO;
using System.Linq;

namespace Manager.Core.Helpers
{
    /// <summary>
    /// Caches are folders under dataDirectory/Cache, named by their creation time: the newest is the current one.
    /// </summary>
    public static class CacheManager
    {
        private static string _cacheDirectory;

        public static string CurrentCache { get; private set; }

        public static void Initialize(string dataDirectory)
        {
            _cacheDirectory = Path.Combine(dataDirectory, "Cache");
            var caches = Directory.CreateDirectory(_cacheDirectory).GetDirectories()
                .OrderByDescending(dir => dir.Name, StringComparer.Ordinal).ToList();
            if (caches.Count == 0)
            {
                SetNewCache();
                return;
            }

            CurrentCache = caches[0].FullName;
            foreach (var oldCache in caches.Skip(1))
            {
                try
                {
                    oldCache.Delete(true);
                }
                catch (Exception ex) when (ex is IOException || ex is UnauthorizedAccessException)
                {
                    // Still in use (an icon on screen): deleted at a later start
                }
            }
        }

        /// <summary>
        /// A new empty folder becomes the current cache; the old ones may still be locked by icons on screen.
        /// </summary>
        public static void SetNewCache()
        {
            var ticks = DateTime.UtcNow.Ticks;
            while (Directory.Exists(Path.Combine(_cacheDirectory, ticks.ToString("D19")))) ticks++;
            CurrentCache = Directory.CreateDirectory(Path.Combine(_cacheDirectory, ticks.ToString("D19"))).FullName;
        }
    }
}
