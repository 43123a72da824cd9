/*
 * Serializable platform values from UNKNOWN at 0 through EDITOR at 8, plus ALL at 9.
 */
using System;

namespace galrerel
{
	[Serializable]
	public enum Platform
	{
		UNKNOWN,
		ANDROID,
		IOS,
		WINDOWS_PHONE_8,
		WINDOWS_RT,
		LINUX,
		PS4,
		XBOX_ONE,
		EDITOR,
		ALL
	}
}
