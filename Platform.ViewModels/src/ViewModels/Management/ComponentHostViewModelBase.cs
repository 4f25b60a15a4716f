using System;
using System.Collections.Generic;
using System.Reactive.Disposables;

using Platform.Shared.Interfaces;
using Platform.Shared.Models.ViewModels;

using ReactiveUI;

namespace Platform.ViewModels.ViewModels.Management
{
    /// <summary>
    /// The base of a management view model whose view attaches the view models of its parts (the
    /// user and admin controls of a panel, a dialog): the parts live as long as it does.
    /// </summary>
    public abstract class ComponentHostViewModelBase : ReactiveObject, IViewModelBase, IComponent
    {
        #region Properties

        public int Id { get; set; }

        /// <summary>
        /// The parts attached through AddComponent, disposed with this view model.
        /// </summary>
        protected List<IComponent> Components { get; } = new List<IComponent>();

        protected CompositeDisposable Subscriptions { get; } = new CompositeDisposable();

        #endregion

        #region Methods

        public virtual void AddComponent(IComponent component)
        {
            if (component == null || Components.Contains(component))
            {
                return;
            }

            Components.Add(component);
        }

        public virtual void Dispose()
        {
            Subscriptions.Dispose();

            foreach (var component in Components)
            {
                (component as IDisposable)?.Dispose();
            }

            Components.Clear();
        }

        #endregion
    }
}
