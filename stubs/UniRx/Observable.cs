// Stand-in for UniRx's Observable and operators (UniRx not available here): operators come from System.Reactive, timing from the game's frames.
using System;
using System.Reactive;
using System.Reactive.Disposables;
using UnityEngine;
using Rx = System.Reactive.Linq.Observable;

namespace UniRx
{
    public static class Observable
    {
        public static IObservable<long> Timer(TimeSpan dueTime, IScheduler scheduler)
        {
            return Rx.Create<long>(o => scheduler.Schedule(dueTime, () =>
            {
                o.OnNext(0);
                o.OnCompleted();
            }));
        }

        public static IObservable<long> Timer(TimeSpan dueTime, TimeSpan period)
        {
            return Timer(dueTime, period, Scheduler.MainThread);
        }

        public static IObservable<long> Timer(TimeSpan dueTime, TimeSpan period, IScheduler scheduler)
        {
            return Rx.Create<long>(o =>
            {
                long count = 0;
                // The cast accepts only FrameScheduler and throws InvalidCastException for any
                // other IScheduler, unlike UniRx, whose periodic Timer works with any scheduler.
                return ((FrameScheduler)scheduler).SchedulePeriodic(dueTime, period, () => o.OnNext(count++));
            });
        }
    }

    public static class ObservableExtensions
    {
        public static IDisposable Subscribe<T>(this IObservable<T> source, Action<T> onNext)
        {
            return source.Subscribe(Observer.Create(onNext));
        }

        public static IObservable<T> Where<T>(this IObservable<T> source, Func<T, bool> predicate)
        {
            return Rx.Where(source, predicate);
        }

        public static IObservable<TResult> Select<T, TResult>(this IObservable<T> source, Func<T, TResult> selector)
        {
            return Rx.Select(source, selector);
        }

        public static IObservable<T> Scan<T>(this IObservable<T> source, Func<T, T, T> accumulator)
        {
            return Rx.Scan(source, accumulator);
        }

        public static IObservable<T> Delay<T>(this IObservable<T> source, TimeSpan dueTime)
        {
            return Delay(source, dueTime, Scheduler.MainThread);
        }

        public static IObservable<T> Delay<T>(this IObservable<T> source, TimeSpan dueTime, IScheduler scheduler)
        {
            return Rx.Create<T>(o =>
            {
                var all = new CompositeDisposable();
                all.Add(source.Subscribe(Observer.Create<T>(
                    x => all.Add(scheduler.Schedule(dueTime, () => o.OnNext(x))),
                    o.OnError,
                    () => all.Add(scheduler.Schedule(dueTime, o.OnCompleted)))));
                return all;
            });
        }

        public static T AddTo<T>(this T disposable, Component component) where T : IDisposable
        {
            return AddTo(disposable, component.gameObject);
        }

        public static T AddTo<T>(this T disposable, GameObject gameObject) where T : IDisposable
        {
            if (gameObject == null)
            {
                disposable.Dispose();
                return disposable;
            }
            var trigger = gameObject.GetComponent<ObservableDestroyTrigger>();
            if (trigger == null)
            {
                trigger = gameObject.AddComponent<ObservableDestroyTrigger>();
            }
            trigger.Disposables.Add(disposable);
            return disposable;
        }
    }
}
