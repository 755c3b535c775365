using ActiproSoftware.UI.Avalonia.Themes;
using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.Metadata;
using Avalonia.Controls.Primitives;
using Avalonia.Controls.Templates;
using Avalonia.Input;
using Avalonia.Interactivity;
using Avalonia.LogicalTree;
using Avalonia.Metadata;
using Avalonia.Platform;
using Avalonia.VisualTree;
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace ActiproSoftware.UI.Avalonia.Controls;

/// <summary>
/// A <see cref="TopLevel"/> title bar that integrates with the window theme.
/// </summary>
[PseudoClasses(":active")]
[PseudoClasses(":fullscreen", ":maximized", ":minimized", ":normal")]
[TemplatePart("PART_CloseButton", typeof(Button))]
[TemplatePart("PART_FullScreenButton", typeof(Button))]
[TemplatePart("PART_MaximizeButton", typeof(Button))]
[TemplatePart("PART_MinimizeButton", typeof(Button))]
public class ChromedTitleBar : ContentControl {

	/// <summary>Identifies the <see cref="AllowWindowDragOnPointerPressed"/> dependency property.</summary>
	public static readonly StyledProperty<bool> AllowWindowDragOnPointerPressedProperty = AvaloniaProperty.Register<ChromedTitleBar, bool>(nameof(AllowWindowDragOnPointerPressed), defaultValue: true);

	/// <summary>Identifies the <see cref="CanConfigureWindowClientAreaProperty"/> dependency property.</summary>
	public static readonly StyledProperty<bool> CanConfigureWindowClientAreaProperty = AvaloniaProperty.Register<ChromedTitleBar, bool>(nameof(CanConfigureWindowClientArea), defaultValue: true);

	/// <summary>Identifies the <see cref="HasCaptionButtonsProperty"/> dependency property.</summary>
	public static readonly DirectProperty<ChromedTitleBar, bool> HasCaptionButtonsProperty = AvaloniaProperty.RegisterDirect<ChromedTitleBar, bool>(nameof(HasCaptionButtons), x => x.HasCaptionButtons);

	/// <summary>Identifies the <see cref="IsCloseButtonAllowed"/> dependency property.</summary>
	public static readonly StyledProperty<bool> IsCloseButtonAllowedProperty = AvaloniaProperty.Register<ChromedTitleBar, bool>(nameof(IsCloseButtonAllowed), defaultValue: true, coerce: IsCloseButtonAllowedPropertyCoerceValue);

	/// <summary>Identifies the <see cref="IsFullScreenButtonAllowedProperty"/> dependency property.</summary>
	public static readonly StyledProperty<bool> IsFullScreenButtonAllowedProperty = AvaloniaProperty.Register<ChromedTitleBar, bool>(nameof(IsFullScreenButtonAllowed), defaultValue: false, coerce: IsFullScreenButtonAllowedPropertyCoerceValue);

	/// <summary>Identifies the <see cref="IsMaximizeButtonAllowedProperty"/> dependency property.</summary>
	public static readonly StyledProperty<bool> IsMaximizeButtonAllowedProperty = AvaloniaProperty.Register<ChromedTitleBar, bool>(nameof(IsMaximizeButtonAllowed), defaultValue: true, coerce: IsFullScreenButtonAllowedPropertyCoerceValue);

	/// <summary>Identifies the <see cref="IsMinimizeButtonAllowedProperty"/> dependency property.</summary>
	public static readonly StyledProperty<bool> IsMinimizeButtonAllowedProperty = AvaloniaProperty.Register<ChromedTitleBar, bool>(nameof(IsMinimizeButtonAllowed), defaultValue: true, coerce: IsFullScreenButtonAllowedPropertyCoerceValue);

	/// <summary>Identifies the <see cref="LeftContentProperty"/> dependency property.</summary>
	public static readonly StyledProperty<object?> LeftContentProperty = AvaloniaProperty.Register<ChromedTitleBar, object?>(nameof(LeftContent));

