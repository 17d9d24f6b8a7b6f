using System;
using System.Runtime.InteropServices; 			//for dllimport attribute

namespace Talvoria.Scintilla
{
	/// <summary>
	/// P/Invoke wrapper for Win32 APIs 
	/// </summary>
	internal class Win32Api 
	{
		#region Constants

		/// <summary>
		/// The WM_PAINT message is sent when the system or another application
		/// makes a request to paint a portion of an application's window..	wParam = 0; lParam = 0;
		/// </summary>
		public const uint WM_PAINT = 0x000F;

		/// <summary>
		/// Windows notification event. wParam contain identifier of the common control sending the message.
		/// </summary>
		public const uint WM_NOTIFY = 0x004E;

		/// <summary>
		/// Defines a private message range for use by private window classes. 
		/// Equal to the WM_USER constant.
		/// </summary>
		public const uint WM_USER = 0x0400;

		/// <summary>
		/// Reflected notifications sit at WM_USER + 0x1c00, so OCM_NOTIFY is 0x0400 + 0x1c00 +
		/// 0x004E = 0x204E; a WM_NOTIFY bounced back to the sending control arrives with this
		/// number.
		/// </summary>
		public const uint OCM_BASE = (WM_USER + 0x1c00);
		public const uint WM_REFLECT = OCM_BASE;
		public const uint OCM_NOTIFY = (WM_REFLECT + WM_NOTIFY);

		#endregion

		#region Methods

		[DllImport("user32.dll")]
		public static extern int SendMessage(IntPtr hWnd, uint Msg, IntPtr wParam, IntPtr lParam);

		[DllImport("kernel32.dll")]
		public static extern IntPtr LoadLibrary(string fileName);

		[DllImport("kernel32.dll")]
		public static extern bool FreeLibrary(IntPtr handle);

		/// <summary>
		/// The ANSI overload marshals lParam as a null-terminated byte string, so text with
		/// characters outside the current code page is altered before the native editor sees it.
		/// </summary>
		[DllImport("user32.dll", CharSet=CharSet.Ansi)]
		public static extern int SendMessage(IntPtr hWnd, uint Msg, IntPtr wParam, [MarshalAs(UnmanagedType.LPStr)] string lParam);
 		#endregion

		/// <summary>
		/// Private constructor: the class holds only constants and static imports and is never
		/// instantiated.
		/// </summary>
		private Win32Api()
		{
		}
	}
}
