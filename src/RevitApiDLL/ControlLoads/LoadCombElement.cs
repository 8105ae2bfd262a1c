/*
 * Pairs a load case's index in the export list with its factor in a combination.
 */
namespace RevitApiDLL
{
    public class LoadCombElement
    {
        public int LoadCaseId;
        public double Factor;

        public LoadCombElement(int id, double fact)
        {
            LoadCaseId = id;
            Factor = fact;
        }
    }
}
