using System;
namespace AtlasManaged
{
	/// <summary>
	/// This is the base class for the commands used in the undo/redo stack.
	/// </summary>
	public abstract class Command : System.IDisposable
	{
		/// <summary>
		/// Dispose(true) then SuppressFinalize; subclasses release resources by overriding
		/// Dispose(bool).
		/// </summary>
		public abstract void RedoAction();
		public abstract void UndoAction();
		#region IDisposable Members

		protected virtual void Dispose (bool disposing)
		{
		}
		public void Dispose ()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}
		#endregion
		public Command()
		{
		}
	}
}