	/// <summary>Identifies the <see cref="LeftContentTemplateProperty"/> dependency property.</summary>
	public static readonly StyledProperty<IDataTemplate?> LeftContentTemplateProperty = AvaloniaProperty.Register<ChromedTitleBar, IDataTemplate?>(nameof(LeftContentTemplate));

	/// <summary>Identifies the <see cref="RightContentProperty"/> dependency property.</summary>
	public static readonly StyledProperty<object?> RightContentProperty = AvaloniaProperty.Register<ChromedTitleBar, object?>(nameof(RightContent));

	/// <summary>Identifies the <see cref="RightContentTemplateProperty"/> dependency property.</summary>
	public static readonly StyledProperty<IDataTemplate?> RightContentTemplateProperty = AvaloniaProperty.Register<ChromedTitleBar, IDataTemplate?>(nameof(RightContentTemplate));

	private bool hasCaptionButtons;
	private Button? buttonClose;
	private global::Avalonia.Controls.Window? window;

	/// <summary>
	/// Initializes static members of the <see cref="ChromedTitleBar"/> class.
	/// </summary>
	static ChromedTitleBar() {
		// Left and right content are added as logical children, so that resource lookup, styling
		// and data context reach objects set on these properties.
		LeftContentProperty.Changed.AddClassHandler<ChromedTitleBar>((x, e) => x.OnContentChanged(e));
		RightContentProperty.Changed.AddClassHandler<ChromedTitleBar>((x, e) => x.OnContentChanged(e));
	}

	/// <summary>
	/// Extends the window frame into the client area.
	/// </summary>
	/// <param name="hwnd">The window handle.</param>
	/// <param name="margins">The margins to use when extending the frame.</param>
	/// <returns>The result code.</returns>
	[DllImport("dwmapi.dll", EntryPoint = "DwmExtendFrameIntoClientArea")]
	internal static extern int DwmExtendFrameIntoClientArea(IntPtr hwnd, ref MARGINS margins);

	/// <summary>
	/// Redraws the background surface.
	/// </summary>
	private void DrawBackgroundSurface() {
		if (window == null)
			return;

		// A one-pixel frame margin on each side lets the window manager keep drawing the frame and
		// shadow around the borderless client area. The window state changes the frame, so this is
		// redone whenever WindowState changes.
		if (EnvironmentHelper.IsWindows10()) {
			MARGINS margins = new () { cxLeftWidth = 1, cxRightWidth = 1, cyTopHeight = 1, cyBottomHeight = 1 };
			// When there is no native handle yet, IntPtr.Zero is passed and the returned result
			// code is ignored. The call is repeated on Loaded, when the handle exists.
			DwmExtendFrameIntoClientArea(window.TryGetPlatformHandle()?.Handle ?? IntPtr.Zero, ref margins);
		}
	}

	/// <summary>
	/// Coerces the <see cref="IsCloseButtonAllowedProperty"/>.
	/// </summary>
	/// <param name="obj">The dependency object to perform the action on.</param>
	/// <param name="value">The value to coerce.</param>
	/// <returns>The coerced value.</returns>
	private static bool IsCloseButtonAllowedPropertyCoerceValue(AvaloniaObject obj, bool value) {
		if (obj is ChromedTitleBar titleBar) {
			// A derived class that returns false for IsIntegratedWithParentWindow skips every
			// window-based restriction, and the requested value passes through unchanged.
			if (titleBar.IsIntegratedWithParentWindow) {
				var window = titleBar.Window;

				// Do not allow without a window, or where full system decorations supply the caption buttons
				if (window == null)
					return false;
				else {
					// On Windows the title bar always draws its own caption buttons, because the
					// chrome hints are set to NoChrome. Elsewhere, full system decorations already
					// supply them, so showing ours would duplicate them.
					if (!OperatingSystem.IsWindows())
						if (window.SystemDecorations.HasFlag(SystemDecorations.Full))
							return false;
				}
			}
		}

		return value;
	}

