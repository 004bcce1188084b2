using System;
using AtlasManaged;
using Telerik.WinControls;
using Telerik.WinControls.Primitives;

namespace ControlsEnhanced
{
	public sealed partial class RibbonNestControl
	{
		/// <summary>
		/// Carries a result found on an engine thread to the UI thread.
		/// </summary>
		private sealed class ResultAppender
		{
			public RibbonNestControl owner;

			public Result result;

			public void AddResultAndNotify(object state)
			{
				this.owner.currentProblem.Results.Add(this.result);
				if (this.owner.latestNestProblem != null && this.owner.latestNestProblem != this.owner.currentProblem)
				{
					this.owner.latestNestProblem.Results.Add(this.result);
				}
				this.owner.layout1.ResultsBrowser.AddResult(this.result, true);
				this.owner.UpdateZoomToParts(this.result);
			}
		}

		/// <summary>
		/// Holds the border spun by HighlightButtonBorder and puts it back when the animation ends.
		/// </summary>
		private sealed class BorderAnimator
		{
			public BorderPrimitive border;

			public void ResetBorder(object sender, EventArgs e)
			{
				this.border.Width = 1f;
				this.border.GradientStyle = GradientStyles.Solid;
				this.border.GradientAngle = 0f;
			}
		}
	}
}
