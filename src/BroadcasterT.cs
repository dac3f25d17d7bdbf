/*
 * The same subscribe-and-say pattern as Broadcaster, except that Say passes one value to every
 * listener. Disposables reuse Broadcaster.Subscription, which is reachable here because it is
 * internal.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// A Broadcaster that hands each subscriber a value.
/// </summary>
public class Broadcaster<T>
{
    private List<Action<T>> listeners = new List<Action<T>>();

    public IDisposable Subscribe(Action<T> listener)
    {
        this.listeners.Add(listener);
        return new Broadcaster.Subscription(() => this.listeners.Remove(listener));
    }

    public IDisposable SubscribeOnce(Action<T> listener)
    {
        IDisposable subscription = null;
        // Disposes before forwarding the value, so a Say issued from inside the listener cannot
        // reach it a second time.
        subscription = this.Subscribe(value =>
        {
            subscription.Dispose();
            listener(value);
        });
        return subscription;
    }

    public class MIC
    {
        public Broadcaster<T> Broadcaster { get; private set; }

        public MIC()
        {
            this.Broadcaster = new Broadcaster<T>();
        }

        public void Say(T value)
        {
            // Iterates over a snapshot, so listeners added or removed during Say take effect from
            // the next Say.
            foreach (Action<T> listener in this.Broadcaster.listeners.ToArray())
                listener(value);
        }
    }
}