	/// <summary>
	/// Coerces the <see cref="IsFullScreenButtonAllowedProperty"/>, <see cref="IsMaximizeButtonAllowedProperty"/> and <see cref="IsMinimizeButtonAllowedProperty"/>.
	/// </summary>
	/// <param name="obj">The dependency object to perform the action on.</param>
	/// <param name="value">The value to coerce.</param>
	/// <returns>The coerced value.</returns>
	private static bool IsFullScreenButtonAllowedPropertyCoerceValue(AvaloniaObject obj, bool value) {
		// Off Windows, a window with CanResize false cannot be maximized or made full screen, so
		// these buttons are coerced to false. On Windows only the close-button rules apply.
		if (!OperatingSystem.IsWindows()) {

			// Do not allow when the window cannot be resized
			var window = (obj as ChromedTitleBar)?.Window;
			if ((window != null) && (!window.CanResize))
				return false;
		}

		// Chaining into the close-button coercion means the minimize, maximize and full-screen
		// buttons are also forced off when the window is missing or, off Windows, when full system
		// decorations already draw them. A button is allowed only if both checks pass.
		return IsCloseButtonAllowedPropertyCoerceValue(obj, value);
	}

	/// <summary>
	/// Raised when the content changes.
	/// </summary>
	/// <param name="e">An <see cref="AvaloniaPropertyChangedEventArgs"/> that contains the event data.</param>
	private void OnContentChanged(AvaloniaPropertyChangedEventArgs e) {

		// Remove old
		if (e.OldValue is ILogical oldContent)
			LogicalChildren.Remove(oldContent);

		// Add new
		if (e.NewValue is ILogical newContent)
			LogicalChildren.Add(newContent);
	}

	/// <summary>
	/// Called when the window loads.
	/// </summary>
	/// <param name="sender">The sender object.</param>
	/// <param name="e">The <see cref="RoutedEventArgs"/> instance containing the event data.</param>
	private void OnLoaded(object? sender, RoutedEventArgs e) {
		// The frame is extended again once the window has loaded, because its native handle may
		// not exist when the window is first assigned.
		this.DrawBackgroundSurface();
	}

	/// <summary>
	/// Called when a window property changes.
	/// </summary>
	/// <param name="sender">The object that raised the event.</param>
	/// <param name="e">An <see cref="AvaloniaPropertyChangedEventArgs"/> instance that contains event data.</param>
	private void OnWindowPropertyChanged(object? sender, AvaloniaPropertyChangedEventArgs e) {
		if (!this.IsIntegratedWithParentWindow)
			return;

		// The three tracked properties map to the three things that depend on them: active
		// styling, the frame margins together with the state pseudo classes, and button allowance.
		if (e.Property == WindowBase.IsActiveProperty) {
			this.UpdatePseudoClasses();
			// The active flag is also pushed to the theme as an attached property, so theme
			// resources can react to it beyond this control's pseudo classes.
			ThemeProperties.SetIsActive(this, this.Window?.IsActive ?? false);
		} else if (e.Property == global::Avalonia.Controls.Window.WindowStateProperty) {
			this.DrawBackgroundSurface();
			this.UpdatePseudoClasses();
		} else if (e.Property == global::Avalonia.Controls.Window.CanResizeProperty) {
			this.UpdateCaptionButtons();
		}
	}

	/// <summary>
	/// Updates the caption button properties.
	/// </summary>
	private void UpdateCaptionButtons() {

		// Coerce the caption button properties
		this.CoerceValue(IsCloseButtonAllowedProperty);
		// Each allowance property is re-coerced explicitly. Coercion reads window state such as
		// CanResize and SystemDecorations, which changes without the property itself changing.
		this.CoerceValue(IsFullScreenButtonAllowedProperty);
		this.CoerceValue(IsMaximizeButtonAllowedProperty);
		this.CoerceValue(IsMinimizeButtonAllowedProperty);

		// Enable the close button, whether or not the window can be resized
		if (this.buttonClose != null)
			this.buttonClose.IsEnabled = true;

		// Update if any caption buttons are allowed
		this.HasCaptionButtons = this.IsCloseButtonAllowed || this.IsFullScreenButtonAllowed || this.IsMaximizeButtonAllowed || this.IsMinimizeButtonAllowed;
	}

