using System;

namespace GalneLin.Logger
{
    /// <summary>
    /// Packs a 4-component System.Version (Major.Minor.Build.Revision) into a single ulong
    /// using 16 bits per component: [Major(16) | Minor(16) | Build(16) | Revision(16)].
    ///
    /// Undefined components (-1) are signalled by the sentinel value 0xFFFF when the sentinel
    /// is used. Components must be in the range [0, 65535], or [0, 65534] where the sentinel is used.
    /// </summary>
    public static class VersionPacking
    {
        public static ulong ToUInt64(this Version v, bool useUndefinedSentinel = true)
        {
            if (v == null) throw new ArgumentNullException(nameof(v));

            // System.Version never reports −1 for Major or Minor, so they skip the sentinel.
            ushort major    = Pack16(v.Major,    sentinel: false);
            ushort minor    = Pack16(v.Minor,    sentinel: false);
            ushort build    = Pack16(v.Build,    sentinel: useUndefinedSentinel);
            ushort revision = Pack16(v.Revision, sentinel: useUndefinedSentinel);

            return ((ulong)major    << 48) |
                   ((ulong)minor    << 32) |
                   ((ulong)build    << 16) |
                    (ulong)revision;
        }

        internal static ushort Pack16(int value, bool sentinel)
        {
            if (value < 0) return sentinel ? ushort.MaxValue : (ushort)0;
            if (value > 65535)
                throw new ArgumentOutOfRangeException(nameof(value), "Component exceeds 65535; cannot pack into 16 bits.");
            // 65535 would be indistinguishable from an undefined component.
            if (sentinel && value == 65535)
                throw new ArgumentOutOfRangeException(nameof(value), "Component value 65535 collides with the undefined sentinel (0xFFFF); use 65534 or less.");
            return (ushort)value;
        }
    }
}
