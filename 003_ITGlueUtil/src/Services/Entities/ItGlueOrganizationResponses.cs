/*
 * Organization entity bound from JSON. ItGlueOrganization keeps id at the top level and the
 * remaining fields in a nested Attributes object. Its Name, type and status properties store
 * nothing of their own; they read and write through to Attributes. The constructor creates
 * Attributes up front, so these pass-through properties can be used right after construction,
 * before any deserialization.
 */
using Newtonsoft.Json;

namespace ITGlueUtil.Services.Entities
{
    public class ItGlueOrganization
    {
        [JsonProperty(PropertyName = "id")]
        public long Id { get; set; }

        /// <summary>
        /// Serializing writes this value twice, once as a top-level name and again inside
        /// attributes, because both properties are public and carry JsonProperty names; the same
        /// holds for the type and status fields below.
        /// </summary>
        [JsonProperty(PropertyName = "name")]
        public string Name
        {
            get => Attributes.Name;
            set => Attributes.Name = value;
        }

        [JsonProperty(PropertyName = "organization-type-id")]
        public long? OrganizationTypeId
        {
            get => Attributes.OrganizationTypeId;
            set => Attributes.OrganizationTypeId = value;
        }

        [JsonProperty(PropertyName = "organization-type-name")]
        public string OrganizationTypeName
        {
            get => Attributes.OrganizationTypeName;
            set => Attributes.OrganizationTypeName = value;
        }

        [JsonProperty(PropertyName = "organization-status-id")]
        public long? OrganizationStatusId
        {
            get => Attributes.OrganizationStatusId;
            set => Attributes.OrganizationStatusId = value;
        }

        [JsonProperty(PropertyName = "organization-status-name")]
        public string OrganizationStatusName
        {
            get => Attributes.OrganizationStatusName;
            set => Attributes.OrganizationStatusName = value;
        }

        [JsonProperty(PropertyName = "attributes")]
        public ItGlueOrganizationAttributes Attributes { get; set; }

        /// <summary>
        /// Without this, every pass-through property would dereference a null Attributes.
        /// </summary>
        public ItGlueOrganization()
        {
            Attributes = new ItGlueOrganizationAttributes();
        }
    }

    public class ItGlueOrganizationAttributes
    {
        [JsonProperty(PropertyName = "name")]
        public string Name { get; set; }

        [JsonProperty(PropertyName = "organization-type-id")]
        public long? OrganizationTypeId { get; set; }

        [JsonProperty(PropertyName = "organization-type-name")]
        public string OrganizationTypeName { get; set; }

        [JsonProperty(PropertyName = "organization-status-id")]
        public long? OrganizationStatusId { get; set; }

        [JsonProperty(PropertyName = "organization-status-name")]
        public string OrganizationStatusName { get; set; }
    }
}
