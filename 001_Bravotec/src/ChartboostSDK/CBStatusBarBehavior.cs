/*
 * Three status bar handling choices numbered 0 to 2; Ignore is the default.
 */
using UnityEngine;

namespace ChartboostSDK {
	public enum CBStatusBarBehavior
	{
		Ignore,
		RespectButtons,
		Respect,
	};

}
