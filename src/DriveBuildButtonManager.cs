/*
 * Sets which of the build and drive buttons can be pressed in response to three events. The drive
 * event makes both interactable, while the build and play-again events keep drive interactable and
 * disable build. Listeners are added on enable and removed on disable.
 */
using UnityEngine;
using UnityEngine.UI;

public class DriveBuildButtonManager : MonoBehaviour
{
    [SerializeField] private Button buildButton;
    [SerializeField] private Button driveButton;

    [SerializeField] private EventObject buttonDriveEvent;
    [SerializeField] private EventObject buttonBuildEvent;
    [SerializeField] private EventObject buttonPlayAgainEvent;

    private void OnEnable()
    {
        buttonDriveEvent.AddListener(MakeAllButtonsInteractable);
        buttonBuildEvent.AddListener(MakeDriveButtonInteractable);
        buttonPlayAgainEvent.AddListener(MakeDriveButtonInteractable);
    }

    private void OnDisable()
    {
        buttonDriveEvent.RemoveListener(MakeAllButtonsInteractable);
        buttonBuildEvent.RemoveListener(MakeDriveButtonInteractable);
        buttonPlayAgainEvent.RemoveListener(MakeDriveButtonInteractable);
    }

    private void MakeAllButtonsInteractable()
    {
        buildButton.interactable = true;
        driveButton.interactable = true;
    }

    private void MakeDriveButtonInteractable()
    {
        driveButton.interactable = true;
        buildButton.interactable = false;
    }
}
