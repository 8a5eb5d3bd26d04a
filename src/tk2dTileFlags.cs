using UnityEngine;
using System;

/// <summary>
/// Flags for tk2dTileMap
/// </summary>
[Flags]
public enum tk2dTileFlags
{
	// Tile flip mask
	None			= 0,
	/// <summary>
	/// Flip and rotate flags lie in high bits, above the bits used for the tile index, so both
	/// share one int.
	/// </summary>
	FlipX			= 0x01000000,
	FlipY			= 0x02000000,
	Rot90 			= 0x04000000,
}
