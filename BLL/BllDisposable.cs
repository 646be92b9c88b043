using System;

namespace BLL
{
    /// <summary>A business object that callers dispose of through this name (bllBase holds Dispose).</summary>
    public interface BllDisposable : IDisposable
    {
    }
}
