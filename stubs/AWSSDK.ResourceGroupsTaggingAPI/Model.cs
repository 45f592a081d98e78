// Stand-in for the AWSSDK.ResourceGroupsTaggingAPI model classes (package not served): the members that 006 reads and sets.
using System.Collections.Generic;

namespace Amazon.ResourceGroupsTaggingAPI.Model
{
    public class GetResourcesRequest
    {
        public int ResourcesPerPage { get; set; }
        public List<string> ResourceTypeFilters { get; set; }
    }
    public class GetResourcesResponse { public List<ResourceTagMapping> ResourceTagMappingList { get; set; } = new List<ResourceTagMapping>(); }
    public class ResourceTagMapping { public string ResourceARN { get; set; } }
}
