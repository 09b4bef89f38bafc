/*
 * Suspends and resumes Win32 repainting of WinForms controls, and finds a control's enclosing
 * Form.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace CommClassLib.Utils
{
	public static class ControlUtils
	{
		/// <summary>
		/// In WM_SETREDRAW, wParam 0 stops repainting and 1 allows it again.
		/// </summary>
		private const int WM_SETREDRAW = 11;

		[DllImport( "user32.dll", EntryPoint = "SendMessageA", CharSet = CharSet.Ansi, SetLastError = true, ExactSpelling = true )]
		private static extern int SendMessage( IntPtr hwnd, int wMsg, int wParam, int lParam );

		public static void SuspendDrawing( Control target )
		{
			SendMessage( target.Handle, WM_SETREDRAW, 0, 0 );
		}

		public static void ResumeDrawing( Control target )
		{
			ResumeDrawing( target, true );
		}

		/// <summary>
		/// Re-enabling redraw does not repaint changes made meanwhile, so Refresh forces a repaint
		/// unless redraw is false.
		/// </summary>
		public static void ResumeDrawing( Control target, bool redraw = true )
		{
			SendMessage( target.Handle, WM_SETREDRAW, 1, 0 );

			if ( redraw ) {
				target.Refresh();
			}
		}

		/// <summary>
		/// Walks up Parent recursively, skipping the control itself. Returns null when no ancestor
		/// is a Form.
		/// </summary>
		public static Form GetParentForm( this Control ctl )
		{
			Form ret = null;

			if ( ctl.Parent != null ) {
				if ( ctl.Parent is Form ) {
					ret = ( Form )ctl.Parent;
				} else {
					ret = GetParentForm( ctl.Parent );
				}
			}

			return ret;
		}
	}
}
