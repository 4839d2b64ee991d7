using Assets.Scripts.EnumTypes;
using UnityEngine;

namespace Assets.Scripts.Models.PlayerItems.HandsControllers
{
    /// <summary>
    /// A set of the player's hands. The item held is instantiated under WeaponPlacer; the hands
    /// are shown only while an item controller that uses them is enabled.
    /// </summary>
    public class BaseHandsController : MonoBehaviour
    {
        public Animation HandsAnimation;
        [SerializeField] private Transform _weaponPlacer;

        public Transform WeaponPlacer
        {
            get { return _weaponPlacer; }
        }

        public GameObject InstantiatedWeapon { get; set; }

        public void Initialize()
        {
            gameObject.SetActive(false);
        }

        public void SetAnimation(HandsAnimationType animationType)
        {
            HandsAnimation.Play(animationType.ToString());
        }

        public void RemoveWeapon()
        {
            if (InstantiatedWeapon != null)
            {
                Destroy(InstantiatedWeapon);
                InstantiatedWeapon = null;
            }
        }
    }
}
