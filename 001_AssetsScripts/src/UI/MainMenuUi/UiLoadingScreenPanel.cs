/*
 * Adds nothing to UiBasePanelView; all behaviour comes from the base panel view.
 */
using Assets.Scripts.UI.UiBaseControllers;


namespace Assets.Scripts.UI.MainMenuUi
{
    public class UiLoadingScreenPanel : UiBasePanelView
    {

    }
}
