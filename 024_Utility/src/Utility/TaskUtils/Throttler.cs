using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Utility.TaskUtils
{
    /// <summary>
    /// Keeps calls under a rate: at most threshold calls within any window. ThrottleCheckAsync
    /// returns at once while under it, else waits until the oldest call leaves the window.
    /// </summary>
    public class Throttler : IDisposable
    {
        /// <summary>200 calls a second, the rate the Graph helper uses.</summary>
        public static readonly Throttler Default = new Throttler(TimeSpan.FromSeconds(1), 200);

        private readonly TimeSpan _window;
        private readonly int _threshold;
        private readonly Queue<DateTime> _calls = new Queue<DateTime>();
        private readonly object _locker = new object();

        public Throttler(TimeSpan window, int threshold)
        {
            _window = window;
            _threshold = Math.Max(1, threshold);
        }

        public async Task ThrottleCheckAsync()
        {
            while (true)
            {
                TimeSpan wait;
                lock (_locker)
                {
                    DateTime now = DateTime.UtcNow;
                    while (_calls.Count > 0 && now - _calls.Peek() >= _window) _calls.Dequeue();
                    if (_calls.Count < _threshold)
                    {
                        _calls.Enqueue(now);
                        return;
                    }
                    wait = _window - (now - _calls.Peek());
                }
                await Task.Delay(wait > TimeSpan.Zero ? wait : TimeSpan.FromMilliseconds(1)).ConfigureAwait(false);
            }
        }

        /// <summary>Forgets the calls it counted (the Graph helper disposes it with itself).</summary>
        public void Dispose()
        {
            lock (_locker) _calls.Clear();
        }
    }
}
