/*
 * Shows a list of users and rebuilds it from Users._users whenever the filter, sort or search
 * control changes. The signed-in user's role sets the header text, and the "user" role and guests
 * get those three controls disabled.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Avalonia.Controls;

namespace DemoCats;

public partial class UsersWindow : Window
{
    /// <summary>
    /// Bound once as ItemsSource, then refilled in place by ShowUsers, so the list box follows
    /// Clear and Add changes instead of a new source.
    /// </summary>
    private ObservableCollection<User> UsersCollection = new ObservableCollection<User>();

    public UsersWindow(User user)
    {
        InitializeComponent();
        UserListBox.ItemsSource = UsersCollection;
        ShowUsers();
        // A null user, or any role other than the three listed, falls to default and is treated as
        // a guest.
        switch (user?.Role)
        {
            case "admin":
                UserProfile.Text = user.Name + " - Администратор";
                break;
            case "user":
                UserProfile.Text = user.Name + " - Ползователь";
                GuestOrUserView();
                break;
            case "manager":
                UserProfile.Text = user.Name + " - Менеджер";
                break;
            default:
                UserProfile.Text = "Вы зашли как гость";
                GuestOrUserView();
                break;
        }
    }

    private void GuestOrUserView()
    {
        FilterBox.IsEnabled = false;
        SortBox.IsEnabled = false;
        SearchBox.IsEnabled = false;
    }

    private void ShowUsers()
    {
        IEnumerable<User> users = Users._users;
        string? filterItem = FilterBox.SelectionBoxItem as string;
        if (!string.IsNullOrWhiteSpace(filterItem) && filterItem != "Без фильтрации")
        {
            users = users.Where(u => u.Email.EndsWith(filterItem));
        }

        string? search = SearchBox.Text;
        if (!string.IsNullOrWhiteSpace(search))
        {
            // string.Contains(string) is ordinal, so the search is case-sensitive.
            users = users.Where(u => u.Email.Contains(search));
        }

        string? sortItem = SortBox.SelectionBoxItem as string;
        // Any other selection, including none, keeps the source order.
        switch (sortItem)
        {
            case "По возрастанию":
                users = users.OrderBy(u => u.Email);
                break;
            case "По убыванию":
                users = users.OrderByDescending(u => u.Email);
                break;
        }

        // The LINQ chain is lazy and only runs in the foreach below.
        UsersCollection.Clear();
        foreach (User row in users) UsersCollection.Add(row);
    }

    private void FilterBox_OnSelectionChanged(object sender, SelectionChangedEventArgs e)
    {
        ShowUsers();
    }

    private void SortBox_OnSelectionChanged(object sender, SelectionChangedEventArgs e)
    {
        ShowUsers();
    }

    private void SearchBox_OnTextChanged(object sender, TextChangedEventArgs e)
    {
        ShowUsers();
    }
}
