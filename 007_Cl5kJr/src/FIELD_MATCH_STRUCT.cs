/*
 * Value type holding an index and three further integers, cl5000, cl5000j and lp17, all set
 * through the constructor.
 */
namespace Cl5kJr
{
    public struct FIELD_MATCH_STRUCT
    {
        public FIELD_MATCH_STRUCT(int _index, int _cl5000, int _cl5000j, int _lp17)
        {
            index = _index;
            cl5000 = _cl5000;
            cl5000j = _cl5000j;
            lp17 = _lp17;
        }

        public int index;

        public int cl5000;

        public int cl5000j;

        public int lp17;
    }
}
