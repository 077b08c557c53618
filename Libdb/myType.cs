/*
 * Four structs each bundle the WinForms controls that belong to one field: a check box with a
 * combo box, plus a text box, or begin and end text boxes with a label. Their constructors only
 * store the references, so a copied struct still points at the same controls.
 */
using System.Windows.Forms;

namespace Libdb
{
	public struct myTextField
	{
		public CheckBox chk;
		public TextBox txt;
		public ComboBox cmb;

		public myTextField(CheckBox checkbox, TextBox textbox, ComboBox combobox)
		{
			this.chk = checkbox;
			this.txt = textbox;
			this.cmb = combobox;
		}
	}

	public struct myNumField
	{
		public CheckBox chk;
		public TextBox txtBegin;
		public ComboBox cmb;
		public TextBox txtEnd;
		public Label lbl;

		public myNumField(CheckBox checkbox, TextBox textBegin, ComboBox combobox, 
			TextBox textEnd, Label label)
		{
			this.chk = checkbox;
			this.txtBegin = textBegin;
			this.cmb = combobox;
			this.txtEnd = textEnd;
			this.lbl = label;
		}
	}

	public struct myBoolField
	{
		public CheckBox chk;
		public ComboBox cmb;

		public myBoolField(CheckBox checkbox, ComboBox combobox)
		{
			this.chk = checkbox;
			this.cmb = combobox;
		}
	}

	public struct mySelectField
	{
		public CheckBox chk;
		public ComboBox cmb;

		public mySelectField(CheckBox checkbox, ComboBox combobox)
		{
			this.chk = checkbox;
			this.cmb = combobox;
		}
	}

}