	/// <summary>
	/// Updates the pseudo classes.
	/// </summary>
	private void UpdatePseudoClasses() {
		if (this.Window == null)
			return;

		switch (this.Window.WindowState) {
			case WindowState.FullScreen:
				this.PseudoClasses.Add(":fullscreen");
				this.PseudoClasses.Remove(":maximized");
				this.PseudoClasses.Remove(":minimized");
				this.PseudoClasses.Remove(":normal");
				break;
			case WindowState.Maximized:
				this.PseudoClasses.Add(":maximized");
				this.PseudoClasses.Remove(":fullscreen");
				this.PseudoClasses.Remove(":minimized");
				this.PseudoClasses.Remove(":normal");
				break;
			case WindowState.Minimized:
				this.PseudoClasses.Add(":minimized");
				this.PseudoClasses.Remove(":fullscreen");
				this.PseudoClasses.Remove(":maximized");
				this.PseudoClasses.Remove(":normal");
				break;
			case WindowState.Normal:
				this.PseudoClasses.Add(":normal");
				this.PseudoClasses.Remove(":fullscreen");
				this.PseudoClasses.Remove(":maximized");
				this.PseudoClasses.Remove(":minimized");
				break;
			default:
				break;
		}

		// Set adds or removes ":active" in one call, so it always matches IsActive.
		this.PseudoClasses.Set(":active", this.Window.IsActive);
	}

	/// <summary>
	/// Updates the client area settings of the specified window.
	/// </summary>
	/// <param name="window">The window.</param>
	private void UpdateWindowClientSetting(global::Avalonia.Controls.Window? window) {
		// Nothing is written to the window when CanConfigureWindowClientArea is false. The app is
		// then responsible for the ExtendClientArea settings.
		if (this.CanConfigureWindowClientArea && (window != null)) {
			if (!OperatingSystem.IsWindows()) {
				window.ExtendClientAreaChromeHints = ExtendClientAreaChromeHints.SystemChrome;
				window.ExtendClientAreaToDecorationsHint = false;
				// A value of -1 asks Avalonia to use the platform's default title-bar height
				// rather than a fixed one.
				window.ExtendClientAreaTitleBarHeightHint = -1;
			} else {
				// NoChrome removes the system caption buttons so that the templated buttons
				// replace them. ArrangeOverride then supplies the height hint.
				window.ExtendClientAreaChromeHints = ExtendClientAreaChromeHints.NoChrome;
				window.ExtendClientAreaToDecorationsHint = true;
			}
		}
	}

	/// <summary>
	/// Gets or sets the window.
	/// </summary>
	/// <value>The window.</value>
	private global::Avalonia.Controls.Window? Window {
		get => this.window;
		set {
			// Assigning the same window again returns early, so handlers are never subscribed
			// twice.
			if (this.window == value)
				return;

			// Handlers are detached from the previous window before switching, so a closed or
			// replaced window no longer drives this control.
			if (this.window != null) {
				this.window.Loaded -= this.OnLoaded;
				this.window.PropertyChanged -= this.OnWindowPropertyChanged;
				this.UpdateWindowClientSetting(this.window);
			}

			this.window = value;

			// Pseudo classes are set right away, because no WindowState or IsActive change event
			// arrives for the window's current state.
			if (this.window != null) {
				this.window.Loaded += this.OnLoaded;
				this.window.PropertyChanged += this.OnWindowPropertyChanged;
				this.UpdateWindowClientSetting(this.window);

				this.UpdatePseudoClasses();
			}

			// The caption buttons are re-coerced on every change, including to null. Without a
			// window the coercion turns every button off.
			this.UpdateCaptionButtons();
		}
	}

	/// <summary>
	/// Gets or sets a value indicating whether to allow the window to be dragged by a pointer press.
	/// </summary>
	/// <value><c>true</c> to allow the window to be dragged by a pointer press; otherwise, <c>false</c>.</value>
	public bool AllowWindowDragOnPointerPressed {
		get => GetValue(AllowWindowDragOnPointerPressedProperty);
		set => SetValue(AllowWindowDragOnPointerPressedProperty, value);
	}

