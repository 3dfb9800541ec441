using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;

namespace PRIRONOR.DaVinci.BusinessLogic.Helpers
{
  /// <summary>
  /// Contains all C-Method signature 
  /// </summary>
  /// <remarks>
  /// This class has to be internal to allow partial trusted code to use it
  /// </remarks>
  internal static class NativeMethods
  {
    #region General constants

    /// <summary>
    /// Pass this as dwFlags to keybd_event to release a key. A full keystroke needs a down call
    /// followed by an up call with the same virtual-key code. Leaving out the up call leaves the
    /// key logically held.
    /// </summary>
    public const int KeyEventKeyUp = 0x2;
    /// <summary>
    /// The zero flag means key press. Because it is zero, OR-ing it with other flags changes
    /// nothing, so a press is simply the absence of KeyEventKeyUp.
    /// </summary>
    public const int KeyEventKeyDown = 0x0;

    #endregion

    #region Command Definition

    /// <summary>
    /// Both imports resolve to coredll.dll because on Windows Embedded Compact the functions a
    /// desktop build takes from user32 and kernel32 live in coredll. A desktop build would need
    /// different library names here.
    /// </summary>
    private const string ImportFrom = "coredll.dll";
    /// <summary>
    /// This kept separate so the kernel32-style imports can be retargeted on their own. Today it
    /// points at the same coredll.dll as ImportFrom.
    /// </summary>
    private const string ImportKernel32From = "coredll.dll";

    #endregion

    #region keybd_event

    /// <summary>
    /// Synthesizes a keystroke.
    /// The system can use such a synthesized keystroke to generate a WM_KEYUP or WM_KEYDOWN message. 
    /// The keyboard driver's interrupt handler calls the keybd_event function.
    /// </summary>
    /// <param name="bVk">
    /// Specifies a virtual-key code. The code must be a value in the range 1 - 254. 
    /// For a complete list, see Virtual-Key Codes.
    /// </param>
    /// <param name="bScan">
    /// Specifies a hardware scan code for the key. 
    /// </param>
    /// <param name="dwFlags">
    /// Specifies various aspects of function operation. 
    /// This parameter can be a combination of the flags specified in Remarks.
    /// </param>
    /// <param name="dwExtraInfo">
    /// Specifies an additional value associated with the key stroke.
    /// </param>
    [DllImport(ImportFrom, SetLastError = true)]
    public static extern void keybd_event(
        byte bVk,
        byte bScan,
        int dwFlags,
        int dwExtraInfo);

    #endregion

    /// <summary>
    /// The WNetAddConnection3 function enables a network resource to be connected 
    /// without prompting the user for additional information. 
    /// </summary>
    /// <param name="owner">Window handle to the dialog box to use as the owner window for dialog boxes.</param>
    /// <param name="netResource">A structure containing information about the connection to be made. The lpLocalName and lpRemoteName members can be stipulated.</param>
    /// <param name="password">Ignored.</param>
    /// <param name="userName">Ignored.</param>
    /// <param name="flags">Connection options. This parameter can be a combination of the following.</param>
    /// <returns>WN_SUCCESS - no error</returns>
    [DllImport(ImportFrom, CharSet = CharSet.Auto, SetLastError = true)]
    public static extern int WNetAddConnection3(IntPtr owner, ref NetResource netResource, string password, string userName, uint flags);

    /// <summary>
    /// The WNetCancelConnection2 function cancels an existing network connection. 
    /// You can also call the function to remove remembered network connections that are not currently connected.
    /// </summary>
    /// <param name="name">Name of either the redirected local device or the remote network resource to disconnect from.</param>
    /// <param name="flags">Connection type. This parameter can be one of the following values.</param>
    /// <param name="isForce">Specifies whether the disconnection should occur 
    /// if there are open files or jobs on the connection (<see langword="true"/>) or not (<see langword="false"/>).</param>
    /// <returns>WN_SUCCESS - no error</returns>
    [DllImport(ImportFrom, CharSet = CharSet.Auto, SetLastError = true)]
    public static extern int WNetCancelConnection2(string name, uint flags, [MarshalAs(UnmanagedType.Bool)] bool isForce);
  }

  /// <summary>
  /// The NETRESOURCE structure is a network resource.
  /// </summary>
  /// <remarks>This structure has to be a public struct to allow partial trusted code to use it</remarks>
  [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
  [SuppressMessage("Microsoft.Performance", "CA1815:OverrideEqualsAndOperatorEqualsOnValueTypes")]
  public struct NetResource
  {
    /// <summary>
    /// The scope of the enumeration. This member can be one of the following values.
    /// If dwType is RESOURCETYPE_DISK and lpLocalName is NULL; then dwScope must be RESOURCE_CONNECTED indicating a currently connected resource.
    /// </summary>
    [SuppressMessage("Microsoft.Design", "CA1051:DoNotDeclareVisibleInstanceFields")]
    public uint Scope;

    /// <summary>
    /// The type of resource.
    /// </summary>
    [SuppressMessage("Microsoft.Design", "CA1051:DoNotDeclareVisibleInstanceFields")]
    public uint ResourceType;

    /// <summary>
    /// The network specific type of resource.
    /// </summary>
    [SuppressMessage("Microsoft.Design", "CA1051:DoNotDeclareVisibleInstanceFields")]
    public uint DisplayType;

    /// <summary>
    /// The usage of the connection.
    /// </summary>
    [SuppressMessage("Microsoft.Design", "CA1051:DoNotDeclareVisibleInstanceFields")]
    public uint Usage;

    /// <summary>
    /// A pointer to a null-terminated string that specifies the name of a local device.
    /// If lpLocalName is NULL or points to an empty string, the requested resource does not need to be redirected.
    /// </summary>
    [MarshalAs(UnmanagedType.LPTStr)]
    [SuppressMessage("Microsoft.Design", "CA1051:DoNotDeclareVisibleInstanceFields")]
    public string LocalName;

    /// <summary>
    /// A pointer to a null-terminated string that specifies the remote network name of the resource.
    /// </summary>
    [MarshalAs(UnmanagedType.LPTStr)]
    [SuppressMessage("Microsoft.Design", "CA1051:DoNotDeclareVisibleInstanceFields")]
    public string RemoteName;

    /// <summary>
    /// A pointer to a null-terminated string that contains a description of the resource.
    /// </summary>
    [MarshalAs(UnmanagedType.LPTStr)]
    [SuppressMessage("Microsoft.Design", "CA1051:DoNotDeclareVisibleInstanceFields")]
    public string Comment;

    /// <summary>
    /// A pointer to a null-terminated string that contains the network provider name. 
    /// </summary>
    [MarshalAs(UnmanagedType.LPTStr)]
    [SuppressMessage("Microsoft.Design", "CA1051:DoNotDeclareVisibleInstanceFields")]
    public string Provider;
  }
}
