/*
 * Runs the login window: it centers itself on the primary screen, shows the skin images, and fills
 * the view model with the remembered user name and domain from an encrypted JSON file in the temp
 * folder. It writes that file back whenever the view model raises UpdateLoginDataInSettings. The
 * password never goes into the saved model. It is handed straight to Login, and a one-second timer
 * reports to the view model whether the box is empty. Closing the window unhooks the view-model
 * events and disposes both the view model and the timer.
 */
namespace Platform.Wpf.Views.Utility.Login;

using System;
using System.ComponentModel.Composition;
using System.Diagnostics;
using System.IO;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Navigation;
using Platform.ViewModels.ViewModels.Login;
using Platform.Wpf.Resources.Resources;
using DradaLix.Framework.Extensions;
using DradaLix.Manifest.Common.Extensions;
using Newtonsoft.Json;
using Platform.Shared.Models;
using Platform.Shared.Extensions;
using ReactiveUI;

[Export(typeof(IViewFor<ILoginViewModel>))]
[PartCreationPolicy(CreationPolicy.NonShared)]
public partial class LoginView : Window, IViewFor<ILoginViewModel>, IActivatableView
{
    /// <summary>
    /// GetLoginData and SaveLoginData both use this path, so whatever one writes the other reads
    /// back on the next start.
    /// </summary>
    private static readonly string LoginDataFilePath = Path.Combine(Path.GetTempPath(), "DynamicTradingPlatform-crds.txt");
    /// <summary>
    /// The same Key and Iv pair goes to Encrypt in SaveLoginData and to Decrypt in GetLoginData.
    /// </summary>
    private static readonly byte[] Key = Encoding.ASCII.GetBytes("KEY_HERE");
    private static readonly byte[] Iv = Encoding.ASCII.GetBytes("IV__HERE");
    private readonly IDisposable _subscriber;

    /// <summary>
    /// These are read only in the hyperlink click handlers, and they need ViewModel and its
    /// ServersConfig to be set by then.
    /// </summary>
    private string DxFeedSubscriptionsUrl => ViewModel.ServersConfig.DxFeedB2CSignUpUrl;
    private string QuoteMediaSubscriptionsUrl => ViewModel.ServersConfig.QuoteMediaB2CSignUpUrl;

    public ILoginViewModel ViewModel { get; set; }

    object IViewFor.ViewModel
    {
        get => ViewModel;
        set => ViewModel = (ILoginViewModel)value;
    }

    [ImportingConstructor]
    public LoginView(ILoginViewModel viewModel)
    {
        InitializeComponent();

        // The window is placed by hand instead of through a startup mode. For example, a 1920-wide
        // screen and a Width of 600 give Left = 960 - 300 = 660.
        WindowStartupLocation = WindowStartupLocation.Manual;
        Left = SystemParameters.PrimaryScreenWidth / 2 - Width / 2;
        Top = SystemParameters.PrimaryScreenHeight / 2 - Height / 2;

        UpdateImages();

        ViewModel = viewModel;
        DataContext = ViewModel;

        // This has to run after ViewModel is assigned, because it pushes the stored values into it
        // through UpdateLoginData.
        UpdateLoginViewModel();

        ViewModel.UpdateLoginDataInSettings += UpdateSavedData;
        ViewModel.OnClearPassword += ClearPasswordBox;

        // The password box has no bindable value, so it is polled once a second. ObserveOn moves
        // each read onto the UI thread that owns the control, and any exception is swallowed so
        // the subscription is never ended by a failure.
        _subscriber = Observable.Interval(TimeSpan.FromSeconds(1)).ObserveOn(RxApp.MainThreadScheduler)
            .Subscribe(x =>
            {
                try
                {
                    ViewModel.IsPassNullOrZero = string.IsNullOrEmpty(Password.Password);
                }
                catch (Exception)
                {
                }
            });
    }

    private void UpdateImages()
    {
        BackgroundImage.Source = ConvertBitmapToBitmapImage.ConvertToBitmapImage(ChangableResourcesProvider.SplashScreenBackground);
        LogoImage.Source = ConvertBitmapToBitmapImage.ConvertToBitmapImage(ChangableResourcesProvider.Logo);
    }

    private void ClearPasswordBox()
    {
        Password.Clear();
    }

