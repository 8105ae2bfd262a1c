using System;
using System.Windows.Forms;
using RevitApiDLL.SectionMapping.Interfaces;
using RevitApiDLL.SectionMapping.Models;
using RevitApiDLL.SectionMapping.Models.Enums;
using RevitApiDLL.SectionMapping.Presentation.ViewModels;

namespace RevitApiDLL.SectionMapping.Presentation.Presenters.MappingTypePresenters
{
    /// <summary>
    /// Presenter for type mismatch.
    /// Displays mismatch reason.
    /// </summary>
    public class TypeMismatchPresenter : IMappingTypePresenter
    {
        private readonly string _reason;

        /// <inheritdoc />
        public event EventHandler? MappingItemChanged;

        /// <inheritdoc />
        public event EventHandler<FeedbackEventArgs>? FeedbackChanged;

        /// <summary>
        /// Initializes a new instance of <see cref="TypeMismatchPresenter"/>.
        /// </summary>
        public TypeMismatchPresenter(string reason)
        {
            _reason = reason;
        }

        /// <inheritdoc />
        public UserControl GetView() => null;

        /// <inheritdoc />
        public void Initialize()
        {
            FeedbackChanged?.Invoke(this,
                new FeedbackEventArgs(FeedbackType.Error, _reason));
        }

        /// <inheritdoc />
        public void SubscribeToViewEvents()
        {
            // No view interactions for mismatch.
        }
    }
}
