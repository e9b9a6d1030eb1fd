// Stand-in for a device's UI thread: the one queue of work that the platform runs, with the
// dispatcher, synchronization context and animation ticker that MAUI finds there.
using Microsoft.Maui.Animations;
using Microsoft.Maui.Dispatching;

namespace Solvador.Host;

/// <summary>
/// Work queued for the UI thread, run by whichever thread pumps it. Awaits in the app resume here,
/// as they resume on a device's UI thread, so the app's code never runs on two threads at once.
/// </summary>
public sealed class UiLoop : SynchronizationContext, IDispatcher, IDispatcherProvider
{
    /// <summary>How long the loop waits on work that neither finishes nor posts anything before it
    /// stops pumping (a lookup that hangs, say).</summary>
    static readonly TimeSpan Stalled = TimeSpan.FromSeconds(20);

    readonly object _gate = new();
    readonly List<(long Due, Action Action)> _queue = new();
    int _pending;
    int _threadId = -1;

    public bool IsDispatchRequired => Environment.CurrentManagedThreadId != _threadId;

    public bool Dispatch(Action action) => DispatchDelayed(TimeSpan.Zero, action);

    public bool DispatchDelayed(TimeSpan delay, Action action)
    {
        lock (_gate)
        {
            _queue.Add((Environment.TickCount64 + (long)delay.TotalMilliseconds, action));
            Monitor.PulseAll(_gate);
        }
        return true;
    }

    public IDispatcherTimer CreateTimer() => new LoopTimer(this);

    public IDispatcher GetForCurrentThread() => this;

    public override void Post(SendOrPostCallback d, object? state) => Dispatch(() => d(state));

    public override void Send(SendOrPostCallback d, object? state) => d(state);

    public override SynchronizationContext CreateCopy() => this;

    // An async void method started here counts until it returns, so the loop knows the app is
    // still busy while it awaits a lookup or a timer.
    public override void OperationStarted() => Interlocked.Increment(ref _pending);

    public override void OperationCompleted() => Interlocked.Decrement(ref _pending);

    /// <summary>
    /// Runs the action on this thread as the UI thread, then everything it set going, until the
    /// app is idle or <paramref name="waitingForUser"/> says a dialog waits for an answer.
    /// </summary>
    public void Run(Action action, Func<bool> waitingForUser)
    {
        var previous = Current;
        SetSynchronizationContext(this);
        _threadId = Environment.CurrentManagedThreadId;
        try
        {
            Dispatch(action);
            var lastProgress = Environment.TickCount64;
            while (true)
            {
                if (TakeDue() is { } next)
                {
                    next();
                    lastProgress = Environment.TickCount64;
                    continue;
                }

                if (waitingForUser() || Volatile.Read(ref _pending) == 0
                    || Environment.TickCount64 - lastProgress > Stalled.TotalMilliseconds)
                    return;

                lock (_gate)
                    if (!_queue.Any(item => item.Due <= Environment.TickCount64))
                        Monitor.Wait(_gate, 20);
            }
        }
        finally
        {
            _threadId = -1;
            SetSynchronizationContext(previous);
        }
    }

    Action? TakeDue()
    {
        lock (_gate)
        {
            var now = Environment.TickCount64;
            var index = _queue.FindIndex(item => item.Due <= now);
            if (index < 0)
                return null;

            var action = _queue[index].Action;
            _queue.RemoveAt(index);
            return action;
        }
    }

    /// <summary>A dispatcher timer that ticks through the queue.</summary>
    sealed class LoopTimer(UiLoop loop) : IDispatcherTimer
    {
        public TimeSpan Interval { get; set; }
        public bool IsRepeating { get; set; } = true;
        public bool IsRunning { get; private set; }
        public event EventHandler? Tick;

        public void Start()
        {
            if (IsRunning)
                return;
            IsRunning = true;
            Schedule();
        }

        public void Stop() => IsRunning = false;

        void Schedule() => loop.DispatchDelayed(Interval, () =>
        {
            if (!IsRunning)
                return;
            Tick?.Invoke(this, EventArgs.Empty);
            if (IsRepeating)
                Schedule();
            else
                IsRunning = false;
        });
    }

    /// <summary>The animation ticker a screen's refresh drives, here a timer on the queue.</summary>
    public sealed class Ticker : ITicker
    {
        readonly IDispatcherTimer _timer;

        public Ticker(UiLoop loop)
        {
            _timer = loop.CreateTimer();
            _timer.Interval = TimeSpan.FromMilliseconds(1000.0 / MaxFps);
            _timer.Tick += (_, _) => Fire?.Invoke();
        }

        public bool IsRunning => _timer.IsRunning;
        public bool SystemEnabled => true;
        public int MaxFps { get; set; } = 60;
        public Action? Fire { get; set; }
        public void Start() => _timer.Start();
        public void Stop() => _timer.Stop();
    }
}
