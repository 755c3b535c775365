using ActiproSoftware.UI.Avalonia.Themes;
using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.Templates;
using Avalonia.Headless;
using Avalonia.Headless.XUnit;
using Avalonia.Input;
using Avalonia.LogicalTree;
using Avalonia.Platform;
using Avalonia.Threading;
using Avalonia.VisualTree;
using System.Linq;
using Xunit;

namespace ActiproSoftware.UI.Avalonia.Controls.Tests;

/// <summary>
/// Tests of the <see cref="ChromedTitleBar"/> in a shown window, with the library's theme.
/// </summary>
public class ChromedTitleBarTests {

	/// <summary>
	/// Shows a window that holds the specified title bar.
	/// </summary>
	/// <param name="titleBar">The title bar.</param>
	/// <param name="decorations">The window's system decorations.</param>
	/// <returns>The shown window.</returns>
	private static Window Show(ChromedTitleBar titleBar, SystemDecorations decorations = SystemDecorations.BorderOnly) {
		var window = new Window { Width = 600, Height = 300, SystemDecorations = decorations, Content = titleBar };
		window.Show();
		Dispatcher.UIThread.RunJobs();
		return window;
	}

	/// <summary>
	/// Returns the title bar's template part of the specified name.
	/// </summary>
	/// <param name="titleBar">The title bar.</param>
	/// <param name="name">The name of the part.</param>
	/// <returns>The part.</returns>
	private static Button Part(ChromedTitleBar titleBar, string name)
		=> titleBar.GetVisualDescendants().OfType<Button>().Single(x => x.Name == name);

	/// <summary>The bar sets the window's client-area hints, unless CanConfigureWindowClientArea is false.</summary>
	[AvaloniaFact]
	public void ConfiguresWindowClientAreaUnlessDisabled() {
		var window = new Window { ExtendClientAreaChromeHints = ExtendClientAreaChromeHints.NoChrome, ExtendClientAreaToDecorationsHint = true, ExtendClientAreaTitleBarHeightHint = 40 };
		window.Content = new ChromedTitleBar();
		window.Show();
		Assert.Equal(ExtendClientAreaChromeHints.SystemChrome, window.ExtendClientAreaChromeHints);
		Assert.False(window.ExtendClientAreaToDecorationsHint);
		Assert.Equal(-1, window.ExtendClientAreaTitleBarHeightHint);

		var ownWindow = new Window { ExtendClientAreaChromeHints = ExtendClientAreaChromeHints.NoChrome, ExtendClientAreaToDecorationsHint = true, ExtendClientAreaTitleBarHeightHint = 40 };
		ownWindow.Content = new ChromedTitleBar { CanConfigureWindowClientArea = false };
		ownWindow.Show();
		Assert.Equal(ExtendClientAreaChromeHints.NoChrome, ownWindow.ExtendClientAreaChromeHints);
		Assert.True(ownWindow.ExtendClientAreaToDecorationsHint);
		Assert.Equal(40, ownWindow.ExtendClientAreaTitleBarHeightHint);
	}

	/// <summary>Each caption button's template part acts on the window.</summary>
	[AvaloniaFact]
	public void CaptionButtonsActOnTheWindow() {
		var titleBar = new ChromedTitleBar { IsFullScreenButtonAllowed = true };
		var window = Show(titleBar);
		var closed = false;
		window.Closed += (s, e) => closed = true;

		void Click(string name) {
			var button = Part(titleBar, name);
			var point = button.TranslatePoint(new Point(button.Bounds.Width / 2, button.Bounds.Height / 2), window)!.Value;
			window.MouseDown(point, MouseButton.Left);
			window.MouseUp(point, MouseButton.Left);
			Dispatcher.UIThread.RunJobs();
		}

		Click("PART_MaximizeButton");
		Assert.Equal(WindowState.Maximized, window.WindowState);
		Click("PART_MaximizeButton");
		Assert.Equal(WindowState.Normal, window.WindowState);
		Click("PART_FullScreenButton");
		Assert.Equal(WindowState.FullScreen, window.WindowState);
		Click("PART_FullScreenButton");
		Assert.Equal(WindowState.Normal, window.WindowState);
		Click("PART_MinimizeButton");
		Assert.Equal(WindowState.Minimized, window.WindowState);
		Click("PART_CloseButton");
		Assert.True(closed);
	}

	/// <summary>Off Windows, full system decorations allow no caption button, others allow them, and a disallowed button is hidden.</summary>
	[AvaloniaFact]
	public void FullSystemDecorationsAllowNoButtonsAndOthersAllowThem() {
		var decorated = new ChromedTitleBar();
		Show(decorated, SystemDecorations.Full);
		Assert.False(decorated.IsCloseButtonAllowed || decorated.IsMaximizeButtonAllowed || decorated.IsMinimizeButtonAllowed || decorated.IsFullScreenButtonAllowed);
		Assert.False(decorated.HasCaptionButtons);

		var titleBar = new ChromedTitleBar();
		Show(titleBar);
		Assert.True(titleBar.IsCloseButtonAllowed && titleBar.IsMaximizeButtonAllowed && titleBar.IsMinimizeButtonAllowed);
		Assert.True(titleBar.HasCaptionButtons);
		Assert.False(titleBar.IsFullScreenButtonAllowed);
		Assert.False(Part(titleBar, "PART_FullScreenButton").IsVisible);
		Assert.True(Part(titleBar, "PART_CloseButton").IsVisible);
	}

