/*
 * File kinds tagged with extension attributes: Image lists nine, Text lists one, and Other lists
 * none. Other is value 0 and so the default.
 */
namespace de.BrileTia.WELDELIO.WWS.Objects
{
	public enum WWSFileType
	{
		Other = 0,
		[WWSFileTypeExtension(".jpg")]
		[WWSFileTypeExtension(".jpeg")]
		[WWSFileTypeExtension(".png")]
		[WWSFileTypeExtension(".bmp")]
		[WWSFileTypeExtension(".tif")]
		[WWSFileTypeExtension(".tiff")]
		[WWSFileTypeExtension(".gif")]
		[WWSFileTypeExtension(".ico")]
		[WWSFileTypeExtension(".wdp")]
		Image = 1,
		[WWSFileTypeExtension(".txt")]
		Text = 2,
	}
}
