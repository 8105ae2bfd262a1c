using System;
using System.Windows.Forms;
using RevitApiDLL.SectionAnalysis.Models.AnalysisResults;
using RevitApiDLL.SectionMapping.Interfaces;
using RevitApiDLL.SectionMapping.Models;
using RevitApiDLL.SectionMapping.Models.Enums;
using RevitApiDLL.SectionMapping.Presentation.ViewModels;

namespace RevitApiDLL.SectionMapping.Presentation.Presenters.MappingTypePresenters
{
    /// <summary>
    /// Base presenter for section mapping step.
    /// Provides mapping specific view initialisation and accessors,
    /// paths from the mapping selection rowpresenter to the UI etc.
    /// </summary>
    public abstract class MappingPresenterBase<TAnalysis> : IMappingTypePresenter
    where TAnalysis : ISectionAnalysisResult
    {
        /// <summary>
        /// The concrete section analysis data used as the base for the mapping.
        /// </summary>
        protected readonly TAnalysis AnalysisResult;

        /// <summary>
        /// The shared mapping output container that will receive the mapping result.
        /// </summary>
        protected readonly SectionMappingResult OutputData;

        /// <inheritdoc />
        public event EventHandler? MappingItemChanged;

        /// <inheritdoc />
        public event EventHandler<FeedbackEventArgs>? FeedbackChanged;

        /// <inheritdoc />
        public abstract UserControl GetView();

        /// <inheritdoc />
        public abstract void Initialize();

        /// <inheritdoc />
        public abstract void SubscribeToViewEvents();

        /// <summary>
        /// Initializes a new <see cref="MappingPresenterBase{TAnalysis}"/> instance.
        /// Stores the analysis data used for mapping and the output structure that will be filled with the mapping result.
        /// </summary>
        protected MappingPresenterBase(TAnalysis analysisData, SectionMappingResult outputData)
        {
            AnalysisResult = analysisData;
            OutputData = outputData;
        }

        /// <summary>
        /// Raises the <see cref="FeedbackChanged"/> event with the given type and optional message.
        /// </summary>
        protected void RaiseFeedbackChanged(FeedbackType type, string message = "")
        {
            FeedbackChanged?.Invoke(this, new FeedbackEventArgs(type, message));
        }

        /// <summary>
        /// Raises the <see cref="MappingItemChanged"/> event.
        /// </summary>
        protected void RaiseMappingItemChanged()
        {
            MappingItemChanged?.Invoke(this, EventArgs.Empty);
        }
    }
}
