/*
 * Orders MyOu objects by ouName through culture-sensitive String.Compare, for use in sorting.
 */
using System;
using System.Collections.Generic;

namespace DataCollectorGui
{
    class MyOuComparer: IComparer<MyOu>
    {



        public int Compare(MyOu x, MyOu y)
        {

            // A null x or y throws here; the exception is swallowed, so the pair compares as
            // equal.
            try
            {

            if (x.ouName != y.ouName)
                    return String.Compare(x.ouName, y.ouName);
            }


            catch
            {
            }

            return 0;

        }


    }


}
