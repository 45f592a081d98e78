/*
 * Holds a name and a distinguished name as public fields, both starting empty.
 */
namespace DataCollectorGui
{
    public class MyOu

    {
        public string ouName = "";
        public string distinguishedName = "";

    }
}
