// Stand-in for Independentsoft.Office (not served): a three-state switch; Undefined leaves the property out of the file.
namespace Independentsoft.Office
{
    public enum ExtendedBoolean
    {
        Undefined = 0,
        None = Undefined,
        True = 1,
        On = True,
        False = 2,
        Off = False,
        FALSE = False
    }
}
