/*
 * Flags in which All is 3, meaning Objects plus Arrays, so All leaves out Auto (4).
 */
using System;

namespace Newtonsoft.Json
{
	[Flags]
	public enum TypeNameHandling
	{
		None = 0,
		Objects = 1,
		Arrays = 2,
		Auto = 4,
		All = 3
	}
}
