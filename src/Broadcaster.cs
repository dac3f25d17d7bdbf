/*
 * A parameterless event split into two roles. The MIC creates and owns a Broadcaster and is the
 * only caller of Say. The Broadcaster is handed out for subscribing, and each subscription returns
 * a disposable that removes its listener.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// An event others subscribe to; only the holder of its MIC can say it.
/// </summary>
public class Broadcaster
{
    private List<Action> listeners = new List<Action>();

    public IDisposable Subscribe(Action listener)
    {
        this.listeners.Add(listener);
        // List.Remove drops the first equal delegate, so a listener subscribed twice needs two
        // disposals.
        return new Subscription(() => this.listeners.Remove(listener));
    }

    public IDisposable SubscribeOnce(Action listener)
    {
        IDisposable subscription = null;
        // The wrapper disposes itself before it calls the listener, so the listener runs at most
        // once. subscription is already assigned by the time any Say can invoke the wrapper.
        subscription = this.Subscribe(() =>
        {
            subscription.Dispose();
            listener();
        });
        return subscription;
    }

    public class MIC
    {
        public Broadcaster Broadcaster { get; private set; }

        public MIC()
        {
            this.Broadcaster = new Broadcaster();
        }

        public void Say()
        {
            // Iterates over a copy, so listeners may subscribe or dispose while the event is being
            // said.
            foreach (Action listener in this.Broadcaster.listeners.ToArray())
                listener();
        }
    }

    internal class Subscription : IDisposable
    {
        private Action dispose;

        public Subscription(Action dispose)
        {
            this.dispose = dispose;
        }

        public void Dispose()
        {
            if (this.dispose != null)
                this.dispose();
            // Cleared so that a second Dispose does nothing.
            this.dispose = null;
        }
    }
}
