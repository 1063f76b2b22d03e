// Stand-in for UniRx.Triggers (UniRx not available here): hidden components turn lifecycle calls into observables.
using System;
using System.Collections.Generic;
using System.Reactive.Subjects;
using UnityEngine;

namespace UniRx
{
    /// <summary>
    /// UniRx's ObservableDestroyTrigger also offers OnDestroyAsObservable. This stub has none and
    /// only disposes whatever sits in Disposables when the object is destroyed.
    /// </summary>
    public sealed class ObservableDestroyTrigger : MonoBehaviour
    {
        internal readonly List<IDisposable> Disposables = new List<IDisposable>();

        void OnDestroy()
        {
            foreach (var d in Disposables.ToArray())
            {
                d.Dispose();
            }
            Disposables.Clear();
        }
    }
}

namespace UniRx.Triggers
{
    public abstract class ObservableTriggerBase<T> : MonoBehaviour
    {
        internal readonly Subject<T> Subject = new Subject<T>();

        protected void OnDestroy()
        {
            Subject.OnCompleted();
        }
    }

    public sealed class ObservableUpdateTrigger : ObservableTriggerBase<Unit>
    {
        void Update()
        {
            Subject.OnNext(Unit.Default);
        }
    }

    public sealed class ObservableTriggerEnter2DTrigger : ObservableTriggerBase<Collider2D>
    {
        void OnTriggerEnter2D(Collider2D other)
        {
            Subject.OnNext(other);
        }
    }

    public sealed class ObservableDisableTrigger : ObservableTriggerBase<Unit>
    {
        void OnDisable()
        {
            Subject.OnNext(Unit.Default);
        }
    }

    public static class ObservableTriggerExtensions
    {
        static IObservable<T> Get<TTrigger, T>(GameObject gameObject) where TTrigger : ObservableTriggerBase<T>
        {
            var trigger = gameObject.GetComponent<TTrigger>();
            if (trigger == null)
            {
                trigger = gameObject.AddComponent<TTrigger>();
            }
            return trigger.Subject;
        }

        public static IObservable<Unit> UpdateAsObservable(this Component component)
        {
            return Get<ObservableUpdateTrigger, Unit>(component.gameObject);
        }

        public static IObservable<Collider2D> OnTriggerEnter2DAsObservable(this Component component)
        {
            return Get<ObservableTriggerEnter2DTrigger, Collider2D>(component.gameObject);
        }

        public static IObservable<Collider2D> OnTriggerEnter2DAsObservable(this GameObject gameObject)
        {
            return Get<ObservableTriggerEnter2DTrigger, Collider2D>(gameObject);
        }

        public static IObservable<Unit> OnDisableAsObservable(this Component component)
        {
            return Get<ObservableDisableTrigger, Unit>(component.gameObject);
        }
    }
}
