/*
 * Requires implementers to report a file name through one method.
 */
namespace Zaldetor.Scale
{
    public interface IFilePath
    {
        string GetFileName();
    }
}
