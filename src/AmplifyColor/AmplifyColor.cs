/*
 * Declares the Quality and Tonemapping enums, each valued from 0 in declared order.
 */
namespace AmplifyColor
{
	public enum Quality
	{
		Mobile,
		Standard
	}

	public enum Tonemapping
	{
		Disabled,
		Photographic,
		FilmicHable,
		FilmicACES
	}
}
