// Stands in for ReactiveUI.Wpf.Registrations of the ReactiveUI.WPF package, with the two parts the
// platform's WPF code relies on: the WPF dispatcher as RxApp.MainThreadScheduler, and change
// notification of dependency properties for WhenAnyValue.
using System;
using System.Reactive.Concurrency;
using Splat;

namespace ReactiveUI.Wpf
{
    /// <summary>
    /// Found and run by ReactiveUI when RxApp starts (InitializeReactiveUI looks for
    /// "ReactiveUI.Wpf.Registrations" in the assembly named ReactiveUI.Wpf).
    /// </summary>
    public class Registrations : IWantsToRegisterStuff
    {
        public void Register(Action<Func<object>, Type> registerFunction)
        {
            registerFunction(() => new DependencyObjectObservableForProperty(), typeof(ICreatesObservableForProperty));

            // The dispatcher is taken from the thread that asks first and has one (the UI thread);
            // until then work runs on the current thread.
            if (!ModeDetector.InUnitTestRunner())
                RxApp.MainThreadScheduler = new WaitForDispatcherScheduler(() => DispatcherScheduler.Current);
        }
    }
}
