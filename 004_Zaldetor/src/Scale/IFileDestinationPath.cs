/*
 * Exposes a readable and writable destination path string for implementers to hold.
 */
namespace Zaldetor.Scale
{
    public interface IFileDestinationPath
    {
        string DestinationPath
        {
            get; set;
        }
    }
}
