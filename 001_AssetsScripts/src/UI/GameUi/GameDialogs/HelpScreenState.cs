/*
 * Names three states: category list, item list and one chosen item.
 */
namespace Assets.Scripts.UI.GameUi.GameDialogs
{
    public enum HelpScreenState
    {
        Categories,
        Items,
        SelectedItem
    }
}
