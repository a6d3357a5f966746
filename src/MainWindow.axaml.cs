/*
 * Login window that checks the typed email and password against the static user list, then opens a
 * UsersWindow for the matched user, or with no user for guests.
 */
using System.Linq;
using Avalonia.Controls;
using Avalonia.Interactivity;

namespace DemoCats;

public partial class MainWindow : Window
{
    public MainWindow()
    {
        InitializeComponent();
    }

    private void LoginButton_OnClick(object? sender, RoutedEventArgs e)
    {
        var email = LoginBox.Text;
        var password = PasswordBox.Text;

        if (string.IsNullOrEmpty(email) || string.IsNullOrEmpty(password))
        {
            Error.Text = "Пароль или логин пустые";
            return;
        }
        
        // Email matching is exact and case-sensitive, and the first listed user wins if two share
        // an email.
        var user = Users._users.FirstOrDefault(u => u.Email == email);
        if (user == null)
        {
            Error.Text = "Пользователь не найден";
            return;
        }
        
        if (user.Password != password)
        {
            Error.Text = "Неправильный пароль";
            return;
        }
        
        var usersWindow = new UsersWindow(user);
        usersWindow.Show();
        this.Close();
    }

    private void GuestButton_OnClick(object? sender, RoutedEventArgs e)
    {
        // A null user stands for guest access, and unlike a login, the login window stays open.
        var usersWindow = new UsersWindow(null);
        usersWindow.Show();
    }
}
