using System;

namespace RevitApiDLL.SectionMapping.Presentation.ViewModels
{
    /// <summary>
    /// ViewModel for displaying enum values with localized text
    /// </summary>
    public class EnumDisplayViewModel<TEnum> where TEnum : struct, Enum
    {
        /// <summary>
        /// The actual enum value
        /// </summary>
        public TEnum Value { get; }

        /// <summary>
        /// The localized display text
        /// </summary>
        public string DisplayText { get; }

        /// <summary>
        /// Pairs an enum value with its localized text. ToString returns the text, so list controls
        /// that call ToString show the translation, not the enum name.
        /// </summary>
        public EnumDisplayViewModel(TEnum value, string displayText)
        {
            Value = value;
            DisplayText = displayText;
        }

        /// <summary>
        /// Return the display text
        /// </summary>
        public override string ToString() => DisplayText;
    } 
}
