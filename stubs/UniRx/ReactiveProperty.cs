// Stand-in for UniRx's ReactiveProperty family (UniRx not available here): a value that tells its subscribers.
using System;
using System.Collections.Generic;
using System.Reactive.Subjects;
using UnityEngine;

namespace UniRx
{
    [Serializable]
    public class ReactiveProperty<T> : IObservable<T>
    {
        [SerializeField]
        T value;

        [NonSerialized]
        Subject<T> subject;

        public ReactiveProperty()
        {
        }

        public ReactiveProperty(T initialValue)
        {
            value = initialValue;
        }

        public T Value
        {
            get { return value; }
            set
            {
                if (!EqualityComparer<T>.Default.Equals(this.value, value))
                {
                    SetValueAndForceNotify(value);
                }
            }
        }

        public void SetValueAndForceNotify(T value)
        {
            this.value = value;
            if (subject != null)
            {
                subject.OnNext(value);
            }
        }

        public IDisposable Subscribe(IObserver<T> observer)
        {
            if (subject == null)
            {
                subject = new Subject<T>();
            }
            var subscription = subject.Subscribe(observer);
            observer.OnNext(value);
            return subscription;
        }
    }

    [Serializable]
    public class IntReactiveProperty : ReactiveProperty<int>
    {
        public IntReactiveProperty() { }
        public IntReactiveProperty(int initialValue) : base(initialValue) { }
    }

    [Serializable]
    public class LongReactiveProperty : ReactiveProperty<long>
    {
        public LongReactiveProperty() { }
        public LongReactiveProperty(long initialValue) : base(initialValue) { }
    }

    /// <summary>
    /// Unlike UniRx, where FloatReactiveProperty, BoolReactiveProperty and StringReactiveProperty
    /// each take an initial value, these three stubs have only the empty constructor, so they start
    /// at the type's default value.
    /// </summary>
    [Serializable]
    public class FloatReactiveProperty : ReactiveProperty<float>
    {
    }

    [Serializable]
    public class BoolReactiveProperty : ReactiveProperty<bool>
    {
    }

    [Serializable]
    public class StringReactiveProperty : ReactiveProperty<string>
    {
    }
}
