// Stands in for UniRx's disposables (Disposable.Create, CompositeDisposable).
using System;
using System.Collections.Generic;

namespace UniRx
{
    public static class Disposable
    {
        public static IDisposable Create(Action dispose)
        {
            return new AnonymousDisposable(dispose);
        }
    }

    internal sealed class AnonymousDisposable : IDisposable
    {
        private Action dispose;

        public AnonymousDisposable(Action dispose)
        {
            this.dispose = dispose;
        }

        public void Dispose()
        {
            var action = this.dispose;
            this.dispose = null;
            if (action != null)
            {
                action();
            }
        }
    }

    public sealed class CompositeDisposable : IDisposable
    {
        private readonly List<IDisposable> items = new List<IDisposable>();

        public bool IsDisposed { get; private set; }

        public void Add(IDisposable item)
        {
            if (this.IsDisposed)
            {
                item.Dispose();
                return;
            }
            this.items.Add(item);
        }

        public void Clear()
        {
            var taken = this.items.ToArray();
            this.items.Clear();
            foreach (var item in taken)
            {
                item.Dispose();
            }
        }

        public void Dispose()
        {
            this.IsDisposed = true;
            this.Clear();
        }
    }
}
