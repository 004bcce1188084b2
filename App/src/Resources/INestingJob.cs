/*
 * Defines a nesting job that starts from a nesting, a sheet size and two limits, reports through
 * NewResult and NestingStopped events, and exposes its running, error and completion state.
 */
namespace Resources
{
    public interface INestingJob
    {
        void Reset();
        AtlasManaged.Result CurrentResult { get; set; }
        AtlasManaged.NestProblem NestProblem { get; set; }

        bool HasResult { get; }
        void StartNesting(AtlasManaged.Nesting nesting, AtlasManaged.SheetSize sheetSize,
            int initialLimit = 10000, int maximumLimit = 100000);
        bool Error { get; set; }
        string ErrorString { get; set; }
        event AngleSelection.NestingStoppedHandler NestingStopped;
        event App.CadControls.NewResultHandler NewResult;
        bool Running { get; }
        bool AllPartsNested { get; }
    }
}
