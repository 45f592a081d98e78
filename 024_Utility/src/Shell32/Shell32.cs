/*
 * Declares two COM interfaces matched to their COM types by GUID and marked with TypeIdentifier,
 * so they can stand in for those types in managed code. A Folder hands back a FolderItem through
 * ParseName, and the item exposes a read/write Name and a late-bound link object.
 */
using System;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Shell32
{
	[ComImport]
	[DefaultMember("Title")]
	[Guid("BBCBDE60-C3FF-11CE-8350-444553540000")]
	[TypeIdentifier]
	public interface Folder
	{
		/// <summary>
		/// DispId 0 makes Title the default dispatch member, in line with the DefaultMember
		/// attribute on the interface.
		/// </summary>
		[DispId(0)]
		string Title
		{
			[MethodImpl(MethodImplOptions.InternalCall)]
			[DispId(0)]
			[return: MarshalAs(UnmanagedType.BStr)]
			get;
		}

		/// <summary>
		/// The name goes in as a BSTR and the returned interface pointer is wrapped as a
		/// FolderItem.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(1610743813)]
		[return: MarshalAs(UnmanagedType.Interface)]
		FolderItem ParseName([In][MarshalAs(UnmanagedType.BStr)] string bName);
	}

	[ComImport]
	[DefaultMember("Name")]
	[Guid("FAC32C80-CBE4-11CE-8350-444553540000")]
	[TypeIdentifier]
	public interface FolderItem
	{
		[DispId(0)]
		string Name
		{
			[MethodImpl(MethodImplOptions.InternalCall)]
			[DispId(0)]
			[return: MarshalAs(UnmanagedType.BStr)]
			get;
			[MethodImpl(MethodImplOptions.InternalCall)]
			[DispId(0)]
			[param: In]
			[param: MarshalAs(UnmanagedType.BStr)]
			set;
		}

		/// <summary>
		/// The getter returns an IDispatch pointer typed only as object, so callers must use late
		/// binding or cast it to an interface they declare.
		/// </summary>
		[DispId(1610743813)]
		object GetLink
		{
			[MethodImpl(MethodImplOptions.InternalCall)]
			[DispId(1610743813)]
			[return: MarshalAs(UnmanagedType.IDispatch)]
			get;
		}
	}
}
