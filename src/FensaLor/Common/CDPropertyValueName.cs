/*
 * Pairs a property name with an optional expected value and a HasMatched flag, and an extension
 * reports whether every pair in a set has matched. Name and value serialize as XML attributes and
 * the two ids as elements, while HasMatched is left out of the XML.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Xml.Serialization;

namespace FensaLor.Common
{
    /// <summary>
    /// Combine one PropertyName and PropertyValue
    /// </summary>
    /// <remarks>
    /// XmlAttribute are used due to some limitations in the parser under centric strategy
    /// </remarks>
    [Serializable]
    public class CDPropertyValueName
    {
        /// <summary>
        /// The DataAnnotations Key attribute marks this Guid as the entity key.
        /// </summary>
        [Key]
        public Guid ROPV_PK { get; set; }

        /// <summary>
        /// Assign it if the PropertyName has a PropertyValue checking
        /// </summary>
        public Guid? ROPV_ROMC { get; set; }

        /// <summary>
        /// The code of the Key name to update
        /// </summary>
        [XmlAttribute(AttributeName = "PropertyName")]
        public string ROPV_PropertyName { get; set; }

        /// <summary>
        /// An optional value used to check the value of the property present in the XML flow
        /// </summary>
        [XmlAttribute(AttributeName = "PropertyValue")]
        public string ROPV_PropertyValue { get; set; }

        /// <summary>
        /// Marked to true when the PropertyName has it's value checked
        /// </summary>
        [XmlIgnore]
        public bool HasMatched { get; set; }
    }

    public static class CDPropertyValueNameExtension
    {
        public static bool AllCompleted(this IEnumerable<CDPropertyValueName> propertyValueNameSet)
        {
            // True for an empty set, since All finds no element that fails; a null set throws.
            return propertyValueNameSet.All(p => p.HasMatched);
        }
    }
}
