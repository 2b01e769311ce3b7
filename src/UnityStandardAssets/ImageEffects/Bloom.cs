/*
 * Declares enums for HDR bloom mode, screen blend mode and anti-aliasing mode.
 */
using UnityEngine;
namespace UnityStandardAssets.ImageEffects
{
	public enum HDRBloomMode
	{
		Auto,
		On,
		Off
	}

	public enum BloomScreenBlendMode
	{
		Screen,
		Add,
	}
	public enum AAMode
	{
		FXAA2,
		FXAA3Console,
		FXAA1PresetA,
		FXAA1PresetB,
		NFAA,
		SSAA,
		DLAA,
	}
}
