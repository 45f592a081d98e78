/*
 * Compares two snapshots of the same object graph by reflection and records the outcome in each
 * Diffable object's DiffStatus instead of returning a result. ApplyDifference walks public
 * properties, limited to GetMatchProperties for Diffable objects, compares single values with
 * Equals, recurses into nested Diffable values and passes generic List-like values to
 * ApplyListDifference. ApplyListDifference pairs old and new items by Equals, marks unmatched new
 * items Added and unmatched old items Deleted, and calls back into ApplyDifference for each
 * matched pair. The first argument is the older snapshot and the second the newer one; both are
 * changed in place.
 */
using NetworkAssessment.NdSecurityAssessment;
using NetworkAssessment.NdSecurityAssessment.Interfaces;
using System;
using System.Collections.Generic;
using System.Collections;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace NetworkAssessment
{
    public class NetworkAssessmentDiffer
    {
        /// <summary>
        /// Copies the typed references into object locals. The objects are still changed in place,
        /// because the non-generic overload never reassigns its parameters.
        /// </summary>
        public static void ApplyDifference<T>(ref T o1, ref T o2) where T : class { object a = o1, b = o2; ApplyDifference(ref a, ref b); }

        /// <summary>
        /// Both arguments must be non-null, because GetType is called on each before any other
        /// check.
        /// </summary>
        public static void ApplyDifference(ref object o1, ref object o2)
        {
            // Uses exact runtime types, so a base-class instance compared with a derived one
            // throws even when their properties match.
            if (o1.GetType() != o2.GetType())
            {
                throw new Exception("Incompatible Types");
            }

            // A generic object such as List<Foo> has the definition name "List`1", which contains
            // "List", so it goes to the list diff; any other generic type is left untouched.
            if (o1.GetType().IsGenericType)
            {
                Type gt = o1.GetType().GetGenericTypeDefinition();

                if (gt.Name.Contains("List"))
                {
                    ApplyListDifference(ref o1, ref o2);
                }
            }
            else
            {
                // Every public property is visited, and the loop continues after a difference is
                // found, so each property gets its turn to set statuses.
                foreach (PropertyInfo property in o1.GetType().GetProperties())
                {
                    object thisProperty, newProperty;

                    //Let's skip the `SystemEventLog` because we don't need to do comparison here
                    if (property.Name == "SystemEventLog")
                        continue;

                    // Only compare the properties the object declares for matching
                    if (o1 is Diffable)
                    {
                        // For Diffable objects, only properties named in GetMatchProperties take
                        // part; the name match is exact and case-sensitive.
                        string[] header = ((Diffable)o1).GetMatchProperties();

                        if (!header.Contains(property.Name))
                        {
                            continue;
                        }
                    }
                    // Reads the same property from both snapshots; the type check above guarantees
                    // that it exists on o2.
                    thisProperty = property.GetValue(o1, null);
                    newProperty = property.GetValue(o2, null);
                    //If the property is not generic
                    if (!property.PropertyType.IsGenericType)
                    {
                        // Compare the single values
                        if (thisProperty == null && newProperty == null)
                        {
                            //do nothing - both nothing
                        }
                        else if (thisProperty == null)
                        {
                            if (thisProperty is Diffable && newProperty is Diffable)
                                ((Diffable)newProperty).DiffStatus = Diffable.DiffStatusOptions.Added;
                        }
                        else if (newProperty == null)
                        {
                            if (thisProperty is Diffable && newProperty is Diffable)
                            {
                                ((Diffable)thisProperty).DiffStatus = Diffable.DiffStatusOptions.Deleted;
                            }
                        }
                        else if (!thisProperty.Equals(newProperty))
                        {
                            ((Diffable)o1).DiffStatus = Diffable.DiffStatusOptions.Changed;
                            ((Diffable)o2).DiffStatus = Diffable.DiffStatusOptions.Changed;

                            // Marks both parents Changed and gives the newer object a link to the
                            // older one; any exception from SetPreviousValue is ignored, so the
                            // Changed status still stands.
                            try
                            {
                                ((Diffable)o2).SetPreviousValue(o1);
                            }
                            catch (Exception)
                            {
                            }
                        }
                        else
                        {
                            try
                            {
                                // Changed stays once set, so an equal property never downgrades
                                // it. For example, if property A differs and B is equal, the
                                // object keeps Changed after B is compared.
                                if (((Diffable)o1).DiffStatus != Diffable.DiffStatusOptions.Changed)
                                    ((Diffable)o1).DiffStatus = Diffable.DiffStatusOptions.Unchanged;

                                if (((Diffable)o2).DiffStatus != Diffable.DiffStatusOptions.Changed)
                                {
                                    ((Diffable)o2).DiffStatus = Diffable.DiffStatusOptions.Unchanged;

                                    // The previous-value link is set for unchanged objects too,
                                    // but only while o2 is not already Changed, because the
                                    // differing branch has set it already.
                                    try
                                    {
                                        ((Diffable)o2).SetPreviousValue(o1);
                                    }
                                    catch (Exception)
                                    {
                                    }
                                }
                            }
                            catch (Exception)
                            {
                            }
                        }

                        //Execute individually objects
                        if (newProperty != null && thisProperty != null)
                        {
                            // Nested Diffable values are diffed separately; this sets statuses on
                            // the child objects, while the parent's status came from the Equals
                            // comparison above.
                            if (newProperty is Diffable && thisProperty is Diffable)
                                ApplyDifference(ref thisProperty, ref newProperty);
                        }
                    }
                    else
                    {
                        // List-like properties go to ApplyListDifference even when one or both
                        // values are null; other generic property types are skipped.
                        Type pt = property.PropertyType.GetGenericTypeDefinition();
                        Type[] arg_pt = property.PropertyType.GetGenericArguments();

                        if (pt.Name.Contains("List"))
                        {
                            ApplyListDifference(ref thisProperty, ref newProperty);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Items are matched by their Equals method through Contains and IndexOf, so Diffable's
        /// equality decides which old and new items count as the same entry. Items that are not
        /// Diffable are ignored.
        /// </summary>
        public static void ApplyListDifference(ref object oldValue, ref object newValue)
        {
            try
            {
                // A null list casts to null, and that case is handled below: a null old list makes
                // every new item Added, a null new list makes every old item Deleted, and two
                // nulls do nothing.
                System.Collections.IList o1 = (System.Collections.IList)oldValue;
                System.Collections.IList o2 = (System.Collections.IList)newValue;

                // For added
                if (o2 != null)
                {
                    for (int i = 0; i < o2.Count; i++)
                    {
                        object newItem = o2[i];

                        if (!(newItem is Diffable))
                            continue;

                        // If the old list is null, then the object is new
                        //   OR
                        // If old list is not null and is not contained in it, then the object is new
                        if (o1 == null || !o1.Contains(newItem))
                        {
                            ((Diffable)newItem).DiffStatus = Diffable.DiffStatusOptions.Added;
                        }
                        else
                        {
                            if (o1 != null)
                            {
                                // IndexOf returns the first equal item, so with duplicates every
                                // new item is diffed against that first old match.
                                object o1Item = o1[o1.IndexOf(newItem)];
                                if ((o1Item is Diffable))
                                {
                                    ApplyDifference(ref o1Item, ref newItem);
                                }
                            }
                        }
                    }
                }
                //For Deleted
                if (o1 != null)
                {
                    // Runs after the added pass, so matched old items keep the statuses set by the
                    // recursive comparison; only unmatched ones are overwritten with Deleted.
                    foreach (object item in o1)
                    {
                        if (!(item is Diffable))
                            continue;

                        // If the new list is not null and doesnt contain it, then it's deleted
                        //  OR
                        // If the new list is null, then the current object is considered deleted
                        if (o2 == null || !o2.Contains(item))
                        {
                            ((Diffable)item).DiffStatus = Diffable.DiffStatusOptions.Deleted;
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // Any failure, such as a value that is not an IList, stops the remaining list
                // comparison, and only its message is written to the console. Items handled before
                // the failure keep their statuses.
                Console.WriteLine(e.Message);
            }
        }
    }
}
