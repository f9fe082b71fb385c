/*
 * Declares the minimal Windows Firewall COM interfaces for reading or switching the firewall. A
 * manager's LocalPolicy yields a policy, the policy's CurrentProfile yields a profile, and the
 * profile's FirewallEnabled property is read or written. The GUIDs and TypeIdentifier attributes
 * let these declarations match the type library interfaces by type equivalence, so each call
 * reaches the native object through its vtable.
 */
namespace NetFwTypeLib
{
    [System.Runtime.InteropServices.ComImport, System.Runtime.InteropServices.Guid("F7898AF5-CAC4-4632-A2EC-DA06E5111AF2"), System.Runtime.InteropServices.TypeIdentifier]
    public interface INetFwMgr
    {
        [System.Runtime.InteropServices.DispId(1)]
        NetFwTypeLib.INetFwPolicy LocalPolicy {
            [System.Runtime.InteropServices.DispId(1), System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Interface)]
            get;
        }
    }

    [System.Runtime.InteropServices.ComImport, System.Runtime.InteropServices.Guid("D46D2478-9AC9-4008-9DC7-5563CE5536CC"), System.Runtime.InteropServices.TypeIdentifier]
    public interface INetFwPolicy
    {
        [System.Runtime.InteropServices.DispId(1)]
        NetFwTypeLib.INetFwProfile CurrentProfile {
            [System.Runtime.InteropServices.DispId(1), System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Interface)]
            get;
        }
    }

    [System.Runtime.InteropServices.ComImport, System.Runtime.InteropServices.Guid("174A0DDA-E9F9-449D-993B-21AB667CA456"), System.Runtime.InteropServices.TypeIdentifier]
    public interface INetFwProfile
    {
        // The slot of Type (DispId 1), which comes first in the type library and is not used here.
        void _VtblGap1_1();

        /// <summary>
        /// Members are bound by vtable position, so this property must stay after the gap member.
        /// Reordering or removing members would call the wrong native slot.
        /// </summary>
        [System.Runtime.InteropServices.DispId(2)]
        bool FirewallEnabled {
            [System.Runtime.InteropServices.DispId(2), System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            get;
            [System.Runtime.InteropServices.DispId(2), System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [param: System.Runtime.InteropServices.In]
            set;
        }
    }
}
