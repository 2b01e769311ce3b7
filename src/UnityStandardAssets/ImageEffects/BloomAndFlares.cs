/*
 * Declares two enums, one for lens flare style and one for tweak mode.
 */
using UnityEngine;
namespace UnityStandardAssets.ImageEffects
{
	public enum LensflareStyle34
	{
		Ghosting,
		Anamorphic,
		Combined
	}
	public enum TweakMode34
	{
		Basic,
		Complex
	}
}
