/*
 * Shows a feedback message of a given type, or hides the panel.
 */
using RevitApiDLL.SectionMapping.Models.Enums;

namespace RevitApiDLL.SectionMapping.Interfaces;

public interface IFeedbackPanel
{
    void ShowMessage(FeedbackType type, string message);
    void Hide();
}
