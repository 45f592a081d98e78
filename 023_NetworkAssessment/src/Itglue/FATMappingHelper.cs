/*
 * Builds IT Glue flexible-asset create and update requests from values of type T, redirecting
 * default data fields to the types and fields chosen in FatMappingSelection rows. The constructor
 * resolves the target type id and caches that type's existing assets and field definitions.
 * Chained With... calls then register match traits, which pick the cached asset a value
 * overwrites, and field mappings, which turn a value into a trait token. CreateRequest is called
 * per value after registration: it filters the cached assets, builds the JSON object and queues a
 * creation, or an update only when a mapped trait changed. Most failures are appended to
 * GlueHelper.Errors rather than thrown.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using ITGlueUtil;
using Newtonsoft.Json.Linq;
using NetworkAssessment.Util;
using System.Text.RegularExpressions;
using NetworkAssessment.SQLite.Data;

namespace NetworkAssessment.Itglue
{
    /// <summary>
    /// Generic over the source record type T; one instance serves one data type and one
    /// organization, and its mappings and cached asset lists belong to that instance alone.
    /// </summary>
    public class FATMappingHelper<T>
    {
        /// <summary>
        /// Set to true once CreateRequest skips a value whose ambiguity-flagged traits matched
        /// existing assets but whose required traits did not; it is never reset, so it reports
        /// whether any value in the run was skipped this way.
        /// </summary>
        public bool HasAmbiguity { get; private set; } = false;

        private FlexibleAssetTypeManager FATManager;
        private List<FatMappingSelection> Selections;
        private string DataType;
        private string FlexibleAssetType;
        private long FatId;
        private long OrganizationId;
        /// <summary>
        /// Ensures the error saying the target type no longer exists is added only once per
        /// instance, however many values CreateRequest receives.
        /// </summary>
        private bool HasLoggedMissingFATError = false;

        /// <summary>
        /// Maps each resolved target field name, in its display form, to the function that derives
        /// its trait value; keys are normalised with GetTraitRequestKey only when a request is
        /// built, and registering the same field again replaces the earlier function.
        /// </summary>
        private Dictionary<string, Func<T, JToken>> TraitMappings = new Dictionary<string, Func<T, JToken>>();
        /// <summary>
        /// Required match traits: an existing asset is overwritten only when every one of them
        /// matches the value.
        /// </summary>
        private List<MatchTrait> MatchTraits = new List<MatchTrait>();
        /// <summary>
        /// Traits registered with flagForAmbiguity; when any exist, CreateRequest uses them to
        /// detect values that resemble an existing asset without fully matching it.
        /// </summary>
        private List<MatchTrait> MatchTraitsWithAmbiguity = new List<MatchTrait>();
        /// <summary>
        /// Allowed option lists for Select fields, keyed by raw field name, filled by
        /// AddFieldValidityChecks and consulted before a trait is added to a request.
        /// </summary>
        private Dictionary<string, List<string>> ValidSelectValues = new Dictionary<string, List<string>>();

        /// <summary>
        /// Assets of the target type in this organization, loaded once in the constructor and null
        /// when the type id was not resolved; match filtering runs against this snapshot, so assets
        /// created later in the run are not in it.
        /// </summary>
        private JArray ExistingAssets;
        /// <summary>
        /// Field definitions of the target type; CreateField appends newly created fields so later
        /// validity checks and tag-type lookups can find them.
        /// </summary>
        private JArray FlexibleAssetFields;

        public FATMappingHelper(string dataType, List<FatMappingSelection> fmsList, FlexibleAssetTypeManager fatm, long orgId)
        {
            DataType = dataType;
            // The first selection for this data type decides the target type; with none, a type
            // with the same name as the data type is looked up.
            var fatSelection = fmsList.Where(fms => fms.DataType == dataType).FirstOrDefault();
            if (fatSelection == null)
            {
                FlexibleAssetType = dataType;
                FatId = fatm.GetInstalledTypeId(FlexibleAssetType);
            }
            else
            {
                FlexibleAssetType = fatSelection.ITGlueFlexibleAssetType;
                FatId = fatSelection.ITGlueFlexibleAssetTypeId;

                // A negative stored id means the selection holds no usable id, so the type is
                // looked up by name, unless the name is one of the ignore or select placeholders.
                if (FatId < 0 && !IgnoreField(FlexibleAssetType))
                {
                    FatId = fatm.GetInstalledTypeId(FlexibleAssetType);
                }
            }
            FATManager = fatm;
            Selections = fmsList;
            OrganizationId = orgId;

            // Assets and fields are fetched only for an id of zero or more; otherwise both caches
            // stay null and an error is logged unless the type was deliberately ignored.
            if (FatId > -1)
            {
                ExistingAssets = FATManager.GlueHelper.GetFlexibleAssetByType(FatId, OrganizationId);
                FlexibleAssetFields = FATManager.GlueHelper.GetFlexibleAssetFields(FatId);
            }
            else if (!IgnoreField(FlexibleAssetType))
            {
                FATManager.GlueHelper.Errors.Add(dataType + " is mapped to an unresolvable Flexible Asset Type " + FlexibleAssetType);
            }

        }

        /*
         * INSTRUCTION METHODS
         * Use these for figure out which assets matched in the export process
         */
        public FATMappingHelper<T> WithMatchTrait(string assetField, Func<T, string> valueSelector, bool flagForAmbiguity = false)
        {
            // A selection for this data field renames the trait to the user's chosen target field;
            // without one the default name is used as given. The method returns this instance so
            // calls can be chained.
            var fieldSelection = Selections.Where(s => s.DataType == DataType && s.DataField == assetField).FirstOrDefault();

            if (fieldSelection != null)
            {
                assetField = fieldSelection.ITGlueFlexibleAssetField;
            }

            // A null AssetTraitMatchValue tells ApplyMatchFilter to compare the trait's own string
            // value with the selector result.
            var matchTrait = new MatchTrait { AssetTrait = assetField, ValueSelector = valueSelector, AssetTraitMatchValue = null };
            // Flagged traits go to the ambiguity list and all others become required;
            // CreateRequest treats the two lists differently.
            if (flagForAmbiguity)
            {
                MatchTraitsWithAmbiguity.Add(matchTrait);
            } else
            {
                MatchTraits.Add(matchTrait);
            }
            return this;
        }
        public FATMappingHelper<T> WithMatchTagTraitByName(string assetField, Func<T, string> valueSelector, bool flagForAmbiguity = false)
        {
            var fieldSelection = Selections.Where(s => s.DataType == DataType && s.DataField == assetField).FirstOrDefault();

            if (fieldSelection != null)
            {
                assetField = fieldSelection.ITGlueFlexibleAssetField;
            }

            // Setting AssetTraitMatchValue to "name" makes ApplyMatchFilter compare the name of
            // the first entry in a tag trait's values array instead of the trait itself.
            var matchTrait = new MatchTrait { AssetTrait = assetField, AssetTraitMatchValue = "name", ValueSelector = valueSelector };
            if (flagForAmbiguity)
            {
                MatchTraitsWithAmbiguity.Add(matchTrait);
            } else
            {
                MatchTraits.Add(matchTrait);
            }
            return this;
        }


        public FATMappingHelper<T> WithFieldMapping(string defaultField, Func<T, JToken> valueSelector)
        {
            // Without a selection the default field name is mapped directly; with one, the chosen
            // field is used unless it is an ignore placeholder, in which case nothing is
            // registered and the field is left out of every request.
            var fieldSelection = Selections.Where(s => s.DataType == DataType && s.DataField == defaultField).FirstOrDefault();

            if (fieldSelection == null)
            {
                AddFieldValidityChecks(defaultField);

                TraitMappings[defaultField] = valueSelector;
            }
            else
            {
                string fitsField = fieldSelection.ITGlueFlexibleAssetField;
                if (!IgnoreField(fitsField))
                {
                    // The create-new placeholder adds the field to the target type; CreateField
                    // returns the selection's DataField, so the new field is named after the
                    // source data field.
                    if (fitsField == "[--CREATE NEW FIELD--]")
                    {
                        fitsField = CreateField(fieldSelection);
                    }

                    // Validity checks run after any field creation so that a newly added Select
                    // field also gets its option list.
                    AddFieldValidityChecks(fitsField);

                    TraitMappings[fitsField] = valueSelector;
                }
            }
            return this;
        }

        public FATMappingHelper<T> WithFieldMappingToAssetByName(string defaultField, string assetType, long defaultAssetFATId, Func<T, string> assetNameSelector)
        {
            // Maps a tag field to the single asset whose name the selector returns; the type id
            // the tag points at comes from the field being created or from the existing field's
            // tag-type attribute.
            var fieldSelection = Selections.Where(s => s.DataType == DataType && s.DataField == defaultField).FirstOrDefault();

            var fitsField = defaultField;
            if(fieldSelection != null)
            {
                fitsField = fieldSelection.ITGlueFlexibleAssetField;
                if(IgnoreField(fitsField))
                {
                    return this;
                }
            }
            

            
            var fatTypeId = defaultAssetFATId;
            if (fitsField == "[--CREATE NEW FIELD--]")
            {
                var fieldTypeSelection = Selections.Where(s => s.DataType == assetType).FirstOrDefault();

                // The asset type's own selected type id replaces the default only when this data
                // type is parameterized, meaning some selection maps it to a flexible asset type
                // with a different name.
                if(fieldTypeSelection != null && Selections.Any(s => s.DataType == DataType && s.ITGlueFlexibleAssetType != DataType))
                {
                    // this prevents creating tags for assets that aren't thrown by the parameterized data type
                    fatTypeId = fieldTypeSelection.ITGlueFlexibleAssetTypeId;
                }

                fitsField = CreateField(fieldSelection, fatTypeId);
            }
            else
            {
                // For an existing field the linked type id is the number after
                // "FlexibleAssetType:" in its tag-type text, the same form CreateField writes; a
                // missing field, missing tag-type or non-numeric id falls into the catch below.
                var fitsFile = this.FlexibleAssetFields.Where(jt => jt["attributes"]["name"].ToString() == fitsField).FirstOrDefault();
                try
                {
                    string typeTagInfo = fitsFile["attributes"]["tag-type"].ToString();
                    fatTypeId = Convert.ToInt64(Utility.GetStringAfter(typeTagInfo, "FlexibleAssetType:").Trim());
                } catch (Exception)
                {
                    // if these tags don't exist, it's not possible to connect them to this row type
                    // the validity errors have been populated by code elsewhere
                    FATManager.GlueHelper.Errors.Add("Failed to map a flexible asset tag field with default type " + assetType + " for field " + defaultField + " of type " + DataType);
                    return this;
                }
            }

            AddFieldValidityChecks(fitsField);

            // The lookup runs per value while CreateRequest builds the request; an empty name or
            // an unknown asset yields null, and CreateRequest leaves null traits out of the
            // request.
            TraitMappings[fitsField] = value =>
            {
                string val = assetNameSelector(value);
                if(string.IsNullOrEmpty(val))
                {
                    return null;
                }
                var fatResult = FATManager.GlueHelper.GetFlexibleAssetByNameAndType(val, fatTypeId, OrganizationId);
                if(fatResult == null)
                {
                    return null;
                }
                return fatResult["id"];
            };
            return this;
        }

        /*
         * Maps to an asset of a flexible asset type
         * Compatible with a Generic - Tag and/or tag field
         */
        public FATMappingHelper<T> WithFieldMappingToAssetByTraits(string defaultField, string assetType, long defaultAssetFATId, Dictionary<string, Func<T, string>> assetMatchTraitsSelectors)
        {
            // Maps a tag field to the asset found by several trait values; each key in
            // assetMatchTraitsSelectors names a field of the linked asset type and its function
            // supplies the value to look for.
            var fieldSelection = Selections.Where(s => s.DataType == DataType && s.DataField == defaultField).FirstOrDefault();

            var fitsField = defaultField;
            if (fieldSelection != null)
            {
                fitsField = fieldSelection.ITGlueFlexibleAssetField;
                if (IgnoreField(fitsField))
                {
                    return this;
                }
            }

            var fatTypeId = defaultAssetFATId;

            // this is the case where this type doesn't have it's own FAT, so we need to use the data type's FAT to create connections
            bool parameterizedType = Selections.Any(s => s.DataType == DataType && s.ITGlueFlexibleAssetType != DataType);

            var fieldTypeSelection = Selections.Where(s => s.DataType == assetType).FirstOrDefault();
            // Here the parameterized override applies whether or not a new field is created, and
            // the existing field's tag-type is not read, so for other types defaultAssetFATId is
            // used as passed.
            if (fieldTypeSelection != null && parameterizedType)
            {
                // this prevents creating tags for assets that aren't thrown by the parameterized data type
                fatTypeId = fieldTypeSelection.ITGlueFlexibleAssetTypeId;
            }

            if (fitsField == "[--CREATE NEW FIELD--]")
            {
                fitsField = CreateField(fieldSelection, fatTypeId);
            }

            Dictionary<string, Func<T, string>> mappedMatchTraits = new Dictionary<string, Func<T, string>>();
            // Trait names are remapped through the linked asset type's selections only for
            // parameterized types; if two default names map to the same field, the later selector
            // wins.
            foreach (var defaultTrait in assetMatchTraitsSelectors.Keys)
            {
                //re-map match traits in the destination type of the parameterized relationship type is mapped
                var mappedTrait = defaultTrait;
                var mappedSelection = Selections.Where(s => s.DataType == assetType && s.DataField == defaultTrait).FirstOrDefault();
                if (mappedSelection != null && parameterizedType)
                {
                    mappedTrait = mappedSelection.ITGlueFlexibleAssetField;
                }
                mappedMatchTraits[mappedTrait] = assetMatchTraitsSelectors[defaultTrait];
            }

            AddFieldValidityChecks(fitsField);

            TraitMappings[fitsField] = value =>
            {
                // Keys are converted to request form per value; if two names normalise to the same
                // key ToDictionary throws, which CreateRequest catches and logs for this field
                // only.
                var traitDict = mappedMatchTraits.ToDictionary(kvp => GetTraitRequestKey(kvp.Key), kvp => kvp.Value(value));
                // A null result, meaning no matching asset, makes the lambda return null so the
                // trait is omitted.
                var fatResult = FATManager.GlueHelper.GetFlexibleAssetByTypeAndTraits(fatTypeId, traitDict, OrganizationId);
                if (fatResult == null)
                {
                    return null;
                }
                return fatResult["id"];
            };
            return this;
        }

        public FATMappingHelper<T> WithFieldMappingToAssetsBySelector(string defaultField, string assetType, long defaultAssetFATId, Func<T, JToken, bool> includePredicate)
        {
            // Maps a tag field to every asset of the linked type that includePredicate accepts for
            // the value, producing a JArray of their ids.
            var fieldSelection = Selections.Where(s => s.DataType == DataType && s.DataField == defaultField).FirstOrDefault();

            var fitsField = defaultField;
            if(fieldSelection != null)
            {
                fitsField = fieldSelection.ITGlueFlexibleAssetField;
                if (IgnoreField(fitsField))
                {
                    return this;
                }
            }



            var fatTypeId = defaultAssetFATId;
            if (fitsField == "[--CREATE NEW FIELD--]")
            {
                var fieldTypeSelection = Selections.Where(s => s.DataType == assetType).FirstOrDefault();

                if (fieldTypeSelection != null && Selections.Any(s => s.DataType == DataType && s.ITGlueFlexibleAssetType != DataType))
                {
                    // this prevents creating tags for assets that aren't thrown by the parameterized data type
                    fatTypeId = fieldTypeSelection.ITGlueFlexibleAssetTypeId;
                }

                fitsField = CreateField(fieldSelection, fatTypeId);
            }
            else
            {
                var fitsFile = this.FlexibleAssetFields.Where(jt => jt["attributes"]["name"].ToString() == fitsField).FirstOrDefault();
                try
                {
                    string typeTagInfo = fitsFile["attributes"]["tag-type"].ToString();
                    fatTypeId = Convert.ToInt64(Utility.GetStringAfter(typeTagInfo, "FlexibleAssetType:").Trim());
                } catch (Exception)
                {
                    // if these tags don't exist, it's not possible to connect them to this row type
                    // the validity errors have been populated by code elsewhere
                    FATManager.GlueHelper.Errors.Add("Failed to map a flexible asset tag field with default type " + assetType + " for field " + defaultField + " of type " + DataType);
                    return this;
                }
            }


            AddFieldValidityChecks(fitsField);

            TraitMappings[fitsField] = value =>
            {

                // GetFlexibleAssetByType is called once for every value processed, and the
                // predicate is run against each asset it returns.
                var assets = FATManager.GlueHelper.GetFlexibleAssetByType(fatTypeId, OrganizationId);
                var include = new JArray();
                foreach (var asset in assets)
                {
                    // A predicate that throws for an asset simply excludes that asset.
                    try
                    {
                        if (includePredicate(value, asset))
                        {
                            include.Add(asset["id"]);
                        }
                    } catch (Exception)
                    {

                    }
                }
                // An empty selection returns null so the trait is omitted rather than sent as an
                // empty array.
                if (include.Any())
                {
                    return include;
                }
                return null;
            };
            return this;
        }

        public FATMappingHelper<T> WithFieldMappingToAssetsByNames(string defaultField, string assetType, long defaultAssetFATId, Func<T, IEnumerable<string>> assetNamesSelector)
        {
            // Like the single-name mapping, but the selector yields several names; empty names and
            // names with no matching asset are skipped, so ["A", "", "Missing"] gives a
            // one-element array when only A exists.
            var fieldSelection = Selections.Where(s => s.DataType == DataType && s.DataField == defaultField).FirstOrDefault();

            var fitsField = defaultField;
            if (fieldSelection != null)
            {
                fitsField = fieldSelection.ITGlueFlexibleAssetField;
                if (IgnoreField(fitsField))
                {
                    return this;
                }
            }


            var fatTypeId = defaultAssetFATId;
            if (fitsField == "[--CREATE NEW FIELD--]")
            {
                var fieldTypeSelection = Selections.Where(s => s.DataType == assetType).FirstOrDefault();

                if (fieldTypeSelection != null && Selections.Any(s => s.DataType == DataType && s.ITGlueFlexibleAssetType != DataType))
                {
                    // this prevents creating tags for assets that aren't thrown by the parameterized data type
                    fatTypeId = fieldTypeSelection.ITGlueFlexibleAssetTypeId;
                }

                fitsField = CreateField(fieldSelection, fatTypeId);
            }
            else
            {
                var fitsFile = this.FlexibleAssetFields.Where(jt => jt["attributes"]["name"].ToString() == fitsField).FirstOrDefault();
                try
                {
                    string typeTagInfo = fitsFile["attributes"]["tag-type"].ToString();
                    fatTypeId = Convert.ToInt64(Utility.GetStringAfter(typeTagInfo, "FlexibleAssetType:").Trim());
                } catch (Exception)
                {
                    // if these tags don't exist, it's not possible to connect them to this row type
                    // the validity errors have been populated by code elsewhere
                    FATManager.GlueHelper.Errors.Add("Failed to map a flexible asset tag field with default type " + assetType + " for field " + defaultField + " of type " + DataType);
                    return this;
                }
            }


            AddFieldValidityChecks(fitsField);

            TraitMappings[fitsField] = value =>
            {
                var assetNames = assetNamesSelector(value);
                var resultArray = new JArray();
                foreach(var assetName in assetNames)
                {
                    if(string.IsNullOrEmpty(assetName))
                    {
                        continue;
                    }
                    var asset = FATManager.GlueHelper.GetFlexibleAssetByNameAndType(assetName, fatTypeId, OrganizationId);
                    if (asset != null)
                    {
                        resultArray.Add(asset["id"]);
                    }
                }
                if (resultArray.Any())
                {
                    return resultArray;
                }
                return null;
            };
            return this;
        }

        public FATMappingHelper<T> WithFieldMappingTextboxList(string defaultField, Func<T, IEnumerable<string>> listSelector)
        {
            // Renders the non-empty strings as consecutive div elements, so ["a", "", "b"] becomes
            // "<div>a</div><div>b</div>"; a list with no non-empty string gives null and the field
            // is omitted.
            Func<T, JToken> selector = (value) =>
            {
                var strings = listSelector(value);


                if (strings.Any(s => !string.IsNullOrEmpty(s)))
                {
                    var builder = new StringBuilder();

                    foreach (var str in strings)
                    {
                        if (!string.IsNullOrEmpty(str))
                        {
                            builder.Append("<div>").Append(str).Append("</div>");
                        }
                    }
                    return builder.ToString();
                }
                return null;
            };
            return WithFieldMapping(defaultField, selector);
        }

        public FATMappingHelper<T> WithFieldMappingDate(string defaultField, Func<T, string> dateStringSelector)
        {
            // DateTime.Parse uses the current culture and only the date part is sent, in
            // yyyy-MM-dd form; a null or unparseable string makes the lambda return null so the
            // field is left out.
            Func<T, JToken> selector = (value) =>
            {
                string strdate = dateStringSelector(value);
                try
                {
                    DateTime dtdate = DateTime.Parse(strdate);
                    return dtdate.ToString("yyyy-MM-dd");
                } catch
                {
                    return null;
                }
            };
            return WithFieldMapping(defaultField, selector);
        }

        public FATMappingHelper<T> WithFieldMappingToConfiguration(string defaultField, ConfigurationTypeManager ctm, JArray existingConfigurations, Func<T, Computer> computerSelector, Func<T, string> domainNameSelector)
        {
            // Links the configuration found in existingConfigurations by the computer's first IPv4
            // MAC address, service tag, name and domain; a null computer or no match gives null.
            Func<T, JToken> selector = (value) =>
            {
                var computer = computerSelector(value);
                var domainName = domainNameSelector(value);
                if (computer == null)
                {
                    return null;
                }
                var the_config = ctm.GetMatchingComputer(existingConfigurations, computer.GetFirstIpv4MacAddress(), computer.ServiceTag, computer.Name, domainName);
                if (the_config == null)
                {
                    return null;
                }
                return the_config["id"];
            };
            return WithFieldMapping(defaultField, selector);
        }

        public FATMappingHelper<T> WithFieldMappingToConfiguration(string defaultField, ConfigurationTypeManager ctm, JArray existingConfigurations, Func<T, SqlComputer> computerSelector, Func<T, string> domainNameSelector)
        {
            // SqlComputer supplies only a name here, so the MAC address and service tag arguments
            // are passed as null and matching relies on name and domain.
            Func<T, JToken> selector = (value) =>
            {
                var computer = computerSelector(value);
                var domainName = domainNameSelector(value);
                if (computer == null)
                {
                    return null;
                }
                var the_config = ctm.GetMatchingComputer(existingConfigurations, null, null, computer.name, domainName);
                if (the_config == null)
                {
                    return null;
                }
                return the_config["id"];
            };
            return WithFieldMapping(defaultField, selector);
        }

        public FATMappingHelper<T> WithFieldMappingToConfigurationByName(string defaultField, ConfigurationTypeManager ctm, string configurationType, Func<T, string> nameSelector)
        {
            // The type id and configuration list are fetched once at registration, not per value,
            // so configurations added afterwards are not found; the name attribute is compared
            // exactly with nameSelector's result, which is invoked for each configuration checked.
            var typeId = ctm.GetInstalledTypeId(configurationType); 
            var _jaConfigurations = FATManager.GlueHelper.GetConfigurations(OrganizationId, typeId);
            Func<T, JToken> selector = (value) =>
            {
                var the_config = _jaConfigurations.FirstOrDefault(jt => jt["attributes"]["name"].ToString() == nameSelector(value));
                if (the_config == null)
                {
                    return null;
                }
                return the_config["id"];
            };
            return WithFieldMapping(defaultField, selector);
        }

        public FATMappingHelper<T> WithFieldMappingToContactByName(string defaultField, bool exportContacts, Func<T, string> firstNameSelector, Func<T, string> lastNameSelector)
        {
            // Looks up a contact by first and last name for every value and, when exportContacts
            // is true and none exists, adds one with those names; the contact id or null is
            // returned.
            Func<T, JToken> selector = (value) =>
            {
                var firstName = firstNameSelector(value);
                var lastName = lastNameSelector(value);
                var contact = FATManager.GlueHelper.GetContactByFirstAndLastName(firstName, lastName, OrganizationId);

                if (contact == null && exportContacts)
                {
                    contact = FATManager.GlueHelper.AddContact(firstName, lastName, OrganizationId);
                }

                if (contact != null)
                {
                    return contact["id"];
                } else
                {
                    return null;
                }
            };
            return WithFieldMapping(defaultField, selector);
        }

        public FATMappingHelper<T> WithFieldMappingToContactsByEmails(string defaultField, bool exportContacts, Func<T, IEnumerable<string>> emailsSelector, Func<string, JObject> missingContactCreator = null)
        {
            // For each non-empty email the contact comes from the existing lookup, then from
            // missingContactCreator if given, then from a newly added contact when exportContacts
            // is true; emails that resolve to nothing are skipped.
            Func<T, JToken> selector = (value) =>
            {
                var emails = emailsSelector(value);
                var contacts = new List<JToken>();
                foreach (var email in emails)
                {
                    if (string.IsNullOrEmpty(email))
                    {
                        continue;
                    }
                    var contact = FATManager.GlueHelper.GetContactByEmail(email, OrganizationId);

                    if (missingContactCreator != null && contact == null)
                    {
                        contact = missingContactCreator(email);
                    }

                    if (contact == null && exportContacts)
                    {
                        contact = FATManager.GlueHelper.AddContact("", "", "", "", email, OrganizationId);
                    }

                    if (contact != null)
                    {
                        contacts.Add(contact["id"]);
                    }
                }
                // One id is returned as a single token and two or more as a JArray, so two
                // resolved emails give [id1, id2] while one gives just id1.
                if(contacts.Any())
                {
                    // weird formatting to preserve existing formatting
                    if(contacts.Skip(1).Any())
                    {
                        var ja = new JArray();
                        foreach (var contact in contacts)
                        {
                            ja.Add(contact);
                        }
                        return ja;
                    } else
                    {
                        return contacts.FirstOrDefault();
                    }
                } else
                {
                    return null;
                }

            };
            return WithFieldMapping(defaultField, selector);
        }

        public FATMappingHelper<T> WithFieldMappingToContactByEmail(string defaultField, bool exportContacts, Func<T, string> emailSelector, Func<string, JObject> missingContactCreator = null)
        {
            // Single-email variant using the same order of lookup, creator and export; an empty
            // email or an unresolved contact gives null.
            Func<T, JToken> selector = (value) =>
            {
                var email = emailSelector(value);
                if (!string.IsNullOrEmpty(email))
                {
                    var contact = FATManager.GlueHelper.GetContactByEmail(email, OrganizationId);

                    if (contact == null && missingContactCreator != null)
                    {
                        contact = missingContactCreator(email);
                    }

                    if (contact == null && exportContacts)
                    {
                        contact = FATManager.GlueHelper.AddContact("", "", "", "", email, OrganizationId);
                    }

                    if (contact != null)
                    {
                        return contact["id"];
                    }
                }
                return null;
            };
            return WithFieldMapping(defaultField, selector);
        }

        public FATMappingHelper<T> WithFieldMappingToLocation(string defaultField, Func<T, string> streetSelector, Func<T, string> citySelector, Func<T, string> postalCodeSelector, Func<T, string> stateSelector, Func<T, string> countrySelector)
        {
            // Locations are fetched for every value and matched on trimmed address-1, city and
            // postal code only; state and country are used only when a new location has to be
            // added.
            Func<T, JToken> selector = (value) =>
            {

                var street = streetSelector(value);
                var city = citySelector(value);
                var postalCode = postalCodeSelector(value);
                var state = stateSelector(value);
                var country = countrySelector(value);

                var _jaLocations = FATManager.GlueHelper.GetLocations(OrganizationId);
                var the_location = _jaLocations.Where(loc =>
                {
                    // Any exception, such as a missing attribute or a null selector result, makes
                    // that location a non-match.
                    try
                    {
                        return loc["attributes"]["address-1"].ToString().Trim() == street.Trim() && loc["attributes"]["city"].ToString().Trim() == city.Trim() && loc["attributes"]["postal-code"].ToString().Trim() == postalCode.Trim();
                    } catch(Exception)
                    {
                        return false;
                    }
                }).FirstOrDefault();

                // When nothing matches, country and region lists are fetched for AddLocation,
                // whose returned object supplies the id; a null result gives null.
                if(the_location == null)
                {
                    var _jaCountries = FATManager.GlueHelper.GetCountries();
                    var _jaRegions = FATManager.GlueHelper.GetRegions();
                    the_location = FATManager.GlueHelper.AddLocation(_jaCountries, _jaRegions, OrganizationId, street, street, city, postalCode, state, country);
                }
                if(the_location != null)
                {
                    return the_location["id"];
                }
                return null;

            };
            return WithFieldMapping(defaultField, selector);
        }

        private void AddFieldValidityChecks(string fieldName)
        {
            // For a Select field the default-value text holds the allowed options one per line, so
            // "Yes\nNo" becomes ["Yes", "No"]; other kinds and unknown field names add nothing.
            try
            {
                var jtField = FlexibleAssetFields.Where(jo => jo["attributes"]["name"].ToString() == fieldName).FirstOrDefault();
                if (jtField != null)
                {
                    if (jtField["attributes"]["kind"].ToString() == "Select")
                    {
                        string options = jtField["attributes"]["default-value"].ToString();
                        string[] optionsSplit = options.Split('\n');
                        ValidSelectValues[fieldName] = optionsSplit.ToList();
                    }
                }
            } catch(Exception e)
            {
                // Failures, including a null field cache when the type id was unresolved, are
                // logged instead of stopping registration.
                FATManager.GlueHelper.Errors.Add("Error adding field validity checks for type " + this.DataType + ", field name " + fieldName + ": " + e.Message);
            }
        }

        public void CreateRequest(T value, ITGlueUtil.BulkJobQueue createQueue, ITGlueUtil.BulkJobQueue updateQueue)
        {
            // The select-type placeholder means the chosen type has disappeared; every value is
            // skipped and the error is logged only on the first call.
            if (FlexibleAssetType == "[--SELECT A FLEXIBLE ASSET TYPE--]")
            {
                if(!HasLoggedMissingFATError)
                {
                    FATManager.GlueHelper.Errors.Add("Could not export Data Type " + this.DataType + ": Target Flexible Asset Type no longer exists");
                    HasLoggedMissingFATError = true;
                }
            }
            else
            {
                if (IgnoreField(this.FlexibleAssetType))
                {
                    return;
                }
                try
                {
                    JObject overwrittenAsset = null;
                    // Cached assets are narrowed by the flagged traits first, then by the required
                    // ones. If two assets share the flagged value but neither meets a required
                    // trait, the value is marked ambiguous and skipped; if one also meets them, it
                    // is overwritten; if none share the flagged value, a new asset is created.
                    if (MatchTraitsWithAmbiguity.Any())
                    {
                        var matchesWithAmbiguity = ApplyMatchFilter(ExistingAssets, MatchTraitsWithAmbiguity, value);
                        var matchesWithoutAmbiguity = ApplyMatchFilter(matchesWithAmbiguity, MatchTraits, value);
                        if (matchesWithAmbiguity.Any() && !matchesWithoutAmbiguity.Any())
                        {
                            // there are matches, but none reach the required traits requirements
                            // this can only happen if there are traits conditionally marked as ambiguity warnings and more requirements traits
                            // if both matchesWithAmbiguity and matchesWithoutAmbiguity have elements, the ambiguity warning traits and requirements traits were satisfied
                            // if both don't have elements, the ambiguity warning traits weren't satisfied, but the requirement traits might have been (still a coincidence and possible mistake)
                            HasAmbiguity = true;
                            return;
                        }
                        overwrittenAsset = matchesWithoutAmbiguity.FirstOrDefault() as JObject;
                    }
                    else
                    {
                        // The first asset meeting all required traits is overwritten; with no
                        // required traits the filter keeps every cached asset, so the first cached
                        // asset is chosen.
                        var matches = ApplyMatchFilter(ExistingAssets, MatchTraits, value);
                        overwrittenAsset = matches.FirstOrDefault() as JObject;
                    }

                    var fitsObject = new JObject();
                    fitsObject["type"] = "flexible-assets";
                    var attributes = new JObject();
                    fitsObject["attributes"] = attributes;
                    // New assets carry the organization and type ids; updates carry only the
                    // existing asset's id.
                    if (overwrittenAsset == null)
                    {
                        
                        attributes["organization-id"] = OrganizationId;
                        attributes["flexible-asset-type-id"] = this.FatId;
                    }
                    else
                    {
                        attributes["id"] = overwrittenAsset["id"];

                    }

                    var traitsObject = new JObject();
                    // Each mapping is evaluated on its own: a null result is omitted, a value
                    // outside a Select field's allowed list is dropped, and an exception is logged
                    // for that field while the remaining fields still proceed.
                    foreach (var traitKey in TraitMappings.Keys)
                    {
                        try
                        {
                            var trait = TraitMappings[traitKey](value);
                            
                            if(trait != null)
                            {
                                if (ValidSelectValues.ContainsKey(traitKey))
                                {
                                    if (!ValidSelectValues[traitKey].Contains(trait.ToString()))
                                    {
                                        // let's not even try to create it - it'll fail
                                        continue;
                                    }
                                }

                                // Request keys use the normalised field name, while
                                // ValidSelectValues above is looked up by the raw name.
                                traitsObject[GetTraitRequestKey(traitKey)] = trait;
                            }
                        } catch (Exception e)
                        {
                            FATManager.GlueHelper.Errors.Add("Error processing field " + traitKey + " for type " + DataType + ": " + e.Message);
                        }
                    }
                    attributes["traits"] = traitsObject;
                    fitsObject["attributes"] = attributes;

                    // Process Result
                    // at this point, overwrittenAsset != null implies that it has ID and traits fields specified correctly
                    if (overwrittenAsset == null)
                    {
                        createQueue.AddJob(new ITGlueUtil.BulkJob(fitsObject));
                    }
                    else
                    {
                        // check if the update actually includes a change!
                        if(IsDifferent(fitsObject, overwrittenAsset))
                        {
                            updateQueue.AddJob(new ITGlueUtil.BulkJob(fitsObject));
                        }

                    }
                } catch (Exception e)
                {
                    FATManager.GlueHelper.Errors.Add("Error creating request for type " + DataType + ": " + e.Message);
                }
            }
            
        }

        private string GetTraitRequestKey(string fieldName)
        {
            // Converts a display field name to a request key: parentheses, '#', '/' and '\' become
            // spaces, the result is trimmed and lower-cased, and whitespace runs become single
            // hyphens, so "Serial # (Primary)" becomes "serial-primary".
            fieldName = Regex.Replace(fieldName, @"[\(\)#\/\\]", " ").Trim().ToLower();
            fieldName = Regex.Replace(fieldName, @"\s+", "-");
            return fieldName;
        }

        private IEnumerable<JToken> ApplyMatchFilter(IEnumerable<JToken> matches, List<MatchTrait> traits, T value)
        {
            // Chains one Where per trait, so an asset must satisfy all of them; the filter is lazy
            // and is re-evaluated, calling the selectors again, each time the result is
            // enumerated. An empty trait list returns the input unchanged.
            foreach (var matchTrait in traits)
            {
                // Plain traits compare the trait's string form with the selector result; a missing
                // trait gives null, which equals a selector result of null.
                if (matchTrait.AssetTraitMatchValue == null)
                {
                    matches = matches.Where(j =>
                    {
                        try
                        {
                            return j["attributes"]?["traits"]?[GetTraitRequestKey(matchTrait.AssetTrait)]?.ToString() == matchTrait.ValueSelector(value);
                        } catch
                        {
                            return false;
                        }
                    });
                }
                else
                {
                    // Tag traits compare a property, such as name, of the first linked entry in
                    // the trait's values array; any exception counts as no match.
                    matches = matches.Where(j =>
                    {
                        try
                        {
                            return j["attributes"]?["traits"]?[GetTraitRequestKey(matchTrait.AssetTrait)]?["values"]?[0]?[GetTraitRequestKey(matchTrait.AssetTraitMatchValue)]?.ToString() == matchTrait.ValueSelector(value);
                        } catch
                        {
                            return false;
                        }
                    });
                }
            }
            return matches;
        }

        private bool IgnoreField(string fieldNameValue)
        { 
            // Returns true for the four placeholder strings meaning a type or field is to be
            // skipped, has not been chosen, or must be chosen again after its type or options
            // changed.
            return fieldNameValue == "[--IGNORE THIS FIELD--]" || fieldNameValue == "[--SELECT A FIELD--]" || fieldNameValue == "[--TYPE CHANGED PLEASE SELECT--]" || fieldNameValue == "[--OPTIONS CHANGED PLEASE SELECT--]";
        }

        private string CreateField(FatMappingSelection selection, long tagFieldAssetTypeId = -1)
        {
            // Adds a field named after the selection's DataField to the target type, translating
            // the selection's kind into the kind, tag type and default value that
            // AddFlexibleAssetFieldIfMissing takes.
            var fieldName = selection.DataField;
            var fieldKind = selection.ITGlueFlexibleAssetFieldType;
            string tagType = null;
            string defaultValue = null;
            // Tag kinds become kind Tag with a tag type; a flexible asset tag needs a positive
            // linked type id, otherwise its kind is passed through unchanged with no tag type.
            if (fieldKind == "Tag: Configurations")
            {
                fieldKind = "Tag";
                tagType = "Configurations";
            } else if (fieldKind == "Tag: Contacts")
            {
                fieldKind = "Tag";
                tagType = "Contacts";
            } else if (fieldKind == "Flexible Asset Tag" && tagFieldAssetTypeId > 0)
            {
                fieldKind = "Tag";
                tagType = "FlexibleAssetType: " + tagFieldAssetTypeId.ToString();
            } else if (fieldKind.StartsWith("Select ("))
            {
                // For "Select (Yes, No)", if GetStringBetween yields "Yes, No", the options are
                // trimmed and joined as "Yes\nNo", the layout AddFieldValidityChecks splits.
                var splitDefaults = Utility.GetStringBetween(fieldKind, "(", ")").Split(',');
                fieldKind = "Select";
                defaultValue = string.Join("\n", splitDefaults.Select(s => s.Trim()));
            }

            var _joNewField = FATManager.GlueHelper.AddFlexibleAssetFieldIfMissing(this.FatId, fieldName, fieldKind, tagType, defaultValue);
            // The returned field is cached only if its id is not already present, so creating the
            // same field twice does not duplicate it in the cache.
            if (_joNewField != null && !FlexibleAssetFields.Any(jt => jt["id"].ToString() == _joNewField["id"].ToString()))
            {
                this.FlexibleAssetFields.Add(_joNewField);
            }

            // The DataField name is returned even when no field object came back, so mappings
            // register under that name.
            return fieldName;
        }

        public bool IsDifferent(JObject newObject, JObject existingObject)
        {
            // Compares only the traits this instance maps, by request key and string form; traits
            // the existing asset has but nobody maps are ignored. Null and empty count as equal,
            // and the first other mismatch returns true, so a mapped trait omitted from the new
            // request but set on the existing asset counts as a change.
            var newTraits = newObject["attributes"]["traits"];
            var oldTraits = existingObject["attributes"]["traits"];

            foreach (var traitKey in TraitMappings.Keys.Select(s => GetTraitRequestKey(s)))
            {
                string newValue = newTraits[traitKey]?.ToString();
                string oldValue = oldTraits[traitKey]?.ToString();
                if(newValue != oldValue)
                {
                    if(string.IsNullOrEmpty(newValue) && string.IsNullOrEmpty(oldValue))
                    {
                        // this type of error could manifest in defaults not being printed from ITGlue on empty fields
                        continue;
                    }
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// AssetTrait is the target field name, ValueSelector supplies the value to compare, and
        /// AssetTraitMatchValue is null for a direct comparison or names the property of the first
        /// tag entry to compare.
        /// </summary>
        private class MatchTrait
        {
            public string AssetTrait;
            public Func<T, string> ValueSelector;
            public string AssetTraitMatchValue;
        }

    }
}
