// Stand-in for the scanner maker's NovelImageObjectNS image library: NovelInstance, one stored image,
// which the CT panel names only as a parameter type.
namespace NovelImageObjectNS
{
    public class NovelInstance
    {
    }
}
