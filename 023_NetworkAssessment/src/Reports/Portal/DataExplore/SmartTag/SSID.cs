/*
 * Protobuf-net contract for one wireless network's name, encryption type and security-enabled
 * value, all as text; tags 1–3 fix its wire layout.
 */
using NetworkAssessment.Openvas.OpenVas7;
using NetworkAssessment.Util;
using ProtoBuf;

namespace NetworkAssessment.Reports.Portal.DataExplore.SmartTag
{
    [ProtoContract]
    public class SSID
    {
        [ProtoMember(1)]
        public string SSIDName { get; set; }

        [ProtoMember(2)]
        public string EncryptionType { get; set; }

        [ProtoMember(3)]
        public string SecurityEnabled { get; set; }
    }
}
