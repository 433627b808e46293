/*
 * Wraps MessageBox.Show with its own Buttons and Icon enums. Their values equal the WinForms ones
 * so a cast maps them, and a null caption becomes the product name.
 */
using System.Windows.Forms;

namespace DalnoZo.Radical.Pure3DFontCreator
{
	/// <summary>
	/// The program's message box.
	/// </summary>
	public static class Message
	{
		public enum Buttons
		{
			OK = MessageBoxButtons.OK,
		}

		public enum Icon
		{
			Error = MessageBoxIcon.Error,
			Warning = MessageBoxIcon.Warning,
		}

		public static DialogResult Show(string Text, string Caption, Buttons Buttons, Icon Icon, IWin32Window Owner)
		{
			return MessageBox.Show(Owner, Text, Caption ?? Application.ProductName, (MessageBoxButtons)Buttons, (MessageBoxIcon)Icon);
		}
	}
}