	/// <summary>
	/// Arranges the content of the <see cref="T:Avalonia.Controls.TemplatedControl" />.
	/// </summary>
	/// <param name="finalSize">The size that this element has been given to fit itself in.</param>
	/// <returns>The size that the control occupied.</returns>
	protected override Size ArrangeOverride(Size finalSize) {
		// The title-bar height hint follows the arranged height on every arrange pass, so the
		// window's draggable caption region always matches this control's height. For example, a
		// 32-pixel-high bar gives a 32-pixel hint.
		if (this.CanConfigureWindowClientArea && (this.Window != null))
			if (OperatingSystem.IsWindows())
				this.Window.ExtendClientAreaTitleBarHeightHint = finalSize.Height;

		return base.ArrangeOverride(finalSize);
	}

	/// <summary>
	/// Gets or sets a value indicating whether the title bar can configure the window's client area.
	/// </summary>
	/// <remarks>
	/// Setting this to <c>true</c> (the default) does the following:
	/// <list type="bullet">
	/// <item>
	/// <term>Windows</term>
	/// <description>
	/// <see cref="global::Avalonia.Controls.Window.ExtendClientAreaChromeHints"/> is set to <see cref="ExtendClientAreaChromeHints.NoChrome"/>.<br/>
	/// <see cref="global::Avalonia.Controls.Window.ExtendClientAreaTitleBarHeightHint"/> is also set to the height of the title bar.</description>
	/// </item>
	/// <item>
	/// <term>Linux</term>
	/// <description><see cref="global::Avalonia.Controls.Window.ExtendClientAreaChromeHints"/> is set to <see cref="ExtendClientAreaChromeHints.SystemChrome"/>.<br/></description>
	/// </item>
	/// </list>
	/// <br/>
	/// Setting this to <c>false</c> allows you to do this manually, such as just setting <c>Window.ExtendClientArea* properties</c> and doing full control yourself.
	/// </remarks>
	/// <value><c>true</c> if the title bar can configure window's client area; otherwise, <c>false</c>.</value>
	public bool CanConfigureWindowClientArea {
		get => this.GetValue(CanConfigureWindowClientAreaProperty);
		set => this.SetValue(CanConfigureWindowClientAreaProperty, value);
	}

	/// <summary>
	/// Gets a value indicating whether a window has caption buttons.
	/// </summary>
	/// <value><see langword="true" /> if a window has caption buttons; otherwise, <see langword="false" />.</value>
	public bool HasCaptionButtons {
		get => this.hasCaptionButtons;
		// SetAndRaise raises the change notification only when the value actually changes.
		private set => this.SetAndRaise(HasCaptionButtonsProperty, ref this.hasCaptionButtons, value);
	}

	/// <summary>
	/// Gets or sets a value indicating whether the close button is allowed to be displayed.
	/// </summary>
	/// <value>
	/// <see langword="true" /> if the close button is allowed to be displayed; otherwise, <see langword="false" />.
	/// </value>
	public bool IsCloseButtonAllowed {
		get => this.GetValue(IsCloseButtonAllowedProperty);
		set => this.SetValue(IsCloseButtonAllowedProperty, value);
	}

	/// <summary>
	/// Gets or sets a value indicating whether the full screen button is allowed to be displayed.
	/// </summary>
	/// <value>
	/// <see langword="true" /> if the full screen button is allowed to be displayed; otherwise, <see langword="false" />.
	/// </value>
	public bool IsFullScreenButtonAllowed {
		get => this.GetValue(IsFullScreenButtonAllowedProperty);
		set => this.SetValue(IsFullScreenButtonAllowedProperty, value);
	}

	/// <summary>
	/// Gets a value indicating whether this instance is integrated with a parent window.
	/// </summary>
	/// <value><see langword="true" /> if this instance is integrated with a parent window; otherwise, <see langword="false" />.</value>
	protected virtual bool IsIntegratedWithParentWindow => true;

