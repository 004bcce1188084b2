/*
 * Edits a tree node's dimension text as two numbers, a width and a length, each in its own box.
 * LoadEditorValues splits the node text at its first "x" and fills the two boxes that
 * DimensionEditorElement builds. CommitEdit joins the box texts back as width, "x", length into
 * the node's Data.Value and ends the edit.
 */
using App.Editing.Elements;
using System;
using System.Globalization;
using System.Windows.Forms;
using Telerik.WinControls;
using Telerik.WinControls.Enumerations;
using Telerik.WinControls.UI;

namespace App.Editing
{
	internal sealed class DimensionEditor : BaseTextBoxEditor
	{
		protected override RadElement CreateEditorElement()
		{
			return new DimensionEditorElement();
		}
        public DimensionEditorElement EditorElement
        {
            get
            {
                return base.EditorElement as DimensionEditorElement;
            }
        }
        /// <summary>
        /// The box texts are joined as typed and not parsed again, so boxes holding "1.5" and "2"
        /// store "1.5x2". The owner must be a TreeNodeElement, because the as cast gives null
        /// otherwise.
        /// </summary>
        public override bool CommitEdit()
        {
            (this.OwnerElement as TreeNodeElement).Data.Value = this.EditorElement.TextBoxWidth.Text.ToString(CultureInfo.InvariantCulture) + "x" +
                                                                this.EditorElement.TextBoxLength.Text.ToString(CultureInfo.InvariantCulture);
            return this.EndEdit();
        }

        public override void LoadEditorValues()
        {
            this.BeginEdit();
            string str = (this.OwnerElement as TreeNodeElement).Data.Text;

            // Only the first "x" splits the text: "12x30" gives "12" and "30", while "12" gives
            // "12" and an empty length, which then loads as 0.
            int indexOffset = str.IndexOf("x");
            string Width = indexOffset >= 0 ? str.Substring(0, indexOffset) : str;
            string Length = indexOffset >= 0 ? str.Substring(indexOffset+1) : string.Empty;

            double value1 = 0, value2=0;
            // Parsing and filling the boxes use the current culture, as the node text is written;
            // text that fails to parse shows as 0.
            double.TryParse(Width,out value1);
            double.TryParse(Length, out value2);
            this.EditorElement.TextBoxWidth.TextBoxControl.Text = value1.ToString(CultureInfo.CurrentCulture);
            this.EditorElement.TextBoxLength.TextBoxControl.Text = value2.ToString(CultureInfo.CurrentCulture);
            if (this.EditorElement.ButtonApply != null)
            {
                this.EditorElement.ButtonApply.Click += EditorElement_Click;
            }
        }

        private void EditorElement_Click(object sender, EventArgs e)
        {
        }
    }
}
