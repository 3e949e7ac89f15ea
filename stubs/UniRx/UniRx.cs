// Stand-in for UniRx (UniRx, UniRx.Triggers): every-update, timer and interval streams on the
// engine stand-in's frame clock (scaled time), take-until-disable, the update trigger, disposables
// and the reactive property. The operators hand on to System.Reactive.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Rx = System.Reactive.Linq.Observable;

namespace UniRx
{
    public struct Unit
    {
    }

    /// <summary>
    /// A stream the stand-in's operators return; its Subscribe overloads take precedence over
    /// System's extension methods of the same shape.
    /// </summary>
    public class Stream<T> : IObservable<T>
    {
        readonly IObservable<T> source;
        public Stream(IObservable<T> source) { this.source = source; }
        public IDisposable Subscribe(IObserver<T> observer) => source.Subscribe(observer);
        public IDisposable Subscribe(Action<T> onNext) => ObservableExtensions.Subscribe(source, onNext);
        public IDisposable Subscribe(Action<T> onNext, Action onCompleted) => ObservableExtensions.Subscribe(source, onNext, onCompleted);
    }

    /// <summary>Calls its subscribers once a frame, after the scripts' Update.</summary>
    internal static class FrameClock
    {
        static readonly List<Action> ticks = new List<Action>();

        internal static void Reset() { ticks.Clear(); Engine.updaters.Remove(Tick); }

        internal static IDisposable Every(Action tick)
        {
            if (!Engine.updaters.Contains(Tick)) Engine.updaters.Add(Tick);
            ticks.Add(tick);
            return System.Reactive.Disposables.Disposable.Create(() => ticks.Remove(tick));
        }

        static void Tick()
        {
            foreach (Action tick in ticks.ToList())
                if (ticks.Contains(tick)) Engine.Guard(tick);
        }
    }

    public static class Observable
    {
        public static Stream<long> EveryUpdate() => new Stream<long>(Rx.Create<long>(o =>
        {
            long frame = 0;
            return FrameClock.Every(() => o.OnNext(frame++));
        }));

        public static Stream<long> Timer(TimeSpan dueTime) => new Stream<long>(Rx.Create<long>(o =>
        {
            float left = (float)dueTime.TotalSeconds;
            IDisposable tick = null;
            tick = FrameClock.Every(() =>
            {
                left -= Time.deltaTime;
                if (left > 0) return;
                tick.Dispose();
                o.OnNext(0);
                o.OnCompleted();
            });
            return tick;
        }));

        public static Stream<long> Interval(TimeSpan period) => new Stream<long>(Rx.Create<long>(o =>
        {
            float seconds = (float)period.TotalSeconds, elapsed = 0;
            long count = 0;
            return FrameClock.Every(() =>
            {
                elapsed += Time.deltaTime;
                while (elapsed >= seconds && seconds > 0)
                {
                    elapsed -= seconds;
                    o.OnNext(count++);
                }
            });
        }));

        /// <summary>Completes the stream when the component's object is deactivated or destroyed.</summary>
        public static Stream<T> TakeUntilDisable<T>(this IObservable<T> source, Component target)
        {
            return new Stream<T>(Rx.TakeUntil(source, Trigger<Triggers.ObservableDisableTrigger>(target).disabled));
        }

        public static Stream<T> Where<T>(this IObservable<T> source, Func<T, bool> predicate) => new Stream<T>(Rx.Where(source, predicate));
        public static Stream<R> Select<T, R>(this IObservable<T> source, Func<T, R> selector) => new Stream<R>(Rx.Select(source, selector));
        public static Stream<T> Do<T>(this IObservable<T> source, Action<T> onNext) => new Stream<T>(Rx.Do(source, onNext));
        public static Stream<T> Take<T>(this IObservable<T> source, int count) => new Stream<T>(Rx.Take(source, count));

