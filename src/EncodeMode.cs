/// <summary>
/// Lists five text encoding choices, named like .NET's Encoding properties.
/// </summary>
public enum EncodeMode
{
	ASCII,
	UTF7,
	UTF8,
	Unicode,
	UTF32,
}
