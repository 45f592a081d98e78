/*
 * Converts IAM records returned by the AWS SDK (groups, users, roles, managed policies, SAML and
 * OpenID Connect providers) into the library's own PELMEVAN model objects. Each public Convert
 * method maps its input list item by item through a private single-item converter, keeping the
 * input order and giving one output per input. Managed policies also need a second list, matched
 * by position, describing which groups, users and roles each policy is attached to. Identity
 * providers of both kinds are merged into one list and told apart by a type tag.
 */
using Amazon.IdentityManagement.Model;
using AWSDataCollectionLib.DataBase.Adapters;
using AWSDataCollectionLib.DataBase.Models;
using System;
using System.Collections.Generic;
using System.Linq;

namespace AWSDataCollectionLib
{
    /// <summary>
    /// Class <c>AdapterIam2PELMEVAN</c> is converting up the IAM datatypes to the local return format types
    /// </summary>
    public static class AdapterIam2PELMEVAN
    {
        /// <summary>
        /// Type tags written into IamIdentityProviderPELMEVAN.Type, so SAML and OpenID entries can still
        /// be told apart once ConvertIdentityProviders merges them into one list.
        /// </summary>
        private const string OPENID = "OpenID";
        private const string SAML = "SAML";

        /// <summary>
        /// Returns a new list with one IamGroupPELMEVAN per Group, in the same order; an empty
        /// input gives an empty list.
        /// </summary>
        public static List<IamGroupPELMEVAN> ConvertGroups(List<Group> groups)
        {
            return groups.Select(g => ConvertGroup(g)).ToList();
        }

        private static IamGroupPELMEVAN ConvertGroup(Group group)
        {
            return new IamGroupPELMEVAN()
            {
                GroupId = group.GroupId,
                Arn = group.Arn,
                CreateDate = group.CreateDate,
                GroupName = group.GroupName,
                Path = group.Path              
            };
        }

        /// <summary>
        /// Works like ConvertGroups: one IamUserPELMEVAN per User, in input order.
        /// </summary>
        public static List<IamUserPELMEVAN> ConvertUsers(List<User> users)
        {
            return users.Select(u => ConvertUser(u)).ToList();
        }

        private static IamUserPELMEVAN ConvertUser(User user)
        {
            return new IamUserPELMEVAN()
            {
                UserId = user.UserId,
                Arn = user.Arn,
                CreateDate = user.CreateDate,
                PasswordLastUsed = user.PasswordLastUsed,
                Path = user.Path,
                UserName = user.UserName
            };
        }

        public static List<IamRolePELMEVAN> ConvertRoles(List<Role> roles)
        {
            return roles.Select(ConvertRole).ToList();
        }

        private static IamRolePELMEVAN ConvertRole(Role role)
        {
            // These defaults stay in place for roles that have no last-use record, so such roles
            // come out with a null date and an empty region string.
            DateTime? LastUsedDate = null;
            String region = "";

            // RoleLastUsed may be missing from the SDK object, and reading its members without
            // this check would throw a NullReferenceException.
            if (role.RoleLastUsed != null)
            {
                LastUsedDate = role.RoleLastUsed.LastUsedDate;
                region = role.RoleLastUsed.Region;
            }

            // A missing description becomes an empty string rather than null, the same as in
            // ConvertManagedPolicy.
            return new IamRolePELMEVAN()
            {
                RoleID = role.RoleId,
                RoleName = role.RoleName,
                Path = role.Path,
                Description = role.Description ?? "",
                CreateDate = role.CreateDate,
                Arn = role.Arn,
                RoleLastUsedDate = LastUsedDate,
                RoleLastUsedRegion = region,
                MaxSessionDuration = role.MaxSessionDuration
            };
        }

        /// <summary>
        /// Precondition: the two lists are parallel, so the response at index i must describe the
        /// attachments of the policy at index i.
        /// </summary>
        public static List<IamManagedPolicyPELMEVAN> ConvertManagedPolicies(List<ManagedPolicy> managedPolicies, List<ListEntitiesForPolicyResponse> policyAttachedResponse)
        {
            // Zip on its own silently stops at the shorter list. For example, 3 policies with 2
            // responses would give only 2 results, so a length mismatch throws instead.
            if (managedPolicies.Count != policyAttachedResponse.Count)
            {
                throw new ArgumentException("ManagedPolicies and PolicyAttachedResponse need to be the same length");
            }

            return managedPolicies.Zip(policyAttachedResponse, Tuple.Create)
                .Select(item => ConvertManagedPolicy(item.Item1, item.Item2))           
                .ToList();
        }

        private static IamManagedPolicyPELMEVAN ConvertManagedPolicy(ManagedPolicy managedPolicy, ListEntitiesForPolicyResponse policyResponse)
        {
            // Each attachment list is reduced to its IDs and passed through
            // UtilityHelperAdapters.ListToString, so the model stores one value per kind of entity
            // rather than a list.
            return new IamManagedPolicyPELMEVAN()
            {
                PolicyID = managedPolicy.PolicyId,
                PolicyName = managedPolicy.PolicyName,

                AttachedGroupsByID = UtilityHelperAdapters.ListToString(policyResponse.PolicyGroups
                                                                            .Select(x => x.GroupId)
                                                                            .ToList()),
                AttachedUsersByID = UtilityHelperAdapters.ListToString(policyResponse.PolicyUsers
                                                                            .Select(x => x.UserId)
                                                                            .ToList()),
                AttachedRolesByID = UtilityHelperAdapters.ListToString(policyResponse.PolicyRoles
                                                                            .Select(x => x.RoleId)
                                                                            .ToList()),
                Path = managedPolicy.Path,
                Description = managedPolicy.Description ?? "",
                CreateDate = managedPolicy.CreateDate,
                UpdateDate = managedPolicy.UpdateDate,
            };
        }

        /// <summary>
        /// SAML entries come first and OpenID Connect entries follow, each group keeping its own
        /// input order.
        /// </summary>
        public static List<IamIdentityProviderPELMEVAN> ConvertIdentityProviders(List<SAMLProviderListEntry> samlProvider, List<OpenIDConnectProviderListEntry> openidConnectProviders)
        {
            return ConvertSAMLProviders(samlProvider).Concat(ConvertOpenIDProviders(openidConnectProviders)).ToList();
        }

        public static List<IamIdentityProviderPELMEVAN> ConvertOpenIDProviders(List<OpenIDConnectProviderListEntry> openIDs)
        {
            return openIDs.Select(ConvertOpenIDProvider).ToList();
        }

        /// <summary>
        /// OpenID Connect entries fill only the ARN and the type tag, so ValidUntil and Created
        /// keep their default values.
        /// </summary>
        private static IamIdentityProviderPELMEVAN ConvertOpenIDProvider(OpenIDConnectProviderListEntry openID)
        {
            return new IamIdentityProviderPELMEVAN()
            {
                ARN = openID.Arn,
                Type = OPENID
            };
        }

        public static List<IamIdentityProviderPELMEVAN> ConvertSAMLProviders(List<SAMLProviderListEntry> samlIDs)
        {
            return samlIDs.Select(ConvertSAMLProvider).ToList();
        }

        /// <summary>
        /// Unlike OpenID entries, SAML entries also carry their expiry and creation dates.
        /// </summary>
        private static IamIdentityProviderPELMEVAN ConvertSAMLProvider(SAMLProviderListEntry samlID)
        {
            return new IamIdentityProviderPELMEVAN()
            {
                ARN = samlID.Arn,
                Type = SAML,
                ValidUntil = samlID.ValidUntil,
                Created = samlID.CreateDate
            };
        }
    }
}
