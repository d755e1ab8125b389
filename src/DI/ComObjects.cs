using System.Runtime.InteropServices;

namespace BelreLio.DI
{
    /// <summary>
    /// The one place where the DI code releases its COM objects.
    /// </summary>
    internal static class ComObjects
    {
        /// <summary>
        /// Calls Marshal.FinalReleaseComObject only for a COM object; null and plain .NET objects
        /// are left to the garbage collector.
        /// </summary>
        internal static void FinalRelease(object o)
        {
            if (o != null && Marshal.IsComObject(o))
            {
                Marshal.FinalReleaseComObject(o);
            }
        }
    }
}