	/// <summary>
	/// Gets or sets a value indicating whether the maximize button is allowed to be displayed.
	/// </summary>
	/// <value>
	/// <see langword="true" /> if the maximize button is allowed to be displayed; otherwise, <see langword="false" />.
	/// </value>
	public bool IsMaximizeButtonAllowed {
		get => this.GetValue(IsMaximizeButtonAllowedProperty);
		set => this.SetValue(IsMaximizeButtonAllowedProperty, value);
	}

	/// <summary>
	/// Gets or sets a value indicating whether the minimize button is allowed to be displayed.
	/// </summary>
	/// <value>
	/// <see langword="true" /> if the minimize button is allowed to be displayed; otherwise, <see langword="false" />.
	/// </value>
	public bool IsMinimizeButtonAllowed {
		get => this.GetValue(IsMinimizeButtonAllowedProperty);
		set => this.SetValue(IsMinimizeButtonAllowedProperty, value);
	}

	/// <summary>
	/// Gets or sets the left content.
	/// </summary>
	/// <value>
	/// The left content.
	/// </value>
	public object? LeftContent {
		get => this.GetValue(LeftContentProperty);
		set => this.SetValue(LeftContentProperty, value);
	}

	/// <summary>
	/// Gets or sets the left content template.
	/// </summary>
	/// <value>
	/// The left content template.
	/// </value>
	public IDataTemplate? LeftContentTemplate {
		get => this.GetValue(LeftContentTemplateProperty);
		set => this.SetValue(LeftContentTemplateProperty, value);
	}

	/// <summary>
	/// Invoked when the window's template has been applied. Extend this class to extract values from the template.
	/// </summary>
	/// <param name="e">A <see cref="T:Avalonia.Controls.TemplateAppliedEventArgs" /> that contains the event data.</param>
	protected override void OnApplyTemplate(TemplateAppliedEventArgs e) {
		base.OnApplyTemplate(e);

		// Button handlers
		var buttonMinimize = e.NameScope.Get<Button>("PART_MinimizeButton");
		var buttonMaximize = e.NameScope.Get<Button>("PART_MaximizeButton");
		var buttonClose = e.NameScope.Get<Button>("PART_CloseButton");
		var buttonFullScreen = e.NameScope.Get<Button>("PART_FullScreenButton");

		// The background is only hit test visible on platforms other than Windows
		var background = e.NameScope.Get<InputElement>("PART_Background");
		// On Windows the background ignores hit testing, so presses pass through to the non-client
		// caption area that the extended frame provides. Elsewhere the background takes the press,
		// and OnPointerPressed drags the window.
		if (background != null)
			background.IsHitTestVisible = !OperatingSystem.IsWindows();

		buttonClose.Click += (s, e) => this.OnClose();
		buttonMaximize.Click += (s, e) => this.OnToggleMaximized();
		buttonMinimize.Click += (s, e) => this.OnMinimize();
		buttonFullScreen.Click += (s, e) => this.OnToggleFullScreen();

		// Only the close button is kept, because UpdateCaptionButtons sets its IsEnabled later.
		this.buttonClose = buttonClose;

		// The coercion runs again after the template is applied, so the close button is enabled
		// and the caption buttons reflect the current window.
		this.UpdateCaptionButtons();
	}

	/// <summary>
	/// Invoked when the control is attached to a visual hierarchy. Extend this class to respond to being attached.
	/// </summary>
	/// <param name="e">A <see cref="T:Avalonia.VisualTreeAttachmentEventArgs" /> that contains the event data.</param>
	protected override void OnAttachedToVisualTree(VisualTreeAttachmentEventArgs e) {
		base.OnAttachedToVisualTree(e);

		if (!this.IsIntegratedWithParentWindow)
			return;

		// VisualRoot is not a Window when the bar is hosted in another TopLevel. In that case
		// Window becomes null, and all buttons coerce to false.
		this.Window = this.VisualRoot as global::Avalonia.Controls.Window;
	}

	/// <summary>
	/// Called when extending client titlebar, if we are integrated with a true <see cref="Window"/>, close it.
	/// </summary>
	protected virtual void OnClose() {
		if (this.Window == null)
			return;

		this.Window.Close();
	}

