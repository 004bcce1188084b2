/*
 * Lays out the dimension editor by starting from the base single text box editor's layout. When
 * the base text box is a direct child, it is replaced by a horizontal row holding a width box, an
 * "x" label and a length box. DimensionEditor reads and writes the two boxes through TextBoxWidth
 * and TextBoxLength. Both properties stay null if the swap did not happen.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Telerik.WinControls.Layouts;
using Telerik.WinControls.Primitives;
using Telerik.WinControls.UI;

namespace App.Editing.Elements
{
	internal sealed class DimensionEditorElement : BaseTextBoxEditorElement
	{
        private RadButtonElement applyButton;
        private RadTextBoxItem widthTextBox;
        private RadTextBoxItem lengthTextBox;
        private TextPrimitive separatorText;
        private StackLayoutPanel layoutPanel;	
		
        public RadButtonElement ButtonApply
        {
            get
            {
                return this.applyButton;
            }
        }
        public RadTextBoxItem TextBoxWidth
        {
            get
            {
                return this.widthTextBox;
            }
        }
        public RadTextBoxItem TextBoxLength
        {
            get
            {
                return this.lengthTextBox;
            }
        }
        protected override void BuildLayout()
		{
			base.BuildLayout();
			// The base layout must run first so that its TextBoxItem exists. The swap runs only
			// while that item is still a direct child.
			if (base.Children.Contains(base.TextBoxItem))
			{
                this.widthTextBox = new RadTextBoxItem();
                this.widthTextBox.TextAlign = HorizontalAlignment.Center;
                // Each box keeps a minimum of 50 wide by 15 high, so neither box collapses inside
                // the stack panel.
                this.widthTextBox.MinSize = new System.Drawing.Size(50, 15);
                this.separatorText = new TextPrimitive();
                this.separatorText.Text = "x";
                this.lengthTextBox = new RadTextBoxItem();
                this.lengthTextBox.TextAlign = HorizontalAlignment.Center;
                this.lengthTextBox.MinSize = new System.Drawing.Size(50, 15);
                this.layoutPanel = new StackLayoutPanel();
                this.layoutPanel.Orientation = System.Windows.Forms.Orientation.Horizontal;
                base.Children.Add(this.layoutPanel);
                this.layoutPanel.Children.Add(this.widthTextBox);
                this.layoutPanel.Children.Add(this.separatorText);
                this.layoutPanel.Children.Add(this.lengthTextBox);
				base.Children.Remove(base.TextBoxItem);
			}
		}
	}
}
