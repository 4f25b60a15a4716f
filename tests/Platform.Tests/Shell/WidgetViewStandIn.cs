using System.ComponentModel.Composition;

using global::Platform.Shared.Managers;

using ReactiveUI;

namespace Platform.Tests.Shell
{
    /// <summary>
    /// Stands in for the WPF views (021, 017), which do not load here: the container's view of every
    /// widget, holding the widget's view model from the container as the real view's constructor
    /// imports it (taken here, as MEF does not fill a generic part's import of a generic view
    /// model). Only the shell's tests add it to the container.
    /// </summary>
    [PartNotDiscoverable]
    [Export(typeof(IViewFor<>))]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public sealed class WidgetViewStandIn<TViewModel> : IViewFor<TViewModel>
        where TViewModel : class
    {
        public WidgetViewStandIn()
        {
            ViewModel = CompositionContainerManager.Instance.GetExportedValueOrDefault<TViewModel>();
        }

        public TViewModel ViewModel { get; set; }

        object IViewFor.ViewModel
        {
            get => ViewModel;
            set => ViewModel = (TViewModel)value;
        }
    }
}
