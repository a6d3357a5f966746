/*
 * Headless Avalonia tests that drive the sign-in window and the users window through their
 * controls, as a user would. The assembly attribute points the test framework at TestApp, so each
 * AvaloniaFact runs on the headless UI thread with the real App. SignIn fills the two text boxes
 * and presses a button by caption, and Press returns whichever UsersWindow opened during that
 * click. Emails and ListControlsEnabled then read back the list contents and whether searching,
 * filtering and sorting are allowed.
 */
using System.Linq;
using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.ApplicationLifetimes;
using Avalonia.Headless;
using Avalonia.Headless.XUnit;
using Avalonia.Interactivity;
using Avalonia.LogicalTree;
using Avalonia.Threading;
using Xunit;

[assembly: AvaloniaTestApplication(typeof(DemoCats.Tests.TestApp))]

namespace DemoCats.Tests;

public class TestApp
{
    // The real App, so its XAML and Fluent theme load, on the headless platform.
    public static AppBuilder BuildAvaloniaApp() =>
        AppBuilder.Configure<App>().UseHeadless(new AvaloniaHeadlessPlatformOptions());
}

public class JobTests
{
    /// <summary>
    /// If no control has that name the result is null, and the first use of it throws.
    /// </summary>
    private static T Get<T>(Window window, string name) where T : Control => window.FindControl<T>(name)!;

    // Clicks the sign-in window's button and returns the users window that the click opened, if any.
    private static UsersWindow? Press(MainWindow main, string button)
    {
        UsersWindow? opened = null;
        // The handler lives only for this call, so windows opened by later code are not captured;
        // a window opened after the click returns leaves the result null.
        using var handler = Window.WindowOpenedEvent.AddClassHandler<UsersWindow>((window, _) => opened = window);
        // Single throws unless exactly one button has this caption; a button whose content is not
        // a string never matches.
        main.GetLogicalDescendants().OfType<Button>().Single(b => (string?)b.Content == button)
            .RaiseEvent(new RoutedEventArgs(Button.ClickEvent));
        return opened;
    }

    private static UsersWindow? SignIn(MainWindow main, string email, string password)
    {
        Get<TextBox>(main, "LoginBox").Text = email;
        Get<TextBox>(main, "PasswordBox").Text = password;
        return Press(main, "Войти");
    }

    private static string[] Emails(UsersWindow users) =>
        Get<ListBox>(users, "UserListBox").Items.Cast<User>().Select(u => u.Email).ToArray();

    /// <summary>
    /// The order is search, filter, sort, matching the three-element arrays the tests compare
    /// against.
    /// </summary>
    private static bool[] ListControlsEnabled(UsersWindow users) =>
        [Get<TextBox>(users, "SearchBox").IsEnabled, Get<ComboBox>(users, "FilterBox").IsEnabled, Get<ComboBox>(users, "SortBox").IsEnabled];

    [AvaloniaFact]
    public void Start_OpensTheSignInWindow()
    {
        // The running test App is set up without a lifetime; Program hands a fresh one the desktop lifetime.
        var desktop = new ClassicDesktopStyleApplicationLifetime();
        // Calling the startup hook by hand shows which window it makes the main one.
        new App { ApplicationLifetime = desktop }.OnFrameworkInitializationCompleted();

        Assert.Equal("DemoCat", Assert.IsType<MainWindow>(desktop.MainWindow).Title);
    }

    [AvaloniaFact]
    public void SignIn_ShowsEachFaultAndOpensTheUsersWindowForARightPair()
    {
        var main = new MainWindow();
        main.Show();
        foreach (var (email, password, message) in new[]
                 {
                     ("", "meow123", "Пароль или логин пустые"),
                     ("koshka@mur.ru", "", "Пароль или логин пустые"),
                     ("nobody@mur.ru", "meow123", "Пользователь не найден"),
                     ("koshka@mur.ru", "purrfect99", "Неправильный пароль"),
                 })
        {
            // A rejected pair opens no window, so Press returns null, and the sign-in window stays
            // up.
            Assert.Null(SignIn(main, email, password));
            Assert.Equal(message, Get<TextBlock>(main, "Error").Text);
            Assert.True(main.IsVisible);
        }

        var users = SignIn(main, "koshka@mur.ru", "meow123");
        Assert.Equal("Кошка Кошковна - Администратор", Get<TextBlock>(users!, "UserProfile").Text);
        // A right pair hides the sign-in window, while the guest path below leaves it visible.
        Assert.False(main.IsVisible);
    }

    [AvaloniaFact]
    public void Guest_OpensTheReadOnlyUsersWindowWithNoUser()
    {
        var main = new MainWindow();
        main.Show();
        var users = Press(main, "Войти как гость")!;

        Assert.Equal("Вы зашли как гость", Get<TextBlock>(users, "UserProfile").Text);
        // The guest sees every user in the order of Users._users, neither filtered nor sorted.
        Assert.Equal(Users._users.Select(u => u.Email), Emails(users));
        Assert.Equal([false, false, false], ListControlsEnabled(users));
        Assert.True(main.IsVisible);
    }

    [AvaloniaFact]
    public void RoleView_EachRoleGetsItsLineAndOnlyTheUserIsReadOnly()
    {
        foreach (var (email, password, line, enabled) in new[]
                 {
                     ("koshka@mur.ru", "meow123", "Кошка Кошковна - Администратор", true),
                     ("kisa@meow.com", "purrfect99", "Киса Мурлыковна - Менеджер", true),
                     ("matroskin@prostokvasha.ru", "milk_lover", "Кот Матроскин - Ползователь", false),
                 })
        {
            // A fresh window for each role, since a successful sign-in hides the previous one.
            var main = new MainWindow();
            main.Show();
            var users = SignIn(main, email, password)!;
            Assert.Equal(line, Get<TextBlock>(users, "UserProfile").Text);
            Assert.Equal([enabled, enabled, enabled], ListControlsEnabled(users));
        }
    }

    [AvaloniaFact]
    public void UsersList_SearchFilterAndSortCombine()
    {
        // The sign-in window is never shown here, and signing in still opens the users window.
        var users = SignIn(new MainWindow(), "koshka@mur.ru", "meow123")!;
        var filter = Get<ComboBox>(users, "FilterBox");
        var sort = Get<ComboBox>(users, "SortBox");

        filter.SelectedIndex = 2; // .ru
        Get<TextBox>(users, "SearchBox").Text = "k";
        Dispatcher.UIThread.RunJobs(); // TextChanged is raised from the dispatcher
        Assert.Equal(["koshka@mur.ru", "matroskin@prostokvasha.ru"], Emails(users));

        sort.SelectedIndex = 1; // По убыванию
        // No dispatcher run here, so a sort change is expected to refresh the list at once.
        Assert.Equal(["matroskin@prostokvasha.ru", "koshka@mur.ru"], Emails(users));

        filter.SelectedIndex = 0; // Без фильтрации
        sort.SelectedIndex = 2; // По возрастанию
        // The search "k" is still set, but all five addresses contain "k", so only the ascending
        // sort shows.
        Assert.Equal(["barsik@fluffy.org", "kisa@meow.com", "koshka@mur.ru", "matroskin@prostokvasha.ru", "murka@scratch.net"], Emails(users));
    }
}
