/*
 * Panel base type with no members of its own; its behaviour comes from UiBaseViewHideable.
 */
namespace Assets.Scripts.UI.UiBaseControllers
{
    public class UiBasePanelView : UiBaseViewHideable
    {
    }
}
