using System;
using RevitApiDLL.SectionMapping.Models.Enums;

namespace RevitApiDLL.SectionMapping.Presentation.ViewModels
{
    /// <summary>
    /// Provides data for feedback change events in the section mapping system.
    /// </summary>
    public class FeedbackEventArgs : EventArgs
    {
        /// <summary>
        /// Gets the type of feedback (Info, Warning, or Error).
        /// </summary>
        public FeedbackType Type { get; }

        /// <summary>
        /// Gets the message content of the feedback.
        /// </summary>
        public string Message { get; }

        /// <summary>
        /// Message defaults to an empty string when omitted, so a feedback type can be raised
        /// without any text.
        /// </summary>
        public FeedbackEventArgs(FeedbackType type, string message = "")
        {
            Type = type;
            Message = message;
        }
    }
}
