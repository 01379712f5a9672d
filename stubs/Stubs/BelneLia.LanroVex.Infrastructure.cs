// Stand-in for the infrastructure library's types that the case data access stand-in needs too
// (BelneLia.LanroVex.Infrastructure): kept in the shared assembly so that both can name them.

namespace BelneLia.LanroVex.Infrastructure
{
    /// <summary>Values the shell reads.</summary>
    public enum CxsSolverRunState
    {
        Active,
        Completed,
        ConvergenceError,
        RunError,
        Running,
        State_Running,
        Stopped
    }
}
