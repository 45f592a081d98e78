namespace Utility.Profiling.Interfaces
{
    public interface IProfilerLogger
    {
        void Trace(string message);
    }
}
