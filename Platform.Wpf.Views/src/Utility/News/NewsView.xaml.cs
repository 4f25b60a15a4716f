/*
 * Runs the news panel. It registers for localization and watches the ReactiveUI message bus for
 * LayoutPanel messages. When a panel's content is this view, it sets that panel's caption to the
 * localized news title. The first IsEnabledChanged event tears all of this down.
 */
namespace Platform.Wpf.Views.Utility.News;

using System;
using System.ComponentModel.Composition;
using System.Reactive.Disposables;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Navigation;
using Platform.ViewModels.ViewModels.Utility.News;
using Platform.Localization;
using Platform.Localization.Properties;
using DevExpress.Xpf.Docking;
using Platform.Shared.Settings;
using ReactiveUI;
using System.Diagnostics;

[Export(typeof(IViewFor<INewsViewModel>))]
[PartCreationPolicy(CreationPolicy.NonShared)]
public partial class NewsView : UserControl, IViewFor<INewsViewModel>, IActivatableView, ILocalizable
{
    private string Title { get; set; }

    public INewsViewModel ViewModel { get; set; }

    private IDisposable Subscribtion { get; set; }

    object IViewFor.ViewModel
    {
        get => ViewModel;
        set => ViewModel = (INewsViewModel)value;
    }

    [ImportingConstructor]
    public NewsView(INewsViewModel viewModel)
    {
        InitializeComponent();
        LocalizationManager.Instance.Register(this);

        ViewModel = viewModel;
        DataContext = ViewModel;

        IsEnabledChanged += OnIsEnabledChanged;

        Subscribtion = MessageBus.Current.Listen<LayoutPanel>()
            .Subscribe(panel =>
            {
                // Every panel on the bus arrives here, so panels hosting other content are
                // skipped.
                if (!Equals(panel.Content, this))
                    return;

                // Title is refreshed first so the caption uses the current language.
                UpdateTitle();
                panel.Caption = Title;
            });
    }

    /// <summary>
    /// This handler fires on any change to IsEnabled and removes itself, so the teardown runs only
    /// once.
    /// </summary>
    private void OnIsEnabledChanged(object sender, DependencyPropertyChangedEventArgs e)
    {
        LocalizationManager.Instance.Remove(this);
        IsEnabledChanged -= OnIsEnabledChanged;
        Subscribtion?.Dispose();
    }

    private void InfoSourceOnLinkClick(object sender, RequestNavigateEventArgs e)
    {
        // Only absolute http or https links are opened. Marking the event handled for every link
        // stops the hyperlink from navigating by itself.
        if (e.Uri != null && e.Uri.IsAbsoluteUri
            && (e.Uri.Scheme == Uri.UriSchemeHttp || e.Uri.Scheme == Uri.UriSchemeHttps))
            Process.Start(new ProcessStartInfo(e.Uri.AbsoluteUri) { UseShellExecute = true });
        e.Handled = true;
    }

    /// <summary>
    /// Only Title is updated here. The panel caption changes the next time a matching panel message
    /// arrives.
    /// </summary>
    public void Localize()
    {
        UpdateTitle();
    }

    private void UpdateTitle()
    {
        Title = Platform.Localization.Properties.Resources.News ?? "";
    }
}
