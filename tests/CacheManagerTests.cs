using System;
using System.IO;
using Manager.Core.Helpers;
using Xunit;

namespace Manager.Core.Tests
{
    public class CacheManagerTests : IDisposable
    {
        private readonly string _dataDirectory = Path.Combine(Path.GetTempPath(), "ManagerTests", Guid.NewGuid().ToString());

        public void Dispose()
        {
            Directory.Delete(_dataDirectory, true);
        }

        [Fact]
        public void FirstInitializeMakesACacheAndSetNewCacheAnEmptyOne()
        {
            CacheManager.Initialize(_dataDirectory);
            var first = CacheManager.CurrentCache;
            Assert.Equal(Path.Combine(_dataDirectory, "Cache"), Path.GetDirectoryName(first));
            File.WriteAllText(Path.Combine(first, "descr.txt"), "");

            CacheManager.SetNewCache();

            Assert.NotEqual(first, CacheManager.CurrentCache);
            Assert.Empty(Directory.GetFileSystemEntries(CacheManager.CurrentCache));
        }

        [Fact]
        public void LaterInitializeKeepsTheNewestCacheAndDeletesTheOthers()
        {
            CacheManager.Initialize(_dataDirectory);
            var old = CacheManager.CurrentCache;
            CacheManager.SetNewCache();
            var newest = CacheManager.CurrentCache;
            Directory.CreateDirectory(Path.Combine(newest, "App"));

            CacheManager.Initialize(_dataDirectory);

            Assert.Equal(newest, CacheManager.CurrentCache);
            Assert.True(Directory.Exists(Path.Combine(newest, "App")));
            Assert.False(Directory.Exists(old));
        }
    }
}
