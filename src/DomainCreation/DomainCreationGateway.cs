/*
 * Turns one imported region record into a Revit element plus its analytical panel, and reports the
 * result as a DomainOutcome instead of throwing. The adapter converts the record, the selector
 * picks a strategy, and then the workflow runner is called twice on the same document. The first
 * run lets the strategy build the element. The second run lets the attacher create the analytical
 * panel for that element, using the strategy's creation target. Any exception along the way is
 * logged and turned into a Failure.
 */
namespace RevitApiDLL.DomainCreation;

using System;
using Autodesk.Revit.DB;
using RevitApiDLL.DomainCreation.Abstractions;
using RevitApiDLL.DomainCreation.Adapters;
using RevitApiDLL.DomainCreation.AnalyticalModelCreation;
using RevitApiDLL.DomainCreation.Exceptions;
using RevitApiDLL.DomainCreation.Infrastructure.Transactions;
using RevitApiDLL.DomainCreation.Reporting;
using RevitApiDLL.DomainCreation.Strategies.Abstractions;
using RevitApiDLL.DomainCreation.Strategies.Selection;

public class DomainCreationGateway : IDomainCreationGateway
{
    private readonly IRevitWorkflowRunner workflowRunner;
    private readonly IDomainDataAdapter adapter;
    private readonly Logger log;
    private readonly StrategySelector selector;
    private readonly IDomainAnalyticalAttacher analyticalCreator;
    private readonly Document doc;

    public DomainCreationGateway(
        IRevitWorkflowRunner workflowRunner,
        IDomainDataAdapter adapter,
        Logger log,
        StrategySelector selector,
        IDomainAnalyticalAttacher analyticalCreator,
        Document doc)
    {
        this.adapter = adapter ?? throw new ArgumentNullException(nameof(adapter));
        this.selector = selector ?? throw new ArgumentNullException(nameof(selector));
        this.analyticalCreator = analyticalCreator ?? throw new ArgumentNullException(nameof(analyticalCreator));
        this.workflowRunner = workflowRunner ?? throw new ArgumentNullException(nameof(workflowRunner));
        this.log = log ?? throw new ArgumentNullException(nameof(log));
        this.doc = doc ?? throw new ArgumentNullException(nameof(doc));
    }

    /// <summary>
    /// Returns Success with both the element and the panel only when conversion, selection and both
    /// runs complete; otherwise it returns Failure.
    /// </summary>
    public DomainOutcome TryCreate(AxRegioAdat regioAdat)
    {
        // Declared outside the try so that both catch blocks can name the strategy. It stays null
        // when Convert or Select throws, and that case is reported as NoStrategy.
        IDomainCreatorStrategy? strategy = null;
        try
        {
            var data = adapter.Convert(regioAdat);

            strategy = selector.Select(data);

            var element = workflowRunner.Run(doc, $"Import region {regioAdat.FRegioId}", ctx => strategy.Execute(ctx, data));

            // Starts only after the first run has returned the element that it needs. If this run
            // throws, the outcome is a Failure and does not carry the element from the first run.
            var analyticalPanel = workflowRunner.Run(doc, $"Import region {regioAdat.FRegioId}", ctx => analyticalCreator.CreateAndAttach(ctx, data, element, strategy.CreationTarget));

            return new DomainOutcome.Success(element, analyticalPanel);
        }
        catch (DomainMappingException ex)
        {
            // Mapping failures are logged at Critical level, with the exception type and message
            // written into the text rather than passed as an exception object.
            var strategyName = strategy?.Name ?? "NoStrategy";
            var error = $"Domain mapping failed. " +
                        $"RegioId: {regioAdat.FRegioId}, " +
                        $"Strategy: {strategyName}, " +
                        $"Exception: {ex.GetType().Name}, " +
                        $"Message: {ex.Message}";

            log.Critical(error);
            return new DomainOutcome.Failure(strategyName, ex);
        }
        catch (Exception ex)
        {
            var strategyName = strategy?.Name ?? "NoStrategy";
            var error = $"Unexpected error during domain creation. " +
                        $"RegioId: {regioAdat.FRegioId}, " +
                        $"Strategy: {strategyName}";

            // Any other exception is logged together with the exception object itself. Both
            // branches return a Failure tagged with the strategy name.
            log.Exception(error, ex);
            return new DomainOutcome.Failure(strategyName, ex);
        }
    }
}
