/*
 * Declares a single action for objects that are used by a long tap.
 */
namespace Assets.Scripts.Models.Interactive.Interfaces
{
    public interface ILongTapInteractive
    {
        void ByLongTapUse();
    }
}
