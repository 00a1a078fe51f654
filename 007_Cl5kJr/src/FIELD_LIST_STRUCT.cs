/*
 * Value type that pairs a field's id and type with its name and sample text, all set by the
 * constructor.
 */
namespace Cl5kJr
{
    public struct FIELD_LIST_STRUCT
    {
        public FIELD_LIST_STRUCT(int _id, int _type, string _name, string _sampleText)
        {
            id = _id;
            type = _type;
            name = _name;
            sampleText = _sampleText;
        }
        public int id;
        public int type;
        public string name;
        public string sampleText;
    }
}
