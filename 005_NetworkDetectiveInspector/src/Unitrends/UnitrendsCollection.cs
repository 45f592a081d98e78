/*
 * Serializable container for a list of UnitrendsHelper objects, marked for data-contract and XML
 * serialization. XmlInclude lets the XML serializer handle that type.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using UnitrendsUtil;
using System.Xml.Serialization;

namespace NetworkDetectiveInspector.Unitrends
{
    [Serializable]
    [DataContractAttribute(Name = "UnitrendsCollection", Namespace = "http://www.evlatro.com")]
    [XmlInclude(typeof(UnitrendsHelper))]
    public class UnitrendsCollection
    {
        [DataMemberAttribute]
        public List<UnitrendsHelper> ServerHelpers { get; set; }
    }
}
