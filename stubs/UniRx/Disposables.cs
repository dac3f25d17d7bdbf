// Stands in for UniRx's disposables (Disposable.Create).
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
}
