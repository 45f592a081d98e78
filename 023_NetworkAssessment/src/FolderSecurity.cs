/*
 * Holds one access entry for a folder as strings: identity, entry type, rights, an error text and
 * free-form details, with Diffable as its base.
 */
using System;

namespace NetworkAssessment
{
    public class FolderSecurity : Diffable
    {
        string details;
        public string Details
        {
            get { return details; }
            set { details = value; }
        }

        string identity;
        public string Identity
        {
            get { return identity; }
            set { identity = value; }
        }

        string type;
        public string Type
        {
            get { return type; }
            set { type = value; }
        }

        string rights;
        public string Rights
        {
            get { return rights; }
            set { rights = value; }
        }

        string error;
        public string Error
        {
            get { return error; }
            set { error = value; }
        }

        /// <summary>
        /// Identity, type, rights and error start as empty strings, so callers can read them
        /// without a null check. Details is not set here and stays null.
        /// </summary>
        public FolderSecurity() {
            identity = string.Empty;
            type = string.Empty;
            rights = string.Empty;
            error = string.Empty;
        }
    }
}
