using Avalonia;
using Avalonia.Headless;
using Avalonia.Markup.Xaml.Styling;
using Avalonia.Themes.Fluent;
using System;

[assembly: AvaloniaTestApplication(typeof(ActiproSoftware.UI.Avalonia.Controls.Tests.TestApp))]

namespace ActiproSoftware.UI.Avalonia.Controls.Tests;

/// <summary>
/// The application that the tests run in, on the headless platform, with the Fluent theme and the title bar's theme.
/// </summary>
public class TestApp : Application {

	/// <summary>
	/// Builds the application on the headless platform.
	/// </summary>
	/// <returns>The application builder.</returns>
	public static AppBuilder BuildAvaloniaApp()
		=> AppBuilder.Configure<TestApp>().UseHeadless(new AvaloniaHeadlessPlatformOptions { UseHeadlessDrawing = true });

	/// <summary>
	/// Adds the themes.
	/// </summary>
	public override void Initialize() {
		this.Styles.Add(new FluentTheme());
		this.Resources.MergedDictionaries.Add(new ResourceInclude((Uri?)null) { Source = new Uri("avares://ChromedTitleBar/Themes/ChromedTitleBar.axaml") });
	}

}
