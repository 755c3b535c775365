using Avalonia;
using Avalonia.Controls;

namespace ActiproSoftware.UI.Avalonia.Themes;

/// <summary>
/// Provides attached properties that theme resources can react to.
/// </summary>
public static class ThemeProperties {

	/// <summary>Identifies the <c>IsActive</c> attached property.</summary>
	public static readonly AttachedProperty<bool> IsActiveProperty = AvaloniaProperty.RegisterAttached<Control, bool>("IsActive", typeof(ThemeProperties));

	/// <summary>
	/// Sets whether the window that holds the specified control is active.
	/// </summary>
	/// <param name="control">The control to set the value on.</param>
	/// <param name="value"><see langword="true" /> if the window is active; otherwise, <see langword="false" />.</param>
	public static void SetIsActive(Control control, bool value) => control.SetValue(IsActiveProperty, value);

}
