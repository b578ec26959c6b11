/*
 * Image effect options: bloom blend mode, HDR bloom switch, lens flare style and basic or complex
 * tweak mode.
 */
namespace UnityStandardAssets.ImageEffects {
	public enum BloomScreenBlendMode {
		Screen, Add
	}

	public enum HDRBloomMode {
		Auto, On, Off
	}

	public enum LensflareStyle34 {
		Ghosting, Anamorphic, Combined
	}

	public enum TweakMode34 {
		Basic, Complex
	}
}
