/*
 * Dialog that asks for one whole-number quantity. The OK button is both the AcceptButton and a
 * DialogResult.OK button, so Enter or a click closes the form, and the caller then reads the value
 * with ParseQuantity.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace AngleSelection
{
    internal sealed class QuantityEdit : Form
    {
        private IContainer components;

        private TextBox textBoxQuantity;

        private Label label1;

        private Button button1;

        public QuantityEdit(string title = "Edit")
        {
            InitializeComponent();
            // InitializeComponent must run first because it sets the base caption; the title is
            // appended after it, separated by a space.
            Text = Text + " " + title;
        }

        public int ParseQuantity()
        {
            int result = -1;
            // int.TryParse overwrites result with 0 when the text is empty or not a valid integer,
            // so in those cases the method returns 0, not -1.
            int.TryParse(textBoxQuantity.Text, out result);
            return result;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            textBoxQuantity = new TextBox();
            label1 = new Label();
            button1 = new Button();
            SuspendLayout();
            textBoxQuantity.Location = new Point(95, 23);
            textBoxQuantity.Name = "textBoxQuantity";
            textBoxQuantity.Size = new Size(69, 20);
            textBoxQuantity.TabIndex = 0;
            label1.Location = new Point(12, 26);
            label1.Name = "label1";
            label1.Size = new Size(77, 20);
            label1.TabIndex = 1;
            label1.Text = "数量";
            label1.TextAlign = ContentAlignment.TopRight;
            button1.DialogResult = DialogResult.OK;
            button1.Location = new Point(66, 64);
            button1.Name = "button1";
            button1.Size = new Size(75, 23);
            button1.TabIndex = 2;
            button1.Text = "确定";
            button1.UseVisualStyleBackColor = true;
            AcceptButton = button1;
            AutoScaleMode = AutoScaleMode.None;
            ClientSize = new Size(207, 104);
            Controls.Add(button1);
            Controls.Add(label1);
            Controls.Add(textBoxQuantity);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "QuantityEdit";
            StartPosition = FormStartPosition.CenterParent;
            Text = "数量";
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