        public static ReactiveProperty<T> ToReactiveProperty<T>(this IObservable<T> source) => new ReactiveProperty<T>(source);

        public static T AddTo<T>(this T disposable, CompositeDisposable container) where T : IDisposable
        {
            container.Add(disposable);
            return disposable;
        }

        /// <summary>Disposes when the component's object is destroyed.</summary>
        public static T AddTo<T>(this T disposable, Component component) where T : IDisposable
        {
            Trigger<Triggers.ObservableDisableTrigger>(component).onDestroy.Add(disposable);
            return disposable;
        }

        /// <summary>The trigger of that kind on the component's object, added on first use.</summary>
        internal static T Trigger<T>(Component component) where T : Component => component.GetComponent<T>() ?? component.gameObject.AddComponent<T>();
    }

    public class CompositeDisposable : IDisposable
    {
        readonly List<IDisposable> items = new List<IDisposable>();
        public void Add(IDisposable item) => items.Add(item);
        public void Clear()
        {
            foreach (IDisposable d in items.ToList()) d.Dispose();
            items.Clear();
        }
        /// <summary>
        /// Dispose only clears the list, so items added afterwards are kept and not disposed,
        /// unlike UniRx, where adding to a disposed CompositeDisposable disposes the item at once.
        /// </summary>
        public void Dispose() => Clear();
    }

    /// <summary>Holds the latest value of its source; subscribers get it at once and then each change.</summary>
    public class ReactiveProperty<T> : IObservable<T>, IDisposable
    {
        readonly System.Reactive.Subjects.Subject<T> changes = new System.Reactive.Subjects.Subject<T>();
        readonly IDisposable sourceSubscription;
        T value;

        public ReactiveProperty(IObservable<T> source) { sourceSubscription = source.Subscribe(v => Value = v); }

        public T Value
        {
            get => value;
            set
            {
                // A first source value equal to default(T) counts as unchanged and is dropped,
                // while UniRx always publishes the first value its source sends.
                if (EqualityComparer<T>.Default.Equals(this.value, value)) return;
                this.value = value;
                changes.OnNext(value);
            }
        }

        public IDisposable Subscribe(IObserver<T> observer)
        {
            // A subscriber gets the current value even before the source has sent one, so it sees
            // default(T) first, while UniRx's ReactiveProperty built from a source publishes
            // nothing on subscribe until its first value arrives.
            observer.OnNext(value);
            return changes.Subscribe(observer);
        }
        public IDisposable Subscribe(Action<T> onNext) => Subscribe(System.Reactive.Observer.Create(onNext));
        /// <summary>
        /// This only ends the source subscription, and subscribers get no OnCompleted, unlike
        /// UniRx, whose ReactiveProperty completes its subscribers on Dispose.
        /// </summary>
        public void Dispose() => sourceSubscription.Dispose();
    }
}

namespace UniRx.Triggers
{
    /// <summary>Signals its object's OnDisable and disposes what is added to it on OnDestroy.</summary>
    public class ObservableDisableTrigger : MonoBehaviour
    {
        internal readonly System.Reactive.Subjects.Subject<Unit> disabled = new System.Reactive.Subjects.Subject<Unit>();
        internal readonly List<IDisposable> onDestroy = new List<IDisposable>();
        void OnDisable() => disabled.OnNext(default);
        void OnDestroy() { disabled.OnNext(default); onDestroy.ForEach(d => d.Dispose()); }
    }

    public class ObservableUpdateTrigger : MonoBehaviour
    {
        internal readonly System.Reactive.Subjects.Subject<Unit> updates = new System.Reactive.Subjects.Subject<Unit>();
        void Update() => updates.OnNext(default);
    }

    public static class ObservableTriggerExtensions
    {
        public static Stream<Unit> UpdateAsObservable(this Component component)
        {
            return new Stream<Unit>(Observable.Trigger<ObservableUpdateTrigger>(component).updates);
        }
    }
}
