/*
 * Holds a text string and a System.Drawing colour in two public, settable fields.
 */
using System.Drawing;

namespace App.Importing
{
	internal sealed class ColoredLabel
	{
		public string Text;

		public Color Tint;
	}
}
