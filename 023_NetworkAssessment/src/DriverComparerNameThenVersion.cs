/*
 * Sorts drivers by DeviceName and then by Version, using culture-sensitive string comparison for
 * both.
 */
using System;
using System.Collections.Generic;

namespace NetworkAssessment {
    class DriverComparerNameThenVersion : IComparer<Driver> {
        public int Compare(Driver x, Driver y) {
            try {
                if (x.DeviceName != y.DeviceName) {
                    return String.Compare(x.DeviceName, y.DeviceName);
                }
            } catch {
                return 0;
            }
            return String.Compare(x.Version, y.Version);
        }
    }
}
