using System;
using System.Windows.Forms;
using RevitApiDLL.SectionMapping.Interfaces;
using RevitApiDLL.SectionMapping.Models;
using RevitApiDLL.SectionMapping.Models.Enums;
using RevitApiDLL.SectionMapping.Presentation.ViewModels;

namespace RevitApiDLL.SectionMapping.Presentation.Presenters.MappingTypePresenters
{
    /// <summary>
    /// Presenter for skipped mapping.
    /// Automatically completes mapping with empty data.
    /// </summary>
    public class SkipMappingTypePresenter
        : IMappingTypePresenter
    {
        private readonly SectionMappingItem _mappingItem;

        /// <inheritdoc />
        public event EventHandler? MappingItemChanged;

        /// <inheritdoc />
        public event EventHandler<FeedbackEventArgs>? FeedbackChanged;

        /// <summary>
        /// Initializes a new instance of <see cref="SkipMappingTypePresenter"/>.
        /// </summary>
        public SkipMappingTypePresenter(SectionMappingItem mappingItem)
        {
            _mappingItem = mappingItem;
        }

        /// <inheritdoc />
        public UserControl GetView() => null;

        /// <inheritdoc />
        public void Initialize()
        {
            var feedback = new FeedbackEventArgs(
                FeedbackType.Info,
                Resources.strings.SecMap_FeedBackMsg_SectionNotMappedWarning);
            FeedbackChanged?.Invoke(this, feedback);

            UpdateOutputData();
        }

        /// <inheritdoc />
        public void SubscribeToViewEvents()
        {
            // No view interactions for skip mapping.
        }

        /// <summary>
        /// Updates mapping output with empty data.
        /// </summary>
        private void UpdateOutputData()
        {
            var mappingData = new BrepMappingData(_mappingItem.RevitSectionName);
            _mappingItem.MappingResult.Update(mappingData);
            MappingItemChanged?.Invoke(this, EventArgs.Empty);
        }
    }
}
