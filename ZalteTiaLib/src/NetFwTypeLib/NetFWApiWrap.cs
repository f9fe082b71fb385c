using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace NetFwTypeLib
{
    /// <summary>
    /// Hand-declared firewall COM interfaces. The GUIDs and DispIds must match the system type
    /// library exactly, or casts and calls fail at runtime.
    /// </summary>
    [ComImport]
    [TypeIdentifier]
    [Guid("F7898AF5-CAC4-4632-A2EC-DA06E5111AF2")]
    public interface INetFwMgr
    {
        /// <summary>
        /// Only the members this tool uses are declared, so every member's slot and dispatch id
        /// must stay as they are.
        /// </summary>
        [DispId(1)]
        INetFwPolicy LocalPolicy { [DispId(1)] [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [return: MarshalAs(UnmanagedType.Interface)] get; }
    }

    [ComImport]
    [Guid("D46D2478-9AC9-4008-9DC7-5563CE5536CC")]
    [TypeIdentifier]
    public interface INetFwPolicy
    {
        [DispId(1)]
        INetFwProfile CurrentProfile { [DispId(1)] [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [return: MarshalAs(UnmanagedType.Interface)] get; }
    }

    [ComImport]
    [Guid("174A0DDA-E9F9-449D-993B-21AB667CA456")]
    [TypeIdentifier]
    public interface INetFwProfile
    {
        // The slot of Type (DispId 1), which comes first in the type library and is not used here.
        void _VtblGap1_1();

        /// <summary>
        /// The setter exists, and setting this property would change the live firewall state for
        /// the current profile.
        /// </summary>
        [DispId(2)]
        bool FirewallEnabled { [DispId(2)] [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] get; [DispId(2)] [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [param: In] set; }
    }
}
