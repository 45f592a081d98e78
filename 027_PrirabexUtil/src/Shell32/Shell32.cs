/*
 * Declares COM interfaces for the Windows shell's Folder and FolderItem automation types, with
 * only a few members: a folder's title, ParseName to look up an item by name, and an item's name
 * and GetLink. TypeIdentifier marks them as embedded equivalent types. Their GUIDs, DispIds and
 * marshaling attributes must match the shell's definitions for calls to reach the right members.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Reflection;

namespace Shell32
{
    [ComImport,
    Guid("BBCBDE60-C3FF-11CE-8350-444553540000"),
    DefaultMember("Title"), TypeIdentifier]
    public interface Folder
    {
        [DispId(0)]
        string Title { [DispId(0)] [return: MarshalAs(UnmanagedType.BStr)]
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] get; }

        /// <summary>
        /// Returns the FolderItem for the given name inside this folder.
        /// </summary>
        [DispId(0x60020005)] [return: MarshalAs(UnmanagedType.Interface)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        FolderItem ParseName([In, MarshalAs(UnmanagedType.BStr)] string bName);
    }
    [ComImport,
    Guid("FAC32C80-CBE4-11CE-8350-444553540000"),
    DefaultMember("Name"), TypeIdentifier]
    public interface FolderItem
    {
        [DispId(0)]
        string Name
        { [DispId(0)] [return: MarshalAs(UnmanagedType.BStr)]
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] get;
            [DispId(0)] [param: In, MarshalAs(UnmanagedType.BStr)]
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] set;
        }

        [DispId(0x60020005)]
        object GetLink
        { [DispId(0x60020005)] [return: MarshalAs(UnmanagedType.IDispatch)]
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] get; }
    }

}
