/*
 * A ListView that paints through an optimized double buffer and routes window notification
 * messages to OnNotifyMessage.
 */
using System.Windows.Forms;

namespace CadLayerSelection
{
	internal sealed class DoubleBufferedListView : ListView
	{
		public DoubleBufferedListView()
		{
			SetStyle(ControlStyles.OptimizedDoubleBuffer, value: true);
			SetStyle(ControlStyles.EnableNotifyMessage, value: true);
		}

		protected override void OnNotifyMessage(Message m)
		{
			base.OnNotifyMessage(m);
		}
	}
}
