/*
 * Declares the shell drop-target helper COM interface. A drop target calls it with its own drag
 * enter, over, leave and drop events so the shell can draw the drag image.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;

[ComImport,
 InterfaceType(ComInterfaceType.InterfaceIsIUnknown),
 Guid("4657278B-411B-11D2-839A-00C04FD918D0"),
 ComVisible(true)]
public interface IDropTargetHelper
{
	/// <summary>
	/// PreserveSig returns each HRESULT as an int instead of throwing, and the order of the methods
	/// sets their vtable slots.
	/// </summary>
	[PreserveSig]
	int DragEnter(
		[In] IntPtr hwndTarget,
		[In, MarshalAs(UnmanagedType.Interface)] System.Runtime.InteropServices.ComTypes.IDataObject pDataObject,
		[In] ref System.Drawing.Point ppt,
		[In] DragDropEffects dwEffect);

	[PreserveSig]
	int DragLeave();

	[PreserveSig]
	int DragOver(
		[In] ref System.Drawing.Point ppt,
		[In] DragDropEffects dwEffect);

	[PreserveSig]
	int Drop(
		[In, MarshalAs(UnmanagedType.Interface)] System.Runtime.InteropServices.ComTypes.IDataObject pDataObject,
		[In] ref System.Drawing.Point ppt,
		[In] DragDropEffects dwEffect);

	[PreserveSig]
	int Show(
		[In] bool fShow);
}
