/*
 * Delegate types for car-selection and main-menu UI controller events, each passed the sender
 * object.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Dordevel.Player;

namespace Dordevel.UserInterface {
    public delegate void CarSelectionUiControllerEventHandler(object aSender);
    public delegate void MainMenuUiControllerEventHandler(object aSender);
}
