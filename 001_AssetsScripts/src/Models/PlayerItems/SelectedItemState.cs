/*
 * Selected item states; only None is defined.
 */
namespace Assets.Scripts.Models.PlayerItems
{
    public enum SelectedItemState
    {
        None
    }
}
