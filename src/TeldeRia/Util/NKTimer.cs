using System;

namespace TeldeRia.Util
{
    /// <summary>
    /// Calls Tick every Interval while started (TimeManager.ExecuteTimers drives it). With Times above 0
    /// it stops after that many ticks and then calls EndCallBack; with Times -1 EndCallBack follows every
    /// tick and the timer goes on; Times 0 only ticks. Either of the last two runs until stopped. Dispose ends a
    /// running timer early: it calls EndCallBack once more, with CurrentTimes short of Times.
    /// </summary>
    public class NKTimer : IDisposable
    {
        public string Name;
        public TimeSpan Interval;
        public int Times;
        public int CurrentTimes;
        public EventArgs Args;
        public DispatcherTimerEventHandler Tick;
        public DispatcherTimerEventHandler EndCallBack;
        internal long NextTicks;

        public NKTimer(string name)
        {
            Name = name;
        }

        public bool IsStarted { get; private set; }

        public void Start()
        {
            CurrentTimes = 0;
            NextTicks = NKDateTime.Now().Ticks + Interval.Ticks;
            IsStarted = true;
            TimeManager.AddTimer(this);
        }

        public void Stop()
        {
            IsStarted = false;
            TimeManager.RemoveTimer(this);
        }

        public void Dispose()
        {
            bool running = IsStarted;
            DispatcherTimerEventHandler end = EndCallBack;
            Stop();
            Tick = null;
            EndCallBack = null;
            if (running && end != null)
            {
                end(this, Args ?? EventArgs.Empty);
            }
        }

        // Runs the ticks that are due at nowTicks; returns false once the timer has ended.
        internal bool Execute(long nowTicks)
        {
            while (IsStarted && nowTicks >= NextTicks)
            {
                CurrentTimes++;
                NextTicks += Math.Max(Interval.Ticks, 1);
                EventArgs args = Args ?? EventArgs.Empty;
                if (Tick != null)
                {
                    Tick(this, args);
                }
                bool end = Times > 0 && CurrentTimes >= Times;
                if (end)
                {
                    IsStarted = false;
                }
                if ((end || Times < 0) && EndCallBack != null)
                {
                    EndCallBack(this, args);
                }
            }
            return IsStarted;
        }
    }
}
