/*
 * Checks MemoryCache<string> from two sides: the value factories of GetOrCreate and
 * GetOrCreateAsync run only while a key is absent, and settings made on the entry inside a Set
 * callback take effect on the stored value. Each test disposes its own cache, so no state is
 * shared between tests.
 */
using System;
using System.Threading.Tasks;
using Common.Caching.Contract;
using Common.Caching.Memory;
using Xunit;

namespace Program.Tests.Common.Caching
{
    public class MemoryCacheTests
    {
        [Fact]
        public async Task FactoryRunsOnlyWhileTheKeyIsMissing()
        {
            using (var cache = new MemoryCache<string>())
            {
                // Counts how often a factory runs, which is how the tests tell a cache hit from a
                // miss.
                var calls = 0;
                string FromEntry(ICacheEntry<string> entry)
                {
                    calls++;
                    return $"value of {entry.Key}";
                }

                Assert.Equal("value of plan", cache.GetOrCreate("plan", FromEntry));
                Assert.Equal("value of plan", cache.GetOrCreate("plan", FromEntry));
                Assert.Equal("value of plan", await cache.GetOrCreateAsync("plan", entry => Task.FromResult(FromEntry(entry))));
                // The second sync call and the async call both found the stored value, so the
                // factory ran only for the first call.
                Assert.Equal(1, calls);

                // After Remove the key is absent, so the next GetOrCreateAsync runs the factory
                // again and the count becomes 2.
                cache.Remove("plan");
                Assert.False(cache.TryGetValue("plan", out _));
                Assert.Equal("value of plan", await cache.GetOrCreateAsync("plan", entry => Task.FromResult(FromEntry(entry))));
                Assert.Equal(2, calls);
            }
        }

        [Fact]
        public async Task EntrySettingsMadeInTheSetCallbackApplyToTheStoredValue()
        {
            using (var cache = new MemoryCache<string>())
            {
                // An absolute expiration a minute in the past makes the entry unreadable right
                // after Set.
                cache.Set("expired", "old", entry => entry.AbsoluteExpiration = DateTimeOffset.Now.AddMinutes(-1));
                Assert.False(cache.TryGetValue("expired", out _));

                // The eviction callback is awaited through this source, not checked at once, and
                // the five-second bound makes a missing callback fail the test instead of hanging
                // it.
                var evicted = new TaskCompletionSource<ICacheEntry<string>>();
                cache.Set("thumbnail", "image", entry => entry.SetEvictionCallback(e => evicted.TrySetResult(e)));
                Assert.True(cache.TryGetValue("thumbnail", out var kept));
                Assert.Equal("image", kept);

                cache.Remove("thumbnail");
                var evictedEntry = await evicted.Task.WaitAsync(TimeSpan.FromSeconds(5));
                Assert.Equal("thumbnail", evictedEntry.Key);
                Assert.Equal("image", evictedEntry.Value);
            }
        }
    }
}
