/*
 * Bit flags: Error 1, Warning 2, Information 4, Debug 8; combine them with OR.
 */
using System;
namespace DranoNo.Platform
{
	[Flags]
	public enum MessageTypes
	{
		None = 0,

		Error = 1,
		Warning = (1<<1),
		Information = (1<<2),
		Debug = (1<<3)
	}
}
