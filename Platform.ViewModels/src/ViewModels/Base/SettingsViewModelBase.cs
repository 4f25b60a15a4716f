using System;
using System.Reactive;

using Platform.Shared.Interfaces;

using ReactiveUI;

namespace Platform.ViewModels.ViewModels.Base
{
    /// <summary>
    /// The base of a settings dialog's view model. The widget view model it belongs to becomes its
    /// owner when the widget's view attaches it (AddComponent); Ok and Cancel close the dialog.
    /// </summary>
    public abstract class SettingsViewModelBase : ReactiveObject, IComponent
    {
        #region Constructors

        protected SettingsViewModelBase()
        {
            ApplyCommand = ReactiveCommand.Create(Apply);
            OkCommand = ReactiveCommand.Create(() =>
            {
                Apply();
                Close();
            });
            CancelCommand = ReactiveCommand.Create(Close);
        }

        #endregion

        #region Events

        /// <summary>
        /// Asks the view to close the dialog.
        /// </summary>
        public event Action OnClosing;

        #endregion

        #region Properties

        /// <summary>
        /// The widget view model whose settings this dialog edits.
        /// </summary>
        public IComponent Owner { get; private set; }

        public ReactiveCommand<Unit, Unit> ApplyCommand { get; }

        public ReactiveCommand<Unit, Unit> OkCommand { get; }

        public ReactiveCommand<Unit, Unit> CancelCommand { get; }

        #endregion

        #region Methods

        public void AddComponent(IComponent component)
        {
            Owner = component;
        }

        public void Close()
        {
            OnClosing?.Invoke();
        }

        /// <summary>
        /// Writes the dialog's values into the owner's settings; a dialog with no values of its
        /// own has nothing to write.
        /// </summary>
        protected virtual void Apply()
        {
        }

        #endregion
    }
}
