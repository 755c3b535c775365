using System;

namespace ActiproSoftware.UI.Avalonia.Controls;

/// <summary>
/// Provides information about the operating system the application runs on.
/// </summary>
internal static class EnvironmentHelper {

	/// <summary>
	/// Returns whether the application runs on Windows 10 or later.
	/// </summary>
	/// <returns><see langword="true" /> on Windows 10 or later; otherwise, <see langword="false" />.</returns>
	public static bool IsWindows10() => OperatingSystem.IsWindowsVersionAtLeast(10);

}