	/// <summary>CanResize turns maximize, minimize and full screen off and on, and the close button stays enabled.</summary>
	[AvaloniaFact]
	public void CanResizeGovernsResizingButtonsButNotClose() {
		var titleBar = new ChromedTitleBar { IsFullScreenButtonAllowed = true };
		var window = Show(titleBar);

		window.CanResize = false;
		Assert.False(titleBar.IsMaximizeButtonAllowed || titleBar.IsMinimizeButtonAllowed || titleBar.IsFullScreenButtonAllowed);
		Assert.False(Part(titleBar, "PART_MaximizeButton").IsVisible);
		Assert.True(titleBar.IsCloseButtonAllowed);
		Assert.True(Part(titleBar, "PART_CloseButton").IsEnabled);

		window.CanResize = true;
		Assert.True(titleBar.IsMaximizeButtonAllowed && titleBar.IsMinimizeButtonAllowed && titleBar.IsFullScreenButtonAllowed);
		Assert.True(Part(titleBar, "PART_CloseButton").IsEnabled);
	}

	/// <summary>The state pseudo classes follow the window state, one at a time.</summary>
	[AvaloniaFact]
	public void PseudoClassesFollowTheWindow() {
		var titleBar = new ChromedTitleBar();
		var window = Show(titleBar);
		string[] States() => new[] { ":normal", ":maximized", ":minimized", ":fullscreen" }.Where(titleBar.Classes.Contains).ToArray();
		Assert.Equal(new[] { ":normal" }, States());

		window.WindowState = WindowState.Maximized;
		Assert.Equal(new[] { ":maximized" }, States());
		window.WindowState = WindowState.Minimized;
		Assert.Equal(new[] { ":minimized" }, States());
		window.WindowState = WindowState.FullScreen;
		Assert.Equal(new[] { ":fullscreen" }, States());
		window.WindowState = WindowState.Normal;
		Assert.Equal(new[] { ":normal" }, States());
	}

	/// <summary>The :active pseudo class and ThemeProperties.IsActive follow the window's activation.</summary>
	[AvaloniaFact]
	public void ActiveStateFollowsTheWindow() {
		var titleBar = new ChromedTitleBar();
		var window = Show(titleBar);
		Assert.True(window.IsActive);
		Assert.Contains(":active", titleBar.Classes);
		Assert.True(titleBar.GetValue(ThemeProperties.IsActiveProperty));

		window.Hide();
		Dispatcher.UIThread.RunJobs();
		Assert.False(window.IsActive);
		Assert.DoesNotContain(":active", titleBar.Classes);
		Assert.False(titleBar.GetValue(ThemeProperties.IsActiveProperty));
	}

	/// <summary>Left and right content are shown in the bar, as its logical children, or through their templates.</summary>
	[AvaloniaFact]
	public void LeftAndRightContentAreShownAsLogicalChildren() {
		var left = new TextBlock { Text = "Left" };
		var oldRight = new TextBlock();
		var titleBar = new ChromedTitleBar { DataContext = "context", LeftContent = left, RightContent = oldRight };
		Show(titleBar);
		Assert.Same(titleBar, left.GetLogicalParent());
		Assert.Contains(titleBar, left.GetVisualAncestors());
		Assert.Equal("context", left.DataContext);

		titleBar.RightContent = "right";
		titleBar.RightContentTemplate = new FuncDataTemplate<string>((value, scope) => new TextBlock { Name = "Templated", Text = value });
		Dispatcher.UIThread.RunJobs();
		titleBar.UpdateLayout();
		Assert.DoesNotContain(oldRight, titleBar.GetLogicalChildren());
		Assert.Equal("right", titleBar.GetVisualDescendants().OfType<TextBlock>().Single(x => x.Name == "Templated").Text);
	}

	/// <summary>A bar taken out of its window has no caption buttons and no longer follows the window.</summary>
	[AvaloniaFact]
	public void DetachedTitleBarLetsTheWindowGo() {
		var titleBar = new ChromedTitleBar();
		var window = Show(titleBar);
		window.Content = null;
		Dispatcher.UIThread.RunJobs();
		Assert.False(titleBar.IsCloseButtonAllowed || titleBar.IsMaximizeButtonAllowed || titleBar.IsMinimizeButtonAllowed || titleBar.IsFullScreenButtonAllowed);
		Assert.False(titleBar.HasCaptionButtons);

		window.WindowState = WindowState.Maximized;
		Assert.Contains(":normal", titleBar.Classes);
		Assert.DoesNotContain(":maximized", titleBar.Classes);
	}

}
