/*
 * Holds one dialog filter string of description|pattern pairs: four image types plus all files.
 */
namespace AlteVik.AppDefines
{
    public static class AppImageFileFilter
    {
        public const string ImageFileFilter =
            "JPEG (*.jpg)|*.jpg|PNG (*.png)|*.png|GIF (*.gif)|*.gif|Bitmap (*.bmp)|*.bmp|All Files (*.*)|*.*";
    }
}
