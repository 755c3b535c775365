using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.ApplicationLifetimes;
using Avalonia.Interactivity;
using Avalonia.Markup.Xaml;
using System;

namespace ChromedTitleBarExample;

/// <summary>
/// The example's entry point.
/// </summary>
public static class Program {

	/// <summary>
	/// Starts the example.
	/// </summary>
	/// <param name="args">The command-line arguments.</param>
	[STAThread]
	public static void Main(string[] args)
		=> AppBuilder.Configure<App>().UsePlatformDetect().StartWithClassicDesktopLifetime(args);

}

/// <summary>
/// The example application, with the Fluent theme and the title bar's theme.
/// </summary>
public partial class App : Application {

	/// <summary>
	/// Loads the application's XAML.
	/// </summary>
	public override void Initialize() => AvaloniaXamlLoader.Load(this);

	/// <summary>
	/// Shows the main window.
	/// </summary>
	public override void OnFrameworkInitializationCompleted() {
		if (this.ApplicationLifetime is IClassicDesktopStyleApplicationLifetime desktop)
			desktop.MainWindow = new MainWindow();

		base.OnFrameworkInitializationCompleted();
	}

}

/// <summary>
/// The example's window, with a title bar on top.
/// </summary>
public partial class MainWindow : Window {

	/// <summary>
	/// Initializes a new instance of the <see cref="MainWindow"/> class.
	/// </summary>
	public MainWindow() => AvaloniaXamlLoader.Load(this);

	/// <summary>
	/// Closes the window when File, Exit is clicked.
	/// </summary>
	/// <param name="sender">The sender object.</param>
	/// <param name="e">The <see cref="RoutedEventArgs"/> instance containing the event data.</param>
	private void OnExitClick(object? sender, RoutedEventArgs e) => this.Close();

}
