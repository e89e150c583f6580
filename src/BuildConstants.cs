/*
 * Compile-time description of the build: enums for architecture, distribution, platform and
 * release type, plus constants fixing this build as version 1.2, a Testing release for PC on
 * Windows_x86.
 */
using UnityEngine;
using System;

public static class BuildConstants
{
	public enum Architecture 
	{
		None,
		Linux_Universal,
		OSX_Universal,
		Windows_x86
	}

	public enum Distribution
	{
		None,
	}

	public enum Platform 
	{
		None,
		Linux,
		OSX,
		PC,
	}

	public enum ReleaseType 
	{
		None,
		Release,
		Testing,
	}

	public const string version = "1.2";
	public const ReleaseType releaseType = ReleaseType.Testing;
	/// <summary>
	/// Built from a raw 100-nanosecond tick count; it is static readonly rather than const because
	/// a DateTime cannot be a C# constant.
	/// </summary>
	public static readonly DateTime buildDate = new DateTime (636478230172179733L);
	public const Platform platform = Platform.PC;
	public const Architecture architecture = Architecture.Windows_x86;
	public const Distribution distribution = Distribution.None;
}
