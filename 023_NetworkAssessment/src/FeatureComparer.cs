/*
 * Sorts features by Name only, with culture-sensitive comparison; equal names, or any exception
 * such as a null feature, compare as 0.
 */
using System;
using System.Collections.Generic;

namespace NetworkAssessment {
    class FeatureComparer : IComparer<Feature> {
        public int Compare(Feature x, Feature y) {
            try {
                if (x.Name != y.Name)
                {
                    return String.Compare(x.Name, y.Name);
                }
            } catch {
                return 0;
            }
            return 0;
        }
    }
}
