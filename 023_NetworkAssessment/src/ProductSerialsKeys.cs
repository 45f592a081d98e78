/*
 * Two comparers sort ProductSerialKey records: one by product name then serial, the other by
 * publisher, product name, then serial.
 */
using System;
using System.Collections.Generic;

namespace NetworkAssessment
{
    class ProductSerialKeyComparerProductName : IComparer<ProductSerialKey>
    {
        public int Compare(ProductSerialKey x, ProductSerialKey y) {
            try
            {
                // != tests equality ordinally, while String.Compare orders culture-sensitively. A
                // null x or y throws here, and the catch reports the pair as equal.
                if (x.productName != y.productName) return String.Compare(x.productName, y.productName);
            } catch {
                return 0;
            }
            // Reached only when both names match. For example, serials "A1" and "B2" give a
            // negative result.
            return String.Compare(x.serial, y.serial);
        }
    }
    class ProductSerialKeyComparerPublisher : IComparer<ProductSerialKey>
    {
        public int Compare(ProductSerialKey x, ProductSerialKey y)
        {
            try
            {
                if (x.publisher != y.publisher) return String.Compare(x.publisher, y.publisher);
                if (x.productName != y.productName) return String.Compare(x.productName, y.productName);
            } catch {
                return 0;
            }
            return String.Compare(x.serial, y.serial);
        }
    }
    public class ProductSerialKey
    {
        public string productName = "";
        public string serial = "";
        public string key = "";
        public string publisher = "";
    }
}
