/*
 * Declares an action that runs, can be reversed and reports an instance ID.
 */
using UnityEngine;

public interface ICommand
{
	void Execute();
	void Undo();
	int GetInstanceID();
}
