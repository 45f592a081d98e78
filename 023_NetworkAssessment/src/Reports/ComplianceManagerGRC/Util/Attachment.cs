/*
 * Describes a file attached to an assessment answer. Several members are typed object, so they can
 * take any JSON value, including null, without a fixed type.
 */
using System;

namespace NetworkAssessment.Reports.ComplianceManagerGRC.Util
{
    public class Attachment
    {
        public string Id { get; set; }
        public string Name { get; set; }
        public object Description { get; set; }
        public object FilePath { get; set; }
        public object Contents {  get; set; }
        public DateTime LastModified { get; set; }
        public string UploadedBy { get; set; }
        public object ExtensionData { get; set; }
    }
}
