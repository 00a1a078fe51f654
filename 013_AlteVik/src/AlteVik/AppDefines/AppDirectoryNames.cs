/*
 * Holds folder names as string constants. Being const, the values are compiled into every caller,
 * so changing one means rebuilding those callers. Two of the names contain a space.
 */
namespace AlteVik.AppDefines
{
    public class AppDirectoryNames
    {
        public const string Configuration = "Config";
        public const string Data = "Data";
        public const string KeyPad = "KeyPad";
        public const string Image = "Image";
        public const string CategoryImage = "CategoryImage";
        public const string Caption = "Caption";
        public const string Original = "Original";
        public const string Label = "Label";
        public const string Video = "Video";
        public const string ParameterFile = "Parameter File";
        public const string RecycleImage = "Recycle Image";
    }
}
