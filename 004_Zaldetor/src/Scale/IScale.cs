/*
 * Reports a scale's model, kind, nation, ingredient send size, name and version.
 */
namespace Zaldetor.Scale
{
    public interface IScale
    {
        int GetModel();
        int GetKind();
        int GetNation();
        int GetIngredientSendSize();
        string GetName();
        string GetVersion();
    }
}
