/*
 * Eight orientations numbered from 1, so zero names no member.
 */
namespace SelvaRa.Library.Imaging
{
	public enum ImageOrientation
	{
		Original = 1,
		MirrorOriginal,
		Half,
		MirrorHalf,
		MirrorThreeQuarter,
		ThreeQuarter,
		MirrorOneQuarter,
		OneQuarter,
	}
}
