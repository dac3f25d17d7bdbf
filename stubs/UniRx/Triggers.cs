// Stands in for UniRx.Triggers: components added on demand that turn Unity messages into observables.
using System;
using System.Runtime.CompilerServices;
using UnityEngine;
using UnitSubject = System.Reactive.Subjects.Subject<UniRx.Unit>;

namespace UniRx.Triggers
{
    public sealed class ObservableUpdateTrigger : MonoBehaviour
    {
        // Kept beside the component rather than in a field, so a copy made by Instantiate starts
        // with no subscribers of its own.
        private static readonly ConditionalWeakTable<ObservableUpdateTrigger, UnitSubject> subjects =
            new ConditionalWeakTable<ObservableUpdateTrigger, UnitSubject>();

        public IObservable<Unit> UpdateAsObservable()
        {
            return subjects.GetValue(this, _ => new UnitSubject());
        }

        private void Update()
        {
            UnitSubject subject;
            if (subjects.TryGetValue(this, out subject))
            {
                subject.OnNext(Unit.Default);
            }
        }

        private void OnDestroy()
        {
            UnitSubject subject;
            if (subjects.TryGetValue(this, out subject))
            {
                subjects.Remove(this);
                subject.OnCompleted();
            }
        }
    }

    public static class ObservableTriggerExtensions
    {
        public static IObservable<Unit> UpdateAsObservable(this Component component)
        {
            if (component == null)
            {
                return Observable.Empty<Unit>();
            }
            var trigger = component.GetComponent<ObservableUpdateTrigger>();
            if (trigger == null)
            {
                trigger = component.gameObject.AddComponent<ObservableUpdateTrigger>();
            }
            return trigger.UpdateAsObservable();
        }
    }
}
