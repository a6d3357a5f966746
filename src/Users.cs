/*
 * In-memory user records that the login window searches by email; the list is static, so all code
 * shares the same mutable data.
 */
using System.Collections.Generic;

namespace DemoCats;

/// <summary>
/// Role holds a text label, and the list uses admin, manager and user.
/// </summary>
public record User(
    int Id,
    string Name,
    string Email,
    string Password,
    string Role);

public class Users
{
    public static List<User> _users =
    [
        new User(1, "Кошка Кошковна", "koshka@mur.ru", "meow123", "admin"),
        new User(2, "Киса Мурлыковна", "kisa@meow.com", "purrfect99", "manager"),
        new User(3, "Кот Матроскин", "matroskin@prostokvasha.ru", "milk_lover", "user"),
        new User(4, "Мурка Цараповна", "murka@scratch.net", "fish_stealer", "user"),
        new User(5, "Барсик Пушистович", "barsik@fluffy.org", "sleep_all_day", "user"),
        new User(6, "Васька Сметанович", "vasya@sourcream.ru", "tasty_cream7", "admin"),
    ];
}
