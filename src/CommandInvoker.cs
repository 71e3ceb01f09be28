using System.Collections.Generic;
using UnityEngine;

/// <summary>
///     This class is a variation of the Command pattern.
///     Store commands into a queue and executes them with the speed that the program allows it.
///     It contains a history of all commands and can undo the newest if button is pressed.
/// </summary>
public class CommandInvoker : MonoBehaviour
{
    // Queue of pending commands and history of complete commands where it can undo from if needed
    private Queue<ICommand> commandBuffer;
    private List<ICommand> commandHistory;

    [SerializeField] private BuildRoad buildRoad;

    private void Awake()
    {
        commandBuffer = new Queue<ICommand>();
        commandHistory = new List<ICommand>();

        if (buildRoad == null)
        {
            Debug.LogWarning("BuildRoad not set in the inspector on the " + name + " object!");
        }
    }

    /// <summary>
    ///     Add a new command to the end of the queue
    /// </summary>
    /// <param name="command">The command to add to the buffer/queue</param>
    public void AddCommand(ICommand command)
    {
        commandBuffer.Enqueue(command);
    }

    private void Update()
    {
        CheckExecuteCommands();
        CheckToUndo();
    }

    /// <summary>
    ///     Checks if there is anything in the queue and execute them
    /// </summary>
    private void CheckExecuteCommands()
    {
        // At most one command runs per frame; a burst of commands is spread over several frames in
        // arrival order.
        if (commandBuffer.Count > 0)
        {
            ICommand command = commandBuffer.Dequeue();
            command.Execute();
            // A command enters history only after it executes, so undo can never reach a pending
            // command still in the queue.
            commandHistory.Add(command);
        }
    }

    /// <summary>
    ///     Checks if is possible to undo the newest command and does so.
    /// </summary>
    private void CheckToUndo()
    {
        // Undo is accepted only while building is enabled, so driving mode cannot remove roads.
        if (!buildRoad.enabled)
        {
            return;
        }

        // Control must be held and Z pressed this frame; with empty history nothing happens.
        if (Input.GetKey(KeyCode.LeftControl) && Input.GetKeyDown(KeyCode.Z) && commandHistory.Count > 0)
        {
            ICommand command = commandHistory[commandHistory.Count - 1];
            RemoveCommand(command.GetInstanceID());
        }
    }

    /// <summary>
    ///     Removes and undo a specific command in the List if possible.
    /// </summary>
    /// <param name="id">Instance ID used to find command to remove if possible</param>
    public void RemoveCommand(int id)
    {
        // Matches by instance ID and stops at the first hit, so only one command is undone per
        // call even if IDs repeat.
        for (int i = 0; i < commandHistory.Count; i++)
        {
            // If trying to remove then undo the command if not then keep searching
            if (commandHistory[i].GetInstanceID() == id)
            {
                commandHistory[i].Undo();
                commandHistory.RemoveAt(i);
                break;
            }
        }
    }
}
