/*
 * IronSource banner positions and sizes with codes set explicitly from 1; System supplies the
 * Obsolete attribute.
 */
using System;

public enum IronSourceBannerPosition {
	TOP = 1,
	BOTTOM = 2
}

public enum IronSourceBannerSize {
	BANNER = 1,
	LARGE_BANNER = 2,
	RECTANGLE_BANNER = 3,
	/// <summary>
	/// Obsolete makes the compiler warn wherever TABLET_BANNER is used.
	/// </summary>
	[Obsolete]
	TABLET_BANNER = 4,
	SMART_BANNER = 5
}