	/// <summary>
	/// Invoked when the control is removed from a visual hierarchy. Extend this class to respond to being removed.
	/// </summary>
	/// <param name="e">A <see cref="T:Avalonia.VisualTreeAttachmentEventArgs" /> that contains the event data.</param>
	protected override void OnDetachedFromVisualTree(VisualTreeAttachmentEventArgs e) {
		base.OnDetachedFromVisualTree(e);

		// Clearing the window here unsubscribes the handlers, so a detached title bar does not
		// keep receiving window events.
		this.Window = null;
	}

	/// <summary>
	/// Called when extending client titlebar, if we are integrated with a true <see cref="Window"/>, minimize it.
	/// </summary>
	protected virtual void OnMinimize() {
		if (this.Window == null)
			return;

		this.Window.WindowState = WindowState.Minimized;
	}

	/// <summary>
	/// Invoked when a pointer is pressed over the control. Extend this class to respond to pressed events.
	/// </summary>
	/// <param name="e">A <see cref="PointerPressedEventArgs"/> that contains the event data.</param>
	protected override void OnPointerPressed(PointerPressedEventArgs e) {
		base.OnPointerPressed(e);
		// Presses already handled by child controls such as the caption buttons never start a
		// drag.
		if (e.Handled)
			return;

		// Only the left button starts a drag. A right press is left free for context menus.
		if (!e.GetCurrentPoint(this).Properties.IsLeftButtonPressed)
			return;

		// A press inside a MenuItem, including the item itself, must open the menu rather than
		// start a window drag.
		if (e.Source is Visual source) {
			if (source.FindAncestorOfType<MenuItem>(true) != null)
				return;
		}

		if (!this.AllowWindowDragOnPointerPressed)
			return;

		var window = this.Window;
		if (window == null)
			return;

		// BeginMoveDrag hands the move over to the platform and needs the originating pointer
		// event.
		window.BeginMoveDrag(e);
	}

	/// <summary>
	/// Called when extending client titlebar, if we are integrated with a true <see cref="Window"/>, toggle it between full-screen and restored (full-screen mode).
	/// </summary>
	protected virtual void OnToggleFullScreen() {
		if (this.Window == null)
			return;

		// The button toggles between full screen and Normal, so leaving full screen always
		// restores to Normal, even from an earlier maximized state.
		this.Window.WindowState = this.Window.WindowState == WindowState.FullScreen ? WindowState.Normal : WindowState.FullScreen;
	}

	/// <summary>
	/// Called when extending client titlebar, if we are integrated with a true <see cref="Window"/>, toggle it between maximized and restored.
	/// </summary>
	protected virtual void OnToggleMaximized() {
		if (this.Window == null)
			return;

		this.Window.WindowState = this.Window.WindowState == WindowState.Maximized ? WindowState.Normal : WindowState.Maximized;
	}

	/// <summary>
	/// Gets or sets the right content.
	/// </summary>
	/// <value>
	/// The right content.
	/// </value>
	public object? RightContent {
		get => this.GetValue(RightContentProperty);
		set => this.SetValue(RightContentProperty, value);
	}

	/// <summary>
	/// Gets or sets the right content template.
	/// </summary>
	/// <value>
	/// The right content template.
	/// </value>
	public IDataTemplate? RightContentTemplate {
		get => this.GetValue(RightContentTemplateProperty);
		set => this.SetValue(RightContentTemplateProperty, value);
	}

	/// <summary>
	/// This structure extends the margins of a window into the client region.
	/// It is used by functions such as DwmExtendFrameIntoClientArea.
	/// </summary>
	internal struct MARGINS {

		/// <summary>
		/// Width of the left border that retains its size.
		/// </summary>
		public int cxLeftWidth;

		/// <summary>
		/// Width of the right border that retains its size.
		/// </summary>
		public int cxRightWidth;

		/// <summary>
		/// Height of the top border that retains its size.
		/// </summary>
		public int cyTopHeight;

		/// <summary>
		/// Height of the bottom border that retains its size.
		/// </summary>
		public int cyBottomHeight;

	}

}