    private void UpdateLoginViewModel()
    {
        var loginData = GetLoginData();
        ViewModel.UpdateLoginData(loginData.RememberMe, loginData.UserName, loginData.Domain);
    }

    /// <summary>
    /// When rememberMe is false, the name and domain are blanked, so the file keeps only the flag
    /// and nothing is restored next time.
    /// </summary>
    private void UpdateSavedData(bool rememberMe, string name, string domain)
    {
        var loginData = new LoginModel();

        if (rememberMe)
        {
            loginData.Domain = domain;
            loginData.UserName = name;
        }
        else
        {
            loginData.Domain = string.Empty;
            loginData.UserName = string.Empty;
        }

        loginData.RememberMe = rememberMe;
        SaveLoginData(loginData);
    }

    /// <summary>
    /// Returns an empty LoginModel when the file does not exist. It also returns one when
    /// deserialization throws, after the exception is written to the console.
    /// </summary>
    private LoginModel GetLoginData()
    {
        if (!File.Exists(LoginDataFilePath))
            return new LoginModel();

        var loginData = File.ReadAllText(LoginDataFilePath).Decrypt(Key, Iv);

        try
        {
            return JsonConvert.DeserializeObject<LoginModel>(loginData);
        }
        catch (Exception ex)
        {
            Console.WriteLine(ex);
        }
        return new LoginModel();
    }

    /// <summary>
    /// The model is serialized to JSON, encrypted, and then overwrites the whole file.
    /// </summary>
    private void SaveLoginData(LoginModel loginModel)
    {
        var loginData = JsonConvert.SerializeObject(loginModel);
        var encryptedData = loginData.Encrypt(Key, Iv);
        File.WriteAllText(LoginDataFilePath, encryptedData);
    }

    private void ClearDomain(object sender, RoutedEventArgs e)
    {
        Domain.Text = string.Empty;
    }

    private void ClearPassword(object sender, RoutedEventArgs e)
    {
        ClearPasswordBox();
    }

    private void ClearUserName(object sender, RoutedEventArgs e)
    {
        UserName.Text = string.Empty;
    }

    private void QuitOnClick(object sender, RoutedEventArgs e)
    {
        // A click whose ClickCount is above 2, such as a triple click, is ignored. For args that
        // are not mouse args, the comparison is false and the handler goes on.
        if ((e as MouseButtonEventArgs)?.ClickCount > 2)
            return;

        // The application shuts down only when no login is in progress, so clicking quit during a
        // login does nothing.
        if (!ViewModel.IsLogging)
        {
            Application.Current.Shutdown();
        }
    }

    private void CantLoginOnNavigate(object sender, RequestNavigateEventArgs e)
    {
    }

    /// <summary>
    /// The password is read from the box at the moment of the click and passed directly, never
    /// stored in this class.
    /// </summary>
    private async void LoginOnClick(object sender, RoutedEventArgs e)
    {
        await ViewModel.Login(Password.Password);
    }

    private void LoginView_OnMouseDown(object sender, MouseButtonEventArgs args)
    {
        // Only the left button starts a drag, but every button's event is marked handled so it
        // does not travel further.
        if (args.ChangedButton == MouseButton.Left)
            DragMove();

        args.Handled = true;
    }

    private void LoginView_OnClosed(object sender, EventArgs e)
    {
        // The handlers are removed before the view model is disposed, so it cannot call back into
        // this closed window.
        ViewModel.UpdateLoginDataInSettings -= UpdateSavedData;
        ViewModel.OnClearPassword -= ClearPasswordBox;
        ViewModel?.Dispose();
        _subscriber?.Dispose();
    }

    private void Password_OnGotFocus(object sender, RoutedEventArgs e)
    {
        // Focusing the password box clears the last authentication result.
        ViewModel.AuthenticationResult = null;
    }

    private void GetMarketDataHyperlink_OnClick(object sender, RoutedEventArgs e)
    {
        // UseShellExecute is required so the URL opens in the default browser instead of being
        // started as a program.
        Process.Start(new ProcessStartInfo(DxFeedSubscriptionsUrl) { UseShellExecute = true });
    }

    private void GetQuoteMediaMarketDataHyperlink_OnClick(object sender, RoutedEventArgs e)
    {
        Process.Start(new ProcessStartInfo(QuoteMediaSubscriptionsUrl) { UseShellExecute = true });
    }
}
