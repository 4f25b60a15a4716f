/*
 * Status bar view whose view model is a dependency property. Each change of the view model is
 * copied into DataContext through a WhenAnyValue subscription. A one-second DispatcherTimer writes
 * the server time, formatted with invariant culture, into the Clock text block. Dispose stops the
 * timer and ends that subscription.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using DradaLix.Platform.Services;
using Platform.ViewModels.ViewModels.Utility.StatusBar;
using ReactiveUI;
using Path = System.Windows.Shapes.Path;

namespace Platform.Wpf.Views.StatusBar
{
	/// <summary>
	/// Interaction logic for StatusBarView.xaml
	/// </summary>
	public partial class StatusBarView : IViewFor<IStatusBarViewModel>
	{
		public IStatusBarViewModel ViewModel
		{
			get => GetValue(ViewModelProperty) as IStatusBarViewModel;
			set => SetValue(ViewModelProperty, value);
		}

		object IViewFor.ViewModel
		{
			get => ViewModel;
			set => ViewModel = (IStatusBarViewModel)value;
		}

		/// <summary>
		/// A dependency property lets ViewModel be set by binding and lets WhenAnyValue observe its
		/// changes.
		/// </summary>
		public static readonly DependencyProperty ViewModelProperty =
			DependencyProperty.Register(nameof(ViewModel), typeof(IStatusBarViewModel), typeof(StatusBarView));

		private readonly DispatcherTimer _dispatcherTimer;
		private readonly IDisposable _viewModelSubscribtion;

		public StatusBarView()
		{
			InitializeComponent();

			_viewModelSubscribtion = this.WhenAnyValue(x => x.ViewModel)
				.Subscribe(viewModel =>
				{
					DataContext = viewModel;
				});

			// This constructor overload starts the timer at once; ticks run on this view's
			// Dispatcher, so updating Clock from the callback is allowed, and the first update
			// comes after one second.
			_dispatcherTimer = new DispatcherTimer(new TimeSpan(0, 0, 1), DispatcherPriority.Normal,
				(e, s) => { Clock.Text = TimeManager.ServerTime.ToString(CultureInfo.InvariantCulture); }, Dispatcher);
		}

		public void Dispose()
		{
			_dispatcherTimer.Stop();
			_viewModelSubscribtion.Dispose();
		}
	}
}
