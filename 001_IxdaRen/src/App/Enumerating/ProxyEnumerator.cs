/*
 * Turns an untyped enumerator into a typed one by wrapping each item in a newly created T whose
 * handle is set to that item, while moving, resetting and disposal go to the inner enumerator.
 */
namespace App.Enumerating
{
    using System;
    using System.Collections;
    using System.Collections.Generic;

    using IxdaRen.GoodOldSockets.Internal;

    internal class ProxyEnumerator<T> : IEnumerator<T> where T : IProxyMarker
    {
        private readonly Func<T> createInstance;

        private readonly IEnumerator enumerator;

        public ProxyEnumerator(IEnumerator enumerator)
        {
            this.enumerator = enumerator;
            // The factory is fetched once and reused on every Current read.
            this.createInstance = TypeFactory.GetCreateInstanceFunc<T>();
        }

        T IEnumerator<T>.Current
        {
            get
            {
                // Each read builds a new wrapper, so two reads at one position give distinct
                // objects sharing one handle.
                T instance = this.createInstance();
                ((IWrappedObject)instance).SetHandle(this.enumerator.Current);
                return instance;
            }
        }

        public object Current { get { return ((IEnumerator<T>)this).Current; }}

        public bool MoveNext()
        {
            return this.enumerator.MoveNext();
        }

        public void Reset()
        {
            this.enumerator.Reset();
        }

        public void Dispose()
        {
            // Disposal does nothing when the inner enumerator is not IDisposable.
            var disposable = this.enumerator as IDisposable;

            if (disposable != null)
            {
                disposable.Dispose();
            }
        }
    }
}
