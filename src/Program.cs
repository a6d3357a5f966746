/*
 * Configures Avalonia with platform detection, developer tools, the Inter font and trace logging,
 * then runs App under a desktop lifetime.
 */
using Avalonia;
using System;

namespace DemoCats;

class Program
{
    [STAThread]
    public static void Main(string[] args) =>
        BuildAvaloniaApp().StartWithClassicDesktopLifetime(args);

    public static AppBuilder BuildAvaloniaApp()
        => AppBuilder.Configure<App>()
            .UsePlatformDetect()
            .WithDeveloperTools()
            .WithInterFont()
            .LogToTrace();
}
