/*
 * Numbering starts at 1, so members run 1 to 5 and default(CBLevelType) matches none.
 */
using UnityEngine;

namespace ChartboostSDK
{
	public enum CBLevelType
	{
		HIGHEST_LEVEL_REACHED = 1,
		CURRENT_AREA,
		CHARACTER_LEVEL,
		OTHER_SEQUENTIAL,
		OTHER_NONSEQUENTIAL,
	};
}
