/*
 * Base for assessment records that are compared between runs. Each subclass names its identifying
 * properties in GetMatchProperties, and equality compares only those properties by reflection.
 * DiffStatus and the stored previous value record how a matched record changed.
 */
using System;
using System.Linq;

namespace NetworkAssessment
{
    [Serializable]
    public class Diffable : IEquatable<Diffable>
    {

        public enum DiffStatusOptions
        {
            Unchanged,
            Added,
            Deleted,
            Changed
        }

        private Object previousValue ;

        public DiffStatusOptions DiffStatus { get; set; }

        public void SetPreviousValue(Object _pPreviousValue) {
            previousValue = _pPreviousValue;
        }

        public Object GetPreviousValue() {
            return previousValue;
        }

        /// <summary>
        /// The single empty name matches no property, so an instance of a type that does not
        /// override this compares equal to any non-null Diffable.
        /// </summary>
        public virtual string[] GetMatchProperties()
        {
            return new string[] { "" };
        }

        public override bool Equals(Object obj)
        {
            return Equals(obj as Diffable);
        }

        public bool Equals(Diffable a)
        {
            // If parameter is null, return false.
            if (Object.ReferenceEquals(a, null))
            {
                return false;
            }

            // Optimization for a common success case.
            if (Object.ReferenceEquals(this, a))
            {
                return true;
            }


            // Return true if the fields match.
            foreach (System.Reflection.PropertyInfo myPropInfo in GetType().GetProperties())
            {
                string[] diffProperty = GetMatchProperties();
                if (!diffProperty.Contains(myPropInfo.Name))
                {
                    continue;
                }
                Object thisPropValue = myPropInfo.GetValue(this, null);
                Object diffPropValue = myPropInfo.GetValue(a, null);

                if (thisPropValue == null && diffPropValue != null)
                {
                    return false;
                }
                else if (thisPropValue == null && diffPropValue == null)
                {
                    // When a match property is null on both sides, the method returns true at once
                    // without checking any further match properties.
                    return true;
                }
                else if (!thisPropValue.Equals(diffPropValue))
                {
                    return false;
                }
            }
         
            return true;
        }

        public static bool operator ==(Diffable a1, Diffable a2)
        {         
            // Two nulls are equal, and a null left side against a non-null right side is unequal;
            // otherwise Equals decides.
            if (a1 is null)
            {
                return a2 is null;
            }

            // Equals handles the case of null on right side.
            return a1.Equals(a2);
        }

        public static bool operator !=(Diffable a1, Diffable a2)
        {
            return !(a1 == a2);
        }
    }
}
