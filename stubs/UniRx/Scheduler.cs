// Stand-in for UniRx's main-thread schedulers (UniRx not available here): timers run on the game's frames.
using System;
using System.Collections.Generic;
using System.Reactive.Disposables;
using UnityEngine;

namespace UniRx
{
    /// <summary>
    /// This interface has only a delayed Schedule. UniRx's IScheduler also offers Now and
    /// Schedule(Action) for running at once.
    /// </summary>
    public interface IScheduler
    {
        IDisposable Schedule(TimeSpan dueTime, Action action);
    }

    public static class Scheduler
    {
        public static readonly IScheduler MainThread = new FrameScheduler(false);
        public static readonly IScheduler MainThreadIgnoreTimeScale = new FrameScheduler(true);
    }

    sealed class FrameScheduler : IScheduler
    {
        readonly bool ignoreTimeScale;

        public FrameScheduler(bool ignoreTimeScale)
        {
            this.ignoreTimeScale = ignoreTimeScale;
        }

        public IDisposable Schedule(TimeSpan dueTime, Action action)
        {
            return FrameDispatcher.Add(new FrameItem(ignoreTimeScale, dueTime, null, action));
        }

        public IDisposable SchedulePeriodic(TimeSpan dueTime, TimeSpan period, Action action)
        {
            return FrameDispatcher.Add(new FrameItem(ignoreTimeScale, dueTime, period, action));
        }
    }

    sealed class FrameItem
    {
        public readonly bool IgnoreTimeScale;
        public readonly TimeSpan? Period;
        public readonly Action Action;
        public double Due;
        public double Elapsed;
        public bool Removed;

        public FrameItem(bool ignoreTimeScale, TimeSpan due, TimeSpan? period, Action action)
        {
            IgnoreTimeScale = ignoreTimeScale;
            Due = due.TotalSeconds;
            Period = period;
            Action = action;
        }
    }

    sealed class FrameDispatcher : MonoBehaviour
    {
        static FrameDispatcher instance;
        readonly List<FrameItem> items = new List<FrameItem>();

        public static IDisposable Add(FrameItem item)
        {
            if (instance == null)
            {
                var go = new GameObject("UniRxFrameDispatcher");
                DontDestroyOnLoad(go);
                instance = go.AddComponent<FrameDispatcher>();
            }
            var owner = instance;
            owner.items.Add(item);
            return Disposable.Create(() =>
            {
                item.Removed = true;
                owner.items.Remove(item);
            });
        }

        void Update()
        {
            foreach (var item in items.ToArray())
            {
                if (item.Removed)
                {
                    continue;
                }
                item.Elapsed += item.IgnoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime;
                if (item.Elapsed < item.Due)
                {
                    continue;
                }
                if (item.Period.HasValue)
                {
                    item.Elapsed = 0;
                    item.Due = item.Period.Value.TotalSeconds;
                }
                else
                {
                    item.Removed = true;
                    items.Remove(item);
                }
                item.Action();
            }
        }
    }
}
