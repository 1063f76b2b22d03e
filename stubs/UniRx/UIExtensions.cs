// Stand-in for UniRx's uGUI extensions (UniRx not available here): Button clicks and InputField changes as observables.
using System;
using System.Reactive.Disposables;
using UnityEngine.Events;
using UnityEngine.UI;
using Rx = System.Reactive.Linq.Observable;

namespace UniRx
{
    public static class UnityUIComponentExtensions
    {
        public static IObservable<Unit> OnClickAsObservable(this Button button)
        {
            return Rx.Create<Unit>(o =>
            {
                UnityAction action = () => o.OnNext(Unit.Default);
                button.onClick.AddListener(action);
                return Disposable.Create(() => button.onClick.RemoveListener(action));
            });
        }

        public static IObservable<string> OnValueChangedAsObservable(this InputField inputField)
        {
            return Rx.Create<string>(o =>
            {
                UnityAction<string> action = o.OnNext;
                o.OnNext(inputField.text);
                inputField.onValueChanged.AddListener(action);
                return Disposable.Create(() => inputField.onValueChanged.RemoveListener(action));
            });
        }
    }
}
