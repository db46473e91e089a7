/*
 * Bit flags for receptor sides; e.g. Left | Top gives 3.
 */
using System;

namespace VALTEMEX.Drawings.Contracts.Input
{
	[Flags]
	public enum FrontOfLoadReceptor
	{
		Left = 1,
		Top = 2,
		Right = 4,
		Bottom = 8
	}
}
