using System;


namespace SelvaRa.Library.Undo
{
	/// <summary>
	/// Interface to implement to allow an object to be undone and redone.
	/// </summary>
	public interface IUndoableAction
	{
		/// <summary>
		/// Gets a value indicating whether the current action can be merged with the next action.
		/// </summary>
		bool IsMergingAllowed { get; }

		/// <summary>
		/// Immediately executes an action. Used mostly when merging so the state can be updated without adding
		/// a new action to the Action Performed stack.
		/// </summary>
		void Execute();

		/// <summary>
		/// Undoes an executed action.
		/// </summary>
		void Undo();

		/// <summary>
		/// Executes a cancelled action.
		/// </summary>
		void Redo();

		/// <summary>
		/// Executes an action and attempts to merge it into another action.
		/// </summary>
		/// <param name="nextAction">The next action to merge into.</param>
		/// <returns>True if the next action is the same type and data was merged successfully.</returns>
		bool Merge(IUndoableAction nextAction);
	}
}
