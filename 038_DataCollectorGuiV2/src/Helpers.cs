using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Drawing;

namespace DataCollectorGuiV2
{
    public static class Helpers
    {
		private const int LOGPIXELSY = 90;

		[DllImport("gdi32.dll")]
		static extern int GetDeviceCaps(IntPtr hdc, int nIndex);

		/// <summary>
		/// This is used to retrieve the device context that corresponds to whole screen.
		/// </summary>
		/// <param name="hWnd">Pass IntPtr.Zero to get the device context of whole screen.</param>
		/// <returns>IntPtr.Zero for non-success</returns>
		[DllImport("user32.dll")]
		static extern IntPtr GetDC(IntPtr hWnd);

		#region To access the device context of the screen...

		/// <summary>
		/// This is used to release the device context. Overload for releasing a full form device context.
		/// </summary>
		/// <param name="hWnd">The hWnd that owns the current device context</param>
		/// <param name="hDC">The device context to release</param>
		/// <returns>1 if released, otherwise 0.</returns>
		[DllImport("user32.dll", ExactSpelling = false, CharSet = CharSet.Auto)]

		static extern int ReleaseDC(
			IntPtr hWnd,
			IntPtr hDC
			);
		#endregion


		public static Color borderColor = Color.FromArgb(150, 59, 3);
		public static Color textColor = Color.FromArgb(51, 51, 51);

		public static void DrawCircle(Graphics g, Pen pen, float centerX, float centerY, float radius)
		{
			g.DrawEllipse(pen, centerX - radius, centerY - radius, radius + radius, radius + radius);
		}

		public static void FillCircle(Graphics g, Brush brush, float centerX, float centerY, float radius)
		{
			g.FillEllipse(brush, centerX - radius, centerY - radius, radius + radius, radius + radius);
		}



		//===================================================================================
		//   C h e c k A l l  
		//-----------------------------------------------------------------------------------
		public static void CheckAll(System.Windows.Forms.GroupBox gb, bool check)
		{
			foreach (System.Windows.Forms.Control control in gb.Controls)
			{
				if (control is System.Windows.Forms.CheckBox)
				{
					System.Windows.Forms.CheckBox cb = control as System.Windows.Forms.CheckBox;
					cb.Checked = check;
				}
			}
		} // end CheckAll
		//===================================================================================


		//===================================================================================
		//   C h e c k A l l  
		//-----------------------------------------------------------------------------------
		public static void CheckAll(System.Windows.Forms.UserControl uc, bool check)
		{
			foreach (System.Windows.Forms.Control control in uc.Controls)
			{
				if (control is System.Windows.Forms.CheckBox)
				{
					System.Windows.Forms.CheckBox cb = control as System.Windows.Forms.CheckBox;
					cb.Checked = check;
				}
			}
		} // end CheckAll
		//===================================================================================


		public static float GetSystemDpiY()
		{
			IntPtr hdc = Helpers.GetDC(IntPtr.Zero);

			int dpi = GetDeviceCaps(hdc, LOGPIXELSY);

			ReleaseDC(IntPtr.Zero, hdc);

			return dpi;
		}

		/// <summary>A column of a query's row as text ("" when missing), read on the row itself.</summary>
		public static string GetStringFromDataRow(this System.Data.DataRow row, string columnName)
		{
			return NetworkDetectiveHelper.SqliteHelper.GetStringFromDataRow(row, columnName, false);
		}

    }// end of  class



} // end of namespace
