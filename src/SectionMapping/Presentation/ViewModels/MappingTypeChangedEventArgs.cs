using System;
using RevitApiDLL.SectionMapping.Models;
using RevitApiDLL.SectionMapping.Models.Enums;

namespace RevitApiDLL.SectionMapping.Presentation.ViewModels
{
    /// <summary>
    /// Event arguments for mapping type changes
    /// </summary>
    public class MappingTypeChangedEventArgs : EventArgs
    {
        /// <summary>
        /// The section mapping item that had its type changed
        /// </summary>
        public SectionMappingItem MappingItem { get; }

        /// <summary>
        /// The new mapping type
        /// </summary>
        public SectionMappingType NewMappingType { get; }

        /// <summary>
        /// Initializes a new instance of the <see cref="MappingTypeChangedEventArgs"/> class
        /// </summary>
        /// <param name="mappingItem">The mapping item</param>
        /// <param name="newMappingType">The new mapping type</param>
        public MappingTypeChangedEventArgs(SectionMappingItem mappingItem, SectionMappingType newMappingType)
        {
            // Both values are stored as given, without null checks, so handlers receive exactly
            // the item and new type that the raiser passed.
            MappingItem = mappingItem;
            NewMappingType = newMappingType;
        }
    }
}
