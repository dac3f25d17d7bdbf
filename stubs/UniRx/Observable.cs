// Stands in for UniRx's Observable factories and operators, handing the work on to System.Reactive.
using System;
using System.Collections;
using UnityEngine;
using Rx = System.Reactive.Linq.Observable;

namespace UniRx
{
    [Serializable]
    public struct Unit
    {
        public static readonly Unit Default = new Unit();
    }

    public static class Observable
    {
        // The Unity parts run as coroutines on the dispatcher host; disposing stops them.
        public static IObservable<Unit> FromCoroutine(Func<IEnumerator> coroutine)
        {
            return Rx.Create<Unit>(observer => MainThreadDispatcher.Run(Drive(coroutine(), observer, true)));
        }

        public static IObservable<Unit> FromMicroCoroutine(Func<IEnumerator> coroutine)
        {
            return FromCoroutine(coroutine);
        }

        public static IObservable<T> Empty<T>()
        {
            return Rx.Empty<T>();
        }

        public static IObservable<T> Where<T>(this IObservable<T> source, Func<T, bool> predicate)
        {
            return Rx.Where(source, predicate);
        }

        public static IObservable<T> First<T>(this IObservable<T> source)
        {
            return Rx.FirstAsync(source);
        }

        public static IObservable<T> Repeat<T>(this IObservable<T> source)
        {
            return Rx.Repeat(source);
        }

        public static IObservable<T> DoOnCompleted<T>(this IObservable<T> source, Action onCompleted)
        {
            return Rx.Do(source, _ => { }, onCompleted);
        }

        // A throw inside the routine is left to the engine, as a failed Unity coroutine is.
        static IEnumerator Drive<T>(IEnumerator routine, IObserver<T> observer, bool emitUnit)
        {
            yield return routine;
            if (emitUnit)
            {
                observer.OnNext(default(T));
            }
            observer.OnCompleted();
        }
    }

    public static class ObservableExtensions
    {
        public static IDisposable Subscribe<T>(this IObservable<T> source)
        {
            return System.ObservableExtensions.Subscribe(source);
        }

        public static IDisposable Subscribe<T>(this IObservable<T> source, Action<T> onNext)
        {
            return System.ObservableExtensions.Subscribe(source, onNext);
        }
    }
}
