// Stand-in for the AWSSDK.IdentityManagement model classes (package not served): the members that 006 reads and sets.
using System;
using System.Collections.Generic;

namespace Amazon.IdentityManagement.Model
{
    public class ListGroupsRequest { public string Marker { get; set; } }
    public class ListGroupsResponse { public List<Group> Groups { get; set; } = new List<Group>(); public string Marker { get; set; } }
    public class Group { public string GroupId { get; set; } public string Arn { get; set; } public DateTime CreateDate { get; set; } public string GroupName { get; set; } public string Path { get; set; } }

    public class ListUsersRequest { public string Marker { get; set; } }
    public class ListUsersResponse { public List<User> Users { get; set; } = new List<User>(); public string Marker { get; set; } }
    public class User { public string UserId { get; set; } public string Arn { get; set; } public DateTime CreateDate { get; set; } public DateTime PasswordLastUsed { get; set; } public string Path { get; set; } public string UserName { get; set; } }

    public class GetAccountPasswordPolicyResponse { public PasswordPolicy PasswordPolicy { get; set; } }
    public class PasswordPolicy { }

    public class ListRolesRequest { public string Marker { get; set; } }
    public class ListRolesResponse { public List<Role> Roles { get; set; } = new List<Role>(); public string Marker { get; set; } }
    public class Role
    {
        public string RoleId { get; set; }
        public string RoleName { get; set; }
        public string Path { get; set; }
        public string Description { get; set; }
        public DateTime CreateDate { get; set; }
        public string Arn { get; set; }
        public RoleLastUsed RoleLastUsed { get; set; }
        public int MaxSessionDuration { get; set; }
    }
    public class RoleLastUsed { public DateTime? LastUsedDate { get; set; } public string Region { get; set; } }

    public class ListPoliciesRequest { public bool OnlyAttached { get; set; } public string Marker { get; set; } }
    public class ListPoliciesResponse { public List<ManagedPolicy> Policies { get; set; } = new List<ManagedPolicy>(); public string Marker { get; set; } }
    public class ManagedPolicy
    {
        public string Arn { get; set; }
        public string PolicyId { get; set; }
        public string PolicyName { get; set; }
        public string Path { get; set; }
        public string Description { get; set; }
        public DateTime CreateDate { get; set; }
        public DateTime UpdateDate { get; set; }
    }

    public class ListEntitiesForPolicyRequest { public string PolicyArn { get; set; } }
    public class ListEntitiesForPolicyResponse
    {
        public List<PolicyGroup> PolicyGroups { get; set; } = new List<PolicyGroup>();
        public List<PolicyUser> PolicyUsers { get; set; } = new List<PolicyUser>();
        public List<PolicyRole> PolicyRoles { get; set; } = new List<PolicyRole>();
    }
    public class PolicyGroup { public string GroupId { get; set; } }
    public class PolicyUser { public string UserId { get; set; } }
    public class PolicyRole { public string RoleId { get; set; } }

    public class ListSAMLProvidersResponse { public List<SAMLProviderListEntry> SAMLProviderList { get; set; } = new List<SAMLProviderListEntry>(); }
    public class SAMLProviderListEntry { public string Arn { get; set; } public DateTime ValidUntil { get; set; } public DateTime CreateDate { get; set; } }

    public class ListOpenIDConnectProvidersRequest { }
    public class ListOpenIDConnectProvidersResponse { public List<OpenIDConnectProviderListEntry> OpenIDConnectProviderList { get; set; } = new List<OpenIDConnectProviderListEntry>(); }
    public class OpenIDConnectProviderListEntry { public string Arn { get; set; } }
}
